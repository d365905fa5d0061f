/*
 * Assembles the "Pla" section by turning known entries of a settings dictionary into multi-select
 * filters. After one SqlConnection is created and the XAML is loaded, each of five keys yields a
 * ctrl_FiltrMultiWybor. That filter is added to the dock panel named for the same category. The
 * connection object is shared by every filter in the section.
 */
using i_Analityk_WPF.Views.Filtry;
using i_Analityk_WPF.Wspolne;
using System.Collections.Generic;
using System.Windows.Controls;

namespace i_Analityk_WPF.Views.Sekcje
{
    /// <summary>
    /// Interaction logic for ctrl_Platnik.xaml
    /// </summary>
    public partial class ctrl_Platnik : UserControl
    {
        public ctrl_Platnik(string sConn, Dictionary<string, UstawieniaFormularza> ustawienia)
        {
            // The connection is built but not opened here; a malformed connection string throws
            // before InitializeComponent runs.
            var conn = new System.Data.SqlClient.SqlConnection(sConn);
            // The dock panels the loop fills are only assigned by this call, so it must come
            // first.
            InitializeComponent();

            // A null dictionary fails on enumeration. Entries whose key is not one of the five
            // exact, case-sensitive "Pla" keys are ignored without error.
            foreach (var ust in ustawienia) {
                // Only the key, the Name and the target panel change between these branches; the
                // arguments are identical.
                if (ust.Key == "UstawieniaGrupyPla") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrGrupyPla"; DockGrupy.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaCechyPla") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrCechyPla"; DockCechy.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaFlagiPla") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrFlagiPla"; DockFlagi.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaOpiekunPla") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrOpiekunPla"; DockOpiekun.Children.Add(ctrl); }
                if (ust.Key == "UstawieniaZrodloPozyskaniaPla") { ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor( ust.Value.Napis, ust.Value.SzerokoscNapisu, ust.Value.szerokoscAutocompleteBox, conn, ust.Value.ZapytanieSql, ust.Value.SId, ust.Value.SNazwa, ust.Value.PoleDB, ust.Value.TabelaDB, ust.Value.WynikTest, ust.Value, ust.Value.And, ust.Value.Or); ctrl.Name = "FiltrZrodloPozyskaniaPla"; DockZrodloPozyskania.Children.Add(ctrl); }
            }
        }
    }
}
