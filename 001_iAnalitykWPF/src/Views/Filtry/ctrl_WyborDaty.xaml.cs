/*
 * Builds a SQL date condition for a report filter, either from a preset period list or from two
 * date pickers, and keeps it in Warunek. Picking a list item goes through the two-way bound
 * SelectedDataIndex, whose setter runs UstawDaty: it fills both pickers with that period's range
 * and writes a preset condition on the column text held in Zapytanie. The toggle button turns the
 * whole filter on or off. While it is on, any change of a picker or of the AND/OR radios rewrites
 * Warunek from the picker dates through UstawWarunek. Every condition starts with its joining
 * keyword, "AND " or "OR".
 */
using i_Analityk_WPF.Wspolne;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace i_Analityk_WPF.Views.Filtry
{
    public partial class ctrl_WyborDaty : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public string Rodzaj { get; set; }
        /// <summary>
        /// The finished condition. Each writer replaces it whole. It is emptied when the toggle is
        /// switched off.
        /// </summary>
        public string Warunek { get; set; }
        /// <summary>
        /// Column or expression text inserted unchanged into every condition. It is read on each
        /// rebuild, so a new value takes effect only at the next rebuild.
        /// </summary>
        public string Zapytanie { get; set; }

        private int _selectedDataIndex;
        public int SelectedDataIndex
        {
            get => _selectedDataIndex;
            // There is no equality check, so assigning the same index again still recomputes dates
            // and condition. The notification comes after UstawDaty, so listeners already see the
            // new Warunek.
            set
            {
                _selectedDataIndex = value;
                UstawDaty();
                OnPropertyChanged(nameof(SelectedDataIndex));
            }
        }
        /// <summary>
        /// An index of -1 starts the filter switched off, with list, pickers and radios disabled.
        /// Any other index selects that list position and switches the filter on.
        /// </summary>
        public ctrl_WyborDaty(DateTime dataOd, DateTime dataDo, string zapytanie, string rodzaj, int index, bool and, bool or)
        {
            // Set before InitializeComponent, so the SelectedIndex binding resolves against this
            // control as soon as the markup loads.
            DataContext = this;
            InitializeCommonComponents(dataOd, dataDo, zapytanie, index, and, or);
            Rodzaj = rodzaj;
            SetupAccordingToRodzaj(rodzaj);
        }

        private void InitializeCommonComponents(DateTime dataOd, DateTime dataDo, string zapytanie, int index, bool and, bool or)
        {
            InitializeComponent();
            radComboWyborDaty.DisplayMemberPath = "Name";
            DodajOpcjeDat();
            // Saved dates go into the pickers before the index is applied, so a free period comes
            // back as saved; a preset replaces them with its own range.
            if (dataOd > DateTime.MinValue)
                radDataOd.SelectedValue = dataOd;
            if (dataDo > DateTime.MinValue)
                radDataDo.SelectedValue = dataDo;
            // The radios and Zapytanie are not set yet, so the condition written here gets the
            // "OR" prefix and an empty column. The UstawDaty call at the end of this method
            // rebuilds it.
            SelectedDataIndex = index;
            Zapytanie = zapytanie;
            lblNapis.IsChecked = false;
            radDataOd.IsEnabled = false;
            radDataDo.IsEnabled = false;
            rbtnAND.IsEnabled = index != -1;
            rbtnOR.IsEnabled = index != -1;
            rbtnAND.IsChecked = and;
            rbtnOR.IsChecked = or;
            // Setting true raises the Checked event, whose handler re-enables pickers, radios and
            // list. So for any index but -1 the pickers end up enabled despite the two lines
            // above. For -1 everything stays disabled.
            lblNapis.IsChecked = index != -1;
            radComboWyborDaty.IsEnabled = index != -1;
            // Runs the preset again now that the AND/OR choice and Zapytanie are in place, so
            // Warunek carries the right prefix and column.
            UstawDaty();
        }

        private void SetDateProperties()
        {
        }

        private void SetupAccordingToRodzaj(string rodzaj)
        {
            try
            {
                // With neither radio chosen, AND becomes the default. Checking it raises
                // rbtnAND_Checked, which, with the toggle on and both dates set, replaces the
                // preset condition with the BETWEEN form over the picker dates.
                if (rbtnAND.IsChecked == false && rbtnOR.IsChecked == false)
                {
                    rbtnAND.IsChecked = true;
                }

                // Maps the kind of date or document to the toggle caption. Several document kinds
                // share one caption. Any unknown value is shown as given.
                switch (rodzaj)
                {
                    case "zakonczenia":
                        lblNapis.Content = "Data zak. dostawy"; break;
                    case "wprowadzenia":
                        lblNapis.Content = "Data wprowadzenia"; break;
                    case "sprzedazy":
                        lblNapis.Content = "Data sprzedaży"; break;
                    case "Termin fakturowania":
                        lblNapis.Content = "Termin fakturowania"; break;
                    case "otrzymania":
                        lblNapis.Content = "Data otrzymania"; break;
                    case "przyjecia":
                        lblNapis.Content = "Data przyjecia"; break;
                    case "Termin realizacji":
                        lblNapis.Content = "Termin realizacji"; break;
                    case "wystawienia":
                        lblNapis.Content = "Data wystawienia"; break;
                    case "potwierdzenia":
                        lblNapis.Content = "Data potwierdzenia"; break;
                    case "Dokumenty sprzedaży":
                        lblNapis.Content = "Data wystawienia"; break;
                    case "Dokumenty zlecenia":
                        lblNapis.Content = "Data wystawienia"; break;
                    case "Dokumenty zamówienia":
                        lblNapis.Content = "Data wystawienia"; break;
                    case "Dokumenty wydania":
                        lblNapis.Content = "Data wystawienia"; break;
                    case "Dokumenty przyjęcia":
                        lblNapis.Content = "Data oryginału"; break;
                    case "Dokumenty zakupu":
                        lblNapis.Content = "Data oryginału"; break;
                    default:
                        lblNapis.Content = rodzaj; break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Snapshot for saving the form state. A radio whose IsChecked is null is stored as false,
        /// because Convert.ToBoolean returns false for null. A filter switched off is stored with
        /// index -1, so it comes back off; a picker with no date is stored as DateTime.MinValue.
        /// </summary>
        internal UstawieniaFormularza PobierzUstawieniaKontrolki()
        {
            return new UstawieniaFormularza
            {
                And = Convert.ToBoolean(rbtnAND.IsChecked),
                Or = Convert.ToBoolean(rbtnOR.IsChecked),
                DataItem = lblNapis.IsChecked == true ? SelectedDataIndex : -1,
                DataOd = radDataOd.SelectedValue.GetValueOrDefault(),
                DataDo = radDataDo.SelectedValue.GetValueOrDefault()
            };
        }

        /// <summary>
        /// Rebuilds Warunek from the picker dates whenever either date changes, whether the user
        /// picked it or UstawDaty set it.
        /// </summary>
        private void radDataOd_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }

        private void Serializuj()
        {
        }

        private void radDataDo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }

        /// <summary>
        /// Click comes after the toggle's Checked or Unchecked handler has run. So when it is now
        /// on, the pickers are enabled and the condition can be rebuilt from their dates at once.
        /// </summary>
        private void lblNapis_Click(object sender, RoutedEventArgs e)
        {
            if (lblNapis.IsChecked == true)
            {
                UstawWarunek();
                Serializuj();
            }
        }

        private void lblNapis_Checked(object sender, RoutedEventArgs e)
        {
            radDataOd.IsEnabled = true;
            radDataDo.IsEnabled = true;
            rbtnAND.IsEnabled = true;
            rbtnOR.IsEnabled = true;
            radComboWyborDaty.IsEnabled = true;
        }

        /// <summary>
        /// Switching the filter off disables every input and empties Warunek, so the query gets no
        /// date condition.
        /// </summary>
        private void lblNapis_Unchecked(object sender, RoutedEventArgs e)
        {
            radDataOd.IsEnabled = false;
            radDataDo.IsEnabled = false;
            rbtnAND.IsEnabled = false;
            rbtnOR.IsEnabled = false;
            radComboWyborDaty.IsEnabled = false;
            Warunek = string.Empty;
        }

        /// <summary>
        /// Changing the join keyword means the text must be rebuilt, because the prefix is baked
        /// into Warunek. Each of the four radio handlers does this.
        /// </summary>
        private void rbtnAND_Checked(object sender, RoutedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }

        private void rbtnAND_Unchecked(object sender, RoutedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }

        private void rbtnOR_Unchecked(object sender, RoutedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }

        private void rbtnOR_Checked(object sender, RoutedEventArgs e)
        {
            UstawWarunek();
            Serializuj();
        }

        /// <summary>
        /// Builds only the period list. No index, column text or caption is set, so Warunek stays
        /// unset until a selection or a picker change produces one.
        /// </summary>
        public ctrl_WyborDaty()
        {
            DataContext = this;
            InitializeComponent();
            DodajOpcjeDat();
        }

        /// <summary>
        /// Works only while the toggle is on, and always yields the BETWEEN form over the picker
        /// dates, whatever preset is selected. With the toggle off it empties Warunek.
        /// </summary>
        internal void UstawWarunek()
        {
            if (Convert.ToBoolean(lblNapis.IsChecked))
            {
                StringBuilder sb = new StringBuilder();

                // A picker with no date has a null SelectedValue, which makes this comparison
                // false. Warunek is then left as it was rather than cleared.
                if (radDataOd.SelectedValue > DateTime.MinValue && radDataDo.SelectedValue > DateTime.MinValue)
                {
                    // The dates are written as yyyy-MM-dd literals inside convert(date, ...), so
                    // the text does not depend on the machine's culture. Both ends are inclusive
                    // in BETWEEN.
                    if (lblNapis.IsChecked == true)
                        sb.Append(string.Format("{0} {1} BETWEEN  convert(date,'{2:yyyy-MM-dd}') AND convert(date,'{3:yyyy-MM-dd}') ", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie, radDataOd.SelectedValue, radDataDo.SelectedValue));
                    Warunek = sb.ToString();
                }
            }
            else
            {
                Warunek = string.Empty;
            }
        }

        /// <summary>
        /// Sets the pickers to the selected period and writes the matching server-side condition.
        /// That condition compares against GETDATE(), not against the picker values.
        /// </summary>
        private void UstawDaty()
        {
            // The case is chosen by list position plus one, not by item ID. The last item
            // ("dowolny okres", ID 17) sits at position 13 and lands in case 14. An index of -1
            // gives 0, which matches no case, so nothing changes.
            switch (SelectedDataIndex + 1)
            {
                case 1:
                    radDataOd.SelectedValue = DateTime.Today;
                    radDataDo.SelectedValue = DateTime.Today;
                    // The condition is assigned after the pickers are set, so it replaces whatever
                    // the picker handlers wrote meanwhile. The same holds in every preset below.
                    Warunek = string.Format("{0} DATEDIFF(DAY, {1}, getdate())=0", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);
                    break;

                case 2:
                    var day = CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(DateTime.Now.Date);
                    // DayOfWeek counts Sunday as 0 and Monday as 1, so this gives days since
                    // Monday. Wednesday: (7 + 2) % 7 = 2. Sunday: (7 - 1) % 7 = 6, so the week
                    // runs Monday to Sunday.
                    int diff = (7 + (day - DayOfWeek.Monday)) % 7;
                    DateTime startOfWeek = DateTime.Today.AddDays(-1 * diff).Date;
                    DateTime endOfWeek = startOfWeek.AddDays(6);
                    radDataOd.SelectedValue = startOfWeek;
                    radDataDo.SelectedValue = endOfWeek;
                    Warunek = string.Format("{0}  DATEPART(wk, {1}) = DATEPART(wk, GETDATE()) AND YEAR({1}) = YEAR(GETDATE())", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);
                    break;

                case 3:
                    var dzisiaj1 = DateTime.Now.Date;
                    var pierwszyDzien = new DateTime(dzisiaj1.Year, dzisiaj1.Month, 1);
                    // Last day of the month is found as the first day of the next month minus one
                    // day, which handles month length and leap years.
                    var ostatniDzien = pierwszyDzien.AddMonths(1).AddDays(-1);
                    radDataOd.SelectedValue = pierwszyDzien;
                    radDataDo.SelectedValue = ostatniDzien;
                    Warunek = string.Format("{0}  MONTH({1}) = MONTH(GETDATE()) AND YEAR({1}) = YEAR(GETDATE())", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);
                    break;

                case 4:
                    var dzisiaj4 = DateTime.Now.Date;
                    // The quarter number is computed from the month. May (5) gives 4 / 3 + 1 = 2,
                    // which starts in month 3 * 2 - 2 = 4 and ends the day before the first of
                    // July.
                    int numerKwartalu = (dzisiaj4.Month - 1) / 3 + 1;
                    DateTime startDate = new DateTime(dzisiaj4.Year, 3 * numerKwartalu - 2, 1);
                    DateTime endDate = startDate.AddMonths(3).AddDays(-1);
                    radDataOd.SelectedValue = startDate;
                    radDataDo.SelectedValue = endDate;
                    Warunek = string.Format("{0} YEAR({1}) = YEAR(GETDATE()) AND DATEPART(q,{1}) = DATEPART(q, GETDATE())", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);
                    break;

                case 5:
                    var biezacyRok = DateTime.Now.Date.Year;
                    var start = new DateTime(biezacyRok, 1, 1);
                    var ostatni = start.AddYears(1).AddDays(-1);
                    radDataOd.SelectedValue = start;
                    radDataDo.SelectedValue = ostatni;
                    Warunek = string.Format("{0} YEAR({1}) = YEAR(GETDATE())", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);
                    break;

                case 6:
                    var dzisiaj = DateTime.Now.Date;
                    // AddMonths(-1) crosses the year boundary, so in January this gives December
                    // of the previous year.
                    var miesiacTemu = dzisiaj.AddMonths(-1);
                    var startMiesiac = new DateTime(miesiacTemu.Year, miesiacTemu.Month, 1);
                    var end = startMiesiac.AddMonths(1).AddDays(-1);
                    radDataOd.SelectedValue = startMiesiac;
                    radDataDo.SelectedValue = end;
                    Warunek = string.Format("{0} MONTH({1}) = MONTH(DATEADD(month, -1, GETDATE())) AND YEAR({1}) = YEAR(DATEADD(month, -1, GETDATE()))", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);

                    break;

                case 7:
                    var dzisiaj7 = DateTime.Now.Date;
                    var poprzMonth = dzisiaj7.AddMonths(-1);
                    var start7 = new DateTime(poprzMonth.Year, poprzMonth.Month, 1);
                    // The range runs from the first day of the previous month to the last day of
                    // the current month, two months in all. The SQL matches this as a half-open
                    // range up to the first day of the next month.
                    var end7 = start7.AddMonths(2).AddDays(-1);
                    radDataOd.SelectedValue = start7;
                    radDataDo.SelectedValue = end7;
                    Warunek = string.Format("{0} ({1} >= DATEADD(month, DATEDIFF(month, 0, GETDATE())-1, 0) AND {1} < DATEADD(month, DATEDIFF(month, 0, GETDATE())+1, 0))", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);
                    break;

                case 8:
                    var dzisiaj8 = DateTime.Now.Date;
                    // The previous quarter is found by stepping back three months and applying the
                    // quarter formula. February steps back to November of the previous year,
                    // giving quarter 4, which starts in October.
                    var trzyMiesiaceTemu = dzisiaj8.AddMonths(-3);
                    int numerPoprzedniegoKwartalu = (trzyMiesiaceTemu.Month - 1) / 3 + 1;
                    DateTime startDate8 = new DateTime(trzyMiesiaceTemu.Year, 3 * numerPoprzedniegoKwartalu - 2, 1);
                    DateTime endDate8 = startDate8.AddMonths(3).AddDays(-1);
                    radDataOd.SelectedValue = startDate8;
                    radDataDo.SelectedValue = endDate8;
                    // Half-open range counted from SQL Server's day zero: from the start of the
                    // previous quarter up to, but not including, the start of the current one.
                    Warunek = string.Format("{0} {1} >= DATEADD(q, DATEDIFF(q, 0, GETDATE())-1, 0) AND {1} < DATEADD(q, DATEDIFF(q, 0, GETDATE()), 0)", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);
                    break;

                case 9:
                    var data9 = DateTime.Now.Date;
                    var rok = data9.AddYears(-1);
                    var start9 = new DateTime(rok.Year, 1, 1);
                    var ostatni9 = start9.AddYears(1).AddDays(-1);
                    radDataOd.SelectedValue = start9;
                    radDataDo.SelectedValue = ostatni9;
                    Warunek = string.Format("{0}  YEAR({1}) = YEAR(DATEADD(year, -1, GETDATE()))", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);

                    break;

                case 10:
                    var dzien = DateTime.Now.Date;
                    // Going back six days makes today the seventh day shown in the pickers.
                    var start10 = dzien.AddDays(-6);
                    var end10 = dzien;
                    radDataOd.SelectedValue = start10;
                    radDataDo.SelectedValue = end10;
                    Warunek = string.Format("{0} DATEDIFF(DAY, {1}, getdate())<=6", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);
                    break;

                case 11:
                    var dzien11 = DateTime.Now.Date;
                    // Presets 11 to 13 show today minus 30, 60 or 90 days through today in the
                    // pickers.
                    var start11 = dzien11.AddDays(-30);
                    var end11 = dzien11;
                    radDataOd.SelectedValue = start11;
                    radDataDo.SelectedValue = end11;
                    Warunek = string.Format("{0}  (DATEDIFF(DAY, {1}, getdate())<=30 OR DATEDIFF(DAY, {1}, getdate())=0)", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);
                    break;

                case 12:
                    var dzien12 = DateTime.Now.Date;
                    var start12 = dzien12.AddDays(-60);
                    var end12 = dzien12;
                    radDataOd.SelectedValue = start12;
                    radDataDo.SelectedValue = end12;
                    Warunek = string.Format("{0} (DATEDIFF(DAY, {1}, getdate())<=60 OR DATEDIFF(DAY, {1}, getdate())=0)", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);
                    break;

                case 13:
                    var dzien13 = DateTime.Now.Date;
                    var start13 = dzien13.AddDays(-90);
                    var end13 = dzien13;
                    radDataOd.SelectedValue = start13;
                    radDataDo.SelectedValue = end13;
                    Warunek = string.Format("{0}  (DATEDIFF(DAY, {1}, getdate())<=90 OR DATEDIFF(DAY, {1}, getdate())=0)", rbtnAND.IsChecked == true ? "AND " : "OR", Zapytanie);
                    break;

                // Free period. Both pickers are enabled, and any end left empty becomes today. The
                // condition uses the picker dates themselves, inclusive at both ends.
                case 14:
                    radDataDo.IsEnabled = true;
                    radDataOd.IsEnabled = true;
                    if (!radDataDo.SelectedDate.HasValue)
                    {
                        radDataDo.SelectedDate = DateTime.Today;
                    }

                    if (!radDataOd.SelectedDate.HasValue)
                    {
                        radDataOd.SelectedDate = DateTime.Today;
                    }
                    Warunek = string.Format("{0} {1} >= convert(date,'{2:yyyy-MM-dd}') AND {1} <= convert(date,'{3:yyyy-MM-dd}')",
                        rbtnAND.IsChecked == true ? "AND " : "OR ", Zapytanie, radDataOd.SelectedValue, radDataDo.SelectedValue);
                    break;

                case 15:
                    break;
                case 16:
                    break;
                case 17:
                    // Enables the pickers and takes its condition from UstawWarunek, so it is set
                    // only while the toggle is on and both dates are present.
                    radDataDo.IsEnabled = true;
                    radDataOd.IsEnabled = true;
                    UstawWarunek();
                    break;
            }
        }

        /// <summary>
        /// Items are appended, so each call adds another full set. Their order, not their ID,
        /// decides which case UstawDaty runs.
        /// </summary>
        private void DodajOpcjeDat()
        {
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 1, Name = "bieżący dzień" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 2, Name = "bieżący tydzień" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 3, Name = "bieżący miesiąc" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 4, Name = "bieżący kwartał" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 5, Name = "bieżący rok" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 6, Name = "poprzedni miesiąc" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 7, Name = "poprzedni i bieżący miesiąc" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 8, Name = "poprzedni kwartał" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 9, Name = "poprzedni rok" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 10, Name = "ostatnie 7 dni" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 11, Name = "ostatnie 30 dni" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 12, Name = "ostatnie 60 dni" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 13, Name = "ostatnie 90 dni" });
            radComboWyborDaty.Items.Add(new MyComboBoxList() { ID = 17, Name = "dowolny okres" });
        }
    }
}
