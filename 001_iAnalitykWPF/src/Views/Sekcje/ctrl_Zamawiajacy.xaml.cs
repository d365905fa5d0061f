using i_Analityk_WPF.Views.Filtry;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace i_Analityk_WPF.Views.Sekcje
{
    /// <summary>
    /// Interaction logic for ctrl_Zamawiajacy.xaml
    /// </summary>
    public partial class ctrl_Zamawiajacy : UserControl
    {
        /// <summary>
        /// A key absent from ustawienia leaves its dock empty, and a unique key means each dock
        /// gets at most one filter. No row heights are changed and the settings dictionary is not
        /// stored.
        /// </summary>
        public ctrl_Zamawiajacy(string sConn, Dictionary<string, Wspolne.UstawieniaFormularza> ustawienia)
        {
            // One connection object handed to all five filters. This constructor does not open or
            // dispose it.
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(sConn);
            // Runs first so that the docks named below exist when filters are added to them.
            InitializeComponent();

            // Entries are visited in dictionary enumeration order. Each key maps to a distinct
            // dock, so the order does not change the layout.
            foreach (KeyValuePair<string, Wspolne.UstawieniaFormularza> item in ustawienia)
            {
                if (item.Key == "UstawieniaGrupyZam")
                {

                    // The same settings fields feed every branch, with the whole settings object
                    // also passed. Only the Name and target dock vary between branches.
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value, item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrGrupyZam"
                    };
                    DockGrupy.Children.Add(ctrl);
                }
                if (item.Key == "UstawieniaCechyZam")
                {


                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value, item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrCechyZam"
                    };
                    DockCechy.Children.Add(ctrl);
                }
                if (item.Key == "UstawieniaFlagiZam")
                {

                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value, item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrFlagiZam"
                    };

                    DockFlagi.Children.Add(ctrl);
                }
                if (item.Key == "UstawieniaOpiekunZam")
                {
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value, item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrOpiekunZam"
                    };
                    DockOpiekun.Children.Add(ctrl);

                }
                // Unlike the earlier branches, this one is followed by no further key checks, so a
                // match here is the last test for the entry.
                if (item.Key == "UstawieniaZrodloPozyskaniaZam")
                {
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value, item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrZrodloPozyskaniaZam"
                    };

                    DockZrodloPozyskania.Children.Add(ctrl);
                }
            }
        }



    }
}
