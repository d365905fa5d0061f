/*
 * Wraps one shared InsERT nexo Sfera handle, kept in the static Sfera property, and offers helpers
 * for products stored in it. UruchomSfere must run first to connect. ZalogujOperatoraSfery then
 * logs an operator in and loads the document configuration. After that, the product helpers can be
 * used: they read names and stock, set units of measure and VAT rates, and assign features and
 * groups. Failures that do not stop the work are collected as text in the warning and error
 * properties, which CzyscWarningiErrory empties. ZakonczSfere closes the connection, disposes and
 * clears the handle, and each start calls it first, so at most one handle is held.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using InsERT.Moria.API;
using InsERT.Moria.Asortymenty;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Sfera;
using InsERT.Moria.Slowniki;
using InsERT.Mox.Product;

namespace NexoHelperClass.Core
{
    public static partial class NexoHelperClass
    {
        private static FormaPlatnosci formaPlatnosci;
        /// <summary>
        /// The single connection handle that every method here reads. It is null until UruchomSfere
        /// succeeds, and a failed start, a failed login or ZakonczSfere sets it back to null.
        /// </summary>
        public static Uchwyt Sfera { get; set; }

        // dodatkowe
        public static string warningi_DodawaniaProduktow { get; private set; }
        public static string warningi_DodawaniaKontrahentow { get; private set; }
        public static string errory_DodawaniaProduktow { get; private set; }
        public static string errory_DodawaniaKontrahentow { get; private set; }
        /// <summary>
        /// Reset to 1 January 1900 on every start, whichever UruchomSfere overload runs.
        /// </summary>
        public static DateTime NajstarszaData { get; private set; }
        /// <summary>
        /// Set to true only by the string-login overload of ZalogujOperatoraSfery, and back to false
        /// by ZakonczSfere.
        /// </summary>
        public static bool bZalogowano { get; private set; }

        /// <summary>
        /// Konsturktor włączający aplikację sfery. Zalogowanie się na operatora następuje osobno.
        /// </summary>
        /// <param name="sSerwer">Serwer sfery.</param>
        /// <param name="sBaza">Baza danych.</param>
        /// <param name="bAutentykacja">Czy chcemy logować się do sfery przez konto SQL?</param>
        /// <param name="sSQLuser">Login konta SQL.</param>
        /// <param name="sSQLPassword">Hasło konta SQL (domyślny parametr).</param>
        /// <exception cref="Exception"></exception>
        public static void UruchomSfere(string sSerwer, string sBaza, bool bAutentykacja = true, string sSQLuser = "sa", string sSQLPassword = "")
        {
            // Assigned before the try, so the date is reset even when connecting fails.
            NajstarszaData = new DateTime(1900, 1, 1);
            InsERT.Moria.Sfera.DanePolaczenia danePolaczenia;
            try
            {
                // Closes any handle left from an earlier start, so a repeated start does not keep
                // two connections.
                ZakonczSfere();
                // When bAutentykacja is true, the overload without a user or password is used.
                // When it is false, sSQLuser and sSQLPassword are passed to Jawne.
                if(bAutentykacja)
                    danePolaczenia = InsERT.Moria.Sfera.DanePolaczenia.Jawne(sSerwer, sBaza, true);
                else
                    danePolaczenia = InsERT.Moria.Sfera.DanePolaczenia.Jawne(sSerwer, sBaza, false, sSQLuser, sSQLPassword);

                // DostepDoUI = false connects without the user interface, and the handle is opened
                // for ProductId.Subiekt.
                Sfera = new MenedzerPolaczen { DostepDoUI = false }.Polacz(danePolaczenia, ProductId.Subiekt);
            }
            catch (Exception exc)
            {
                // On any failure the half-built handle is disposed and cleared, so
                // CzySferaUruchomiona reports false afterwards. The exception is then rethrown as
                // a new Exception that carries only the original message.
                if (Sfera != null) Sfera.Dispose();
                danePolaczenia = null;
                Sfera = null;
                GC.Collect();
                throw new Exception(exc.Message);
            }
        }

        /// <summary>
        /// Returns the SQL connection of the current handle, so Sfera must have been started first.
        /// </summary>
        public static SqlConnection PodajPolaczenie()
        {
            var tmp = Sfera.PodajPolaczenie().ConnectionString;
            InsERT.Moria.Sfera.DanePolaczenia.Odbierz();
            return Sfera.PodajPolaczenie();
        }

        /// <summary>
        /// Konstruktor włączający aplikację sfery (uproszczony) - dane połączenia muszą być podane wcześniej. Połączenie będzie sprawdzane.
        /// Zalogowanie się na operatora następuje osobno.
        /// </summary>
        public static void UruchomSfere()
        {
            NajstarszaData = new DateTime(1900, 1, 1);
            DanePolaczenia danePolaczenia;
            try
            {
                // This overload takes the connection data from DanePolaczenia.Odbierz(), so that
                // data must already be available. Otherwise it connects the same way as the
                // overload with parameters.
                ZakonczSfere();
                danePolaczenia = InsERT.Moria.Sfera.DanePolaczenia.Odbierz();
                Sfera = new MenedzerPolaczen { DostepDoUI = false }.Polacz(danePolaczenia, InsERT.Mox.Product.ProductId.Subiekt);

            }
            catch (Exception exc)
            {
                // Same cleanup as the other overload, but the original exception object is
                // rethrown.
                if (Sfera != null) Sfera.Dispose();
                danePolaczenia = null;
                Sfera = null;
                GC.Collect();
                throw exc;
            }
        }

        /// <summary>
        /// Loguje operatora do sfery.
        /// </summary>
        /// <param name="sLogin">Login operatora.</param>
        /// <param name="sLoginPassword">Hasło operatora.</param>
        /// <returns>Zwraca bool czy operatorowi udało się zalogować.</returns>
        public static bool ZalogujOperatoraSfery(string sLogin, string sLoginPassword)
        {
            // Records only whether the handle should be disposed if an exception is caught.
            bool zwolnijUchwyt;

            if (Sfera != null)
            {
                zwolnijUchwyt = true;
                try
                {
                    // A false result from ZalogujOperatora sets the flag to false before throwing.
                    // The handle is therefore kept open after a wrong password, so the caller can
                    // retry without starting again.
                    if (!Sfera.ZalogujOperatora(sLogin, sLoginPassword))
                    {
                        zwolnijUchwyt = false;
                        throw new Exception("Nieprawidłowe hasło użytkownika.");
                    }
                    // Runs only after a successful login. If it throws, the flag is still true, so
                    // the handle is disposed and cleared.
                    PrzygotujPoUruchomieniu();
                    bZalogowano = true;
                    return true;
                }
                catch (Exception exc)
                {
                    if (zwolnijUchwyt)
                    {
                        Sfera.Dispose();
                        Sfera = null;
                    }
                    throw exc;
                }
            }
            else

                throw ExBrakSfery;
        }

        /// <summary>
        /// Loguje operatora do sfery.
        /// </summary>
        /// <param name="sLogin">Globalny identyfikator operatora.</param>
        /// <param name="sLoginPassword">Hasło operatora.</param>
        /// <returns>Zwraca bool czy operatorowi udało się zalogować.</returns>
        public static bool ZalogujOperatoraSfery(Guid sLogin, string sLoginPassword)
        {
            if (Sfera != null)
            {
                try
                {
                    try
                    {
                        // A false result, or an exception, leads to one more call below, and a
                        // false result from that call becomes an ArgumentException.
                        if (!Sfera.ZalogujOperatora(sLogin, sLoginPassword)) throw new ArgumentException("Nieprawidłowa login lub hasło użytkownika.");
                    }
                    catch
                    {
                        if (!Sfera.ZalogujOperatora(sLogin, sLoginPassword))
                            throw new ArgumentException("Nieprawidłowa login lub hasło użytkownika.");
                    }
                    PrzygotujPoUruchomieniu();
                    return true;
                }
                catch (Exception exc)
                {
                    // Unlike the string overload, every failure here, a wrong password included,
                    // disposes and clears the handle.
                    Sfera.Dispose();
                    Sfera = null;
                    throw exc;
                }
            }
            else
                throw ExBrakSfery;
        }

        /// <summary>
        /// Wylogowuje operatora i usuwa obiekt sfery. Należy używać wychodząc z aplikacji.
        /// </summary>
        /// <exception cref="Exception"></exception>
        public static void ZakonczSfere()
        {
            // Does nothing when no handle exists. Any exception while closing is swallowed, so the
            // start methods can call this unconditionally.
            if (Sfera != null)
            {
                try
                {
                    if (Sfera != null)
                    {
                        // Closes the connection returned by PodajPolaczenie, disposes the handle,
                        // which ends the operator's session, and then drops the reference to it.
                        Sfera.PodajPolaczenie().Close();
                        Sfera.Dispose();
                        Sfera = null;
                        bZalogowano = false;
                    }
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Sprawdza czy sfera została włączona
        /// </summary>
        /// <returns>Zwraca dla Ciebie true/false czy jest włączona</returns>
        public static bool CzySferaUruchomiona()
        {
            try
            {
                // Checks only that the handle reference is not null. It does not test whether the
                // connection still works.
                return (Sfera != null) ? true : false;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Called by both login overloads after a successful login. It fills KonfiguracjeDokumentow
        /// from the logged-in handle.
        /// </summary>
        private static void PrzygotujPoUruchomieniu()
        {
            KonfiguracjeDokumentow = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IKonfiguracje>();
        }

        /// <summary>
        /// Sets all four texts to empty strings, not null, so later += appends start from an empty
        /// value.
        /// </summary>
        public static void CzyscWarningiErrory()
        {
            warningi_DodawaniaKontrahentow = "";
            warningi_DodawaniaProduktow = "";
            errory_DodawaniaKontrahentow = "";
            errory_DodawaniaProduktow = "";
        }

        /// <summary>
        /// Zwraca ilość towaru dostępną w magazynie i nazwę podanego towaru.
        /// </summary>
        /// <param name="idTw">Identyfikator towaru do sprawdzenia.</param>
        /// <param name="symbolMagazynu">Magazyn na którym towar ma być szukany</param>
        /// <param name="nazwa">Nazwa towaru (pusta dla usługi).</param>
        /// <returns>Zwraca ilość dostępną (-1 dla usługi)</returns>
        /// <exception cref="Exception">Zwraca wyjątki.</exception>
        public static decimal Towar_PobierzStan(int idTw, string symbolMagazynu, out string nazwa)
        {
            // Sfera is used before the try, so a missing handle fails here before the product
            // lookup starts.
            var asortymenty = Sfera.PodajObiektTypu<IAsortymenty>();

            try
            {
                // Looks the product up by Id across all products. An unknown Id throws
                // ExBrakTowaru, and nazwa is then never assigned.
                var towar = asortymenty.Dane.Wszystkie().Where(a => a.Id == idTw).FirstOrDefault();
                if (towar == null) throw ExBrakTowaru;
                else
                {
                    // Services return -1 with an empty name. Goods return their name and a stock
                    // value.
                    if (!towar.Rodzaj.CzyUsluga())
                    {
                        nazwa = towar.Nazwa;
                        // A product with no stock records returns 0 without checking the warehouse
                        // symbol. If records exist but none matches symbolMagazynu, ExBrakMagazynu
                        // is thrown. For example, records only for "MAG" and a request for "X"
                        // throws.
                        if (towar.StanyMagazynowe.Count > 0)
                        {
                            var stan = towar.StanyMagazynowe.Where(s => s.Magazyn.Symbol == symbolMagazynu).FirstOrDefault();
                            if (stan == null) throw ExBrakMagazynu;
                            else return stan.IloscDostepna;
                        }
                        else return 0;
                    }
                    else
                    {
                        nazwa = "";
                        return -1;
                    }
                }
            }
            catch (Exception exc)
            {
                // zwraca wyjątek i odpowiednia informacje
                throw exc;
            }
        }

        /// <summary>
        /// Sets the base unit of a product, and it does not save the product itself. Only an empty
        /// string is replaced by "szt".
        /// </summary>
        private static void Towar_DodajZmienJM(InsERT.Moria.Asortymenty.IAsortyment towar, string jm)
        {
            if (jm == "") jm = "szt";

            var jednostki = Sfera.PodajObiektTypu<IJednostkiMiar>();
            var nowaJM = jednostki.Znajdz(jm);
            if (nowaJM != null)
            {
                // A product with no base unit gets the found unit added. A product that already
                // has one is changed only when the unit Ids differ, so passing the current unit
                // does nothing.
                if (towar.JednostkiMiary.PobierzPodstawowaJednostkaMiary() == null)
                { //brak jednostki podstawowej, dodajemy jednostke
                    towar.JednostkiMiary.DodajPodstawowaJednostkeMiary(nowaJM.Dane);
                    return;
                }
                else
                {
                    var obecnaJM = towar.JednostkiMiary.PobierzPodstawowaJednostkaMiary().JednostkaMiary;
                    if (nowaJM.Dane.Id != obecnaJM.Id) //jest inna jednostka od ustwaionej
                        towar.JednostkiMiary.DodajPodstawowaJednostkeMiary(nowaJM.Dane);
                }
            }
            else
            { // jednostki nie ma w bazie tworzymy
                // An unknown unit is created with its symbol and name both set to jm and precision
                // 0. If saving it fails, the default Sztuka unit is used instead, and the listed
                // errors are dropped.
                using (var stworzonaJM = jednostki.Utworz())
                {
                    stworzonaJM.Dane.Symbol = jm;
                    stworzonaJM.Dane.Nazwa = jm;
                    stworzonaJM.Dane.Precyzja = 0;
                    if (stworzonaJM.Zapisz())
                        towar.JednostkiMiary.DodajPodstawowaJednostkeMiary(stworzonaJM.Dane);
                    else
                    {
                        towar.JednostkiMiary.DodajPodstawowaJednostkeMiary(jednostki.DaneDomyslne.Sztuka);
                        stworzonaJM.WypiszBledy();
                        Rozszerzenia.bledy = null; //usuwam bledy, by funkcja się nie wykonała.
                    }
                }
            }
        }

        /// <summary>
        /// Sets the product VAT rate from a number that may be a fraction or a percentage, and it
        /// does not save the product. Values below 1 are treated as fractions, so 0.23 becomes 23,
        /// while 23 stays 23. A value of 0.5 becomes 50, so a rate below 1 percent cannot be given.
        /// </summary>
        private static void Towar_DodajZmienVAT(InsERT.Moria.Asortymenty.IAsortyment towar, decimal vat)
        {
            if (vat < 1)
                vat = vat * 100;

            // The symbol is built from the decimal text: any dot becomes a comma and ",00" is
            // removed. For example, 23.00 gives "23" and 8.5 gives "8,5". The exact text depends
            // on how decimal.ToString formats in the current culture.
            string sVat = vat.ToString();
            sVat = sVat.Replace(".", ",");
            sVat = sVat.Replace(",00", "");

            var stawki = Sfera.PodajObiektTypu<IStawkiVat>();
            var nowaStawka = stawki.Znajdz(sVat);

            if (nowaStawka != null)
            {
                // An existing rate is set for both sales and purchases.
                towar.Dane.StawkaVatSprzedaz = nowaStawka.Dane;
                towar.Dane.StawkaVatKupno = nowaStawka.Dane;
                return;
            }
            else
            {
                try
                {
                    // When no rate has this symbol, a new one is created, with Stawka stored as a
                    // fraction, for example 23 → 0.23. If it saves, it is set for both sales and
                    // purchases.
                    nowaStawka = stawki.Utworz();

                    nowaStawka.Dane.Symbol = sVat;
                    nowaStawka.Dane.Nazwa = "Stawka VAT " + sVat + "%";
                    nowaStawka.Dane.Stawka = vat / 100;
                    if (nowaStawka.Zapisz())
                    {
                        towar.Dane.StawkaVatSprzedaz = nowaStawka.Dane;
                        towar.Dane.StawkaVatKupno = nowaStawka.Dane;
                        nowaStawka.Dispose();
                    }
                    else
                    {
                        nowaStawka.WypiszBledy();
                        //w tym momencie od razu dodane do listy errorów, ponieważ nieistotny tutaj jest obiekt, a błąd nie powoduje zatrzymania działania programu
                        warningi_DodawaniaProduktow += "Błąd przy tworzeniu Stawka Vat Sprzedaży (" + sVat + ") - " + Rozszerzenia.getBledy() + "\n";
                        Rozszerzenia.bledy = null; //usuwam bledy, by funkcja się nie wykonała.
                        nowaStawka.Dispose();
                    }
                }
                catch (Exception)
                {   //jak wszystko zawiedzie to ustawiam domyślną stawkę.
                    // Any exception while creating the rate falls back to the default 23% sales
                    // rate, and adds a warning.
                    nowaStawka?.Dispose();
                    towar.Dane.StawkaVatSprzedaz = stawki.DaneDomyslne.Stawka23;
                    warningi_DodawaniaProduktow += "Nie udało się odczytać poprawnie wartości stawki VAT " + sVat + ", ustawiono domyślną.\n";
                }
            }
        }

        // ------------------ SEKCJA TOWARÓW, KATEGORI I CECH --------------------

        /// <summary>
        /// Służy do pobrania nazwy przy pomocy Id z asortymentu
        /// </summary>
        /// <param name="idAsortymentu">Id z bazy danych</param>
        /// <returns>Nazwa towaru z bazy danych</returns>
        /// <exception cref="Exception">Wyjątek</exception>
        public static string Towar_PobierzNazwe(int idAsortymentu)
        {
            // Returns an empty string for an unknown Id instead of throwing.
            var asor = Sfera.PodajObiektTypu<IAsortymenty>().Dane.Wszystkie().Where(a => a.Id == idAsortymentu).FirstOrDefault();
            if (asor != null) return asor.Nazwa;
            return "";
        }

        /// <summary>
        /// Służy do pobrania identyfikatorów całej listy produktów z podaną cechą.
        /// </summary>
        /// <param name="idCechy">Id wybranej cechy</param>
        /// <param name="listaPrzeslana">Jeżeli chcemy uzyskać wyniki z jakiejś listy można ją tutaj przekazać. (opcja) </param>
        /// <returns>Lista identyfikatorów pasujących produktów</returns>
        /// <exception cref="Exception">Wyjątek</exception>
        public static List<int> Towary_PobierzTowaryZCecha(int idCechy, List<int> listaPrzeslana = null)
        {
            // An unknown feature Id gives an empty list.
            var cecha = Sfera.PodajObiektTypu<InsERT.Moria.Asortymenty.ICechyAsortymentu>().Dane.Wszystkie().Where(ca => ca.Id == idCechy).FirstOrDefault();
            List<int> foundAsors = new List<int>();
            if (cecha != null)
            {
                var lista_asortymentow = cecha.Asortymenty; //pobieram listę asortymentów
                // With no listaPrzeslana, every product having the feature is returned. Otherwise
                // only the Ids also found in listaPrzeslana are returned, in the feature's own
                // order. For example, products [3, 5, 9] and a list [5, 9, 11] give [5, 9].
                if (listaPrzeslana == null) foundAsors = lista_asortymentow.Select(t => t.Id).ToList();
                else foundAsors = lista_asortymentow.Where(asor => listaPrzeslana.Contains(asor.Id)).Select(t => t.Id).ToList();
            }
            return foundAsors;
        }
        /// <summary>
        /// Służy do pobrania identyfikatorów całej listy produktów z podaną grupa.
        /// </summary>
        /// <param name="idGrupy">Id wybranej grupy</param>
        /// <param name="listaPrzeslana">Jeżeli chcemy uzyskać wyniki z jakiejś listy można ją tutaj przekazać. (opcja) </param>
        /// <returns>Lista identyfikatorów pasujących produktów</returns>
        /// <exception cref="Exception">Wyjątek</exception>
        public static List<int> Towary_PobierzTowaryZGrupa(int idGrupy, List<int> listaPrzeslana = null)
        {
            // Works the same way as Towary_PobierzTowaryZCecha, but over the products of a group.
            var grupa = Sfera.PodajObiektTypu<InsERT.Moria.Asortymenty.IGrupyAsortymentu>().Dane.Wszystkie().Where(g => g.Id == idGrupy).FirstOrDefault();
            List<int> foundAsors = new List<int>();
            if (grupa != null)
            {
                var lista_asortymentow = grupa.Asortymenty;
                if (listaPrzeslana == null) foundAsors = lista_asortymentow.Select(t => t.Id).ToList();
                else foundAsors = lista_asortymentow.Where(asor => listaPrzeslana.Contains(asor.Id)).Select(t => t.Id).ToList();
            }
            return foundAsors;
        }

        /// <summary>
        /// Dodaje cechę do towaru (tworzy cechę jak nie istnieje)
        /// </summary>
        /// <param name="idAsortymentu">Id asortymentu (towar, usługa, towar_produkcja</param>
        /// <param name="wartoscCechy">Nazwa cechy którą chcemy przypisać</param>
        /// <returns>Id tej cechy (dodanej/stworzonej) lub -1 w razie błędu</returns>
        public static int Towary_DodajCeche(int idAsortymentu, string wartoscCechy)
        {
            var listaAsortymentow = Sfera.PodajObiektTypu<InsERT.Moria.Asortymenty.IAsortymenty>();
            // Finds the product record by Id, then takes an editable object for it with Znajdz.
            // This object must be saved and disposed below.
            var asor = listaAsortymentow.Dane.Wszystkie().Where(a => a.Id == idAsortymentu).FirstOrDefault();
            if (asor == null) return -1;

            var asortyment = listaAsortymentow.Znajdz(asor);

            InsERT.Moria.Asortymenty.ICechyAsortymentu cechy = Sfera.PodajObiektTypu<InsERT.Moria.Asortymenty.ICechyAsortymentu>();
            // Features are matched by name. A matching feature is added to the product's feature
            // list, and a missing one is created first.
            InsERT.Moria.Asortymenty.ICechaAsortymentu cecha = cechy.Znajdz(wartoscCechy);

            if (cecha != null)
                asortyment.Dane.Cechy.Add(cecha.Dane);
            else
            {
                cecha = cechy.Utworz(); cecha.Dane.Nazwa = wartoscCechy;
                // If the new feature cannot be saved, its errors are appended to the product
                // warnings; the product is still saved without that feature, and -1 is returned.
                if (cecha.Zapisz())
                {
                    asortyment.Dane.Cechy.Add(cecha.Dane);
                    cecha.Dispose();
                }
                else
                {
                    cecha.WypiszBledy();
                    warningi_DodawaniaProduktow += Rozszerzenia.getBledy() + "\n";
                    cecha.Dispose();
                }
            }

            // Saving the product decides the result: on failure, its errors are appended to
            // errory_DodawaniaProduktow and -1 is returned. On success, the feature's Id is
            // returned, or -1 when the new feature was not saved and so has no Id.
            if (!asortyment.Zapisz())
            {   //nie zapisano asortymentu, wypisuje blad i zwracam -1
                asortyment.WypiszBledy();
                errory_DodawaniaProduktow += Rozszerzenia.getBledy() + "\n";
                asortyment.Dispose();    //zwalnia pamięć, musi być, bo nie dodal asortymentu
                return -1;
            }
            else
            {  // zapisano asortyment, pobieram identyfikator cechy i zwalniajac - zwracam
                var id = cecha.Dane.Id == 0 ? -1 : cecha.Dane.Id;
                asortyment.Dispose();
                return id;
            }

        }

        /// <summary>
        /// Dodaje grupę do towaru (tworzy grupę jak nie istnieje)
        /// </summary>
        /// <param name="idAsortymentu">Id asortymentu (towar, usługa, towar_produkcja</param>
        /// <param name="nazwaGrupy">Nazwa grupy którą chcemy przypisać</param>
        /// <returns>Id tej grupy (dodanej/stworzonej) lub -1 w razie błędu</returns>
        public static int Towary_DodajGrupe(int idAsortymentu, string nazwaGrupy)
        {
            var listaAsortymentow = Sfera.PodajObiektTypu<InsERT.Moria.Asortymenty.IAsortymenty>();
            var asor = listaAsortymentow.Dane.Wszystkie().Where(a => a.Id == idAsortymentu).FirstOrDefault();

            if (asor == null) return -1; // nie znaleziono asortymentu
            // Unlike features, a product holds a single group, so this assignment replaces any
            // group it had.
            var asortyment = listaAsortymentow.Znajdz(asor);
            InsERT.Moria.Asortymenty.IGrupyAsortymentu grupy = Sfera.PodajObiektTypu<InsERT.Moria.Asortymenty.IGrupyAsortymentu>();
            InsERT.Moria.Asortymenty.IGrupaAsortymentu grupa = grupy.Znajdz(nazwaGrupy);

            if (grupa != null)
                asortyment.Dane.Grupa = grupa.Dane;
            else
            {
                grupa = grupy.Utworz(); grupa.Dane.Nazwa = nazwaGrupy;
                // A group that cannot be saved adds a warning and gives -1, and the product keeps
                // its previous group.
                if (grupa.Zapisz())
                {
                    asortyment.Dane.Grupa = grupa.Dane;
                    grupa.Dispose();
                }
                else
                {
                    grupa.WypiszBledy();
                    warningi_DodawaniaProduktow += Rozszerzenia.getBledy() + "\n";
                    grupa.Dispose();
                    asortyment.Dispose();
                    return -1;
                }
            }

            // On a failed save, errors go to errory_DodawaniaProduktow and -1 is returned. On
            // success, the group's Id is returned.
            if (!asortyment.Zapisz())
            {   //nie zapisano asortymentu, wypisuje blad i zwracam -1
                asortyment.WypiszBledy();
                errory_DodawaniaProduktow += Rozszerzenia.getBledy() + "\n";
                asortyment.Dispose();    //zwalnia pamięć, musi być, bo nie dodal asortymentu
                return -1;
            }
            else
            {  // zapisano asortyment, pobieram identyfikator grupy i zwalniajac - zwracam
                var id = grupa.Dane.Id;
                asortyment.Dispose();
                return id;
            }
        }
    }
}
