/*
 * Tests the static helpers in Pomocne: working-day arithmetic with Polish public holidays, query
 * execution errors, month names, Base64, XML serialisation, file reading and XHTML entities. Each
 * test calls the helpers directly. The only outside resource used is a temporary file, which is
 * deleted afterwards.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using i_Analityk_WPF.Wspolne;
using Xunit;

namespace iAnalityk.Tests.Part001
{
    /// <summary>The helper library, through part 001's copy (part 002's is the same code).</summary>
    public class PomocneTests
    {
        [Fact]
        public void DniRobocze_PomijajaWeekendyIDniWolne()
        {
            // 1 and 3 May are holidays; 4-5 May 2024 is a weekend.
            Assert.Equal(new DateTime(2024, 5, 6), Pomocne.Pomocne.DodajDniRoboczych(new DateTime(2024, 4, 30), 2));
            // OdejmijDniRoboczych is the inverse of the line above: going back two working days
            // from 6 May skips the weekend and 3 May, counts 2 May, skips 1 May and lands on 30
            // April.
            Assert.Equal(new DateTime(2024, 4, 30), Pomocne.Pomocne.OdejmijDniRoboczych(new DateTime(2024, 5, 6), 2));
            // Both ends are counted: 29 April, 30 April, 2 May and 6 May make 4.
            Assert.Equal(4, Pomocne.Pomocne.IleDniRoboczych(new DateTime(2024, 4, 29), new DateTime(2024, 5, 6)));
            // Easter Monday (1 April 2024) and Corpus Christi (30 May 2024) move with Easter.
            Assert.Equal(new DateTime(2024, 4, 2), Pomocne.Pomocne.DodajDniRoboczych(new DateTime(2024, 3, 29), 1));
            // From 27 to 31 May, 30 May is dropped, which leaves 27, 28, 29 and 31 May: 4 days,
            // counting both ends.
            Assert.Equal(4, Pomocne.Pomocne.IleDniRoboczych(new DateTime(2024, 5, 27), new DateTime(2024, 5, 31)));
        }

        [Fact]
        public void Result_ZglaszaBladZamiastPustejTabeli()
        {
            // A connection without a connection string fails to open, and a malformed one fails at
            // once; neither needs a server.
            Assert.ThrowsAny<Exception>(() => Pomocne.Pomocne.Result("SELECT 1", null, new SqlConnection()));
            // The overloads that take a connection string must fail in the same way as the one
            // that takes a connection object.
            Assert.ThrowsAny<Exception>(() => Pomocne.Pomocne.Result("SELECT 1", null, "nie-polaczenie"));
            Assert.ThrowsAny<Exception>(() => Pomocne.Pomocne.Result("SELECT 1", null, "nie-polaczenie", true));
        }

        [Fact]
        public void NazwaMiesiaca_PodajeNazweAlboBrak()
        {
            Assert.Equal("Październik", Pomocne.Pomocne.NazwaMiesiaca(10));
            // 13 is outside the months 1 to 12, so a fixed text comes back instead of an
            // exception.
            Assert.Equal("Brak takiego miesiąca", Pomocne.Pomocne.NazwaMiesiaca(13));
        }

        [Fact]
        public void Base64_OdkodowujeToCoZakodowal()
        {
            string tekst = "Zażółć gęślą jaźń";
            // The text is full of Polish letters, so this round trip passes only if the encoding
            // keeps characters outside ASCII.
            Assert.Equal(tekst, Pomocne.Pomocne.DecodeFrom64(Pomocne.Pomocne.EncodeTo64(tekst)));
        }

        [Fact]
        public void Xml_OdczytujeToCoZapisal()
        {
            var zapisane = new UstawieniaFormularza { Napis = "Grupy", PoleDB = "Tow.GrupaId", DataItem = 3, And = true };

            var odczytane = Pomocne.Pomocne.XmlDeserializeFromString<UstawieniaFormularza>(Pomocne.Pomocne.XmlSerializeToString(zapisane));

            Assert.Equal(zapisane.Napis, odczytane.Napis);
            Assert.Equal(zapisane.PoleDB, odczytane.PoleDB);
            Assert.Equal(zapisane.DataItem, odczytane.DataItem);
            // And is checked on its own because it is a flag, and the expected value is simply
            // true.
            Assert.True(odczytane.And);
        }

        [Fact]
        public void WczytajPlik_ZwracaCalaZawartosc()
        {
            string plik = Path.GetTempFileName();
            try
            {
                // The content includes a zero byte and a byte above 0x7F, which a read through
                // text could change or drop. The whole array must come back unchanged.
                byte[] zawartosc = { 0x25, 0x50, 0x44, 0x46, 0x00, 0xFF };
                File.WriteAllBytes(plik, zawartosc);
                Assert.Equal(zawartosc, Pomocne.Pomocne.WczytajPlik(plik));
            }
            finally
            {
                // The temporary file is deleted in finally, even when the assertion fails.
                File.Delete(plik);
            }
        }

        [Fact]
        public void ConvertXHTMLEntities_ZamieniaZnakiNaEncje()
        {
            // An entity that is already there, such as &amp;, stays as it is and is not doubled. A
            // bare &, the angle brackets and both kinds of quote become entities.
            Assert.Equal("a &amp; b &amp; &lt;c&gt; &quot;d&quot; &apos;e&apos;",
                Pomocne.PomocneHTML.ConvertXHTMLEntities("a &amp; b & <c> \"d\" 'e'"));
        }
    }
}
