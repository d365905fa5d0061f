/*
 * Tests the helper's Sfera lifecycle: starting on the database that Sfera003.Uruchom creates,
 * logging in by login or by operator id, restarting, and stopping. The tests also check which
 * failures leave Sfera running and which drop it, and that product error text collects in a static
 * field until it is cleared.
 */
using System;
using InsERT.Zaslepka;
using Xunit;
using H = NexoHelperClass.Core.NexoHelperClass;

namespace iAnalityk.Tests.Part003
{
    [Collection("Sfera")]
    public class SferaTests
    {
        [Fact]
        public void StartLoginAndStop()
        {
            // Login is skipped here so that this test runs it itself.
            Sfera003.Uruchom(zaloguj: false);
            Assert.True(H.CzySferaUruchomiona());
            Assert.Equal(Sfera003.Serwer, H.PodajPolaczenie().DataSource);
            Assert.Equal(Sfera003.Baza, H.PodajPolaczenie().Database);

            Assert.True(H.ZalogujOperatoraSfery(Sfera003.Login, Sfera003.Haslo));
            Assert.True(H.bZalogowano);

            H.ZakonczSfere();
            Assert.False(H.CzySferaUruchomiona());
        }

        [Fact]
        public void WrongPasswordThrowsAndKeepsSferaForRetry()
        {
            Sfera003.Uruchom(zaloguj: false);
            // Assert.Throws matches the exact type, so this must be a plain Exception.
            var ex = Assert.Throws<Exception>(() => H.ZalogujOperatoraSfery(Sfera003.Login, "zle"));
            Assert.Equal("Nieprawidłowe hasło użytkownika.", ex.Message);
            // A wrong password by login leaves Sfera running, so a retry works.
            Assert.True(H.CzySferaUruchomiona());
            Assert.True(H.ZalogujOperatoraSfery(Sfera003.Login, Sfera003.Haslo));
        }

        [Fact]
        public void StartOnMissingDatabaseFailsAndLeavesNoSfera()
        {
            Sfera003.Uruchom();
            // A failed start on an unknown database also drops the Sfera that was already running.
            Assert.Throws<Exception>(() => H.UruchomSfere(Sfera003.Serwer, "brak", false, "sa", "x"));
            Assert.False(H.CzySferaUruchomiona());
            Assert.Throws<Exception>(() => H.ZalogujOperatoraSfery(Sfera003.Login, Sfera003.Haslo));
        }

        [Fact]
        public void StartWithoutArgumentsReconnectsToTheLastDatabase()
        {
            Sfera003.Uruchom();
            // With no arguments, the server and database from the last start are used again.
            H.UruchomSfere();
            Assert.True(H.CzySferaUruchomiona());
            Assert.Equal(Sfera003.Baza, H.PodajPolaczenie().Database);
        }

        [Fact]
        public void GuidLoginChecksThePasswordAndDropsSferaOnAWrongOne()
        {
            var baza = Sfera003.Uruchom(zaloguj: false);
            var kasjer = baza.Dodaj(new Operator { Login = "Kasa", Haslo = "1" });
            Assert.True(H.ZalogujOperatoraSfery(kasjer.Id, "1"));
            // By id, a wrong password throws ArgumentException and stops Sfera, unlike the
            // login-name form.
            Assert.Throws<ArgumentException>(() => H.ZalogujOperatoraSfery(kasjer.Id, "2"));
            Assert.False(H.CzySferaUruchomiona());
        }

        [Fact]
        public void ProductErrorsGoToTheProductTextUntilCleared()
        {
            var baza = Sfera003.Uruchom();
            var bezNazwy = baza.Towar("X", nazwa: null);
            // The product has a null name, so every save fails and returns -1.
            Assert.Equal(-1, H.Towary_DodajCeche(bezNazwy.Id, "Nowa"));
            Assert.Equal(-1, H.Towary_DodajGrupe(bezNazwy.Id, "Nowa"));
            Assert.Equal(-1, H.Towary_DodajWartoscPwTowaru(bezNazwy.Id, 1, "a"));
            // Each failure appends one line ending in \n, which gives three copies.
            Assert.Equal(string.Concat(System.Linq.Enumerable.Repeat("Nazwa asortymentu jest wymagana.\n", 3)), H.errory_DodawaniaProduktow);
            // Contractor errors go to their own field and stay empty here.
            Assert.Equal("", H.errory_DodawaniaKontrahentow);

            H.CzyscWarningiErrory();
            Assert.Equal("", H.errory_DodawaniaProduktow);
        }

        [Fact]
        public void StopDisposesTheHandleAndLogsOut()
        {
            Sfera003.Uruchom();
            // The handle is kept so it can still be used after the stop.
            var uchwyt = H.Sfera;
            H.ZakonczSfere();
            Assert.False(H.bZalogowano);
            Assert.Throws<ObjectDisposedException>(() => uchwyt.ZalogujOperatora(Sfera003.Login, Sfera003.Haslo));
        }
    }
}
