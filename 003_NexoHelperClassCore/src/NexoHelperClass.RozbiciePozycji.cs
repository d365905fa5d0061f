/*
 * Splits one position of a stored document into delivery-code lines and saves the document,
 * returning true only when saving succeeds. A single static method branches on TypDokumentuNexo,
 * and every branch follows the same path. It finds the record by Id through Sfera and opens it as
 * an editable object with Znajdz. It may set a default status, then runs a split opened by
 * RozpocznijRozbicie and closed by ZakonczRozbicie, recalculates if needed and calls Zapisz. Any
 * exception thrown along the way is swallowed and the method yields false.
 */
using InsERT.Moria.Dokumenty.Logistyka;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Narzedzia.Prywatne;
using InsERT.Mox.ObiektyBiznesowe;
using System.Collections.Generic;
using System.Linq;

namespace NexoHelperClass.Core
{
    public static partial class NexoHelperClass
    {
        #region Rozbicie pozycji kod dostwy
        /// <summary>
        /// Takes the Ids of the document and of the position to split, the delivery codes to
        /// receive one unit each, whether to set a status, and which document family to work on. A
        /// typDokumentu matching none of the six branches, a document that is not found, or one
        /// without positions leaves the result false and changes nothing. A null kodyDostawy throws
        /// where it is counted, and the catch then returns false.
        /// </summary>
        public static bool RozbiciePozycji(int id_dokumentu, int id_pozycji, List<string> kodyDostawy, bool zmien_status, TypDokumentuNexo typDokumentu)
        {
            // Stays false unless a Zapisz call returns true; every other path, the catch included,
            // returns this starting value.
            bool wynik = false;

            try
            {
                // The IWydaniaZewnetrzne branch keeps the existing split lines and sets the
                // quantity of each line whose delivery code is listed.
                if (typDokumentu == TypDokumentuNexo.DokumentWZ)
                {
                    // Reads every IWydaniaZewnetrzne record into a list and picks the one whose Id
                    // matches; FirstOrDefault gives null when none does.
                    var dok_Poz = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();

                    // With no matching document nothing is changed and false is returned.
                    if (dok_Poz != null)
                    {
                        var lista_pozycji = dok_Poz.Pozycje.ToList();

                        // A document without positions has nothing to split, so it is passed over
                        // with false as the result.
                        if (lista_pozycji != null && lista_pozycji.Count > 0)
                        {
                            // Znajdz opens the stored record as an editable business object; the
                            // using block disposes it on every path, whether after a failed save,
                            // a successful one or an exception.
                            using (var dokument = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().Znajdz(dok_Poz))
                            {
                                // The position is looked up again in the editable object's own
                                // data, so the split runs on the instance that Zapisz will store.
                                var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.Id == id_pozycji).FirstOrDefault();

                                // The status is set before the split so that the one save below
                                // stores both changes.
                                if (zmien_status)
                                {
                                    var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;

                                    dokument.Dane.StatusDokumentu = statusyDokumentow.Rozchod_WydanyTowar;
                                }

                                // The as cast gives null when the split object is not
                                // IRozbiciePozycjiRozchodowe; the next line then throws and the
                                // catch returns false.
                                var rozbiciePozycji = (dokument.RozpocznijRozbicie(pozycja) as IRozbiciePozycjiRozchodowe);
                                var lista_poz = rozbiciePozycji.Pozycje.ToList();

                                // This first pass zeroes every split line, so only lines named in
                                // kodyDostawy end up with a quantity.
                                for (int i = 0; i < lista_poz.Count; i++)
                                {
                                    // A fresh list is built on each pass and indexed by i, which
                                    // relies on Pozycje keeping the same order and count while
                                    // quantities change.
                                    rozbiciePozycji.Pozycje.ToList()[i].Ilosc = 0;
                                }

                                // Each code sets its matching split line to exactly 1. For
                                // example, codes A and B over lines A, B and C leave A=1, B=1,
                                // C=0, and a repeated code only sets the same line to 1 again. A
                                // code with no matching line makes FirstOrDefault return null, the
                                // assignment throws, and false is returned without saving.
                                for (int i = 0; i < kodyDostawy.Count; i++)
                                {
                                    rozbiciePozycji.Pozycje.Where(p => (p.KodDostawy == kodyDostawy[i])).FirstOrDefault().Ilosc = 1;
                                }

                                // Closing the split applies the new quantities to the document,
                                // and it must happen before recalculation so that the totals
                                // reflect them.
                                rozbiciePozycji.ZakonczRozbicie();

                                // Recalculation runs only when the object reports it is needed,
                                // and always before saving.
                                if (dokument.WymagaPrzeliczenia)
                                {
                                    dokument.Przelicz();
                                }

                                // Only the Zapisz result decides the outcome: on failure
                                // WypiszBledy is called and false is kept, and on success true is
                                // set.
                                if (!dokument.Zapisz())
                                {
                                    dokument.WypiszBledy();
                                }
                                else
                                {
                                    wynik = true;
                                }
                            }
                        }
                    }
                }
                else if (typDokumentu == TypDokumentuNexo.DokumentPZ)
                {
                    var dok_Poz = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();

                    if (dok_Poz != null)
                    {
                        var lista_pozycji = dok_Poz.Pozycje.ToList();

                        if (lista_pozycji != null && lista_pozycji.Count > 0)
                        {
                            using (var dokument = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().Znajdz(dok_Poz))
                            {
                                var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.Id == id_pozycji).FirstOrDefault();

                                if (zmien_status)
                                {
                                    var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;

                                    // Incoming documents take the Przychod_PrzyjetyTowar status
                                    // from the default status set.
                                    dokument.Dane.StatusDokumentu = statusyDokumentow.Przychod_PrzyjetyTowar;
                                }

                                // A direct cast is used here, so a split object of another type
                                // throws InvalidCastException, which the catch turns into false.
                                var rozbiciePozycji = (IRozbiciePozycjiPrzyjeciowe)dokument.RozpocznijRozbicie(pozycja);
                                // First throws when the split has no lines; the line it returns is
                                // removed next, so lines for kodyDostawy are added after it.
                                var pozycja_rozb = rozbiciePozycji.Pozycje.First();

                                rozbiciePozycji.UsunPozycje(pozycja_rozb);

                                // DodajPozycje creates a split line for each delivery code in list
                                // order, and Add2 attaches that line to Pozycje, which then gets
                                // quantity 1; an empty code list adds no lines.
                                for (int i = 0; i < kodyDostawy.Count; i++)
                                {
                                    rozbiciePozycji.Pozycje.Add2(pozycja_rozb = rozbiciePozycji.DodajPozycje(kodyDostawy[i]));

                                    pozycja_rozb.Ilosc = 1;

                                    pozycja_rozb.SpecyfikacjaZrodlowa.Ilosc = 1;
                                }

                                // The split is closed only after all code lines are added, so
                                // recalculation and saving see the full set.
                                rozbiciePozycji.ZakonczRozbicie();

                                if (dokument.WymagaPrzeliczenia)
                                {
                                    dokument.Przelicz();
                                }

                                // As in the branch above, the return value follows Zapisz alone,
                                // and WypiszBledy is called when saving fails.
                                if (!dokument.Zapisz())
                                {
                                    dokument.WypiszBledy();
                                }
                                else
                                {
                                    wynik = true;
                                }
                            }
                        }
                    }
                }
                else if (typDokumentu == TypDokumentuNexo.DokumentDS)
                {
                    var dok_Poz = Sfera.PodajObiektTypu<IDokumentySprzedazy>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();

                    if (dok_Poz != null)
                    {
                        var lista_pozycji = dok_Poz.Pozycje.ToList();

                        if (lista_pozycji != null && lista_pozycji.Count > 0)
                        {
                            using (var dokument = Sfera.PodajObiektTypu<IDokumentySprzedazy>().Znajdz(dok_Poz))
                            {
                                var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.Id == id_pozycji).FirstOrDefault();

                                if (zmien_status)
                                {
                                    var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;

                                    // Sales documents take Sprzedaz_WydanoWykonano from the
                                    // default status set.
                                    dokument.Dane.StatusDokumentu = statusyDokumentow.Sprzedaz_WydanoWykonano;
                                }

                                // As with the as cast above, a split object of another type gives
                                // null and the next line ends the call with false.
                                var rozbiciePozycji = (dokument.RozpocznijRozbicie(pozycja) as IRozbiciePozycjiRozchodowe);
                                var lista_poz = rozbiciePozycji.Pozycje.ToList();

                                for (int i = 0; i < lista_poz.Count; i++)
                                {
                                    rozbiciePozycji.Pozycje.ToList()[i].Ilosc = 0;
                                }

                                for (int i = 0; i < kodyDostawy.Count; i++)
                                {
                                    // A code not present among the split lines throws here, so the
                                    // document is not saved and the method returns false.
                                    rozbiciePozycji.Pozycje.Where(p => (p.KodDostawy == kodyDostawy[i])).FirstOrDefault().Ilosc = 1;
                                }

                                rozbiciePozycji.ZakonczRozbicie();

                                if (dokument.WymagaPrzeliczenia)
                                {
                                    dokument.Przelicz();
                                }

                                // Saving happens only after the split is closed and, when needed,
                                // the document is recalculated.
                                if (!dokument.Zapisz())
                                {
                                    dokument.WypiszBledy();
                                }
                                else
                                {
                                    wynik = true;
                                }
                            }
                        }
                    }
                }
                else if (typDokumentu == TypDokumentuNexo.DokumentDZ)
                {
                    var dok_Poz = Sfera.PodajObiektTypu<IDokumentyZakupu>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();

                    if (dok_Poz != null)
                    {
                        var lista_pozycji = dok_Poz.Pozycje.ToList();

                        if (lista_pozycji != null && lista_pozycji.Count > 0)
                        {
                            using (var dokument = Sfera.PodajObiektTypu<IDokumentyZakupu>().Znajdz(dok_Poz))
                            {
                                var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.Id == id_pozycji).FirstOrDefault();

                                if (zmien_status)
                                {
                                    var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;

                                    dokument.Dane.StatusDokumentu = statusyDokumentow.Zakup_PrzyjetoOdebrano;
                                }

                                // The direct cast throws for any other split type, and the catch
                                // then returns false.
                                var rozbiciePozycji = (IRozbiciePozycjiPrzyjeciowe)dokument.RozpocznijRozbicie(pozycja);
                                var pozycja_rozb = rozbiciePozycji.Pozycje.First();

                                rozbiciePozycji.UsunPozycje(pozycja_rozb);

                                for (int i = 0; i < kodyDostawy.Count; i++)
                                {
                                    // Each code in kodyDostawy, taken in order, yields one new
                                    // split line.
                                    rozbiciePozycji.Pozycje.Add2(pozycja_rozb = rozbiciePozycji.DodajPozycje(kodyDostawy[i]));

                                    pozycja_rozb.Ilosc = 1;

                                    pozycja_rozb.SpecyfikacjaZrodlowa.Ilosc = 1;
                                }

                                rozbiciePozycji.ZakonczRozbicie();

                                if (dokument.WymagaPrzeliczenia)
                                {
                                    dokument.Przelicz();
                                }

                                // The result follows Zapisz, as in the other branches.
                                if (!dokument.Zapisz())
                                {
                                    dokument.WypiszBledy();
                                }
                                else
                                {
                                    wynik = true;
                                }
                            }
                        }
                    }
                }
                else if (typDokumentu == TypDokumentuNexo.DokumentZK)
                {
                    var dok_Poz = Sfera.PodajObiektTypu<IZamowieniaOdKlientow>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();

                    if (dok_Poz != null)
                    {
                        var lista_pozycji = dok_Poz.Pozycje.ToList();

                        if (lista_pozycji != null && lista_pozycji.Count > 0)
                        {
                            using (var dokument = Sfera.PodajObiektTypu<IZamowieniaOdKlientow>().Znajdz(dok_Poz))
                            {
                                var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.Id == id_pozycji).FirstOrDefault();

                                if (zmien_status)
                                {
                                    var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;

                                    dokument.Dane.StatusDokumentu = statusyDokumentow.Rozchod_RezerwowaneDostawy;
                                }

                                // A direct cast is used, so any other split type throws and ends
                                // the call with false.
                                var rozbiciePozycji = (IRozbiciePozycjiRozchodowe)dokument.RozpocznijRozbicie(pozycja);

                                // As in the WZ branch, every split line is zeroed and each code
                                // sets its line to 1; a code with no line throws and gives false.
                                foreach (var poz in rozbiciePozycji.Pozycje)
                                {
                                    poz.Ilosc = 0;
                                }

                                for (int i = 0; i < kodyDostawy.Count; i++)
                                {
                                    rozbiciePozycji.Pozycje.Where(p => (p.KodDostawy == kodyDostawy[i])).FirstOrDefault().Ilosc = 1;
                                }

                                // Closing the split, recalculating when needed and saving follow
                                // the same order as in the other branches.
                                rozbiciePozycji.ZakonczRozbicie();

                                if (dokument.WymagaPrzeliczenia)
                                {
                                    dokument.Przelicz();
                                }

                                if (!dokument.Zapisz())
                                {
                                    dokument.WypiszBledy();
                                }
                                else
                                {
                                    wynik = true;
                                }
                            }
                        }
                    }
                }
                else if (typDokumentu == TypDokumentuNexo.DokumentZD)
                {
                    var dok_Poz = Sfera.PodajObiektTypu<IZamowieniaDoDostawcow>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();

                    if (dok_Poz != null)
                    {
                        var lista_pozycji = dok_Poz.Pozycje.ToList();

                        if (lista_pozycji != null && lista_pozycji.Count > 0)
                        {
                            using (var dokument = Sfera.PodajObiektTypu<IZamowieniaDoDostawcow>().Znajdz(dok_Poz))
                            {
                                var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.Id == id_pozycji).FirstOrDefault();

                                if (zmien_status)
                                {
                                    var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;

                                    dokument.Dane.StatusDokumentu = statusyDokumentow.Przychod_PrzyjetyTowar;
                                }

                                // The direct cast and the First call below both throw on an
                                // unexpected split, and false is then returned.
                                var rozbiciePozycji = (IRozbiciePozycjiPrzyjeciowe)dokument.RozpocznijRozbicie(pozycja);
                                var pozycja_rozb = rozbiciePozycji.Pozycje.First();

                                rozbiciePozycji.UsunPozycje(pozycja_rozb);

                                for (int i = 0; i < kodyDostawy.Count; i++)
                                {
                                    rozbiciePozycji.Pozycje.Add2(pozycja_rozb = rozbiciePozycji.DodajPozycje(kodyDostawy[i]));

                                    pozycja_rozb.Ilosc = 1;

                                    pozycja_rozb.SpecyfikacjaZrodlowa.Ilosc = 1;
                                }

                                rozbiciePozycji.ZakonczRozbicie();

                                if (dokument.WymagaPrzeliczenia)
                                {
                                    dokument.Przelicz();
                                }

                                // The result follows Zapisz alone, and WypiszBledy is called when
                                // saving fails.
                                if (!dokument.Zapisz())
                                {
                                    dokument.WypiszBledy();
                                }
                                else
                                {
                                    wynik = true;
                                }
                            }
                        }
                    }
                }

            }
            catch
            {

            }

            // This line is reached after every branch and after the catch; the value is true only
            // when a Zapisz call returned true.
            return wynik;
        }
        #endregion
    }
}
