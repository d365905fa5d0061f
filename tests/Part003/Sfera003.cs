using InsERT.Zaslepka;
using H = NexoHelperClass.Core.NexoHelperClass;

namespace iAnalityk.Tests.Part003
{
    /// <summary>
    /// Starts Sfera, as the program does, on a new in-memory database of the SDK stand-in that
    /// holds one operator, and logs that operator in.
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
    }
}
