/*
 * Builds a section of multi-select filters from a settings dictionary. The constructor makes one
 * SqlConnection from the given string and loads the XAML layout. It then turns each recognised
 * "Dost" key into a ctrl_FiltrMultiWybor and docks it in the panel for that key. Every filter
 * created here shares that single connection object.
 */
using i_Analityk_WPF.Views.Filtry;
using i_Analityk_WPF.Wspolne;
using System.Collections.Generic;
using System.Windows.Controls;

namespace i_Analityk_WPF.Views.Sekcje
{
    /// <summary>
    /// Interaction logic for ctrl_Dostawca.xaml
    /// </summary>
    public partial class ctrl_Dostawca : UserControl
    {
        public ctrl_Dostawca(string sConn, Dictionary<string, UstawieniaFormularza> ustawienia)
        {
            // The connection is only constructed here and is not opened; a malformed connection
            // string makes this constructor throw before the layout loads.
            var conn = new System.Data.SqlClient.SqlConnection(sConn);
            // Must run before the loop, because DockGrupy and the other panels are fields set by
            // the loaded XAML and are null until then.
            InitializeComponent();

            // ustawienia must not be null. Keys match exactly and case-sensitively, and other keys
            // are ignored; with only "UstawieniaFlagiDost" present, just DockFlagi gets a filter.
            foreach (var ust in ustawienia) {
                // The whole settings entry is passed along with its separate fields; the Name is
                // assigned after construction.
                if (ust.Key == "UstawieniaGrupyDost") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrGrupyDost"; DockGrupy.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaCechyDost") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrCechyDost"; DockCechy.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaFlagiDost") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrFlagiDost"; DockFlagi.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaOpiekunDost") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrOpiekunDost"; DockOpiekun.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaZrodloPozyskaniaDost") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrZrodloPozyskaniaDost"; DockZrodloPozyskania.Children.Add(ctrl); }
            }
        }
    }
}
