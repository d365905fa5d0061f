/*
 * Tests the helper's product functions: reading names and stock, finding a product by symbol,
 * name, barcode, supplier symbol or custom text field, and adding features, groups and simple
 * custom field values. It also lists products by those values and lists price lists. Each test
 * seeds a fresh database through Sfera003, and failures return -1, empty text or null, or they
 * throw, depending on the function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.PolaWlasne2;
using InsERT.Zaslepka;
using NexoHelperClass.Core;
using Xunit;
using H = NexoHelperClass.Core.NexoHelperClass;

namespace iAnalityk.Tests.Part003
{
    [Collection("Sfera")]
    public class TowaryTests
    {
        [Fact]
        public void ReadsNameAndStockInAWarehouse()
        {
            var baza = Sfera003.Uruchom();
            var towar = baza.Towar("T1", "Śruba");
            // The stock entry records 7 available units in warehouse MAG.
            towar.StanyMagazynowe.Add(new StanMagazynowy { Magazyn = baza.Dodaj(new Magazyn { Symbol = "MAG" }), IloscDostepna = 7 });
            string nazwa;
            Assert.Equal(7, H.Towar_PobierzStan(towar.Id, "MAG", out nazwa));
            Assert.Equal("Śruba", nazwa);
            Assert.Equal("Śruba", H.Towar_PobierzNazwe(towar.Id));
            // An unknown id gives empty text instead of throwing.
            Assert.Equal("", H.Towar_PobierzNazwe(999));
        }

        [Fact]
        public void StockOfAServiceAProductWithoutStockOrAnUnknownOne()
        {
            var baza = Sfera003.Uruchom();
            var usluga = baza.Dodaj(new Asortyment { Symbol = "U", Nazwa = "Montaż", Rodzaj = { Usluga = true } });
            var towar = baza.Towar("T");
            string nazwa;
            // A service gives -1 and an empty name instead of a quantity.
            Assert.Equal(-1, H.Towar_PobierzStan(usluga.Id, "MAG", out nazwa));
            Assert.Equal("", nazwa);
            // A product with no stock entries at all gives 0.
            Assert.Equal(0, H.Towar_PobierzStan(towar.Id, "MAG", out nazwa));
            towar.StanyMagazynowe.Add(new StanMagazynowy { Magazyn = new Magazyn { Symbol = "INNY" } });
            // Once the product has an entry, but only for another warehouse, asking for MAG throws
            // instead of returning 0.
            Assert.Equal("Brak asortymentu na wybranaym magazynie lub nie ma magazynu o takim symbolu w nexo.", Assert.Throws<Exception>(() => H.Towar_PobierzStan(towar.Id, "MAG", out nazwa)).Message);
            Assert.Equal("Nie znaleziono towaru o takim ID.", Assert.Throws<Exception>(() => H.Towar_PobierzStan(999, "MAG", out nazwa)).Message);
        }

        [Fact]
        public void FindsAProductByEachKeyAndNotWhenTheKeyRepeats()
        {
            var baza = Sfera003.Uruchom();
            // One product carries all four keys: symbol, name, barcode and supplier symbol.
            var towar = baza.Dodaj(new Asortyment { Symbol = "T1", Nazwa = "Śruba", PodstawowaJednostkaMiaryAsortymentu = { PodstawowyKodKreskowy = { Kod = "590" } }, DaneAsortymentuDostawcyPodstawowego = { Symbol = "D-1" } });
            baza.Towar("T2", "Gwóźdź");
            baza.Towar("T3", "Gwóźdź");
            // With no key given, the search goes by symbol.
            Assert.Same(towar, H.Asortyment_Szukaj("T1"));
            Assert.Same(towar, H.Asortyment_Szukaj("Śruba", NexoRozpoznajTowarPo.Nazwa));
            Assert.Same(towar, H.Asortyment_Szukaj("590", NexoRozpoznajTowarPo.KodKreskowy));
            Assert.Same(towar, H.Asortyment_Szukaj("D-1", NexoRozpoznajTowarPo.SymbolDostawcy));
            // A name shared by two products matches neither, so the result is null.
            Assert.Null(H.Asortyment_Szukaj("Gwóźdź", NexoRozpoznajTowarPo.Nazwa));
        }

        [Fact]
        public void FindsAProductByACustomTextField()
        {
            var baza = Sfera003.Uruchom();
            baza.Dodaj(new ZaawansowanePoleWlasne { TypEncji = typeof(Asortyment), Nazwa = "Kod ERP", Typ = TypSkalarnyZaawansowanegoPolaWlasnego.Napis });
            baza.Towar("T1");
            var towar = baza.Towar("T2");
            H.AccessorPolWlasnychAsortyment(towar).UstawWartoscTypuTekst("Kod ERP", "K-2");
            Assert.Same(towar, H.Asortyment_Szukaj("K-2", "Kod ERP", true));
            // Empty text finds nothing, even though T1 has no value set for the field.
            Assert.Null(H.Asortyment_Szukaj("", "Kod ERP", true));
            Assert.Null(H.Asortyment_Szukaj("K-2", "Brak pola", true));
        }

        [Fact]
        public void AddsFeaturesAndGroupsAndFindsTheirProducts()
        {
            var baza = Sfera003.Uruchom();
            var stara = baza.Dodaj(new CechaAsortymentu { Nazwa = "Stara" });
            var t1 = baza.Towar("T1");
            var t2 = baza.Towar("T2");
            // An existing feature is reused, and its id is returned.
            Assert.Equal(stara.Id, H.Towary_DodajCeche(t1.Id, "Stara"));
            int nowa = H.Towary_DodajCeche(t2.Id, "Nowa");
            // Adding the same new feature to a second product reuses it instead of creating a
            // duplicate.
            H.Towary_DodajCeche(t1.Id, "Nowa");
            int grupa = H.Towary_DodajGrupe(t2.Id, "Śruby");
            Assert.Equal(grupa, H.Towary_DodajGrupe(t1.Id, "Śruby"));

            Assert.Equal(new[] { "Stara", "Nowa" }, H.Towary_PobierzNazwyCech().Select(c => c.Nazwa));
            Assert.Equal(new[] { nowa }, H.Towary_PobierzNazwyCech().Where(c => c.Nazwa == "Nowa").Select(c => c.ID));
            Assert.Equal(new[] { "Śruby" }, H.Towary_PobierzNazwyGrup().Select(g => g.Nazwa));
            // T1 comes before T2 although T2 got the feature first.
            Assert.Equal(new[] { t1.Id, t2.Id }, H.Towary_PobierzTowaryZCecha(nowa));
            // The optional id list limits the result to products in that list.
            Assert.Equal(new[] { t2.Id }, H.Towary_PobierzTowaryZCecha(nowa, new List<int> { t2.Id }));
            Assert.Equal(new[] { t1.Id, t2.Id }, H.Towary_PobierzTowaryZGrupa(grupa));
            Assert.Empty(H.Towary_PobierzTowaryZCecha(999));
            Assert.Equal(-1, H.Towary_DodajCeche(999, "Nowa"));
        }

        [Fact]
        public void AFeatureOrGroupThatCantBeSavedOnlyWarnsAndGivesMinusOne()
        {
            var baza = Sfera003.Uruchom();
            var towar = baza.Towar("T1");
            Assert.Equal(-1, H.Towary_DodajCeche(towar.Id, ""));
            Assert.Equal(-1, H.Towary_DodajGrupe(towar.Id, ""));
            // Empty names only add warning lines, one per call, with no error text and no change
            // to the product.
            Assert.Equal("Nazwa cechy jest wymagana.\nNazwa grupy jest wymagana.\n", H.warningi_DodawaniaProduktow);
            Assert.Empty(towar.Cechy);
            Assert.Null(towar.Grupa);
            Assert.Equal("", H.errory_DodawaniaProduktow);
        }

        [Fact]
        public void FeatureAndGroupNamesNeedSfera()
        {
            // With Sfera stopped, listing feature and group names throws.
            H.ZakonczSfere();
            Assert.Throws<Exception>(() => H.Towary_PobierzNazwyCech());
            Assert.Throws<Exception>(() => H.Towary_PobierzNazwyGrup());
        }

        [Fact]
        public void SetsAndFindsSimpleCustomFieldValues()
        {
            var baza = Sfera003.Uruchom();
            baza.Dodaj(new ProstePoleWlasne { TypEncji = typeof(Asortyment), NazwaPola = "Kolor" });
            var t1 = baza.Towar("T1");
            var t2 = baza.Towar("T2");
            var t3 = baza.Towar("T3");
            // On success the call returns the field number passed in, here 3.
            Assert.Equal(3, H.Towary_DodajWartoscPwTowaru(t1.Id, 3, "czerwony"));
            H.Towary_DodajWartoscPwTowaru(t2.Id, 3, "czerwony");
            H.Towary_DodajWartoscPwTowaru(t3.Id, 3, "zielony");

            Assert.Equal(new[] { "Kolor" }, H.Towary_PobierzNazwyPW());
            // Each value is listed once, although two products share "czerwony".
            Assert.Equal(new[] { "czerwony", "zielony" }, H.Towary_PobierzWszystkieWartosciDlaPW(3).Select(p => p.Nazwa));
            Assert.Equal(new[] { t1.Id, t2.Id }, H.Towary_PobierzTowaryZPW(3, "czerwony"));
            Assert.Equal(new[] { t2.Id }, H.Towary_PobierzTowaryZPW(3, "czerwony", new List<int> { t2.Id, t3.Id }));
            Assert.Empty(H.Towary_PobierzWszystkieWartosciDlaPW(9));
            // An unknown product gives -1.
            Assert.Equal(-1, H.Towary_DodajWartoscPwTowaru(999, 3, "x"));
        }

        [Fact]
        public void ListsBasePriceListsAndTheFixedOne()
        {
            var baza = Sfera003.Uruchom();
            var detal = baza.Dodaj(new Cennik { Bazowy = true, Tytul = "Detal" });
            baza.Dodaj(new Cennik { Bazowy = false, Tytul = "Promocja" });
            var ceny = H.Towary_PobierzNazwyCen();
            // Only base price lists are listed, and then an extra entry with id 999 comes last.
            Assert.Equal(new[] { detal.Id, 999 }, ceny.Select(c => c.ID));
            Assert.Equal(new[] { "Detal", "Ewidencyjna" }, ceny.Select(c => c.Nazwa));
        }
    }
}
