extern alias program;
using System;
using Xunit;
using PomocneNexo = program::Pomocne.Pomocne;

namespace iAnalityk.Tests.Part002
{
    /// <summary>Part 002's own copy of the helper library.</summary>
    public class PomocneTests
    {
        [Fact]
        public void DniRobocze_PomijajaSwietaRuchome()
        {
            // Easter 2024 is 31 March: Easter Monday 1 April, Corpus Christi 30 May.
            Assert.Equal(new DateTime(2024, 4, 2), PomocneNexo.DodajDniRoboczych(new DateTime(2024, 3, 29), 1));
            Assert.Equal(new DateTime(2024, 5, 29), PomocneNexo.OdejmijDniRoboczych(new DateTime(2024, 5, 31), 1));
            // Easter 2025 is 20 April: Corpus Christi falls on Thursday 19 June.
            Assert.Equal(4, PomocneNexo.IleDniRoboczych(new DateTime(2025, 6, 16), new DateTime(2025, 6, 20)));
        }

        [Fact]
        public void Base64_OdkodowujeToCoZakodowal()
        {
            string tekst = "Zażółć gęślą jaźń";
            Assert.Equal(tekst, PomocneNexo.DecodeFrom64(PomocneNexo.EncodeTo64(tekst)));
        }
    }
}
