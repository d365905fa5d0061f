/*
 * Checks the program's embedded resources against one another. Every resource property must return
 * content. Each document kind's filter JSON must hold the keys the new-analysis window reads and
 * may name only columns that its SQL view script defines. Both default pivot layouts must load
 * into a LocalDataSourceProvider and name only columns of the views they serve. Views are matched
 * as plain text, by substring, so a column counts as present once the script contains that exact
 * text.
 */
extern alias program;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using i_Analityk_WPF.DataProviderSerializers;
using i_Analityk_WPF.Wspolne;
using Newtonsoft.Json;
using Telerik.Pivot.Core;
using Xunit;
using Zasoby = program::i_AnalitykNexo_v4.Properties.Resources;

namespace iAnalityk.Tests.Part002
{
    /// <summary>What the program reads from its resources: its scripts and default settings.</summary>
    public class ZasobyTests
    {
        /// <summary>
        /// Reads both generated resource classes by reflection, so a resource added later is
        /// checked without touching the test; properties of type ResourceManager or CultureInfo are
        /// skipped because they return lookup objects, not content.
        /// </summary>
        [Fact]
        public void KazdaNazwaZasobuMaZawartosc()
        {
            // The program installs its database objects and reads its defaults by these names.
            var klasy = new[] { typeof(Zasoby), typeof(program::DlaNexo_WPF.Properties.Resources) };
            // NonPublic is included so that internal resource properties are found as well.
            foreach (PropertyInfo zasob in klasy.SelectMany(k => k.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(p => p.PropertyType != typeof(System.Resources.ResourceManager) && p.PropertyType != typeof(System.Globalization.CultureInfo)))
            {
                // Static properties take a null target; the property name is the assert message,
                // so a failure names the resource. A string must be non-empty, while any other
                // type, such as a byte array, passes once it is non-null, because its ToString is
                // a type name.
                object wartosc = zasob.GetValue(null);
                Assert.True(wartosc != null && wartosc.ToString() != string.Empty, zasob.Name);
            }
        }

        [Fact]
        public void DefinicjeFiltrow_MajaKazdyKluczSekcjiRodzaju_NaKolumnachJegoWidoku()
        {
            // The keys that the new-analysis window's sections read without a check, for every kind;
            // then per kind its date filters (key, column) and the contractor sections it shows.
            string[] wspolne = { "UstawieniaTypDokumentu", "UstawieniaKategoriaDokumentu", "UstawieniaFlagaDokumentu", "UstawieniaMagazyny",
                "UstawieniaWystawilDokument", "UstawieniaGrupyAsortymentu", "UstawieniaCechyAsortymentu", "UstawieniaFlagiAsortymentu", "UstawieniaRodzajeAsortymentu" };
            // Each tuple holds the kind's filter JSON, its view script, its date filters as
            // "Key=[Column]" pairs joined by ';', and its contractor role suffixes joined by
            // spaces.
            var rodzaje = new[]
            {
                (Zasoby.UstawieniaDokumentuPrzyjecia, Zasoby.___v_Przyjecia_, "DataOryginalu=[Data oryginału];DatyPrzyjecia=[Data przyjecia]", "Dost Sprz"),
                (Zasoby.UstawieniaDokumentuSprzedazy, Zasoby.___v_Sprzedaz_, "WystawieniaDokumentu=[Data wystawienia];DataZakonczenia=[Data zak. dostawy]", "Pla Nab Odb"),
                (Zasoby.UstawieniaDokumentuWydania, Zasoby.___v_Wydania_, "WystawieniaDokumentu=[Data wystawienia];TerminFakturowania=[Termin fakturowania]", "Pla Nab Odb"),
                (Zasoby.UstawieniaDokumentuZakupu, Zasoby.___v_Zakup_, "DataOryginalu=[Data oryginału];DataZakonczenia=[Data zak. dostawy];DataOtrzymania=[Data otrzymania]", "Dost Sprz"),
                (Zasoby.UstawieniaDokumentuZamowienia, Zasoby.___v_Zamowienia_, "WydaniaWystawieniaDokumentu=[DataWydaniaWystawienia];DataOryginalu=[Data oryginału];TerminRealizacji=[Termin realizacji]", "Zam Pla Nab Odb"),
                (Zasoby.UstawieniaDokumentuZlecenia, Zasoby.___v_Zlecenia_, "WystawieniaDokumentu=[Data wystawienia];PotwierdzeniaDokumentu=[Data potwierdzenia];TerminRealizacji=[Termin realizacji]", "Dost Odb"),
            };
            foreach (var (json, widok, daty, role) in rodzaje)
            {
                var ustawienia = JsonConvert.DeserializeObject<Dictionary<string, UstawieniaFormularza>>(json);
                // For example "DataOryginalu=[Data oryginału]" splits into the key part
                // "DataOryginalu", read as "UstawieniaDataOryginalu", and the column "[Data
                // oryginału]", brackets included, which is looked for in the view text.
                var daty2 = daty.Split(';').Select(d => d.Split('=')).ToList();
                // For the roles "Dost Sprz" the cross join adds 2 × 5 = 10 keys, from
                // "UstawieniaGrupyDost" to "UstawieniaZrodloPozyskaniaSprz"; with the 9 shared
                // keys and 2 date keys, the receipt kind must have 21 keys.
                var klucze = wspolne.Concat(daty2.Select(d => "Ustawienia" + d[0]))
                    .Concat(from r in role.Split(' ') from f in new[] { "Grupy", "Cechy", "Flagi", "Opiekun", "ZrodloPozyskania" } select "Ustawienia" + f + r);
                foreach (string klucz in klucze)
                    Assert.True(ustawienia.ContainsKey(klucz), klucz);

                // The base query puts MagazynId in place of 1=1 and the assortment switches name Tow's flags.
                foreach (string kolumna in daty2.Select(d => d[1]).Concat(new[] { "MagazynId", "SklepInternetowy", "SprzedazMobilna", "SerwisAukcyjny" }))
                    Assert.Contains(kolumna, widok);
                // A new analysis starts with its date filters off.
                Assert.All(daty2, d => Assert.Equal(-1, ustawienia["Ustawienia" + d[0]].DataItem));
                // The document-type section must start with WynikTest set to true.
                Assert.True(ustawienia["UstawieniaTypDokumentu"].WynikTest);

                // Only entries that carry a ZapytanieSql are list filters; the others are not
                // checked further.
                foreach (var filtr in ustawienia.Where(u => u.Value.ZapytanieSql != null))
                {
                    UstawieniaFormularza f = filtr.Value;
                    Assert.False(string.IsNullOrEmpty(f.SId) || string.IsNullOrEmpty(f.SNazwa), filtr.Key);
                    // The filter control writes " AND <PoleDB> IN (…)", or " AND <TabelaDB> IN (…))": a
                    // sub-select that its last bracket closes.
                    Assert.True((f.PoleDB.Length > 0) != (f.TabelaDB.Length > 0), filtr.Key);
                    if (f.TabelaDB.Length > 0)
                        Assert.Equal(f.TabelaDB.Count(c => c == ')') + 1, f.TabelaDB.Count(c => c == '('));
                    // The pattern takes the name after "Tow.", either a plain word or a bracketed
                    // name, so "Tow.Symbol" requires " AS Symbol" in the view; the alias must be
                    // spelled the same way.
                    foreach (Match kolumna in Regex.Matches(f.PoleDB + f.TabelaDB, @"Tow\.(\w+|\[[^\]]+\])"))
                        Assert.Contains(" AS " + kolumna.Groups[1].Value, widok);
                }
            }
        }

        /// <summary>
        /// Loads each default pivot layout through the program's serializer and checks the fields
        /// it names against the view scripts.
        /// </summary>
        [Fact]
        public void DomyslneUkladyPivot_OdczytywaneNaKolumnachWidokow()
        {
            string[] widoki = { Zasoby.___v_Przyjecia_, Zasoby.___v_Sprzedaz_, Zasoby.___v_Wydania_, Zasoby.___v_Zakup_, Zasoby.___v_Zamowienia_, Zasoby.___v_Zlecenia_ };
            // The sales layout serves the sales view, the other one every view.
            foreach (var (uklad, jegoWidoki) in new[] { (Zasoby.UstawieniaDomyslnePivotGrid, widoki), (Zasoby.UstawieniaDomyslnePivotGridSprzedaz, new[] { Zasoby.___v_Sprzedaz_ }) })
            {
                var dostawca = new LocalDataSourceProvider();
                new LocalDataSourceSerializer().Deserialize(dostawca, uklad);

                var pola = dostawca.Settings.RowGroupDescriptions.OfType<PropertyGroupDescription>().Select(p => p.PropertyName)
                    .Concat(dostawca.Settings.ColumnGroupDescriptions.OfType<PropertyGroupDescription>().Select(p => p.PropertyName))
                    .Concat(dostawca.Settings.AggregateDescriptions.OfType<PropertyAggregateDescription>().Select(p => p.PropertyName)).ToList();
                Assert.NotEmpty(dostawca.Settings.AggregateDescriptions);
                // The count allows exactly two PropertyGroupDescription entries across rows and
                // columns together, and every aggregate must be a PropertyAggregateDescription.
                // For example, 3 aggregates must give 5 names.
                Assert.Equal(2 + dostawca.Settings.AggregateDescriptions.Count, pola.Count);
                // Each field must appear as a bracketed alias, "AS [name]", in every view the
                // layout serves.
                foreach (string widok in jegoWidoki)
                    foreach (string pole in pola)
                        Assert.Contains("AS [" + pole + "]", widok);
            }
        }
    }
}
