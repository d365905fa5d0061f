/*
 * A short example of NexoHelperClass.Core, run on the SDK stand-in (stubs/InsERT): it puts a
 * warehouse, a product with its stock and a goods receipt into an in-memory database, starts Sfera
 * on it, logs in, and prints what a few calls return. SQL Server is not needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InsERT.Moria.ModelDanych;
using InsERT.Zaslepka;
using NexoHelperClass.Core;
using H = NexoHelperClass.Core.NexoHelperClass;

namespace NexoHelperClass.Przyklad
{
    /// <summary>
    /// Builds a small data set in a fresh database (an operator, warehouse "MAG", product "SR-8"
    /// with stock there and a goods receipt holding one line of 10), then starts Sfera on that same
    /// server and database, logs in as the seeded operator and runs helper calls, printing each
    /// result. The data must exist before Sfera starts, the login precedes the lookups, and
    /// ZakonczSfere comes last.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var baza = BazaDanych.Utworz("localhost", "demo");
            baza.Dodaj(new Operator { Login = "Szef", Haslo = "tajne" });
            var magazyn = baza.Dodaj(new Magazyn { Symbol = "MAG", Nazwa = "Główny" });
            var towar = baza.Dodaj(new Asortyment { Symbol = "SR-8", Nazwa = "Śruba M8" });
            // Links the stock record to the warehouse just added, so the query for "MAG" below has
            // a row to read.
            towar.StanyMagazynowe.Add(new StanMagazynowy { Magazyn = magazyn, IloscDostepna = 120 });
            var pz = new DokumentPZ();
            pz.Pozycje.Add(new PozycjaDokumentu { LP = 1, Asortyment = towar, Ilosc = 10 });
            baza.Dodaj(pz);

            H.UruchomSfere("localhost", "demo");
            Console.WriteLine("Sfera uruchomiona: " + H.CzySferaUruchomiona());
            Console.WriteLine("Zalogowano: " + H.ZalogujOperatoraSfery("Szef", "tajne"));

            string nazwa;
            decimal stan = H.Towar_PobierzStan(towar.Id, "MAG", out nazwa);
            Console.WriteLine("Stan na MAG: " + stan + " (" + nazwa + ")");
            Console.WriteLine("Znaleziony po symbolu SR-8: " + H.Asortyment_Szukaj("SR-8").Nazwa);
            int cecha = H.Towary_DodajCeche(towar.Id, "Ocynk");
            Console.WriteLine("Cechy: " + string.Join(", ", H.Towary_PobierzNazwyCech().Select(c => c.ID + " " + c.Nazwa)));
            Console.WriteLine("Towary z cechą Ocynk: " + string.Join(", ", H.Towary_PobierzTowaryZCecha(cecha)));

            // Uses the ids of the receipt and of its single line, both assigned when the receipt
            // was added; the print that follows reads the lines back from the same pz object.
            bool rozbite = H.RozbiciePozycji(pz.Id, pz.Pozycje.Single().Id, new List<string> { "D1", "D2" }, true, TypDokumentuNexo.DokumentPZ);
            Console.WriteLine("Rozbicie PZ na dostawy: " + rozbite + " -> " + string.Join(", ", pz.Pozycje.Select(p => p.LP + ". " + p.KodDostawy + " x " + p.Ilosc)));

            string blad;
            int fz = H.ZrealizujPZJako_RetID(pz.Id, ZrealizujJako.FZ, out blad);
            Console.WriteLine("Faktura zakupu z PZ: Id " + fz);

            H.ZakonczSfere();
            // Printed after ZakonczSfere, so it shows the state once Sfera has been closed.
            Console.WriteLine("Sfera uruchomiona: " + H.CzySferaUruchomiona());
        }
    }
}
