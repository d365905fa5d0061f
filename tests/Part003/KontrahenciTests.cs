/*
 * Tests contractor lookup in the static helper H: Kontrahent_Szukaj by a key enum, by a key named
 * in text, by a custom-field name or by text alone, together with Osoba_Szukaj and CzyNIPPoprawny.
 * Each test seeds subjects into the database that Sfera003.Uruchom returns. It then expects the
 * very same entity object back, or null when nothing matches. On the built-in keys, an empty key
 * or a key shared by several subjects throws SystemException.
 */
using System;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.PolaWlasne2;
using InsERT.Zaslepka;
using NexoHelperClass.Core;
using Xunit;
using H = NexoHelperClass.Core.NexoHelperClass;

namespace iAnalityk.Tests.Part003
{
    /// <summary>
    /// Runs serially with the other collection members because H keeps a static session.
    /// </summary>
    [Collection("Sfera")]
    public class KontrahenciTests
    {
        /// <summary>
        /// Derives every other key from the symbol and NIP, so "ABC" with "1234567890" gets NIPUE
        /// "PL1234567890" and REGON "RABC".
        /// </summary>
        private static Podmiot Firma(BazaDanych baza, string symbol, string nip, string nazwa)
        {
            return baza.Dodaj(new Podmiot { Symbol = symbol, NIP = nip, NIPUE = "PL" + nip, NazwaSkrocona = nazwa, Firma = new Firma { REGON = "R" + symbol } });
        }

        [Fact]
        public void FindsAContractorByEachKey()
        {
            var baza = Sfera003.Uruchom();
            var abc = Firma(baza, "ABC", "1234567890", "ABC Sp.");
            Firma(baza, "XYZ", "9999999999", "XYZ");
            // A NIP written with dashes and spaces still finds the plain digits "1234567890".
            // Searching by Ulica finds nothing, since no subject here has an address.
            Assert.Same(abc, H.Kontrahent_Szukaj("123-456-78 90", NexoRozpoznajKontrahentaPo.NIP));
            Assert.Equal(abc.Id, H.Kontrahent_Szukaj("ABC", NexoRozpoznajKontrahentaPo.Symbol).Id);
            Assert.Same(abc, H.Kontrahent_Szukaj("ABC Sp.", NexoRozpoznajKontrahentaPo.Nazwa));
            Assert.Same(abc, H.Kontrahent_Szukaj("PL1234567890", NexoRozpoznajKontrahentaPo.NIPUE));
            Assert.Null(H.Kontrahent_Szukaj("ABC", NexoRozpoznajKontrahentaPo.Ulica));
            Assert.Null(H.Kontrahent_Szukaj("BRAK", NexoRozpoznajKontrahentaPo.Symbol));

            // Key names given as text are read regardless of case ("NIP", "symbol", "nipue").
            Assert.Same(abc, H.Kontrahent_Szukaj("1234567890", "NIP"));
            Assert.Equal(abc.Id, H.Kontrahent_Szukaj("ABC", "symbol").Id);
            Assert.Same(abc, H.Kontrahent_Szukaj("ABC Sp.", "nazwa"));
            Assert.Same(abc, H.Kontrahent_Szukaj("PL1234567890", "nipue"));
            Assert.Same(abc, H.Kontrahent_Szukaj("RABC", "regon"));

            // With no key, "abc sp." finds the subject by name in another case, and "ABC" finds it
            // too.
            Assert.Same(abc, H.Kontrahent_Szukaj("abc sp."));
            Assert.Equal(abc.Id, H.Kontrahent_Szukaj("ABC").Id);
            Assert.Null(H.Kontrahent_Szukaj("BRAK"));
        }

