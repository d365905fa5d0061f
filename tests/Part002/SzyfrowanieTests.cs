extern alias program;
using System;
using Xunit;
using Szyfrowanie = program::Pomocne.Szyfrowanie;

namespace iAnalityk.Tests.Part002
{
    /// <summary>The encrypted connection and user values, split as the program splits them.</summary>
    public class SzyfrowanieTests
    {
        private static string[] PrzezSzyfr(string tekst, char separator)
        {
            string zaszyfrowany = Szyfrowanie.Szyfrujv2(tekst);
            Assert.DoesNotContain(separator, zaszyfrowany);
            return Szyfrowanie.Deszyfrujv2(zaszyfrowany).Split(separator);
        }

        [Fact]
        public void Deszyfrujv2_OddajeUkladyKtoreProgramDzieli()
        {
            // ZalogujDoSfery: SQL authentication reads login [1], password [2], database [3], server [4].
            string[] sql = PrzezSzyfr(@"Persist Security Info=True;User ID=sa;Password=Tajne1;Initial Catalog=Firma_Demo;Data Source=SERWER\SQL", ';');
            Assert.Equal("true", sql[0].Split('=')[1].ToLower());
            Assert.Equal(new[] { "sa", "Tajne1", "Firma_Demo", @"SERWER\SQL" }, new[] { sql[1].Split('=')[1], sql[2].Split('=')[1], sql[3].Split('=')[1], sql[4].Split('=')[1] });

            // Windows authentication: database [2], server [3]; the status shows the segment before the last.
            string[] windows = PrzezSzyfr(@"Persist Security Info=False;Integrated Security=SSPI;Initial Catalog=Firma_Demo;Data Source=SERWER\SQL", ';');
            Assert.NotEqual("true", windows[0].Split('=')[1].ToLower());
            Assert.Equal("Firma_Demo", windows[2].Split('=')[1]);
            Assert.Equal("Firma_Demo", windows[windows.Length - 2].Split('=')[1]);

            // The user: Osoba_Id, name and password, with Polish letters.
            Assert.Equal(new[] { "12", "Szef", "Zażółć" }, PrzezSzyfr("12|Szef|Zażółć", '|'));

            // No licence read yet (RadMenuKupLicencje): null or empty gives "", which splits to one part.
            Assert.Equal(new[] { "" }, Szyfrowanie.Deszyfrujv2(null).Split('|'));
            Assert.Equal("", Szyfrowanie.Deszyfrujv2(""));
        }

        [Fact]
        public void Deszyfrujv2_OdrzucaToCzegoNieZaszyfrowal()
        {
            // A value read twice, or stored plain, is not Base64.
            Assert.Throws<FormatException>(() => Szyfrowanie.Deszyfrujv2("12|Szef|Zażółć"));
            // Base64 that another key made does not decrypt.
            Assert.ThrowsAny<Exception>(() => Szyfrowanie.Deszyfrujv2("AAECAwQFBgcICQoLDA0ODxAREhMUFRYXGBkaGxwdHh8="));
        }
    }
}
