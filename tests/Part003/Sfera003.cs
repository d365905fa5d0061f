using System.Linq;
using InsERT.Moria.Dokumenty.Logistyka;
using InsERT.Moria.ModelDanych;
using InsERT.Zaslepka;
using H = NexoHelperClass.Core.NexoHelperClass;

namespace iAnalityk.Tests.Part003
{
    /// <summary>
    /// Starts Sfera, as the program does, on a new in-memory database of the SDK stand-in that
    /// holds one operator, logs that operator in, and puts records into that database.
    /// </summary>
    internal static class Sfera003
    {
        internal const string Serwer = "serwer", Baza = "firma", Login = "Szef", Haslo = "tajne";

        internal static BazaDanych Uruchom(bool zaloguj = true)
        {
            var baza = BazaDanych.Utworz(Serwer, Baza);
            baza.Dodaj(new Operator { Login = Login, Haslo = Haslo });
            H.UruchomSfere(Serwer, Baza);
            if (zaloguj)
                H.ZalogujOperatoraSfery(Login, Haslo);
            H.CzyscWarningiErrory();
            return baza;
        }

        internal static Asortyment Towar(this BazaDanych baza, string symbol, string nazwa = "Towar")
        {
            return baza.Dodaj(new Asortyment { Symbol = symbol, Nazwa = nazwa });
        }

        /// <summary>
        /// A document of one line: 2 of the product, under the delivery code if one is given.
        /// </summary>
        internal static T Dokument<T>(this BazaDanych baza, Asortyment towar, string kodDostawy = null) where T : Dokument, new()
        {
            var dokument = new T();
            dokument.Pozycje.Add(new PozycjaDokumentu { LP = 1, Asortyment = towar, Ilosc = 2, KodDostawy = kodDostawy });
            return baza.Dodaj(dokument);
        }

        internal static IQueryable<Dokument> Dokumenty()
        {
            return H.Sfera.PodajObiektTypu<IDokumenty>().Dane.Wszystkie();
        }
    }
}
