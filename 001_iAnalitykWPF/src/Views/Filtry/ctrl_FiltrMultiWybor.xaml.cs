/*
 * Provides a filter control that lets the user pick several items from a list and turns those
 * picks into a SQL condition fragment. The list and the AND/OR radio buttons start disabled.
 * Ticking the caption enables them, and unticking it disables them and clears the condition. Each
 * change of selection or radio state rebuilds Warunek through UstawWarunek and then snapshots the
 * control's state through Serializuj. PobierzUstawieniaKontrolki later copies that snapshot into
 * an UstawieniaFormularza.
 */
using i_Analityk_WPF.ViewModels.SekcjeViewModels;
using i_Analityk_WPF.Wspolne;
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace i_Analityk_WPF.Views.Filtry
{
    /// <summary>
    /// Interaction logic for ctrl_FiltrMultiWybor.xaml
    /// </summary>
    public partial class ctrl_FiltrMultiWybor : UserControl
    {
        /// <summary>
        /// When true, the condition lists quoted names; when false, it lists numeric IDs.
        /// </summary>
        public bool WynikTekst { get; set; }
        /// <summary>
        /// SQL fragment built by UstawWarunek. It is empty when nothing is selected, when the
        /// caption is unticked, or when both PoleDB and TabelaDB are empty.
        /// </summary>
        public string Warunek { get; set; }
        public string Napis { get; set; }
        public double SzerokoscNapisu { get; set; }
        public double SzerokoscAutocompleteBox { get; set; }
        public string ZapytanieSql { get; set; }

        public string SNazwa { get; set; }
        public string SId { get; set; }
        /// <summary>
        /// Selected IDs as written by Serializuj, each followed by a comma; for example, IDs 3 and
        /// 7 give "3,7,".
        /// </summary>
        public string WybraneFiltry { get; set; }
        public bool And { get; set; }
        public bool Or { get; set; }
        public string PoleDB { get; set; }
        public string TabelaDB { get; set; }
        /// <summary>
        /// Null when the DataContext is not a ctrl_Filtr_ViewModel.
        /// </summary>
        public ctrl_Filtr_ViewModel vm => this.DataContext as ctrl_Filtr_ViewModel;

        public ctrl_FiltrMultiWybor(string napis, double szerokoscNapisu, double szerokoscAutocompleteBox,
            SqlConnection sqlConn, string zapytanieSQL, string sId, string sNazwa, string sPoleDB, string sTabelaDB,
            bool wynikTekst, UstawieniaFormularza zapisaneUstawienia, bool and, bool or)
        {
            InitializeComponent();
            radMultiWybor.FilteringBehavior = new EmptyTextFilteringBehavior();
            // These stay disabled until the caption is ticked (see lblNapis_Checked).
            this.radMultiWybor.IsEnabled = false;
            this.rbtnAND.IsEnabled = false;
            this.rbtnOR.IsEnabled = false;
            try
            {
                // Any exception from this layout pass is swallowed, so construction goes on.
                this.UpdateLayout();
            }
            catch
            {
            }

            this.PoleDB = sPoleDB;
            this.TabelaDB = sTabelaDB;
            this.WynikTekst = wynikTekst;
            lblNapis.Content = napis;
            lblNapis.Width = szerokoscNapisu;
            this.radMultiWybor.Width = szerokoscAutocompleteBox;
            this.rbtnAND.IsChecked = and;
            this.rbtnOR.IsChecked = or;
            this.Napis = napis;
            this.ZapytanieSql = zapytanieSQL;
            this.SId = sId;
            this.SNazwa = sNazwa;
            // The view model receives the connection, query, key and name column names, saved
            // settings, and references to the list and caption controls.
            this.DataContext = new ctrl_Filtr_ViewModel(sqlConn, zapytanieSQL, sId, sNazwa, wynikTekst, zapisaneUstawienia,
                ref radMultiWybor, ref lblNapis);
        }

        /// <summary>
        /// Widths, caption text and And/Or are refreshed only by Serializuj. Before the first
        /// selection or radio event, the widths therefore come back as 0 and And/Or as false.
        /// </summary>
        internal UstawieniaFormularza PobierzUstawieniaKontrolki()
        {
            return new UstawieniaFormularza()
            {
                And = this.And,
                Or = this.Or,
                szerokoscAutocompleteBox = SzerokoscAutocompleteBox,
                Napis = Napis,
                SId = SId,
                SNazwa = SNazwa,
                SzerokoscNapisu = SzerokoscNapisu,
                ZapytanieSql = ZapytanieSql,
                // A filter switched off keeps no IDs, so it comes back off.
                WybraneFiltry = lblNapis.IsChecked == true ? WybraneFiltry : string.Empty,
                PoleDB = PoleDB,
                TabelaDB = TabelaDB,
                WynikTest = WynikTekst
            };
        }

        /// <summary>
        /// Appends AND when checked, OR when unchecked, and nothing when IsChecked is null.
        /// </summary>
        private void SprawdzanieOrCzyAnd(ref StringBuilder sb)
        {
            if (rbtnAND.IsChecked == true)
                sb.Append("AND ");
            else if (rbtnAND.IsChecked == false)
                sb.Append("OR ");
        }

        /// <summary>
        /// Example: with IDs 3 and 7 selected, AND ticked and PoleDB "k.Id", the result is " AND
        /// k.Id IN (3,7)". With WynikTekst, names are quoted and single quotes are doubled, so
        /// O'Neil becomes 'O''Neil'.
        /// </summary>
        internal void UstawWarunek()
        {
            var list = new System.Collections.Generic.List<MyComboBoxList>();
            foreach (var item in radMultiWybor.SelectedItems)
                list.Add((MyComboBoxList)item);
            StringBuilder sb = new StringBuilder();
            this.Warunek = string.Empty;
            if (list.Count > 0)
            {
                if (!WynikTekst)
                    sb.Append(list.Select(z => z.ID.ToString()).Aggregate((a, b) => a + "," + b));
                else
                    sb.Append("'" + list.Select(z => z.Name.Replace("'", "''")).Aggregate((a, b) => a + "','" + b) + "'");

                // PoleDB takes precedence over TabelaDB, and the TabelaDB form adds a second
                // closing parenthesis. Convert.ToBoolean treats a null IsChecked as false, which
                // yields OR.
                if (PoleDB.Length > 0)
                    this.Warunek = string.Format(" {0} {1} IN ({2})", (Convert.ToBoolean(rbtnAND.IsChecked) ? "AND" : "OR"), PoleDB, sb.ToString());
                else if (TabelaDB.Length > 0)
                    this.Warunek = string.Format(" {0} {1} IN ({2}))", (Convert.ToBoolean(rbtnAND.IsChecked) ? "AND" : "OR"), TabelaDB, sb.ToString());
            }
        }

        private void radMultiWybor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UstawWarunek();
            this.Serializuj();
        }

        private void Serializuj()
        {
            // This snapshot is what PobierzUstawieniaKontrolki returns. Items are cast with as, so
            // each selected item must be a MyComboBoxList or reading ID fails.
            this.SzerokoscAutocompleteBox = this.radMultiWybor.Width;
            this.SzerokoscNapisu = this.lblNapis.Width;
            this.Napis = this.lblNapis.Content != null ? this.lblNapis.Content.ToString() : string.Empty;
            this.And = Convert.ToBoolean(rbtnAND.IsChecked);
            this.Or = Convert.ToBoolean(rbtnOR.IsChecked);
            StringBuilder sb = new StringBuilder();
            foreach (var selectedFiltr in radMultiWybor.SelectedItems)
            {
                MyComboBoxList filtr = selectedFiltr as MyComboBoxList;
                sb.Append(filtr.ID.ToString() + ",");
            }

            this.WybraneFiltry = sb.ToString();
        }

        private void rbtnAND_Unchecked(object sender, RoutedEventArgs e)
        {
            // Each radio change rebuilds both the condition and the snapshot, so the AND/OR word
            // and the stored flags stay in step.
            UstawWarunek();
            this.Serializuj();
        }

        private void rbtnAND_Checked(object sender, RoutedEventArgs e)
        {
            UstawWarunek();
            this.Serializuj();
        }

        private void rbtnOR_Checked(object sender, RoutedEventArgs e)
        {
            UstawWarunek();
            this.Serializuj();
        }

        private void rbtnOR_Unchecked(object sender, RoutedEventArgs e)
        {
            UstawWarunek();
            this.Serializuj();
        }

        private void lblNapis_Checked(object sender, RoutedEventArgs e)
        {
            this.radMultiWybor.IsEnabled = true;
            this.rbtnAND.IsEnabled = true;
            this.rbtnOR.IsEnabled = true;
            // Rebuilds from the current selection, which the disabled list kept while unticked. No
            // snapshot is taken here.
            UstawWarunek();
        }

        private void lblNapis_Unchecked(object sender, RoutedEventArgs e)
        {
            this.radMultiWybor.IsEnabled = false;
            this.rbtnAND.IsEnabled = false;
            this.rbtnOR.IsEnabled = false;
            // WybraneFiltry is left as is; PobierzUstawieniaKontrolki drops it while the caption
            // is unticked.
            Warunek = string.Empty;
        }
    }
}
