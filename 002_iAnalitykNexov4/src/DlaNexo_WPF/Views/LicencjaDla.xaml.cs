/*
 * Shows this client's and program's data, takes the licence key the user pastes and has the
 * licence server confirm it. Only a confirmed key closes the window with DialogResult true and
 * fills Licencja (as the server issued it, encrypted) and its terms; a refused key leaves them
 * empty and the window open.
 */
using DlaNexo_WPF.GenLicWS_v4;
using System;
using System.Windows;

namespace DlaNexo_WPF.Views
{
    public partial class LicencjaDla : Window
    {
        public LicencjaDla()
        {
            InitializeComponent();
        }

        public string NrLicencji { get; set; }
        public string Program { get; set; }
        public string Wersja { get; set; }
        public string Klient { get; set; }
        public string NIP { get; set; }
        public string GuidProgramu { get; set; }
        /// <summary>Whether the licence carries the program's areas (its modules).</summary>
        public bool CzySaObszary { get; set; }

        public string Licencja { get; private set; }
        public bool CzyDemo { get; private set; }
        public DateTime DataWaznosci { get; private set; }
        public int IleStanowisk { get; private set; }
        public string DaneDystrybutora { get; private set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            DataContext = this;
        }

        private void btnPobierz_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OdpowiedzLicencji odpowiedz = new LicGen_v4().PobierzLicencje(GuidProgramu, NIP, NrLicencji, txtKlucz.Text.Trim(), CzySaObszary);
                if (odpowiedz == null)
                {
                    MessageBox.Show("Serwer licencji nie potwierdził klucza.", Title);
                    return;
                }
                Licencja = odpowiedz.Licencja;
                CzyDemo = odpowiedz.CzyDemo;
                DataWaznosci = odpowiedz.DataWaznosci;
                IleStanowisk = odpowiedz.IleStanowisk;
                NrLicencji = odpowiedz.NrLicencji;
                DaneDystrybutora = odpowiedz.DaneDystrybutora;
                DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Nie można połączyć z serwerem licencji.\n" + ex.Message, Title);
            }
        }
    }
}
