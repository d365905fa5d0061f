/*
 * Tests the document helpers of the static NexoHelperClass, called H, against the database that
 * Sfera003.Uruchom returns. Each test starts a fresh database, seeds it with warehouses,
 * categories, flags, custom-field definitions and documents, and then calls H by document id and
 * kind without passing the database. It checks both the return value and the entity objects that H
 * changed. Most helpers report a wrong kind, an unknown id or an unknown field as false or an
 * empty string. Exceptions come only where a test asks for them or after the session has ended.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using InsERT.Moria.Dokumenty.Logistyka;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.PolaWlasne2;
using InsERT.Zaslepka;
using NexoHelperClass.Core;
using Xunit;
using H = NexoHelperClass.Core.NexoHelperClass;

namespace iAnalityk.Tests.Part003
{
    /// <summary>
    /// xUnit runs tests of one named collection one after another. H keeps its session in static
    /// state (H.Sfera, ZakonczSfere), so tests run in parallel would see each other's database.
    /// </summary>
    [Collection("Sfera")]
    public class DokumentyTests
    {
        /// <summary>
        /// Defines an advanced custom field on entity type T, of text type unless told otherwise,
        /// and returns the definition so a test can turn it into a dictionary reference.
        /// </summary>
        private static ZaawansowanePoleWlasne Pole<T>(BazaDanych baza, string nazwa, TypSkalarnyZaawansowanegoPolaWlasnego typ = TypSkalarnyZaawansowanegoPolaWlasnego.Napis)
        {
            return baza.Dodaj(new ZaawansowanePoleWlasne { TypEncji = typeof(T), Nazwa = nazwa, Typ = typ });
        }

        [Fact]
        public void ListsWarehousesCategoriesAndDocumentCustomFieldNames()
        {
            var baza = Sfera003.Uruchom();
            baza.Dodaj(new Magazyn { Symbol = "MAG2" });
            baza.Dodaj(new Magazyn { Symbol = "MAG1" });
            baza.Dodaj(new KategoriaDokumentu { Nazwa = "Pilne" });
            baza.Dodaj(new KategoriaDokumentu { Nazwa = "Archiwum" });
            Pole<DokumentDS>(baza, "Nr zlecenia");
            // Warehouses come back ordered by symbol, not in the order they were added.
            Assert.Equal(new[] { "MAG1", "MAG2" }, H.LadujMagazyny());
            // The lowercase "brak" sits between "Archiwum" and "Pilne", so the order ignores
            // letter case; an ordinal sort would put it last.
            Assert.Equal(new[] { "Archiwum", "brak", "Pilne" }, H.LadujKategorieDokumentow());
            // A kind with no fields defined, here WZ, still gets the "Brak" entry.
            Assert.Equal(new[] { "Brak", "Nr zlecenia" }, H.NazwyZaawansowanychPolWlasnychDokumenty(TypDokumentuNexo.DokumentDS));
            Assert.Equal(new[] { "Brak" }, H.NazwyZaawansowanychPolWlasnychDokumenty(TypDokumentuNexo.DokumentWZ));
        }

        [Fact]
        public void AccessorsKeepValuesPerDocumentWhenTheKindHasFields()
        {
            var baza = Sfera003.Uruchom();
            var towar = baza.Towar("T");
            Pole<DokumentZK>(baza, "Uwagi");
            var zk1 = baza.Dokument<DokumentZK>(towar);
            var zk2 = baza.Dokument<DokumentZK>(towar);
            string blad;
            // Each accessor is bound to its own document, so the two values stay apart when read
            // back.
            H.AccessorPolWlasnychDokumentZK(zk1, out blad).UstawWartoscTypuTekst("Uwagi", "pierwsze");
            H.AccessorPolWlasnychDokumentZK(zk2, out blad).UstawWartoscTypuTekst("Uwagi", "drugie");
            Assert.Equal("pierwsze", H.AccessorPolWlasnychDokumentZK(zk1, out blad).PobierzWartoscTypuTekst("Uwagi"));
            Assert.Equal("", blad);
            // A kind with no fields defined gives a null accessor with an empty error; a failure
            // gives null with a message.
            Assert.Null(H.AccessorPolWlasnychDokumentZD(baza.Dokument<DokumentZD>(towar), out blad));
            Assert.Equal("", blad);

            // Once the session has ended, the document accessor reports the failure through the
            // out text, prefixed with its method name. The subject accessor throws an Exception
            // with the same kind of prefix.
            H.ZakonczSfere();
            Assert.Null(H.AccessorPolWlasnychDokumentWZ(new DokumentWZ(), out blad));
            Assert.StartsWith("AccessorPolWlasnychDokumentWZ: ", blad);
            Assert.StartsWith("AccessorPolWlasnychPodmiot: ", Assert.Throws<Exception>(() => H.AccessorPolWlasnychPodmiot(new Podmiot())).Message);
        }

        [Fact]
        public void SetsADocumentCustomFieldFromTextOnTheGivenKindOnly()
        {
            var baza = Sfera003.Uruchom();
            Pole<DokumentDS>(baza, "Nr zlecenia");
            var ds = baza.Dokument<DokumentDS>(baza.Towar("T"));
            Assert.True(H.UstawZaawansowanePoleWlasneDokumenty(ds.Id, "Nr zlecenia", "Z/1", TypDokumentuNexo.DokumentDS));
            Assert.Equal("Z/1", H.Dokument_PobierzPW(ds.Id, "DS", "Nr zlecenia"));
            // A kind that does not match the document, or an unknown field name, gives false and
            // leaves the stored "Z/1" in place.
            Assert.False(H.UstawZaawansowanePoleWlasneDokumenty(ds.Id, "Nr zlecenia", "Z/2", TypDokumentuNexo.DokumentWZ));
            Assert.False(H.UstawZaawansowanePoleWlasneDokumenty(ds.Id, "Brak pola", "Z/2", TypDokumentuNexo.DokumentDS));
            Assert.Equal("Z/1", H.Dokument_PobierzPW(ds.Id, "DS", "Nr zlecenia"));
        }

        [Fact]
        public void TurnsTheTextIntoTheFieldsTypeOrDictionaryKey()
        {
            var baza = Sfera003.Uruchom();
            var ds = baza.Dokument<DokumentDS>(baza.Towar("T"));
            var mag = baza.Dodaj(new Magazyn { Symbol = "MAG1", Nazwa = "Główny" });
            Pole<DokumentDS>(baza, "Ilość", TypSkalarnyZaawansowanegoPolaWlasnego.LiczbaCalkowita);
            Pole<DokumentDS>(baza, "Pilne", TypSkalarnyZaawansowanegoPolaWlasnego.Logiczny);
            Pole<DokumentDS>(baza, "Magazyn").JestReferencjaDoSlownika = true;
            var trasa = Pole<DokumentDS>(baza, "Trasa");
            trasa.JestReferencjaDoSlownika = true;
            trasa.RodzajSlownika = RodzajSlownikowegoZrodlaDanych.SlownikWlasny;
            trasa.Slownik.Add(1, "Północ");
            trasa.Slownik.Add(2, "Południe");
            var sql = Pole<DokumentDS>(baza, "Region");
            sql.JestReferencjaDoSlownika = true;
            sql.RodzajSlownika = RodzajSlownikowegoZrodlaDanych.SlownikZSql;
            sql.Slownik.Add(7, "Mazowsze");
            Pole<DokumentDS>(baza, "Waluta").JestReferencjaDoSlownika = true;
            var pln = baza.Dodaj(new Waluta { Symbol = "PLN", Nazwa = "złoty" });

            // The text is converted to the field's type. "12" fills an integer field. " T R U E"
            // is accepted for a logical field. The dictionary fields store a key: the warehouse id
            // for "mag1", key 2 for "południe", key 7 for "mazowsze" and the currency id for
            // "pln", all matched regardless of case. "12.5" is rejected for an integer field.
            Func<string, string, bool> ustaw = (pole, tekst) => H.UstawZaawansowanePoleWlasneDokumenty(ds.Id, pole, tekst, TypDokumentuNexo.DokumentDS);
            Assert.True(ustaw("Ilość", "12"));
            Assert.True(ustaw("Pilne", " T R U E"));
            Assert.True(ustaw("Magazyn", "mag1"));
            Assert.True(ustaw("Trasa", "południe"));
            Assert.True(ustaw("Region", "mazowsze"));
            Assert.True(ustaw("Waluta", "pln"));
            Assert.False(ustaw("Ilość", "12.5"));
            Assert.Equal(new[] { "12", "True", mag.Id.ToString(), "2", "7", pln.Id.ToString() }, new[] { "Ilość", "Pilne", "Magazyn", "Trasa", "Region", "Waluta" }.Select(p => H.Dokument_PobierzPW(ds.Id, "DS", p)));
        }

        [Fact]
        public void WritesAndReadsASalesDocumentCustomFieldUnderTheSameName()
        {
            var baza = Sfera003.Uruchom();
            Pole<DokumentDS>(baza, "Nr zlec-1");
            var ds = baza.Dokument<DokumentDS>(baza.Towar("T"));
            // The same field name, hyphen included, works both with and without an explicit
            // session argument.
            Assert.True(H.Dokument_UstawPW(ds.Id, "DS", "Nr zlec-1", "A1"));
            Assert.Equal("A1", H.Dokument_PobierzPW(ds.Id, "DS", "Nr zlec-1"));
            Assert.True(H.Dokument_UstawPW(H.Sfera, ds.Id, "DS", "Nr zlec-1", "B2"));
            Assert.Equal("B2", H.Dokument_PobierzPW(H.Sfera, ds.Id, "DS", "Nr zlec-1"));
        }

        [Fact]
        public void CustomFieldErrorsAreSilentUnlessAskedFor()
        {
            var baza = Sfera003.Uruchom();
            var ds = baza.Dokument<DokumentDS>(baza.Towar("T"));
            // By default an unknown field or document id gives false or an empty string; a final
            // false argument makes both calls throw instead. A null session also reads as an empty
            // string.
            Assert.False(H.Dokument_UstawPW(ds.Id, "DS", "Brak pola", "x"));
            Assert.Equal("", H.Dokument_PobierzPW(ds.Id, "DS", "Brak pola"));
            Assert.Throws<Exception>(() => H.Dokument_UstawPW(ds.Id, "DS", "Brak pola", "x", false));
            Assert.Throws<Exception>(() => H.Dokument_PobierzPW(ds.Id, "DS", "Brak pola", false));
            Assert.False(H.Dokument_UstawPW(999, "DS", "Brak pola", "x"));
            Assert.Equal("", H.Dokument_PobierzPW(null, ds.Id, "DS", "Brak pola"));
        }

        [Fact]
        public void SetsAFlagAndItsDescriptionOnADocumentOfTheGivenKind()
        {
            var baza = Sfera003.Uruchom();
            var flaga = baza.Dodaj(new FlagaWlasna { Opis = "stara" });
            var wz = baza.Dokument<DokumentWZ>(baza.Towar("T"));
            // The description is written to the flag object itself, so "stara" becomes "do
            // wysyłki" on the shared flag, not on the document.
            Assert.True(H.UstawFlageDoDokumentu(wz.Id, flaga.Id, TypDokumentuNexo.DokumentWZ, "do wysyłki"));
            Assert.Same(flaga, wz.FlagaWlasna);
            Assert.Equal("do wysyłki", flaga.Opis);
            // A mismatched kind, an unknown flag or an unknown document id each give false.
            Assert.False(H.UstawFlageDoDokumentu(wz.Id, flaga.Id, TypDokumentuNexo.DokumentPZ));
            Assert.False(H.UstawFlageDoDokumentu(wz.Id, 999, TypDokumentuNexo.DokumentWZ));
            Assert.False(H.UstawFlageDoDokumentu(999, flaga.Id, TypDokumentuNexo.DokumentWZ));
        }

        [Fact]
        public void SetsADocumentsCategoryThroughEachForm()
        {
            var baza = Sfera003.Uruchom();
            var towar = baza.Towar("T");
            var kat = baza.Dodaj(new KategoriaDokumentu { Nazwa = "Pilne" });
            var wz = baza.Dokument<DokumentWZ>(towar);
            var pz = baza.Dokument<DokumentPZ>(towar);
            var zk = baza.Dokument<DokumentZK>(towar);
            var zd = baza.Dokument<DokumentZD>(towar);
            var ds = baza.Dokument<DokumentDS>(towar);
            var dz = baza.Dokument<DokumentDZ>(towar);
            // The general setter takes the kind, and each per-kind setter accepts only its own
            // kind, so a WZ id given to the receipt setter is refused.
            Assert.True(H.UstawKategorieDoDokumentu(wz.Id, TypDokumentuNexo.DokumentWZ, kat.Id));
            Assert.True(H.UstawKategorieDoDokumentuPrzyjecia(pz.Id, kat.Id));
            Assert.True(H.UstawKategorieDoDokumentuZamowienia(zk.Id, kat.Id));
            Assert.True(H.UstawKategorieDoDokumentuZlecenia(zd.Id, kat.Id));
            Assert.True(H.UstawKategorieDoDokumentuSprzedazy(ds.Id, kat.Id));
            Assert.True(H.UstawKategorieDoDokumentuZakupu(dz.Id, kat.Id));
            Assert.All(new Dokument[] { wz, pz, zk, zd, ds, dz }, d => Assert.Same(kat, d.KategoriaDokumentu));
            Assert.False(H.UstawKategorieDoDokumentuPrzyjecia(wz.Id, kat.Id));
            Assert.False(H.UstawKategorieDoDokumentu(wz.Id, TypDokumentuNexo.DokumentWZ, 999));
        }

        [Fact]
        public void SetsTheDefaultStatusOfEachKind()
        {
            var baza = Sfera003.Uruchom();
            var towar = baza.Towar("T");
            // The expected statuses are the default-data objects themselves, compared by
            // reference.
            var domyslne = H.Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
            var wz = baza.Dokument<DokumentWZ>(towar);
            var pz = baza.Dokument<DokumentPZ>(towar);
            var ds = baza.Dokument<DokumentDS>(towar);
            var dz = baza.Dokument<DokumentDZ>(towar);
            Assert.True(H.WywolajSkutekMagazynowyDokumentu(wz.Id, TypDokumentuNexo.DokumentWZ));
            Assert.True(H.WywolajSkutekMagazynowyDokumentu(pz.Id, TypDokumentuNexo.DokumentPZ));
            Assert.True(H.WywolajSkutekMagazynowyDokumentu(ds.Id, TypDokumentuNexo.DokumentDS));
            Assert.True(H.WywolajSkutekMagazynowyDokumentu(dz.Id, TypDokumentuNexo.DokumentDZ));
            Assert.Same(domyslne.Rozchod_RezerwowaneDostawy, wz.StatusDokumentu);
            Assert.Same(domyslne.Przychod_PrzyjetyTowar, pz.StatusDokumentu);
            Assert.Same(domyslne.Sprzedaz_WydanoWykonano, ds.StatusDokumentu);
            Assert.Same(domyslne.Zakup_PrzyjetoOdebrano, dz.StatusDokumentu);
            // A WZ added directly, not through baza.Dokument with a product, is refused and keeps
            // a null status; the order kind ZK is refused as well.
            var pusta = baza.Dodaj(new DokumentWZ());
            Assert.False(H.WywolajSkutekMagazynowyDokumentu(pusta.Id, TypDokumentuNexo.DokumentWZ));
            Assert.Null(pusta.StatusDokumentu);
            Assert.False(H.WywolajSkutekMagazynowyDokumentu(baza.Dokument<DokumentZK>(towar).Id, TypDokumentuNexo.DokumentZK));
        }

        [Fact]
        public void SetsAFlagOnACorrectedReceipt()
        {
            var baza = Sfera003.Uruchom();
            var flaga = baza.Dodaj(new FlagaWlasna());
            var kpz = baza.Dokument<DokumentKPZ>(baza.Towar("T"));
            Assert.True(H.UstawFlageDoDokumentu(kpz.Id, flaga.Id, TypDokumentuNexo.DokumentKPZ));
            Assert.Same(flaga, kpz.FlagaWlasna);
        }

        [Fact]
        public void ANumberTakesTheCommaAsDecimalPointAndATextMissingFromTheDictionaryIsNotSet()
        {
            var baza = Sfera003.Uruchom();
            var ds = baza.Dokument<DokumentDS>(baza.Towar("T"));
            Pole<DokumentDS>(baza, "Kwota", TypSkalarnyZaawansowanegoPolaWlasnego.Liczba);
            var trasa = Pole<DokumentDS>(baza, "Trasa");
            trasa.JestReferencjaDoSlownika = true;
            trasa.RodzajSlownika = RodzajSlownikowegoZrodlaDanych.SlownikWlasny;
            trasa.Slownik.Add(0, "Brak");
            trasa.Slownik.Add(1, "Północ");
            // The culture is switched so the number is parsed under en-US: "12,5" is still taken
            // as 12.5 and read back as "12.5". The finally block restores the culture for the
            // tests that follow.
            var kultura = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                Assert.True(H.UstawZaawansowanePoleWlasneDokumenty(ds.Id, "Kwota", "12,5", TypDokumentuNexo.DokumentDS));
                Assert.Equal("12.5", H.Dokument_PobierzPW(ds.Id, "DS", "Kwota"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = kultura;
            }
            // A text missing from the dictionary stores nothing, and the read gives an empty
            // string rather than the "Brak" entry under key 0.
            Assert.False(H.UstawZaawansowanePoleWlasneDokumenty(ds.Id, "Trasa", "Zachód", TypDokumentuNexo.DokumentDS));
            Assert.Equal("", H.Dokument_PobierzPW(ds.Id, "DS", "Trasa"));
        }
    }
}
