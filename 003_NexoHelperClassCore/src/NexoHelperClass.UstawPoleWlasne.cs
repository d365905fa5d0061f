/*
 * Finds a document by id, opens it through the business object for the requested kind (sales, WZ,
 * PZ, purchase, ZK, ZD), writes one advanced custom field from a text value and saves it. The
 * public method picks the branch by TypDokumentuNexo and checks that the document type both
 * supports and has advanced custom fields. It then gets a field accessor bound to the opened
 * document through the matching AccessorPolWlasnych helper and resolves the field definition by
 * name. The private helper converts the text to the field's type, or looks it up in the field's
 * dictionary, and calls the typed setter. Only after that does the caller save, and every failure
 * is swallowed so callers see false.
 */
using System;
using System.Linq;
using InsERT.Moria.ModelDanych;
using InsERT.Mox.ObiektyBiznesowe;
using InsERT.Moria.PolaWlasne2;
using InsERT.Moria.Dokumenty.Logistyka;
using InsERT.Moria.Narzedzia.PolaWlasne2;

namespace NexoHelperClass.Core
{
    public static partial class NexoHelperClass
    {
        /// <summary>
        /// Returns true only when Zapisz succeeds. A Sfera session that is not running, an unknown
        /// id, an unsupported type, an undefined field name, a failed conversion or any exception
        /// all give false. The six branches repeat one pattern and differ only in the document
        /// interface, the entity class and the accessor helper, so those three must always change
        /// together.
        /// </summary>
        public static bool UstawZaawansowanePoleWlasneDokumenty(int id_dokumentu, string nazwa_pw, string wartosc, TypDokumentuNexo typDokumentu)
        {
            bool zrobione = false;
            string errorMessage = "";
            // The catch-all around the body means exceptions from lookups, conversions or saving
            // never reach the caller; the method returns the initial false instead.
            try
            {
                if (CzySferaUruchomiona())
                {
                    // ToList loads every document from the generic IDokumenty set before filtering
                    // by Id, so the filter runs in memory. This query only confirms that the id
                    // exists; each branch then reads its typed entity again by dok.Id. A
                    // typDokumentu value that matches none of the branches leaves the result
                    // false.
                    Dokument dok = Sfera.PodajObiektTypu<IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();
                    if (dok != null)
                    {
                        IZaawansowanePolaWlasne polaWlasne = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>();
                        // The id is not checked against the kind: each branch searches only its
                        // own typed set for dok.Id.
                        if (typDokumentu == TypDokumentuNexo.DokumentDS)
                        {
                            DokumentDS wezDokSpr = Sfera.PodajObiektTypu<IDokumentySprzedazy>().Dane.Wszystkie().Where(x => x.Id == dok.Id).FirstOrDefault();
                            // Support is asked first, and PosiadaZaawansowanePolaWlasne is
                            // consulted only when the type supports advanced fields; both must be
                            // true before the document is opened.
                            bool obsluguje = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentDS));
                            bool posiada = false;
                            if (obsluguje)
                            {
                                posiada = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentDS));
                            }
                            if (obsluguje && posiada)
                            {
                                // Znajdz opens the document as an editable business object. The
                                // using block disposes it whether or not saving happens, so values
                                // set through the accessor are stored only if Zapisz runs inside
                                // the block.
                                using (IDokumentSprzedazy dokSpr = Sfera.PodajObiektTypu<IDokumentySprzedazy>().Znajdz(wezDokSpr))
                                {
                                    // The accessor is bound to dokSpr.Dane, the data of this
                                    // opened object, so the values it sets are the ones Zapisz
                                    // writes.
                                    IPolaWlasneAdv2Accessor accessorPW = AccessorPolWlasnychDokumentDS(dokSpr.Dane, out errorMessage);
                                    IZaawansowanePoleWlasne definicjaPola;
                                    // The field definition is looked up by name for the entity
                                    // type; an unknown name skips both setting and saving, leaving
                                    // false.
                                    if (polaWlasne.SprobujPobracZaawansowanePoleWlasne<DokumentDS>(nazwa_pw, out definicjaPola))
                                    {
                                        // Zapisz is called only when the helper reports that the
                                        // value was set, so a failed conversion leaves the
                                        // document unsaved and the result false.
                                        if (UstawZaawansowanePoleWlasne(nazwa_pw, wartosc, definicjaPola, accessorPW))
                                            zrobione = dokSpr.Zapisz();
                                    }
                                }

                            }
                        }
                        else if (typDokumentu == TypDokumentuNexo.DokumentWZ)
                        {
                            // Same steps as the sales branch, for DokumentWZ through
                            // IWydaniaZewnetrzne and AccessorPolWlasnychDokumentWZ.
                            DokumentWZ wezDokWz = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().Dane.Wszystkie().Where(x => x.Id == dok.Id).FirstOrDefault();
                            bool obsluguje = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentWZ));
                            bool posiada = false;
                            if (obsluguje)
                            {
                                posiada = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentWZ));
                            }
                            if (obsluguje && posiada)
                            {
                                using (IWydanieZewnetrzne dokWz = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().Znajdz(wezDokWz))
                                {
                                    IPolaWlasneAdv2Accessor accessorPW = AccessorPolWlasnychDokumentWZ(dokWz.Dane, out errorMessage);
                                    IZaawansowanePoleWlasne definicjaPola;
                                    if (polaWlasne.SprobujPobracZaawansowanePoleWlasne<DokumentWZ>(nazwa_pw, out definicjaPola))
                                    {
                                        if (UstawZaawansowanePoleWlasne(nazwa_pw, wartosc, definicjaPola, accessorPW))
                                            zrobione = dokWz.Zapisz();
                                    }
                                }
                            }
                        }
                        else if (typDokumentu == TypDokumentuNexo.DokumentPZ)
                        {
                            // Same steps for DokumentPZ through IPrzyjeciaZewnetrzne and
                            // AccessorPolWlasnychDokumentPZ.
                            DokumentPZ wezDokPz = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().Dane.Wszystkie().Where(x => x.Id == dok.Id).FirstOrDefault();
                            bool obsluguje = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentPZ));
                            bool posiada = false;
                            if (obsluguje)
                            {
                                posiada = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentPZ));
                            }
                            if (obsluguje && posiada)
                            {
                                using (IPrzyjecieZewnetrzne dokPz = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().Znajdz(wezDokPz))
                                {
                                    IPolaWlasneAdv2Accessor accessorPW = AccessorPolWlasnychDokumentPZ(dokPz.Dane, out errorMessage);
                                    IZaawansowanePoleWlasne definicjaPola;
                                    if (polaWlasne.SprobujPobracZaawansowanePoleWlasne<DokumentPZ>(nazwa_pw, out definicjaPola))
                                    {
                                        if (UstawZaawansowanePoleWlasne(nazwa_pw, wartosc, definicjaPola, accessorPW))
                                            zrobione = dokPz.Zapisz();
                                    }
                                }
                            }
                        }
                        else if (typDokumentu == TypDokumentuNexo.DokumentDZ)
                        {
                            // Same steps for DokumentDZ through IDokumentyZakupu and
                            // AccessorPolWlasnychDokumentDZ.
                            DokumentDZ wezDokDz = Sfera.PodajObiektTypu<IDokumentyZakupu>().Dane.Wszystkie().Where(x => x.Id == dok.Id).FirstOrDefault();
                            bool obsluguje = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentDZ));
                            bool posiada = false;
                            if (obsluguje)
                            {
                                posiada = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentDZ));
                            }
                            if (obsluguje && posiada)
                            {
                                using (IDokumentZakupu dokDz = Sfera.PodajObiektTypu<IDokumentyZakupu>().Znajdz(wezDokDz))
                                {
                                    IPolaWlasneAdv2Accessor accessorPW = AccessorPolWlasnychDokumentDZ(dokDz.Dane, out errorMessage);
                                    IZaawansowanePoleWlasne definicjaPola;
                                    if (polaWlasne.SprobujPobracZaawansowanePoleWlasne<DokumentDZ>(nazwa_pw, out definicjaPola))
                                    {
                                        if (UstawZaawansowanePoleWlasne(nazwa_pw, wartosc, definicjaPola, accessorPW))
                                            zrobione = dokDz.Zapisz();
                                    }
                                }
                            }

                        }
                        else if (typDokumentu == TypDokumentuNexo.DokumentZK)
                        {
                            // Same steps for DokumentZK through IZamowieniaOdKlientow and
                            // AccessorPolWlasnychDokumentZK.
                            DokumentZK wezDokZk = Sfera.PodajObiektTypu<IZamowieniaOdKlientow>().Dane.Wszystkie().Where(x => x.Id == dok.Id).FirstOrDefault();
                            bool obsluguje = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentZK));
                            bool posiada = false;
                            if (obsluguje)
                            {
                                posiada = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentZK));
                            }
                            if (obsluguje && posiada)
                            {
                                using (IZamowienieOdKlienta dokZk = Sfera.PodajObiektTypu<IZamowieniaOdKlientow>().Znajdz(wezDokZk))
                                {
                                    IPolaWlasneAdv2Accessor accessorPW = AccessorPolWlasnychDokumentZK(dokZk.Dane, out errorMessage);
                                    IZaawansowanePoleWlasne definicjaPola;
                                    if (polaWlasne.SprobujPobracZaawansowanePoleWlasne<DokumentZK>(nazwa_pw, out definicjaPola))
                                    {
                                        if (UstawZaawansowanePoleWlasne(nazwa_pw, wartosc, definicjaPola, accessorPW))
                                            zrobione = dokZk.Zapisz();
                                    }
                                }
                            }

                        }
                        else if (typDokumentu == TypDokumentuNexo.DokumentZD)
                        {
                            // Same steps for DokumentZD through IZamowieniaDoDostawcow and
                            // AccessorPolWlasnychDokumentZD.
                            DokumentZD wezDokZd = Sfera.PodajObiektTypu<IZamowieniaDoDostawcow>().Dane.Wszystkie().Where(x => x.Id == dok.Id).FirstOrDefault();
                            bool obsluguje = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentZD));
                            bool posiada = false;
                            if (obsluguje)
                            {
                                posiada = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentZD));
                            }
                            if (obsluguje && posiada)
                            {
                                using (IZamowienieDoDostawcy dokZd = Sfera.PodajObiektTypu<IZamowieniaDoDostawcow>().Znajdz(wezDokZd))
                                {
                                    IPolaWlasneAdv2Accessor accessorPW = AccessorPolWlasnychDokumentZD(dokZd.Dane, out errorMessage);
                                    IZaawansowanePoleWlasne definicjaPola;
                                    if (polaWlasne.SprobujPobracZaawansowanePoleWlasne<DokumentZD>(nazwa_pw, out definicjaPola))
                                    {
                                        if (UstawZaawansowanePoleWlasne(nazwa_pw, wartosc, definicjaPola, accessorPW))
                                            zrobione = dokZd.Zapisz();
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch { }

            // Holds the result of Zapisz from whichever branch reached it, otherwise false.
            return zrobione;
        }

        /// <summary>
        /// Picks a setter from the field definition. Dictionary references are checked first, by
        /// dictionary kind, and scalar types by Typ after that. Returns true once a setter call
        /// completes without throwing; a field of any other kind or type is left unchanged and
        /// false is returned. Dictionary matching lowercases both sides, so a null wartosc throws
        /// as soon as an entry is compared, and the surrounding catch turns that into a failed
        /// attempt.
        /// </summary>
        private static bool UstawZaawansowanePoleWlasne(string nazwa_pw, string wartosc, IZaawansowanePoleWlasne definicjaPola, IPolaWlasneAdv2Accessor accessorPW)
        {
            bool zrobione = false;
            try
            {
                // For a field referencing the Magazyny dictionary, three lookups are tried in
                // order: warehouses, then currencies, then bank accounts. Each runs inside its own
                // try, and a later one runs only while zrobione is still false, that is, only when
                // an earlier lookup or setter threw.
                if (definicjaPola.JestReferencjaDoSlownika && definicjaPola.RodzajSlownika == RodzajSlownikowegoZrodlaDanych.Magazyny) //magazyny
                {
                    try
                    {
                        // An entry matches when its Nazwa or Symbol equals wartosc ignoring case,
                        // so "mag1" matches Symbol "MAG1". With no match, First throws, so
                        // nothing is set and the next dictionary is tried.
                        int idMagazynu = accessorPW.PobierzWartosciTypuSlownikSystemowyMagazynow(nazwa_pw).ToList().Where(x => x.Nazwa.ToLower() == wartosc.ToLower() || x.Symbol.ToLower() == wartosc.ToLower()).Select(x => x.Id).First();
                        accessorPW.UstawWartoscTypuSlownikSystemowyMagazynow(nazwa_pw, idMagazynu);
                        zrobione = true;
                    }
                    catch { }
                    try
                    {
                        if (zrobione == false)
                        {
                            // Currency entries are keyed by Guid and matched by Symbol or Nazwa,
                            // ignoring case.
                            Guid waluta = accessorPW.PobierzWartosciTypuSlownikSystemowyWalut(nazwa_pw).ToList().Where(x => x.Symbol.ToLower() == wartosc.ToLower() || x.Nazwa.ToLower() == wartosc.ToLower()).Select(x => x.Id).First();
                            accessorPW.UstawWartoscTypuSlownikSystemowyWalut(nazwa_pw, waluta);
                            zrobione = true;
                        }
                    }
                    catch { }


                    // Bank accounts are the last attempt here; if this setter also throws, the
                    // method returns false.
                    try
                    {
                        if (zrobione == false)
                        {
                            int rachunek = accessorPW.PobierzWartosciTypuSlownikSystemowyRachunkowBankowych(nazwa_pw).ToList().Where(x => x.Opis.ToLower() == wartosc.ToLower() || x.Nazwa.ToLower() == wartosc.ToLower()).Select(x => x.Id).First();
                            accessorPW.UstawWartoscTypuSlownikSystemowyRachunkowBankowych(nazwa_pw, rachunek);
                            zrobione = true;
                        }
                    }
                    catch { }
                }

                else if (definicjaPola.JestReferencjaDoSlownika && definicjaPola.RodzajSlownika == RodzajSlownikowegoZrodlaDanych.SlownikWlasny)
                {
                    try
                    {
                        // For the field's own dictionary, the entry whose Wartosc equals wartosc,
                        // ignoring case, supplies its integer Klucz; with none, First throws.
                        int klucz = accessorPW.PobierzWartosciTypuSlownikWlasny(nazwa_pw, true).ToList().Where(x => x.Wartosc.ToLower() == wartosc.ToLower()).Select(x => x.Klucz).First();
                        accessorPW.UstawWartoscTypuSlownikWlasny(nazwa_pw, klucz);
                        zrobione = true;
                    }
                    catch { }
                }

                else if (definicjaPola.JestReferencjaDoSlownika && definicjaPola.RodzajSlownika == RodzajSlownikowegoZrodlaDanych.SlownikZSql)
                {
                    try
                    {
                        // SQL-backed dictionaries are tried first with Guid keys; the int-keyed
                        // form below runs only when this attempt threw.
                        if (zrobione == false)
                        {
                            Guid sqlGuid = accessorPW.PobierzWartosciTypuSlownikWlasnySqlByGuid(nazwa_pw, true).ToList().Where(x => x.Wartosc.ToLower() == wartosc.ToLower()).Select(x => x.Klucz).First();
                            accessorPW.UstawWartoscTypuSlownikWlasnySqlByGuid(nazwa_pw, sqlGuid);
                            zrobione = true;
                        }
                    }
                    catch { }
                    try
                    {
                        if (zrobione == false)
                        {
                            int sqlInt = accessorPW.PobierzWartosciTypuSlownikWlasnySqlByInt(nazwa_pw, true).ToList().Where(x => x.Wartosc.ToLower() == wartosc.ToLower()).Select(x => x.Klucz).First();
                            accessorPW.UstawWartoscTypuSlownikWlasnySqlByInt(nazwa_pw, sqlInt);
                            zrobione = true;
                        }
                    }
                    catch { }
                }
                else if(definicjaPola.Typ == TypSkalarnyZaawansowanegoPolaWlasnego.Napis || definicjaPola.Typ == TypSkalarnyZaawansowanegoPolaWlasnego.Notatka || definicjaPola.Typ == TypSkalarnyZaawansowanegoPolaWlasnego.Hiperlacze)
                {
                    // Text, note and hyperlink fields take wartosc unchanged, with no conversion.
                    accessorPW.UstawWartoscTypuTekst(nazwa_pw, wartosc);
                    zrobione = true;
                }
                else if (definicjaPola.Typ == TypSkalarnyZaawansowanegoPolaWlasnego.Liczba)
                {
                    // Every dot becomes a comma before Convert.ToDecimal, which parses with the
                    // Polish culture, whose decimal separator is the comma, whatever the thread's
                    // culture. For example, "12.5" becomes "12,5", which reads as 12.5. A value
                    // that cannot be parsed throws, and the outer catch returns false.
                    accessorPW.UstawWartoscTypuLiczbaRzeczywista(nazwa_pw, Convert.ToDecimal(wartosc.Replace(".", ","), new System.Globalization.CultureInfo("pl-PL")));
                    zrobione = true;
                }
                else if (definicjaPola.Typ == TypSkalarnyZaawansowanegoPolaWlasnego.LiczbaCalkowita)
                {
                    // Convert.ToInt32 accepts only whole-number text, so "3.0" throws and false is
                    // returned; a null string converts to 0.
                    accessorPW.UstawWartoscTypuLiczbaCalkowita(nazwa_pw, Convert.ToInt32(wartosc));
                    zrobione = true;
                }
                else if (definicjaPola.Typ == TypSkalarnyZaawansowanegoPolaWlasnego.Data)
                {
                    // Convert.ToDateTime parses with the current culture, so the accepted date
                    // formats follow that culture; a null string gives DateTime.MinValue.
                    accessorPW.UstawWartoscTypuData(nazwa_pw, Convert.ToDateTime(wartosc));
                    zrobione = true;
                }
                else if (definicjaPola.Typ == TypSkalarnyZaawansowanegoPolaWlasnego.Logiczny)
                {
                    // Yes/no fields receive the bool that ZamienStringNaBool produces from
                    // wartosc.
                    accessorPW.UstawWartoscTypuLogicznego(nazwa_pw, ZamienStringNaBool(wartosc));
                    zrobione = true;
                }
            }
            catch { }
            // True only when one setter call returned without throwing.
            return zrobione;
        }
    }
}
