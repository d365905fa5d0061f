/*
 * Creates the "Odb" section's filters from a dictionary of form settings. A single SqlConnection
 * is made from the connection string and the XAML layout is initialised. Every recognised key then
 * produces a ctrl_FiltrMultiWybor placed in the matching panel. Unrecognised keys are skipped, and
 * all created filters share the one connection.
 */
using i_Analityk_WPF.Views.Filtry;
using i_Analityk_WPF.Wspolne;
using System.Collections.Generic;
using System.Windows.Controls;

namespace i_Analityk_WPF.Views.Sekcje
{
    /// <summary>
    /// Interaction logic for ctrl_Odbiorca.xaml
    /// </summary>
    public partial class ctrl_Odbiorca : UserControl
    {
        public ctrl_Odbiorca(string sConn, Dictionary<string, UstawieniaFormularza> ustawienia)
        {
            // This only creates the connection object without opening it; a badly formed string
            // makes the constructor fail at this point.
            var conn = new System.Data.SqlClient.SqlConnection(sConn);
            // Loads the layout that defines DockGrupy, DockCechy and the other panels; referencing
            // them before this would hit null.
            InitializeComponent();

            // Key tests use exact string equality, so a key differing only in letter case matches
            // nothing. For example, a dictionary holding only "UstawieniaCechyOdb" leaves four
            // panels empty.
            foreach (var ust in ustawienia) {
                // The filter gets both individual fields and the full settings object, and its
                // Name is set after the constructor returns.
                if (ust.Key == "UstawieniaGrupyOdb") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrGrupyOdb"; DockGrupy.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaCechyOdb") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrCechyOdb"; DockCechy.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaFlagiOdb") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrFlagiOdb"; DockFlagi.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaOpiekunOdb") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrOpiekunOdb"; DockOpiekun.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaZrodloPozyskaniaOdb") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrZrodloPozyskaniaOdb"; DockZrodloPozyskania.Children.Add(ctrl); }
            }
        }
    }
}
