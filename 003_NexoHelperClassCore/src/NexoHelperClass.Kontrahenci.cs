/*
 * Wraps calls on the shared static Sfera handle to read and change ERP data, for callers that pass
 * plain strings and numbers. The lookup methods each pull one business object from the handle,
 * filter it, and return a subject or a list of symbols or names; ambiguous matches throw, and a
 * miss gives null. Adding order lines uses the static Zamowienie field, which must already hold an
 * order. The custom-field methods on sales documents come in pairs: one takes an explicit handle,
 * and the other uses the shared Sfera. Their bCicho flag decides whether errors are swallowed or
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using InsERT.Moria.Asortymenty;
using InsERT.Moria.Dokumenty.Logistyka;
using InsERT.Moria.Klienci;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.ModelOrganizacyjny;
using InsERT.Moria.PolaWlasne2;
using InsERT.Moria.Sfera;
using InsERT.Mox.DataAccess.EntityFramework;
using InsERT.Mox.ObiektyBiznesowe;

namespace NexoHelperClass.Core
{
    public static partial class NexoHelperClass
    {
        #region Funkcje własne pomocnicze lokalne

        #region [Sfera]
        /// <summary>
        /// Exception instances with fixed messages, built once when the class is first used and
        /// shared by every caller that throws them.
        /// </summary>
        private static Exception ExBrakSfery = new Exception("Nie można wykonać operacji, Sfera nie jest uruchomiona.");
        private static Exception ExBrakTowaru = new Exception("Nie znaleziono towaru o takim ID.");
        private static Exception ExBrakMagazynu = new Exception("Brak asortymentu na wybranaym magazynie lub nie ma magazynu o takim symbolu w nexo.");
        #endregion [Sfera]
        #region [Lista magazynów]
        /// <summary>
        /// Pobierz listę magazynów
        /// </summary>
        /// <returns>Zwraca listę magazynów</returns>
        public static List<string> LadujMagazyny()
        {
            // Reads every warehouse from the handle and keeps only its symbol, so callers get a
            // plain string list and not entities.
            List<string> listaMag = Sfera.PodajObiektTypu<IMagazyny>().Dane.Wszystkie().Select(m => m.Symbol).ToList();
            // Sorts in place with the default string comparer, so the order follows the current
            // culture rather than the database.
            listaMag.Sort();
            return listaMag;
        }
        #endregion [Lista magazynów]
        #region [Lista kategorii dokumentów]
        /// <summary>
        /// Pobiera listę kategorii dokumentów
        /// </summary>
        /// <returns>Posortowana lista nazw kategorii wraz z pozycją "brak"</returns>
        public static List<string> LadujKategorieDokumentow()
        {
            List<string> listaKategorii = Sfera.PodajObiektTypu<IKategorieDokumentow>().Dane.Wszystkie().Select(k => k.Nazwa).ToList();
            if (listaKategorii != null)
            {
                // The "brak" entry is added before sorting, so it lands at its alphabetical place
                // among the category names rather than at the end.
                listaKategorii.Add("brak");
                listaKategorii.Sort();
            }
            return listaKategorii;
        }
        #endregion [Lista kategorii dokumentów]
        #region [PobierzNazwePrzedSeparatorem]
        /// <summary>
        ///  Pobieramy nazwę z pierwszej cześći zmiennej w stringu z separatorem <br />np PobierzNazwePrzedSeparatorem("MAIN;MAG1", ";") => zwraca 'MAIN'
        /// </summary>
        /// <param name="str">Zmienna w stringu z separatorem</param>
        /// <param name="separator">Separator np ;</param>
        /// <returns>Zawartość przed separatorem</returns>
        private static string PobierzNazwePrzedSeparatorem(string str, string separator)
        {
            // IndexOf with a string argument finds the first occurrence, so in "A;B;C" with ";"
            // only "A" is taken.
            int i = str.IndexOf(separator);
            // The test needs i greater than 0, so a separator at position 0 (";MAG1") or a missing
            // one (-1) both give "" rather than a substring.
            if (i > 0)
                return str.Substring(0, i);
            return "";
        }
        #endregion [PobierzNazwePrzedSeparatorem]
        #region [PobierzNazwePoSeparatorze]
        /// <summary>
        /// Pobieramy nazwę z drugiej cześći zmiennej w stringu z separatorem <br />np PobierzNazwePoSeparatorze("MAIN;MAG1", ";") => zwraca 'MAG1'
        /// </summary>
        /// <param name="str">Zmienna w stringu z separatorem</param>
        /// <param name="separator">Separator np ;</param>
        /// <returns>Zawartość po separatorze</returns>
        private static string PobierzNazwePoSeparatorze(string str, string separator)
        {
            // Example: "MAIN;MAG1" with ";" gives i = 4, and Substring(5) returns "MAG1"; no
            // separator gives i = -1 and the result "".
            int i = str.IndexOf(separator);
            // As in the sibling method, a separator at index 0 counts as not found, so ";MAG1"
            // returns "".
            if ((i > 0) && (i + 1 <= str.Length))
                return str.Substring(i + 1);
            return "";
        }
        #endregion [PobierzNazwePoSeparatorze]
        #endregion Funkcje własne

        #region [Kontrahent]
        #region [Kontrahent_Szukaj] 4 warianty funkcji
        #region Szukaj wg klucza
        /// <summary>
        /// Szukanie kontrahenta wg wybranego klucza (domyślnie NIP)
        /// </summary>
        /// <param name="fraza">Szukana wartość</param>
        /// <param name="klucz">Klucz, wg którego szukamy</param>
        /// <returns>Podmiot udostępniający właściwości obiektu kontrahenta ze Sfery.</returns>
        public static InsERT.Moria.ModelDanych.Podmiot Kontrahent_Szukaj(string fraza, NexoRozpoznajKontrahentaPo klucz = NexoRozpoznajKontrahentaPo.NIP)
        {
            // Each case takes its own query from this object; enum values with no case, such as
            // Ulica, skip the switch and reach the final return null.
            var podmioty = Sfera.PodajObiektTypu<IPodmioty>();
            switch (klucz)
            {
                case NexoRozpoznajKontrahentaPo.Symbol:
                    // The comparison is with "" only, so a null fraza is not caught here and
                    // reaches the lookup unchanged.
                    if (fraza == "")
                        throw new SystemException("Puste pole: symbol; ");

                    // The null-conditional operator turns a symbol that is not found into a null
                    // result rather than an exception.
                    return podmioty.Znajdz(fraza)?.Dane;
                case NexoRozpoznajKontrahentaPo.Nazwa:
                    if (fraza == "")
                        throw new SystemException("Puste pole: Nazwa Kontrahenta; ");
                    // Ampersands are removed before the name search, so "A&B" is looked up as
                    // "AB".
                    fraza = fraza.Replace("&", "");
                    var wgNazwy = podmioty.Dane.WyszukajWgNazwy(fraza);
                    // Exactly one hit returns that subject, more than one throws so the caller
                    // never gets an arbitrary pick, and zero falls through to break and then null.
                    if (wgNazwy != null && wgNazwy.Count() == 1)
                    {
                        return wgNazwy.First();
                    }
                    else if (wgNazwy.Count() > 1)
                    {
                        throw new SystemException("Istnieje kilka podmiotów o takiej samej nazwie (" + fraza + ").\n");
                    }
                    break;
                case NexoRozpoznajKontrahentaPo.NIP:
                    if (fraza == "")
                        throw new SystemException("Puste pole: NIP; ");

                    // First tries the number exactly as given, and normalises it only when that
                    // finds nothing.
                    var wgNip = podmioty.Dane.WyszukajWgNIP(fraza);
                    if (wgNip.Count() == 0)
                    {
                        // Hyphens and then spaces are stripped, so "12-34 56" is searched again as
                        // "123456".
                        string oczyszczonyNip = fraza.Replace("-", "");
                        oczyszczonyNip = oczyszczonyNip.Replace(" ", "");
                        wgNip = podmioty.Dane.WyszukajWgNIP(oczyszczonyNip);
                    }

                    // The count is taken after the optional retry, so the uniqueness rule applies
                    // to whichever search ran last.
                    if (wgNip.Count() == 1)
                    {
                        return wgNip.First();
                    }
                    else if (wgNip.Count() > 1)
                    {
                        // The message repeats the caller's original fraza, not the normalised one.
                        throw new SystemException("Istnieje kilka podmiotów o takiem samym nr NIP (" + fraza + ").\n");
                    }
                    break;
                case NexoRozpoznajKontrahentaPo.NIPUE:
                    if (fraza == "")
                        throw new SystemException("Puste pole NIPUE; ");

                    // Loads all subjects into memory and compares NIPUE exactly, case included;
                    // the first match wins and duplicates are not reported.
                    return podmioty.Dane.Wszystkie().ToList().Where(p => p.NIPUE == fraza).FirstOrDefault();
            }
            return null;
        }
        #endregion Szukaj wg klucza
        #region Szukaj po NazwaPolaWlasnego
        /// <summary>
        /// Szukanie kontrahenta po polu "własnym"
        /// </summary>
        /// <param name="fraza">Szukana wartość</param>
        /// <param name="nazwaPolaWlasnego">Nazwa zaawansowanego pola własnego</param>
        /// <returns>Podmiot udostępniający właściwości obiektu kontrahenta ze Sfery.</returns>
        public static InsERT.Moria.ModelDanych.Podmiot Kontrahent_Szukaj(string fraza, string nazwaPolaWlasnego, bool pole)
        {
            #region [A] wyszukanie po polu własnym
            // The outer catch turns any failure in this block, including the empty-value exception
            // thrown below, into a null result.
            try
            {
                IZaawansowanePoleWlasne zaawansowanePoleWlasne;
                // Goes ahead only when a custom field with this name is defined for subjects;
                // otherwise control skips to the final return null.
                if (Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>().SprobujPobracZaawansowanePoleWlasne<Podmiot>(nazwaPolaWlasnego, out zaawansowanePoleWlasne))
                {
                    if (string.IsNullOrEmpty(fraza))
                        throw new SystemException("Puste pole własne; ");

                    // 0 marks "no match yet" and stays 0 when the loop finds nothing.
                    int id = 0;
                    // The whole subject table is loaded into memory, because each value is read
                    // through a per-entity accessor and cannot be filtered by a query.
                    List<Podmiot> lista = Sfera.PodajObiektTypu<IPodmioty>().Dane.Wszystkie().ToList();
                    for (int i = 0; i < lista.Count; i++)
                    {
                        // A subject whose field cannot be read is skipped, so one bad record does
                        // not stop the scan.
                        try
                        {
                            // The comparison is exact and case-sensitive, and the loop stops at
                            // the first subject whose text value equals fraza.
                            if (lista[i].UtworzPolaWlasneAdv2Accessor(Sfera, true).PobierzWartoscTypuTekst(nazwaPolaWlasnego) == fraza)
                            {
                                id = lista[i].Id;
                                break;
                            }
                        }
                        catch { }
                    }

                    // Looks up the subject by the stored id; when nothing matched, this searches
                    // for Id 0.
                    return lista.Where(x => x.Id == id).FirstOrDefault();
                }
            }
            catch
            {
                return null;
            }
            #endregion [A] wyszukanie po polu własnym
            return null;
        }
        #endregion Szukaj po NazwaPolaWlasnego
        #region Szukaj po podanym parametrze
        /// <summary>
        /// Szukanie kontrahenta po podanym parametrze lub po polu "własnym"
        /// </summary>
        /// <param name="fraza">Szukana wartość</param>
        /// <param name="rozpoznajPo">symbol, nazwa, nip, nipue, regon lub nazwa pola własnego</param>
        /// <returns>Podmiot udostępniający właściwości obiektu kontrahenta ze Sfery.</returns>
        public static InsERT.Moria.ModelDanych.Podmiot Kontrahent_Szukaj(string fraza, string rozpoznajPo)
        {
            var dbPodmioty = Sfera.PodajObiektTypu<IPodmioty>();
            // The key is lower-cased, so "NIP" and "nip" select the same case, while fraza itself
            // keeps its case.
            switch (rozpoznajPo.ToLower())
            {
                #region [A] wyszukanie po symbolu
                case "symbol":
                    if (fraza == "")
                        throw new SystemException("Puste pole: symbol; ");

                    // The same symbol lookup as the enum-keyed overload: a symbol that is not
                    // found gives null.
                    return dbPodmioty.Znajdz(fraza)?.Dane;
                #endregion [A] wyszukanie po symbolu
                #region [B] wyszukanie po nazwie firmy
                case "nazwa":
                    if (fraza == "")
                        throw new SystemException("Puste pole: Nazwa Kontrahenta; ");
                    // As in the enum overload, "&" is removed before searching by name.
                    fraza = fraza.Replace("&", "");
                    var WSK_K = dbPodmioty.Dane.WyszukajWgNazwy(fraza);
                    // One hit returns it, several throw, and none breaks to the final null.
                    if (WSK_K != null && WSK_K.Count() == 1)
                    {
                        return WSK_K.First();
                    }
                    else if (WSK_K.Count() > 1)
                    {
                        throw new SystemException("Istnieje kilka podmiotów o takiej samej nazwie (" + fraza + ").\n");
                    }
                    break;
                #endregion [B] wyszukanie po nazwie firmy
                #region [C] wyszukanie po nr NIP
                case "nip":
                    if (fraza == "")
                        throw new SystemException("Puste pole: NIP; ");

                    // Exact search first, then a second search after removing hyphens and spaces
                    // when nothing was found.
                    var WSK_NIP = dbPodmioty.Dane.WyszukajWgNIP(fraza);
                    if (WSK_NIP.Count() == 0)
                    {
                        string _NIP;
                        _NIP = fraza.Replace("-", "");
                        _NIP = _NIP.Replace(" ", "");
                        WSK_NIP = dbPodmioty.Dane.WyszukajWgNIP(_NIP);
                    }

                    // The uniqueness check covers the result of whichever search ran last.
                    if (WSK_NIP.Count() == 1)
                    {
                        return WSK_NIP.First();
                    }
                    else if (WSK_NIP.Count() > 1)
                    {
                        throw new SystemException("Istnieje kilka podmiotów o takiem samym nr NIP (" + fraza + ").\n");
                    }
                    break;
                #endregion [C] wyszukanie po nr NIP
                #region [D] wyszukanie po nr NIP-UE
                case "nipue":
                    if (fraza == "")
                        throw new SystemException("Puste pole NIPUE; ");

                    // An in-memory exact match on NIPUE that returns the first hit.
                    return dbPodmioty.Dane.Wszystkie().ToList().Where(p => p.NIPUE == fraza).FirstOrDefault();
                #endregion [D] wyszukanie po nr NIP-UE
                #region [E] wyszukanie po nr REGON
                case "regon":
                    if (fraza == "")
                        throw new SystemException("Puste pole REGON; ");

                    // Reads REGON through the Firma navigation on every subject in memory, and
                    // returns the first exact match; a person, who has no Firma, is passed over.
                    return dbPodmioty.Dane.Wszystkie().ToList().Where(p => p.Firma?.REGON == fraza).FirstOrDefault();
                #endregion [E] wyszukanie po nr REGON
                #region [F] wyszukanie po polu "własnym"
                // Any key not listed above is taken as the name of a custom field, so a misspelt
                // key such as "nipp" is looked up as a field name.
                default:
                    if (fraza == "")
                        throw new SystemException("Puste pole własne; ");

                    // Each field value is turned to text with ToString and compared exactly with
                    // fraza; the first subject that matches is returned. An unset value (null)
                    // matches nothing.
                    return dbPodmioty.Dane.Wszystkie().ToList().Where(p => p.PolaWlasneAdv2.PobierzWartoscPola(rozpoznajPo)?.ToString() == fraza).FirstOrDefault();
                #endregion [F] wyszukanie po polu "własnym"
            }
            return null;
        }
        #endregion Szukaj po podanym parametrze
        #region Szukaj po targecie identyfikującym 
        /// <summary>
        /// Szuka kontrahenta najpierw wg NIP, NIP-UE lub nazwy skróconej, a gdy nie znajdzie - wg symbolu.
        /// </summary>
        /// <param name="fraza">Szukana wartość</param>
        /// <returns>Znaleziony podmiot lub null</returns>
        public static InsERT.Moria.ModelDanych.Podmiot Kontrahent_Szukaj(string fraza)
        {
            // Stays null when every step fails, because the catch below ignores the error and
            // returns this variable.
            Podmiot kontrahent = null;
            try
            {
                // Loads all subjects and matches in one pass on exact NIP, exact NIPUE, or short
                // name compared without regard to case; the first hit in list order wins.
                kontrahent = Sfera.PodajObiektTypu<IPodmioty>().Dane
                   .Wszystkie()
                   .ToList()
                   .Where(x => x.NIP == fraza || x.NIPUE == fraza || x.NazwaSkrocona.ToLower() == fraza.ToLower())
                   .FirstOrDefault();

                // The symbol lookup runs only when none of the three fields matched.
                if (kontrahent == null)
                {
                    // Here .Dane is read without a null check, so when the symbol lookup finds
                    // nothing, the exception is swallowed by the empty catch and null is returned.
                    kontrahent = Sfera.PodajObiektTypu<IPodmioty>().Znajdz(fraza).Dane;
                }

            }
            catch { }
            return kontrahent;
        }
        #endregion Szukaj po targecie identyfikującym
        #region Szukaj w Osobach
        /// <summary>
        /// Szuka kontrahenta w Osobie. Trzeba uzupełnić wszystkie pola, chociaż w ulicy i mieście wystarczy część np. upr
        /// </summary>
        /// <param name="imie">Imię</param>
        /// <param name="nazwisko">Nazwisko</param>
        /// <param name="ulica">Ulica lub jej część</param>
        /// <param name="miasto">Miasto lub jego część</param>
        /// <returns>Znaleziona osoba lub null</returns>
        public static InsERT.Moria.ModelDanych.Podmiot Osoba_Szukaj(string imie, string nazwisko, string ulica, string miasto)
        {
            // First and last names must match exactly, while the street and city need only appear
            // as substrings of the full address line; for example, "upr" matches any address line
            // that contains it.
            return Sfera.PodajObiektTypu<IPodmioty>().Dane
                .WszystkieOsoby()
                .Where(x => x.Osoba.Imie == imie && x.Osoba.Nazwisko == nazwisko && x.AdresPodstawowy.LiniaCalosc.Contains(ulica) && x.AdresPodstawowy.LiniaCalosc.Contains(miasto))
                .FirstOrDefault();
        }
        #endregion Szukaj w Osobach
        #endregion [Kontrahent_Szukaj]

        #region Sprawdzanie NIP
        /// <summary>
        /// Returns true only when a subject with this NIP exists and the first one found is marked
        /// as the user's own company; an unknown NIP gives false.
        /// </summary>
        public static bool CzyNIPPoprawny(string NIP)
        {
            // The NIP is searched exactly as given, with no removal of hyphens or spaces as in the
            // lookup methods.
            IQueryable<Podmiot> wsk = Sfera.PodajObiektTypu<IPodmioty>().Dane.WyszukajWgNIP(NIP);
            return ((wsk.Count() > 0) ? (wsk.FirstOrDefault().JestMojaFirma()) : false);
        }
        #endregion Sprawdzanie NIP
        #endregion [Kontrahent]

        #region [Zamówienie z Dostawcą]
        /// <summary>
        /// Konfiguracje dokumentów
        /// </summary>
        private static IKonfiguracje KonfiguracjeDokumentow = null;
        /// Zamówienie od klienta
        private static IZamowienieOdKlienta Zamowienie = null;

        #region [Towar]
        /// <summary>
        /// Dodaje pozycję asortymentu do zamówienia
        /// </summary>
        /// <param name="idAsortymentu"></param>
        /// <param name="ilosc"></param>
        public static void Zamowienie_DodajPozycje(int idAsortymentu, int ilosc, decimal cenaBruttoJm)
        {
            // Zamowienie starts null and this method never creates it, so an order must be
            // assigned to it before lines are added.
            if (Zamowienie == null)
            {
                throw new Exception("Nie można dodać pozycji do zamówienia, ponieważ nie zostało poprawnie utworzone.");
            }
            else
            {
                // An id of 0 or less adds nothing and raises no error.
                if (idAsortymentu > 0)
                {
                    // Finds the product by id through a query and takes its sales unit, which the
                    // new line uses as its unit.
                    var asortyment = Sfera.PodajObiektTypu<IAsortymenty>().Dane.Wszystkie().Where(a => a.Id == idAsortymentu).FirstOrDefault();
                    if (asortyment == null) throw ExBrakTowaru;
                    // The quantity is passed as an int, so only whole numbers of units can be
                    // ordered through this method.
                    IPozycjaDokumentu pozycjaDokumentu = Zamowienie.Pozycje.Dodaj(asortyment, ilosc, asortyment.JednostkaSprzedazy);
                    // Sets the gross unit price after discount, and replaces whatever price the
                    // new line was given when it was added.
                    pozycjaDokumentu.Cena.BruttoPoRabacie = cenaBruttoJm;
                }
            }
        }

        #endregion [Towar]
        #endregion [Zamówienie z Dostawcą]

        #region [Dokumenty]
        #region Pobierz dane z pola własnego
        /// <summary>
        /// Pobiera wskazane pole własne.
        /// </summary>
        /// <param name="sfera">Instancja dostępu do Sfery.</param>
        /// <param name="id_dok">Id dokumentu.</param>
        /// <param name="sTyp">Typ dokumentu.</param>
        /// <param name="sPW">Unikalna nazwa pola własnego.</param>
        /// <returns>Wartość pola własnego jako tekst</returns>
        public static string Dokument_PobierzPW(Uchwyt sfera, int id_dok, string sTyp, string sPW, bool bCicho = true)
        {
            // The empty string is returned when the handle is null, the document is missing, or an
            // error is swallowed.
            string pw = "";
            try
            {
                // Uses the handle passed in, not the shared Sfera, so a caller can work against
                // another session.
                if (sfera != null)
                {
                    var SprDS = sfera
                  .PodajObiektTypu<IDokumentySprzedazy>();
                    // Matches on the document's Id only; sTyp does not narrow the search.
                    DokumentDS dokumentDS = SprDS.Dane
                         .Wszystkie()
                         .Where(dok => dok.Id == id_dok)
                         .FirstOrDefault();
                    if (dokumentDS != null)
                    {
                        // Convert.ToString turns a null field value into an empty string, so an
                        // unset field gives "" and not null.
                        pw = Convert.ToString(dokumentDS.PobierzEncjeZaawansowanychPolWlasnych().PobierzWartoscPola(sPW));
                    }
                }
            }
            catch (Exception ex)
            {
                // With bCicho true (the default), errors are silent and "" comes back; otherwise a
                // new Exception is thrown that keeps only the message and drops the original type
                // and stack trace.
                if (!bCicho)
                {
                    throw new Exception(ex.Message);
                }
            }
            return pw;
        }
        /// <summary>
        /// Same steps as the overload above, but it reads through the shared static Sfera.
        /// </summary>
        public static string Dokument_PobierzPW(int id_dok, string sTyp, string sPW, bool bCicho = true)
        {
            string pw = "";
            try
            {
                //pola wlasne

                if (Sfera != null)
                {
                    var SprDS = Sfera
                  .PodajObiektTypu<IDokumentySprzedazy>();

                    DokumentDS dokumentDS = SprDS.Dane
                         .Wszystkie()
                         .Where(dok => dok.Id == id_dok)
                         .FirstOrDefault();
                    if (dokumentDS != null)
                    {
                        // A null field value becomes "", so the caller cannot tell an unset field
                        // from one holding an empty string.
                        pw = Convert.ToString(dokumentDS.PobierzEncjeZaawansowanychPolWlasnych().PobierzWartoscPola(sPW));
                    }
                }
            }
            catch (Exception ex)
            {
                // Same error rule: silent by default, and rethrown with only the message when
                // bCicho is false.
                if (!bCicho)
                {
                    throw new Exception(ex.Message);
                }
            }

            return pw;
        }
        #endregion Pobierz dane z pola własnego

        #region Ustaw dane w polu własnym
        /// <summary>
        /// Pozwala ustawić wartość w polu własnym zdefiniowanym w nexo.
        /// </summary>
        /// <param name="sfera">Instancja dostępu do Sfery.</param>
        /// <param name="id_dok">ID dokumentu.</param>
        /// <param name="sTyp">Typ dokumentu.</param>
        /// <param name="sPW">Unikalna nazwa pola własnego.</param>
        /// <param name="sPoleWartosc">Wartość do ustawienia w polu.</param>
        /// <returns>Wynik zapisu dokumentu</returns>
        public static bool Dokument_UstawPW(Uchwyt sfera, int id_dok, string sTyp, string sPW, string sPoleWartosc, bool bCicho = true)
        {
            // Stays false unless the save below runs and reports success.
            bool bWynik = false;

            try
            {
                if (sfera != null)
                {
                    //tworzymy instancję zunifikowanego dostępu do dokumentów
                    IDokumentySprzedazy global = sfera.PodajObiektTypu<IDokumentySprzedazy>();
                    // Takes the data entity by id, then opens it as a business object with Znajdz,
                    // because only that object can be saved.
                    using (IDokumentSprzedazy dokument = global.Znajdz(global.Dane.Wszystkie()
                        .Where(dok => dok.Id == id_dok)
                        .FirstOrDefault()))
                    {
                        if (dokument != null)
                        {
                            // The value is always stored as a string object, whatever type the
                            // field has.
                            dokument.Dane.PobierzEncjeZaawansowanychPolWlasnych().UstawWartoscPola(sPW, (object)sPoleWartosc);
                        }

                        //zwracamy bool na podstawie wyniku zapisu
                        bWynik = ((IObiektBiznesowy)dokument).Zapisz();
                    }
                }
            }
            catch (Exception ex)
            {
                // By default a failed lookup, write or save returns false; when bCicho is false
                // the error is rethrown with only its message.
                if (!bCicho)
                {
                    throw new Exception(ex.Message);
                }
            }

            return bWynik;
        }
        /// <summary>
        /// The same write-and-save steps as the overload above, run through the shared static
        /// Sfera.
        /// </summary>
        public static bool Dokument_UstawPW(int id_dok, string sTyp, string sPW, string sPoleWartosc, bool bCicho = true)
        {
            bool bWynik = false;

            try
            {
                if (Sfera != null)
                {
                    //tworzymy instancję zunifikowanego dostępu do dokumentów
                    IDokumentySprzedazy global = Sfera.PodajObiektTypu<IDokumentySprzedazy>();
                    using (IDokumentSprzedazy dokument = global.Znajdz(global.Dane.Wszystkie()
                        .Where(dok => dok.Id == id_dok)
                        .FirstOrDefault()))
                    {
                        if (dokument != null)
                        {
                            // Writes the value as a string object into the document's
                            // custom-field entity.
                            dokument.Dane.PobierzEncjeZaawansowanychPolWlasnych().UstawWartoscPola(sPW, (object)sPoleWartosc);
                        }

                        //zwracamy bool na podstawie wyniku zapisu
                        bWynik = ((IObiektBiznesowy)dokument).Zapisz();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors give false by default, or a message-only exception when bCicho is false.
                if (!bCicho)
                {
                    throw new Exception(ex.Message);
                }
            }

            return bWynik;
        }
        #endregion Ustaw dane w polu własnym

        /// <summary>
        /// Goście z panelu nie wpisują wartości typu bool, ale tekst, więc tutaj zamianiamy "1", "true", "True", "tRuE" itd na bool
        /// </summary>
        /// <param name="wartosc">Tekst do zamiany</param>
        /// <returns>Wartość logiczna</returns>
        private static bool ZamienStringNaBool(string wartosc)
        {
            // Every input other than "1" or "true" ends as false, including empty text.
            bool wartoscBool = false;
            try
            {
                // Lower-casing and removing spaces first makes " TrUe " match as "true"; a null
                // input makes ToLower throw, the catch ignores it, and the result is false.
                wartosc = wartosc.ToLower().Replace(" ", "");
                if (!string.IsNullOrEmpty(wartosc))
                {
                    // Example: "1" and "T R U E" give true, while "yes" and "0" give false.
                    wartoscBool = (wartosc == "1" || wartosc == "true");
                }
            }
            catch { }
            return wartoscBool;
        }
        #endregion [Dokumenty]
    }

    /// <summary>
    /// The lookup method taking this enum has no case for Ulica, so passing it always yields null.
    /// </summary>
    public enum NexoRozpoznajKontrahentaPo { Symbol = 0, Nazwa = 1, Ulica = 2, NIP = 3, NIPUE = 4 }
    public enum NexoRozpoznajTowarPo { Symbol = 0, Nazwa = 1, KodKreskowy = 2, SymbolDostawcy = 3 }

    #region [Typ Dokumentu]
    /// <summary>
    /// Every member has an explicit number, so reordering or inserting members does not change the
    /// stored integer values.
    /// </summary>
    public enum TypDokumentuNexo { DokumentDZ = 0, DokumentDS = 1, DokumentWZ = 2, DokumentPZ = 3, DokumentPW = 4, DokumentZD = 5, DokumentZK = 6, DokumentMMW = 7, DokumentMMP = 8, DokumentRW = 9, DokumentKWZ = 10, DokumentKRW = 11, DokumentKPW = 12, DokumentKPZ = 13 }
    public enum ZrealizujJako { FS = 0, PA = 1, PAi = 2, FZ = 3, PZ = 4, PZv = 5, WZ = 6, WZv = 7, RW = 8, RR = 9, PW = 10, FR = 11 }
    #endregion [Typ Dokumentu]
}