        [Fact]
        public void AnEmptyOrRepeatedKeyThrows()
        {
            var baza = Sfera003.Uruchom();
            // Both subjects share NIP "111" and the name "Kowalski", so each of these searches
            // matches two of them and throws.
            Firma(baza, "A", "111", "Kowalski");
            Firma(baza, "B", "111", "Kowalski");
            Assert.Throws<SystemException>(() => H.Kontrahent_Szukaj("111", NexoRozpoznajKontrahentaPo.NIP));
            Assert.Throws<SystemException>(() => H.Kontrahent_Szukaj("Kowalski", NexoRozpoznajKontrahentaPo.Nazwa));
            Assert.Throws<SystemException>(() => H.Kontrahent_Szukaj("", NexoRozpoznajKontrahentaPo.Symbol));
            Assert.Throws<SystemException>(() => H.Kontrahent_Szukaj("111", "nip"));
            Assert.Throws<SystemException>(() => H.Kontrahent_Szukaj("", "regon"));
        }

        [Fact]
        public void FindsAContractorByACustomField()
        {
            var baza = Sfera003.Uruchom();
            baza.Dodaj(new ZaawansowanePoleWlasne { TypEncji = typeof(Podmiot), Nazwa = "Opiekun", Typ = TypSkalarnyZaawansowanegoPolaWlasnego.Napis });
            var a = Firma(baza, "A", "1", "A");
            var b = Firma(baza, "B", "2", "B");
            H.AccessorPolWlasnychPodmiot(a).UstawWartoscTypuTekst("Opiekun", "Anna");
            H.AccessorPolWlasnychPodmiot(b).UstawWartoscTypuTekst("Opiekun", "Jan");
            // Searching by a custom field works with or without the third argument; an empty value
            // or an unknown field gives null rather than an exception.
            Assert.Same(b, H.Kontrahent_Szukaj("Jan", "Opiekun", true));
            Assert.Same(b, H.Kontrahent_Szukaj("Jan", "Opiekun"));
            Assert.Null(H.Kontrahent_Szukaj("", "Opiekun", true));
            Assert.Null(H.Kontrahent_Szukaj("Jan", "Brak pola", true));
        }

        [Fact]
        public void FindsAPersonAndChecksTheOwnCompanysNip()
        {
            var baza = Sfera003.Uruchom();
            var osoba = baza.Dodaj(new Podmiot { Osoba = new Osoba { Imie = "Jan", Nazwisko = "Nowak" }, AdresPodstawowy = { LiniaCalosc = "ul. Prosta 1, 00-001 Warszawa" } });
            baza.Dodaj(new Podmiot { NIP = "111", MojaFirma = true });
            baza.Dodaj(new Podmiot { NIP = "222" });
            // The street and city texts are fragments of the subject's address line: "Prost" and
            // "Warsz" match "ul. Prosta 1, 00-001 Warszawa", while "Krzywa" does not.
            Assert.Same(osoba, H.Osoba_Szukaj("Jan", "Nowak", "Prost", "Warsz"));
            Assert.Null(H.Osoba_Szukaj("Jan", "Nowak", "Krzywa", "Warsz"));
            // Only the NIP of the subject marked MojaFirma passes; "222" belongs to another
            // subject and "333" to none.
            Assert.True(H.CzyNIPPoprawny("111"));
            Assert.False(H.CzyNIPPoprawny("222"));
            Assert.False(H.CzyNIPPoprawny("333"));
        }

        [Fact]
        public void SearchByRegonOrACustomFieldPassesOverSubjectsWithoutThem()
        {
            var baza = Sfera003.Uruchom();
            baza.Dodaj(new ZaawansowanePoleWlasne { TypEncji = typeof(Podmiot), Nazwa = "Opiekun", Typ = TypSkalarnyZaawansowanegoPolaWlasnego.Napis });
            // A person with no company data and no custom-field value is skipped, not treated as
            // an error, when searching by REGON or by custom field.
            baza.Dodaj(new Podmiot { Osoba = new Osoba { Imie = "Jan", Nazwisko = "Nowak" } });
            var abc = Firma(baza, "ABC", "1", "ABC");
            H.AccessorPolWlasnychPodmiot(abc).UstawWartoscTypuTekst("Opiekun", "Anna");
            Assert.Same(abc, H.Kontrahent_Szukaj("RABC", "regon"));
            Assert.Same(abc, H.Kontrahent_Szukaj("Anna", "Opiekun"));
        }
    }
}
