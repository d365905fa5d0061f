/*
 * Builds the seller filter section. The constructor reads a settings dictionary and creates a
 * ctrl_FiltrMultiWybor for each of five recognised keys, placing it in that key's own dock. All
 * five filters share one SqlConnection made from the connection string, and entries with any other
 * key are ignored.
 */
using i_Analityk_WPF.Views.Filtry;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace i_Analityk_WPF.Views.Sekcje
{
    /// <summary>
    /// Interaction logic for ctrl_Sprzedawca.xaml
    /// </summary>
    public partial class ctrl_Sprzedawca : UserControl
    {
        /// <summary>
        /// Dictionary keys are unique, so each recognised key yields at most one filter. A key
        /// missing from the dictionary just leaves its dock empty. Unlike the document section,
        /// this keeps no settings field and hides no grid rows.
        /// </summary>
        public ctrl_Sprzedawca(string sConn, Dictionary<string, Wspolne.UstawieniaFormularza> ustawienia)
        {
            // Passed to every filter created in the loop, so they share this one object. The
            // constructor neither opens nor disposes it.
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(sConn);
            // Must come before the loop, since the docks used below exist only after the XAML is
            // loaded.
            InitializeComponent();

            // Filters are created in the dictionary's enumeration order. Each goes to its own
            // dock, so the layout is fixed by the XAML and not by that order.
            foreach (KeyValuePair<string, Wspolne.UstawieniaFormularza> item in ustawienia)
            {
                if (item.Key == "UstawieniaGrupySprz")
                {

                    // The settings object is passed both field by field and as a whole. The five
                    // branches differ only in Name and target dock.
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value, item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrGrupySprz"
                    };
                    // Adding a second child here would need a second matching key, which a
                    // dictionary cannot hold.
                    DockGrupy.Children.Add(ctrl);
                }
                if (item.Key == "UstawieniaCechySprz")
                {


                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value, item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrCechySprz"
                    };
                    DockCechy.Children.Add(ctrl);
                }
                if (item.Key == "UstawieniaFlagiSprz")
                {

                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value, item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrFlagiSprz"
                    };

                    DockFlagi.Children.Add(ctrl);
                }
                if (item.Key == "UstawieniaOpiekunSprz")
                {
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value, item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrOpiekunSprz"
                    };
                    DockOpiekun.Children.Add(ctrl);

                }
                if (item.Key == "UstawieniaZrodloPozyskaniaSprz")
                {
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value, item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrZrodloPozyskaniaSprz"
                    };

                    DockZrodloPozyskania.Children.Add(ctrl);
                }
            }
        }




    }
}
