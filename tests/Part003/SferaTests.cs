using System;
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
            var ex = Assert.Throws<Exception>(() => H.ZalogujOperatoraSfery(Sfera003.Login, "zle"));
            Assert.Equal("Nieprawidłowe hasło użytkownika.", ex.Message);
            Assert.True(H.CzySferaUruchomiona());
            Assert.True(H.ZalogujOperatoraSfery(Sfera003.Login, Sfera003.Haslo));
        }

        [Fact]
        public void StartOnMissingDatabaseFailsAndLeavesNoSfera()
        {
            Sfera003.Uruchom();
            Assert.Throws<Exception>(() => H.UruchomSfere(Sfera003.Serwer, "brak", false, "sa", "x"));
            Assert.False(H.CzySferaUruchomiona());
            Assert.Throws<Exception>(() => H.ZalogujOperatoraSfery(Sfera003.Login, Sfera003.Haslo));
        }
    }
}
