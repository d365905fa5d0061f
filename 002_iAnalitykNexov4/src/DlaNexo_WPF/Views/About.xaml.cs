/*
 * Shows the program, its client and the licence's terms, as the caller gives them.
 */
using System.Windows;

namespace DlaNexo_WPF.Views
{
    public partial class About : Window
    {
        public About(string klient, string program, string dystrybutor, string nrLicencji, string ileStanowisk, string dataLicencji, string rodzaj)
        {
            InitializeComponent();
            lblKlient.Content = klient;
            lblProgram.Content = program;
            lblDystrybutor.Content = dystrybutor;
            lblNrLicencji.Content = nrLicencji;
            lblIleStanowisk.Content = ileStanowisk;
            lblDataLicencji.Content = dataLicencji;
            lblRodzaj.Content = rodzaj;
        }
    }
}
