/*
 * Fills the "Nab" section with multi-select filters chosen by key from a settings dictionary. One
 * SqlConnection is built from sConn and the XAML layout is loaded. Each of five recognised keys
 * then yields a ctrl_FiltrMultiWybor configured from that entry and added to its own dock panel.
 * All these filters hold the same connection instance.
 */
using i_Analityk_WPF.Views.Filtry;
using i_Analityk_WPF.Wspolne;
using System.Collections.Generic;
using System.Windows.Controls;

namespace i_Analityk_WPF.Views.Sekcje
{
    /// <summary>
    /// Interaction logic for ctrl_Nabywca.xaml
    /// </summary>
    public partial class ctrl_Nabywca : UserControl
    {
        public ctrl_Nabywca(string sConn, Dictionary<string, UstawieniaFormularza> ustawienia)
        {
            // Constructing the SqlConnection does not open it; an invalid connection string throws
            // here, so the layout is never loaded.
            var conn = new System.Data.SqlClient.SqlConnection(sConn);
            // The named dock panels exist only after this call, so it has to precede the loop that
            // adds children to them.
            InitializeComponent();

            // Enumerating a null dictionary throws. Since keys are unique, each panel receives at
            // most one filter, and a panel whose key is absent stays empty.
            foreach (var ust in ustawienia) {
                // The same construction repeats for every key, differing only in the key, the Name
                // and the target panel.
                if (ust.Key == "UstawieniaGrupyNab") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrGrupyNab"; DockGrupy.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaCechyNab") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrCechyNab"; DockCechy.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaFlagiNab") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrFlagiNab"; DockFlagi.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaOpiekunNab") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrOpiekunNab"; DockOpiekun.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaZrodloPozyskaniaNab") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrZrodloPozyskaniaNab"; DockZrodloPozyskania.Children.Add(ctrl); }
            }
        }
    }
}
