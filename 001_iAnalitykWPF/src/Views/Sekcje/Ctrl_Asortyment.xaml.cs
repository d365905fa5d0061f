/*
 * Builds an assortment filter section from a connection string and a dictionary of form settings.
 * The constructor creates one SqlConnection, loads the XAML, sets the sales-channel checkboxes and
 * their AND/OR radio buttons to a default state, then walks the settings. Four known keys each
 * produce a named ctrl_FiltrMultiWybor placed in its own dock panel, and three other keys set the
 * matching checkbox's IsChecked value. Paired Checked/Unchecked handlers enable or disable one
 * channel's checkbox together with its two radio buttons.
 */
using i_Analityk_WPF.Views.Filtry;
using i_Analityk_WPF.Wspolne;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace i_Analityk_WPF.Views.Sekcje
{
    /// <summary>
    /// Interaction logic for ctrl_Asortyment.xaml
    /// </summary>
    public partial class ctrl_Asortyment : UserControl
    {
        /// <summary>
        /// Any key matching none of the seven literals is ignored, and a filter whose key is absent
        /// leaves its dock panel empty.
        /// </summary>
        public ctrl_Asortyment(string sConn, Dictionary<string, UstawieniaFormularza> ustawienia)
        {
            // All four filter controls get this same connection object, and it is not opened here.
            SqlConnection cnn = new SqlConnection(sConn);

            // InitializeComponent must run first, because the named checkboxes, radio buttons and
            // dock panels exist only after the XAML is loaded.
            InitializeComponent();

            // Runs before the loop, so the default states are set before the settings assign any
            // IsChecked values.
            UstawKontrolki();

            foreach (KeyValuePair<string, UstawieniaFormularza> kvp in ustawienia)
            {
                if (kvp.Key == "UstawieniaGrupyAsortymentu")
                {
                    // Each value is passed both as separate fields and as the whole settings
                    // object, so the filter receives the full configuration.
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(kvp.Value.Napis, kvp.Value.SzerokoscNapisu, kvp.Value.szerokoscAutocompleteBox, cnn, kvp.Value.ZapytanieSql, kvp.Value.SId, kvp.Value.SNazwa, kvp.Value.PoleDB, kvp.Value.TabelaDB, kvp.Value.WynikTest, kvp.Value, kvp.Value.And, kvp.Value.Or);
                    ctrl.Name = "FiltrGrupyAsortymentu";
                    DockGrupyAsortymentu.Children.Add(ctrl);
                    // Forces a layout pass right away, but only after the group filter is added;
                    // the other three filters use normal deferred layout.
                    this.UpdateLayout();
                }

                if (kvp.Key == "UstawieniaCechyAsortymentu")
                {
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(kvp.Value.Napis, kvp.Value.SzerokoscNapisu, kvp.Value.szerokoscAutocompleteBox, cnn, kvp.Value.ZapytanieSql, kvp.Value.SId, kvp.Value.SNazwa, kvp.Value.PoleDB, kvp.Value.TabelaDB, kvp.Value.WynikTest, kvp.Value, kvp.Value.And, kvp.Value.Or);
                    ctrl.Name = "CechyAsortymentu";
                    DockCechyAsortymentu.Children.Add(ctrl);
                }

                if (kvp.Key == "UstawieniaFlagiAsortymentu")
                {
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(kvp.Value.Napis, kvp.Value.SzerokoscNapisu, kvp.Value.szerokoscAutocompleteBox, cnn, kvp.Value.ZapytanieSql, kvp.Value.SId, kvp.Value.SNazwa, kvp.Value.PoleDB, kvp.Value.TabelaDB, kvp.Value.WynikTest, kvp.Value, kvp.Value.And, kvp.Value.Or);
                    ctrl.Name = "FiltrFlagiAsortymentu";
                    DockFlagiAsortymentu.Children.Add(ctrl);
                }

                if (kvp.Key == "UstawieniaRodzajeAsortymentu")
                {
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(kvp.Value.Napis, kvp.Value.SzerokoscNapisu, kvp.Value.szerokoscAutocompleteBox, cnn, kvp.Value.ZapytanieSql, kvp.Value.SId, kvp.Value.SNazwa, kvp.Value.PoleDB, kvp.Value.TabelaDB, kvp.Value.WynikTest, kvp.Value, kvp.Value.And, kvp.Value.Or);
                    ctrl.Name = "FiltrRodzajeAsortymentu";
                    DockRodzaje.Children.Add(ctrl);
                }

                if (kvp.Key == "chckSprzedazInternetowa")
                {
                    // Only IsChecked comes from the settings here; IsEnabled stays false from
                    // UstawKontrolki until a Checked handler runs.
                    chckSprzedazInternetowa.IsChecked = kvp.Value.PozycjaDoSprzedazyInternetowej;
                }

                if (kvp.Key == "chckDockSprzedazMobilna")
                {
                    chckSprzedazMobilna.IsChecked = kvp.Value.PozycjaDoSprzedazyMobilnej;
                }

                if (kvp.Key == "chckSprzedazAukcyjna")
                {
                    chckSprzedazAukcyjna.IsChecked = kvp.Value.PozycjaDoSprzedazyAukcyjnej;
                }

            }
        }

        /// <summary>
        /// Selects AND for every channel and disables each channel's checkbox and both of its radio
        /// buttons.
        /// </summary>
        private void UstawKontrolki()
        {
            #region AND/OR

            // AND is the default pick, so each channel has a selected mode even while its buttons
            // are disabled.
            rbtnInternetowaAND.IsChecked = true;
            rbtnAukcyjnaAND.IsChecked = true;
            rbtnMobilnaAND.IsChecked = true;

            #endregion AND/OR

            #region CheckBoxy

            chckSprzedazAukcyjna.IsEnabled = false;
            rbtnAukcyjnaAND.IsEnabled = false;
            rbtnAukcyjnaOR.IsEnabled = false;

            chckSprzedazInternetowa.IsEnabled = false;
            rbtnInternetowaAND.IsEnabled = false;
            rbtnInternetowaOR.IsEnabled = false;

            chckSprzedazMobilna.IsEnabled = false;
            rbtnMobilnaAND.IsEnabled = false;
            rbtnMobilnaOR.IsEnabled = false;

            #endregion CheckBoxy
        }

        /// <summary>
        /// Unchecked turns off the checkbox and both of its radio buttons; the matching Checked
        /// handler below turns all three back on.
        /// </summary>
        private void lblSprzedazAukcyjna_Unchecked(object sender, RoutedEventArgs e)
        {
            chckSprzedazAukcyjna.IsEnabled = false;
            rbtnAukcyjnaAND.IsEnabled = false;
            rbtnAukcyjnaOR.IsEnabled = false;
        }

        private void lblSprzedazAukcyjna_Checked(object sender, RoutedEventArgs e)
        {
            chckSprzedazAukcyjna.IsEnabled = true;
            rbtnAukcyjnaAND.IsEnabled = true;
            rbtnAukcyjnaOR.IsEnabled = true;
        }

        /// <summary>
        /// Same enable pattern as the auction pair, applied to the internet channel's three
        /// controls.
        /// </summary>
        private void lblSprzedazInternetowa_Checked(object sender, RoutedEventArgs e)
        {
            chckSprzedazInternetowa.IsEnabled = true;
            rbtnInternetowaAND.IsEnabled = true;
            rbtnInternetowaOR.IsEnabled = true;
        }

        private void lblSprzedazInternetowa_Unchecked(object sender, RoutedEventArgs e)
        {
            chckSprzedazInternetowa.IsEnabled = false;
            rbtnInternetowaAND.IsEnabled = false;
            rbtnInternetowaOR.IsEnabled = false;
        }

        /// <summary>
        /// Mobile channel version of the same pair: Unchecked disables the three controls and
        /// Checked re-enables them.
        /// </summary>
        private void lblSprzedazMobilna_Unchecked(object sender, RoutedEventArgs e)
        {
            chckSprzedazMobilna.IsEnabled = false;
            rbtnMobilnaAND.IsEnabled = false;
            rbtnMobilnaOR.IsEnabled = false;
        }

        private void lblSprzedazMobilna_Checked(object sender, RoutedEventArgs e)
        {
            chckSprzedazMobilna.IsEnabled = true;
            rbtnMobilnaAND.IsEnabled = true;
            rbtnMobilnaOR.IsEnabled = true;
        }
    }
}
