/*
 * View model of a multi-select filter: runs the filter's pick-list query, fills the box with one
 * item per row (column sId as ID, column sNazwa as Name) and selects again the IDs that the saved
 * settings list ("1,2,3,"), switching the filter on when any is restored.
 */
using i_Analityk_WPF.Wspolne;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Telerik.Windows.Controls;

namespace i_Analityk_WPF.ViewModels.SekcjeViewModels
{
    public class ctrl_Filtr_ViewModel
    {
        public List<MyComboBoxList> ListaFiltrow { get; }

        public ctrl_Filtr_ViewModel(SqlConnection conn, string zapytanieSQL, string sId, string sNazwa, bool wynikTekst,
            UstawieniaFormularza zapisaneUstawienia, ref RadAutoCompleteBox box, ref RadToggleButton toggle)
        {
            // Result opens and disposes a connection of its own from the section's connection
            // string. A query that fails is shown, and the filter is left with an empty list.
            DataTable dane;
            try
            {
                dane = Pomocne.Pomocne.Result(zapytanieSQL, null, conn.ConnectionString);
            }
            catch (System.Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
                dane = new DataTable();
            }
            ListaFiltrow = new List<MyComboBoxList>();
            for (int i = 0; i < dane.Rows.Count; i++)
            {
                // A text id, which a text filter may have, is replaced by the row's position.
                int id;
                ListaFiltrow.Add(new MyComboBoxList()
                {
                    ID = int.TryParse(dane.Rows[i][sId].ToString(), out id) ? id : i,
                    Name = dane.Rows[i][sNazwa].ToString()
                });
            }
            box.ItemsSource = ListaFiltrow;

            string[] wybrane = (zapisaneUstawienia?.WybraneFiltry ?? string.Empty).Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (MyComboBoxList filtr in ListaFiltrow.Where(x => wybrane.Contains(x.ID.ToString())))
            {
                ((System.Collections.IList)box.SelectedItems).Add(filtr);
            }
            if (box.SelectedItems.Cast<object>().Any())
            {
                toggle.IsChecked = true;
            }
        }
    }
}
