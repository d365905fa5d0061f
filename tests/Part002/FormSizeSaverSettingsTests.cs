extern alias program;
using Xunit;
using FormSizeSaverSettings = program::i_AnalitykNexo_v4.Views.FormSizeSavers.FormSizeSaverSettings;

namespace iAnalityk.Tests.Part002
{
    /// <summary>The main window's saved size and position, as the size saver stores them.</summary>
    public class FormSizeSaverSettingsTests
    {
        [Fact]
        public void FromString_OdczytujeToCoZapisalToString()
        {
            var zapisane = new FormSizeSaverSettings { Height = 512.5, Width = 950, YLoc = 40, XLoc = -8, Maximized = true };

            var odczytane = FormSizeSaverSettings.FromString(zapisane.ToString());

            Assert.Equal(512.5, odczytane.Height);
            Assert.Equal(950, odczytane.Width);
            Assert.Equal(40, odczytane.YLoc);
            Assert.Equal(-8, odczytane.XLoc);
            Assert.True(odczytane.Maximized);
        }

        [Fact]
        public void FromString_ZwracaZeraDlaZlegoTekstu()
        {
            // At the first start the setting is empty (no JSON); a damaged one is not Base64. The
            // window then falls back to its default size.
            foreach (string zly in new[] { "", "nie Base64!" })
            {
                var odczytane = FormSizeSaverSettings.FromString(zly);
                Assert.Equal(0, odczytane.Height);
                Assert.Equal(0, odczytane.Width);
                Assert.False(odczytane.Maximized);
            }
        }
    }
}
