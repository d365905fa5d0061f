/*
 * Runs the main window of an analysis tool backed by a SQL database. It creates any missing helper
 * tables, procedures and views, checks the stored licence, starts or ends a session through
 * NexoHelperClass, and fills a RadTabControl with one tab per saved analysis. The constructor sets
 * up the menu commands and theme list, installs the database objects and, if the database answers,
 * checks the licence. A valid licence sets the area flags through UstawZakladki(string) and
 * rebuilds the tabs through WyswietlZakladki. Most methods share the connection string sConStr and
 * the encrypted user string sUser; the user id comes from the first '|' field of the decrypted
 * sUser. Views bind to the notifying properties, while the private fields sLicencja and
 * StatusLicencji hold the last licence read for later menu actions.
 */
using DlaNexo_WPF;
using DlaNexo_WPF.Properties;
using DlaNexo_WPF.Views;
using DlaNexo_WPF.ViewModels.Commands;
using i_Analityk_WPF.Wspolne;
using i_AnalitykNexo_v4.Views;
using Newtonsoft.Json;
using NexoHelperClass.Core;
using PomocneRad;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;
using DlaNexo_WPF.ViewModels;

namespace i_AnalitykNexo_v4.ViewModels
{
    class MainWindow_ViewModel : INotifyPropertyChanged
    {
        public int SelectedItem { get; set; }
        /// <summary>
        /// When true, WyswietlZakladki copies each analysis's stored PivotGridSettings,
        /// UstawieniaPivotGrid and UstawieniaWykresu into its control. When false, those stored
        /// values are skipped. The sales-document override and the PivotGridDefaultSettings
        /// assignment still run in both cases.
        /// </summary>
        public bool Ladowanie = true;
        public bool CzyWczytano = false;
        private bool AktywnaLicencja = false;
        /// <summary>
        /// Connection string SQL
        /// </summary>
        public string sConStr { get; set; }
        /// <summary>
        /// Czy jest połączenie z bazą SQL
        /// </summary>
        private bool _czyPolaczono;
        public bool CzyPolaczono
        {
            get { return _czyPolaczono; }
            // Each assignment raises PropertyChanged with the name passed explicitly, even when
            // the value has not changed; the other simple properties below follow the same
            // pattern.
            set { _czyPolaczono = value; OnPropertyChanged("CzyPolaczono"); }
        }

        /// <summary>
        /// Czy zakładki są odblokowane
        /// </summary>
        private bool _radTabControlEnabled;
        /// <summary>
        /// The licence checks set this to the result of CzySferaUruchomiona, so tabs open only
        /// while a session is running. RadMenuPolacz sets it true after a successful login and
        /// false on disconnect. Expired or unreadable licences set it false.
        /// </summary>
        public bool RadTabControlEnabled
        {
            get { return _radTabControlEnabled; }
            set { _radTabControlEnabled = value; OnPropertyChanged("RadTabControlEnabled"); }
        }
        /// <summary>
        /// Zaklaldki
        /// </summary>
        private List<RadTabItem> _radTabControlItemsSource;
        /// <summary>
        /// Zaklaldki
        /// </summary>
        public List<RadTabItem> RadTabControlItemsSource
        {
            get { return _radTabControlItemsSource; }
            set { _radTabControlItemsSource = value; OnPropertyChanged("RadTabControlItemsSource"); }
        }

        /// <summary>
        /// Licyta motywów
        /// </summary>
        private List<RadMenuItem> radMenuItems;
        /// <summary>
        /// Licta motywów
        /// </summary>
        public List<RadMenuItem> ListaTheme
        {
            // ZaladujTheme replaces the whole list at once, so the single notification from this
            // setter is enough for the bound menu to rebuild its theme entries.
            get { return radMenuItems; }
            set { radMenuItems = value; OnPropertyChanged("ListaTheme"); }
        }
        /// <summary>
        /// Aktualny theme
        /// </summary>
        private Theme _theme;
        /// <summary>
        /// Aktualny theme
        /// </summary>
        public Theme styleManagerTheme
        {
            get { return _theme; }
            set
            {
                // Every assignment writes the theme into the user settings and saves them at once,
                // including the constructor's assignment, which reads the same value back. This is
                // how the chosen theme survives a restart, and RadMenuTheme relies on it by
                // reading the theme back from settings.
                _theme = value; i_AnalitykNexo_v4.Properties.Settings.Default.Thema = _theme;
                i_AnalitykNexo_v4.Properties.Settings.Default.Save(); OnPropertyChanged("styleManagerTheme");
            }
        }
        /// <summary>
        /// Login i licencja
        /// </summary>
        private string _lblStatus;
        /// <summary>
        /// Login i licencja
        /// </summary>
        public string lblStatus
        {
            // Besides the licence and login paths, UstawStatusPlywajacy writes this label from a
            // background task several times a second while a connection is being made. Any later
            // assignment competes with that loop until czyStatusPlywajacy turns false.
            get { return _lblStatus; }
            set { _lblStatus = value; OnPropertyChanged("lblStatus"); }
        }
        /// <summary>
        /// Napis na przycisku połącz/rozłącz
        /// </summary>
        private string _przyciskPolacz;
        /// <summary>
        /// Napis na przycisku połącz/rozłącz
        /// </summary>
        public string PrzyciskPolacz
        {
            // RadMenuPolacz compares this caption with the literal "Połącz" to decide whether a
            // click connects or disconnects. The caption therefore doubles as the connection
            // state, and changing its text means changing that comparison as well.
            get { return _przyciskPolacz; }
            set { _przyciskPolacz = value; OnPropertyChanged("PrzyciskPolacz"); }
        }

        /// <summary>
        /// Czy pobrano licencję
        /// </summary>
        private bool _pobranaLicencja;
        /// <summary>
        /// Czy pobrano licencję
        /// </summary>
        public bool PobranaLicencja
        {
            // Set true as soon as licence data loads from the database, before the expiry date is
            // checked, so it can be true for an expired licence.
            get { return _pobranaLicencja; }
            set { _pobranaLicencja = value; OnPropertyChanged("PobranaLicencja"); }
        }

        /// <summary>
        /// Do kiedy licencja ważna
        /// </summary>
        private DateTime _licencjaDoKiedy;
        /// <summary>
        /// Updated on both the valid and the expired paths of the licence checks. After a failed
        /// load it holds whatever date the Licencja object reports.
        /// </summary>
        public DateTime LicencjaDoKiedy
        {
            get { return _licencjaDoKiedy; }
            set { _licencjaDoKiedy = value; OnPropertyChanged("LicencjaDoKiedy"); }
        }
        /// <summary>
        /// Czy połączono do licencji
        /// </summary>
        private bool _czyJestLicencja;
        /// <summary>
        /// Czy połączono do licencji
        /// </summary>
        public bool CzyJestLicencja
        {
            get { return _czyJestLicencja; }
            set
            {
                _czyJestLicencja = value;
                // Only a true value triggers UstawZakladki(), which makes all six document tabs
                // visible. Setting false leaves the current visibility untouched.
                if (value) UstawZakladki();
                OnPropertyChanged("CzyJestLicencja");
            }
        }
        /// <summary>
        /// Czy licencja jest demo
        /// </summary>
        private bool _czyDemo;
        /// <summary>
        /// Czy licencja jest demo
        /// </summary>
        public bool CzyDemo
        {
            // Passed into every tab header and read by RadMenuDodajNowy. With a demo licence, a
            // new analysis can be added only while fewer than five tabs exist.
            get { return _czyDemo; }
            set { _czyDemo = value; OnPropertyChanged("CzyDemo"); }
        }
        /// <summary>
        /// Licencja i status
        /// </summary>
        private string _lblMenuStatus;
        /// <summary>
        /// Licencja i status
        /// </summary>
        public string lblMenuStatus
        {
            // Receives StatusLicencji after each licence check in the constructor and in
            // RadMenuPobierzLicencje.
            get { return _lblMenuStatus; }
            set { _lblMenuStatus = value; OnPropertyChanged("lblMenuStatus"); }
        }
        #region Ustawienia zakładek
        /// <summary>
        /// Widoczność zakladki Przyjęcia
        /// </summary>
        private Visibility _przyjeciaVisibility;
        /// <summary>
        /// In this class the six visibility properties are set only by the parameterless
        /// UstawZakladki, always all together and always to Visible.
        /// </summary>
        public Visibility PrzyjeciaVisibility
        {
            get { return _przyjeciaVisibility; }
            set { _przyjeciaVisibility = value; OnPropertyChanged("PrzyjeciaVisibility"); }
        }
        /// <summary>
        /// Widoczność zakladki Wydania
        /// </summary>
        private Visibility _wydaniaVisibility;
        public Visibility WydaniaVisibility
        {
            get { return _wydaniaVisibility; }
            set { _wydaniaVisibility = value; OnPropertyChanged("WydaniaVisibility"); }
        }
        /// <summary>
        /// Widoczność zakladki Zamowienia klienta
        /// </summary>
        private Visibility _zamowieniaKlientaVisibility;
        public Visibility ZamowieniaKlientaVisibility
        {
            get { return _zamowieniaKlientaVisibility; }
            set { _zamowieniaKlientaVisibility = value; OnPropertyChanged("ZamowieniaKlientaVisibility"); }
        }
        /// <summary>
        /// Widoczność zakladki Zamowienia dostawcy
        /// </summary>
        private Visibility _zamowieniaDostawcyVisibility;
        public Visibility ZamowieniaDostawcyVisibility
        {
            get { return _zamowieniaDostawcyVisibility; }
            set { _zamowieniaDostawcyVisibility = value; OnPropertyChanged("ZamowieniaDostawcyVisibility"); }
        }
        /// <summary>
        /// Widoczność zakladki Sprzedaż
        /// </summary>
        private Visibility _dokumentySprzedazyVisibility;
        public Visibility DokumentySprzedazyVisibility
        {
            get { return _dokumentySprzedazyVisibility; }
            set { _dokumentySprzedazyVisibility = value; OnPropertyChanged("DokumentySprzedazyVisibility"); }
        }
        /// <summary>
        /// Widoczność zakladki Zakup
        /// </summary>
        private Visibility _dokumentyZakupuVisibility;
        public Visibility DokumentyZakupuVisibility
        {
            get { return _dokumentyZakupuVisibility; }
            set { _dokumentyZakupuVisibility = value; OnPropertyChanged("DokumentyZakupuVisibility"); }
        }
        #endregion

        #region Ustawienia przycisków
        /// <summary>
        /// Dostępność przycisku Przyjęcia
        /// </summary>
        private bool _przyjeciaEnabled;
        /// <summary>
        /// The five Dokumenty*Enabled flags are set by UstawZakladki(string) from the area GUIDs
        /// found in the decrypted licence. RadMenuDodajNowy passes them to OknoAnalityki, so they
        /// decide which document types a new analysis can use.
        /// </summary>
        public bool DokumentyPrzyjeciaEnabled
        {
            get { return _przyjeciaEnabled; }
            set { _przyjeciaEnabled = value; OnPropertyChanged("DokumentyPrzyjeciaEnabled"); }
        }
        /// <summary>
        /// Dostępność przycisku Wydania
        /// </summary>
        private bool _wydaniaEnabled;
        public bool DokumentyWydaniaEnabled
        {
            get { return _wydaniaEnabled; }
            set { _wydaniaEnabled = value; OnPropertyChanged("DokumentyWydaniaEnabled"); }
        }
        /// <summary>
        /// Dostępność przycisku Zamowienia klienta
        /// </summary>
        private bool _zamowieniaKlientaEnabled;
        public bool DokumentyZamowieniaEnabled
        {
            get { return _zamowieniaKlientaEnabled; }
            set { _zamowieniaKlientaEnabled = value; OnPropertyChanged("DokumentyZamowieniaEnabled"); }
        }
        /// <summary>
        /// Dostępność przycisku Zlecenia
        /// </summary>
        private bool _zamowieniaDostawcyEnabled;
        /// <summary>
        /// Backed by the field _zamowieniaDostawcyEnabled, this flag is set from the Guid_ZD
        /// licence area and passed as the sixth flag to OknoAnalityki.
        /// </summary>
        public bool DokumentyZleceniaEnabled
        {
            get { return _zamowieniaDostawcyEnabled; }
            set { _zamowieniaDostawcyEnabled = value; OnPropertyChanged("DokumentyZleceniaEnabled"); }
        }
        /// <summary>
        /// Dostępność przycisku Sprzedaż
        /// </summary>
        private bool _dokumentySprzedazyEnabled;
        public bool DokumentySprzedazyEnabled
        {
            get { return _dokumentySprzedazyEnabled; }
            set { _dokumentySprzedazyEnabled = value; OnPropertyChanged("DokumentySprzedazyEnabled"); }
        }
        /// <summary>
        /// Czy można dodać nową zakładkę
        /// </summary>
        private bool _radMenuDodajNowyEnabled;
        /// <summary>
        /// Turned on by a successful connect, and by a valid licence only while a session is
        /// running; turned off on disconnect and when the licence is expired or cannot be read.
        /// </summary>
        public bool radMenuDodajNowyEnabled
        {
            get { return _radMenuDodajNowyEnabled; }
            set { _radMenuDodajNowyEnabled = value; OnPropertyChanged("radMenuDodajNowyEnabled"); }
        }
        /// <summary>
        /// Dostępność przycisku Dokumenty zakupu
        /// </summary>
        private bool _dokumentyZakupuEnabled;
        public bool DokumentyZakupuEnabled
        {
            get { return _dokumentyZakupuEnabled; }
            set { _dokumentyZakupuEnabled = value; OnPropertyChanged("DokumentyZakupuEnabled"); }
        }
        /// <summary>
        /// Czy można połączyć - zalogować sie
        /// </summary>
        private bool _polacz;
        /// <summary>
        /// RadMenuPolacz clears this at the start of every click and sets it again at the end, so
        /// the button cannot start a second login while the awaited one is still running.
        /// </summary>
        public bool PolaczIsEnabled
        {
            get { return _polacz; }
            set { _polacz = value; OnPropertyChanged("PolaczIsEnabled"); }
        }
        #endregion

        #region Widoki
        /// <summary>
        /// Dokumenty przyjęcia 
        /// </summary>
        private object _objPZ;
        /// <summary>
        /// Dokumenty przyjęcia
        /// </summary>
        public object ObjPrzyjecia
        {
            get { return _objPZ; }
            set { _objPZ = value; OnPropertyChanged("ObjPrzyjecia"); }
        }
        /// <summary>
        /// Dokumenty wydania 
        /// </summary>
        private object _objWZ;
        /// <summary>
        /// Dokumenty wydania
        /// </summary>
        public object ObjWydania
        {
            get { return _objWZ; }
            set { _objWZ = value; OnPropertyChanged("ObjWydania"); }
        }
        /// <summary>
        /// Dokumenty zlecenia serwisowe
        /// </summary>
        private object _objZD;
        /// <summary>
        /// Dokumenty zlecenia serwisowe
        /// </summary>
        public object ObjZlecenia
        {
            get { return _objZD; }
            set { _objZD = value; OnPropertyChanged("ObjZlecenia"); }
        }
        /// <summary>
        /// Dokumenty zamówienia od odbiorcy 
        /// </summary>
        private object _objZK;
        /// <summary>
        /// Dokumenty zamówienia od odbiorcy
        /// </summary>
        public object ObjZamowienia
        {
            get { return _objZK; }
            set { _objZK = value; OnPropertyChanged("ObjZamowienia"); }
        }

        private int _wybranaZakladka;

        /// <summary>
        /// Restored from Properties.Settings.Default.WybranaZakladka at the end of
        /// WyswietlZakladki.
        /// </summary>
        public int WybranaZakladka
        {
            get { return _wybranaZakladka; }
            set
            {
                // Negative values are not stored, but the change event is still raised. A binding
                // that pushes -1, for example while the tab items are cleared, then reads back the
                // last non-negative index.
                if (value > -1)
                {
                    _wybranaZakladka = value;
                }

                OnPropertyChanged("WybranaZakladka");
            }
        }

        /// <summary>
        /// Sprzedaż
        /// </summary>
        private object _objFS;
        /// <summary>
        /// Sprzedaż
        /// </summary>
        public object ObjSprzedaz
        {
            get { return _objFS; }
            set { _objFS = value; OnPropertyChanged("ObjSprzedaz"); }
        }
        /// <summary>
        /// Zakupy
        /// </summary>
        private object _objFZ;
        /// <summary>
        /// Zakupy
        /// </summary>
        public object ObjZakupy
        {
            get { return _objFZ; }
            set { _objFZ = value; OnPropertyChanged("ObjZakupy"); }
        }
        #endregion
        #region ICommand
        /// <summary>
        /// Menu - nowe połączenie
        /// </summary>
        public ICommand radMenuPolaczenie { get; set; }
        /// <summary>
        /// Menu - pobranie licencji
        /// </summary>
        public ICommand radMenuPobierzLicencje { get; set; }
        /// <summary>
        /// Menu - kup licencję
        /// </summary>
        public ICommand radMenuKupLicencje { get; set; }
        /// <summary>
        /// Menu - about
        /// </summary>
        public ICommand radMenuAbout { get; set; }
        /// <summary>
        /// Menu - połącz
        /// </summary>
        public ICommand radMenuPolacz { get; set; }
        /// <summary>
        /// Menu - theme
        /// </summary>
        public ICommand radMenuTheme { get; set; }
        /// <summary>
        /// Menu - dodaj nową zakładkę
        /// </summary>
        public ICommand radMenuDodajNowy { get; set; }

        /// <summary>
        /// Menu - Czyść definicje widoków
        /// </summary>
        public ICommand CzyscWidoki { get; set; }

        /// <summary>
        /// Menu - Czyść ustawienia
        /// </summary>
        public ICommand CzyscUstawienia { get; set; }
        #endregion
        /// <summary>
        /// Konstruktor głównego okna
        /// </summary>
        /// <param name="status">komunikat o wersji aplikacji</param>
        /// <param name="sConStr">Connection String SQL</param>
        /// <param name="RadTabControl">Zakładki DataSheet (analityki)</param>
        /// <param name="busy">Kreczek oczekiwania na załadowanie okna</param>
        /// <param name="sUser">Zaszyfrowane dane użytkownika</param>
        public MainWindow_ViewModel(string status, string sConStr, ref RadTabControl RadTabControl, ref RadBusyIndicator busy, string sUser)
        {
            // The steps below run in a fixed order: commands, button state, theme, database
            // objects, licence check, tab visibility. Any exception jumps to the single message
            // box and skips every later step.
            try
            {
                // The caller's busy indicator is shown for the whole constructor, because the
                // database installs and licence checks below run synchronously.
                busy.IsBusy = true;
                this.sConStr = sConStr;
                this.sUser = sUser;
                // A reference to the view's RadTabControl is kept, because WyswietlZakladki and
                // RadMenuDodajNowy add and clear its items directly rather than through a bound
                // items source.
                radTabControl = RadTabControl;

                this.sConStr = !string.IsNullOrEmpty(this.sConStr) ? this.sConStr : sConStr;

                if (!string.IsNullOrEmpty(sUser))
                    sUser = Pomocne.Szyfrowanie.Deszyfrujv2(sUser);

                #region Przypisanie komend z menu
                // The commands must exist before ZaladujTheme runs, because each theme menu item
                // stores radMenuTheme when it is created. In the reverse order the items would
                // carry a null command.
                radMenuPolaczenie = new RelayCommand(RadMenuPolaczenie);
                radMenuPobierzLicencje = new RelayCommand(RadMenuPobierzLicencje);
                radMenuPolacz = new RelayCommand(RadMenuPolacz);
                radMenuTheme = new RelayCommand(RadMenuTheme);
                radMenuKupLicencje = new RelayCommand(RadMenuKupLicencje);
                radMenuAbout = new RelayCommand(RadMenuAbout);
                radMenuDodajNowy = new RelayCommand(RadMenuDodajNowy);
                CzyscWidoki = new RelayCommand(RadMenuCzyscWidoki);
                CzyscUstawienia = new RelayCommand(RadMenuCzyscUstawienia);
                #endregion
                #region Ustawienia początkowe przycisków
                // The caption starts as "Połącz" so that the first click of the connect button
                // takes the login branch of RadMenuPolacz.
                PrzyciskPolacz = "Połącz";
                PolaczIsEnabled = true;
                #endregion
                #region Ustawienia Themes
                // Reading the saved theme and assigning it through the setter saves the same value
                // back to the settings.
                styleManagerTheme = i_AnalitykNexo_v4.Properties.Settings.Default.Thema;
                ZaladujTheme();
                #endregion

                // Helper objects are created before the licence check, because WyswietlZakladki,
                // reached through SprawdzLicencje, queries the analyses table that this step
                // creates.
                ZakladanieTabeliPomocniczych();

                lblStatus = status;

                #region Sprawdzanie licencji przy wczytywaniu
                // The licence is checked only when a connection string exists and a TOP(1) probe
                // of ModelDanychContainer.Dokumenty succeeds. Without a configured database the
                // constructor goes straight to the tab visibility step.
                if (!string.IsNullOrEmpty(this.sConStr))
                    if (SprawdzPolaczenie("ModelDanychContainer.Dokumenty"))
                    {
                        if (!string.IsNullOrEmpty(this.sConStr))
                            SprawdzLicencje();
                    }


                // All six document tabs are made visible whatever the licence outcome. Which areas
                // can actually be used is controlled by the Dokumenty*Enabled flags, which are set
                // only on the licence path.
                UstawZakladki();
                #endregion
                // After a skipped or failed check StatusLicencji is still null, so the menu status
                // label starts empty.
                lblMenuStatus = StatusLicencji;
                busy.IsBusy = false;
            }
            catch (Exception ex)
            {
                // Concatenating the exception puts its full text, including the stack trace, into
                // the message.
                MessageBox.Show("Napotkano problem: \n" + ex, "Błąd !");
            }
        }

        /// <summary>
        /// Resets the settings store by dropping the settings table and then running its creation
        /// script again. Each step opens its own connection, so the drop is done before the create
        /// starts.
        /// </summary>
        private void RadMenuCzyscUstawienia(object obj)
        {
            try
            {
                Instalator i = new Instalator();
                // If the table does not exist the DROP throws, the catch shows the message, and
                // the creation script below does not run.
                string sql = "DROP TABLE [dbo].[__welrobex_Ustawienia]";

                using (SqlConnection conn = new SqlConnection(sConStr))
                {
                    conn.Open();
                    Pomocne.Pomocne.RunSQL(conn, sql, false);
                    conn.Close();
                }
                using (SqlConnection conn = new SqlConnection(sConStr))
                {
                    conn.Open();
                    // Only the table script is run here. The procedures that
                    // ZakladanieTabeliPomocniczych installs alongside this table are not rerun.
                    i.InstallSQLScript(Properties.Resources.___i_sys_Ustawienia_, conn);
                    conn.Close();
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
        }

        /// <summary>
        /// Reruns the six view scripts on one open connection in a fixed order. The first script
        /// that throws stops the remaining ones and shows its message.
        /// </summary>
        private void RadMenuCzyscWidoki(object obj)
        {
            try
            {
                Instalator i = new Instalator();
                using (SqlConnection conn = new SqlConnection(sConStr))
                {
                    conn.Open();
                    i.InstallSQLScript(Properties.Resources.___v_Przyjecia_, conn);
                    i.InstallSQLScript(Properties.Resources.___v_Wydania_, conn);
                    i.InstallSQLScript(Properties.Resources.___v_Sprzedaz_, conn);
                    i.InstallSQLScript(Properties.Resources.___v_Zakup_, conn);
                    i.InstallSQLScript(Properties.Resources.___v_Zamowienia_, conn);
                    i.InstallSQLScript(Properties.Resources.___v_Zlecenia_, conn);
                    conn.Close();
                }
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
        }

        /// <summary>
        /// Loads an analysis control only once. CzyWyswietlona guards against a second Wyswietl
        /// call, for example when a tab that has already been shown is selected again.
        /// </summary>
        public void Wyswietl(i_Analityk_WPF.ctrl_Analityka DodawanaAnalityka)
        {
            if (!DodawanaAnalityka.CzyWyswietlona)
            {
                DodawanaAnalityka.Wyswietl();
            }
        }
        /// <summary>
        /// Wyświetla na właściwej zakładce dane
        /// </summary>
        public void WyswietlZakladki()
        {
            try
            {
                // The tab items are cleared first, so every call rebuilds the whole set from the
                // database. This is also the method handed to each header as a delegate, so a
                // header can trigger a full refresh.
                radTabControl.Items.Clear();
                // One delegate instance is shared by all headers built in this pass.
                MyDelegate delegat = new MyDelegate(WyswietlZakladki);
                // CzyPrywatne inverts CzyPubliczne: 1 gives 0, while 0 or NULL gives 1. An
                // analysis with no public flag is therefore treated as private.
                string zapytanie = @"SELECT  [id_analityki]
                              ,[Nazwa]
                              ,[Typ]
                              ,[Zapytanie]
                              ,[Warunek]
                              ,[UstawieniaPivotGrid]
                              ,CASE [CzyPubliczne] WHEN 1 THEN 0 ELSE 1 END AS [CzyPrywatne]
                              ,[PivotGridSettings]
                              ,[UstawieniaWykresu]
                              ,[id_wlasciciela]
                              ,[UstawieniaWarunkow]
                         FROM [dbo].[__welrobex_i-Analityki]";

                DataTable dtAnalit = Wspolne.Ustawienia.DajAnalityke(sConStr, zapytanie);
                radTabControl.UpdateLayout();
                // The decrypted user text must start with a numeric id followed by '|'. For a
                // value of the form "17|…", IndexOf gives 2 and Substring(0, 2) yields "17", which
                // becomes userId 17.
                string odszyfrowaneDane = Pomocne.Szyfrowanie.Deszyfrujv2(sUser);
                int pozycjaSeparatora = odszyfrowaneDane.IndexOf("|");
                int userId = Convert.ToInt32(odszyfrowaneDane.Substring(0, pozycjaSeparatora));
                for (int i = 0; i < dtAnalit.Rows.Count; i++)
                {
                    // A row becomes a tab when it is public or when its owner is the current user.
                    // Other users' private analyses are skipped entirely.
                    if (!Convert.ToBoolean(dtAnalit.Rows[i]["CzyPrywatne"]) || Convert.ToInt32(dtAnalit.Rows[i]["id_wlasciciela"]) == userId)
                    {
                        // This warehouse filter is combined with the saved query. It drops rows
                        // whose MagazynId is among the warehouses linked, through MagazynProfile
                        // and the visibility definition, to the Uzytkownicy row of the current
                        // user's Osoba_Id. The UNION adds -1 to that list.
                        string warunekDlaMagazynow =
                              $@" MagazynId NOT IN (SELECT -1 UNION SELECT Magazyn_Id FROM ModelDanychContainer.MagazynProfile AS PM
 LEFT JOIN ModelDanychContainer.Uzytkownicy AS U ON (U.DefinicjaWidocznosciDanychId = PM.DefinicjaWidocznosciDanychId)
 WHERE U.Id=(SELECT id FROM ModelDanychContainer.Uzytkownicy WHERE Osoba_Id={userId})) ";
                        // Every "1=1" in the query-plus-condition text is replaced by the
                        // warehouse filter. For example, a condition "WHERE 1=1 AND X" becomes
                        // "WHERE MagazynId NOT IN (…) AND X". Text without "1=1" runs unfiltered.
                        string zapytanieZWarunkiem = $"{dtAnalit.Rows[i]["Zapytanie"]} {dtAnalit.Rows[i]["Warunek"]}".Replace("1=1", warunekDlaMagazynow);
                        RadTabItem zakladka = new RadTabItem();
                        DataTemplate tabItemNaglowek = new DataTemplate();
                        FrameworkElementFactory blok = new FrameworkElementFactory(typeof(System.Windows.Controls.StackPanel));
                        blok.SetValue(System.Windows.Controls.StackPanel.OrientationProperty, System.Windows.Controls.Orientation.Horizontal);
                        // Only the owner may edit. A public analysis owned by someone else is
                        // shown read-only, both in its header and in its content control.
                        bool czyMoznaEdytowac = Convert.ToInt32(dtAnalit.Rows[i]["id_wlasciciela"]) == userId;
                        FrameworkElementFactory tekst = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
                        // A Binding with no path binds to the DataContext, which in a header
                        // template is the Header value. The text block therefore shows the
                        // analysis name assigned to zakladka.Header further down.
                        tekst.SetBinding(System.Windows.Controls.TextBlock.TextProperty, new Binding());
                        tekst.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 5, 0, 0));
                        blok.AppendChild(tekst);
                        FrameworkElementFactory tabItemHeaderTemplate = new FrameworkElementFactory(typeof(ctrl_RadTabItemHeaderTemplate));
                        // The header control receives everything it needs to act on the analysis
                        // on its own: id, type, owner, current user, connection string, demo flag,
                        // raw query, edit right and the refresh delegate.
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.idAnalityki, dtAnalit.Rows[i]["id_analityki"]);
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.typDokumentu, dtAnalit.Rows[i]["Typ"]);
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.czyPrywatne, Convert.ToBoolean(dtAnalit.Rows[i]["CzyPrywatne"]));
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.nazwa, dtAnalit.Rows[i]["Nazwa"]);
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.idWlasciciela, Convert.ToInt32(dtAnalit.Rows[i]["id_wlasciciela"]));
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.idUsera, userId);
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.sConnStr, sConStr);
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.czyDemo, CzyDemo);
                        // The loop counter i is the row index in dtAnalit. Because skipped rows
                        // add no tab, it can differ from the position of this tab in the control.
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.wybranaZakladka, i);
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.zapytanie, dtAnalit.Rows[i]["Zapytanie"]);
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.czyMoznaEdytowac, czyMoznaEdytowac);
                        tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.myDelegate, delegat);

                        Dictionary<string, UstawieniaFormularza> ustawienieWarunkow = new Dictionary<string, UstawieniaFormularza>();
                        // The conditions JSON is parsed and attached only when the column is
                        // non-empty; otherwise the header's ustawienie property is left at its
                        // default.
                        if (dtAnalit.Rows[i]["UstawieniaWarunkow"].ToString() != string.Empty)
                        {
                            ustawienieWarunkow = JsonConvert.DeserializeObject<Dictionary<string, UstawieniaFormularza>>(dtAnalit.Rows[i]["UstawieniaWarunkow"].ToString());
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.ustawienie, ustawienieWarunkow);
                        }

                        blok.AppendChild(tabItemHeaderTemplate);
                        tabItemNaglowek.VisualTree = blok;
                        zakladka.HeaderTemplate = tabItemNaglowek;
                        // The content control gets the filtered query, while the header gets the
                        // raw query from the Zapytanie column.
                        i_Analityk_WPF.ctrl_Analityka analityk = new i_Analityk_WPF.ctrl_Analityka();
                        analityk.ID = Convert.ToInt32(dtAnalit.Rows[i]["id_analityki"]);
                        analityk.PolaczenieSQL = this.sConStr;
                        analityk.ZapytanieSQL = zapytanieZWarunkiem;
                        analityk.CzyMozeEdytowac = czyMoznaEdytowac;
                        analityk.IdUsera = userId;
                        analityk.Nazwa = dtAnalit.Rows[i]["Nazwa"].ToString();
                        analityk.Typ = dtAnalit.Rows[i]["Typ"].ToString();
                        analityk.Warunek = dtAnalit.Rows[i]["Warunek"].ToString();
                        analityk.CzyPrywatne = Convert.ToBoolean(dtAnalit.Rows[i]["CzyPrywatne"]);
                        analityk.JsonUstawienia = dtAnalit.Rows[i]["UstawieniaWarunkow"].ToString();
                        analityk.CzyMozeEdytowac = czyMoznaEdytowac;
                        if (Ladowanie)
                        {
                            // An empty stored PivotGridSettings falls back to the general default
                            // layout from resources.
                            analityk.PivotGridSettings = dtAnalit.Rows[i]["PivotGridSettings"].ToString() != string.Empty ? dtAnalit.Rows[i]["PivotGridSettings"].ToString() : i_AnalitykNexo_v4.Properties.Resources.UstawieniaDomyslnePivotGrid;
                            analityk.UstawieniaPivotGrid = dtAnalit.Rows[i]["UstawieniaPivotGrid"].ToString();
                            analityk.UstawieniaWykresu = dtAnalit.Rows[i]["UstawieniaWykresu"].ToString();
                        }

                        // The default layout is always set, so the control has a layout to fall
                        // back to even when no stored one was applied above.
                        analityk.PivotGridDefaultSettings = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDomyslnePivotGrid;
                        // Analyses of type "Dokumenty sprzedaży" use the sales defaults instead.
                        // This branch runs whatever Ladowanie is, so a stored sales layout is
                        // still applied when Ladowanie is false.
                        if (dtAnalit.Rows[i]["Typ"].ToString() == "Dokumenty sprzedaży")
                        {
                            analityk.PivotGridSettings = dtAnalit.Rows[i]["PivotGridSettings"].ToString() != string.Empty ? dtAnalit.Rows[i]["PivotGridSettings"].ToString() : i_AnalitykNexo_v4.Properties.Resources.UstawieniaDomyslnePivotGridSprzedaz;
                            analityk.PivotGridDefaultSettings = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDomyslnePivotGridSprzedaz;
                        }
                        zakladka.Header = dtAnalit.Rows[i]["Nazwa"].ToString();
                        zakladka.Content = analityk;
                        radTabControl.Items.Add(zakladka);
                    }
                    WybranaZakladka = Properties.Settings.Default.WybranaZakladka;
                }
                // Reselects the tab saved in settings. A negative saved value is ignored by the
                // WybranaZakladka setter.
                WybranaZakladka = Properties.Settings.Default.WybranaZakladka;
            }
            catch (Exception ex)
            {
                // Errors are written to the database log under the current user's id instead of
                // being shown, so a failed rebuild can leave the tab control empty without a
                // message.
                string odszyfrowaneDane = Pomocne.Szyfrowanie.Deszyfrujv2(sUser);
                int pozycjaSeparatora = odszyfrowaneDane.IndexOf("|");
                int userId = Convert.ToInt32(odszyfrowaneDane.Substring(0, pozycjaSeparatora));
                Wspolne.Ustawienia.ZapiszLog(sConStr, 1, "i-Analityk", ex.Message, userId);
            }
        }

        /// <summary>
        /// Returns true only if the connection opens and a TOP(1) Id query on the given table runs.
        /// Any exception, including a missing table or column, yields false. The table name is
        /// placed into the SQL with string.Format.
        /// </summary>
        private bool SprawdzPolaczenie(string tabela = "ModelDanychContainer.Dokumenty")
        {
            bool wynik = false;
            try
            {
                string testSql = string.Format(@"SELECT TOP(1) Id FROM {0}", tabela);
                using (SqlConnection testDB = new SqlConnection(sConStr))
                {
                    testDB.Open(); //If fails, an exception is thrown.

                    Pomocne.Pomocne.RunSQL(testDB, testSql, false);
                    testDB.Close();
                    wynik = true;
                }
            }
            catch
            {

            }
            return wynik;
        }

        /// <summary>
        /// Creates missing database objects one group at a time on a single connection. Each group
        /// has its own existence probe, so objects that already exist are left alone and a fresh
        /// database gets everything.
        /// </summary>
        private void ZakladanieTabeliPomocniczych()
        {
            try
            {
                Instalator i = new Instalator();

                using (SqlConnection conn = new SqlConnection(sConStr))
                {
                    conn.Open();
                    // The probe returns 'NIE' when the table is missing and '' otherwise. A
                    // non-empty result is the trigger to install, so the Length > 0 test means
                    // "missing".
                    string sql = "IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__welrobex_i-Analityki]') AND type in (N'U')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(conn, sql, "Wynik", true).Length > 0)
                    {
                        // The table and its change and delete procedures are installed together,
                        // and only when the table itself is missing. A database that has the table
                        // but lacks a procedure is not repaired here.
                        i.InstallSQLScript(Properties.Resources.___i_sys_i_Analityki_, conn);
                        i.InstallSQLScript(Properties.Resources.___i_sys_Analityka_Zmien_, conn);
                        i.InstallSQLScript(Properties.Resources.___i_sys_Analityka_Usun_, conn);
                    }

                    sql = "IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__welrobex_Ustawienia]') AND type in (N'U')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(conn, sql, "Wynik", true).Length > 0)
                    {
                        i.InstallSQLScript(Properties.Resources.___i_sys_Ustawienia_, conn);
                        i.InstallSQLScript(Properties.Resources.___DajUstawienieDla_, conn);
                        i.InstallSQLScript(Properties.Resources.___DajUstawienie_, conn);
                        i.InstallSQLScript(Properties.Resources.___UsunUstawienie_, conn);
                        i.InstallSQLScript(Properties.Resources.___ZapiszUstawienie_, conn);
                    }
                    // This script runs on every start, with no existence check.
                    i.InstallSQLScript(Properties.Resources.___i_sys_UstawieniaAnalityk_, conn);

                    sql = "IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__welrobex_Licencje]') AND type in (N'U')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(conn, sql, "Wynik", true).Length > 0)
                    {
                        // The licence table and its procedures come from DlaNexo_WPF's resources
                        // rather than from this application's.
                        i.InstallSQLScript(DlaNexo_WPF.Properties.Resources.___i_sys_Licencje_, conn);
                        i.InstallSQLScript(DlaNexo_WPF.Properties.Resources.___i_sys_Licencja_Zmien_, conn);
                        i.InstallSQLScript(DlaNexo_WPF.Properties.Resources.___i_sys_Licencja_Daj_, conn);
                    }

                    // The view probes check type 'V' instead of 'U'. Each of the six views is
                    // installed separately, so one missing view does not cause the others to be
                    // reinstalled.
                    sql = "IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__v_Przyjecia]') AND type in (N'V')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(conn, sql, "Wynik", true).Length > 0)
                    {
                        i.InstallSQLScript(Properties.Resources.___v_Przyjecia_, conn);
                    }

                    sql = "IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__v_Wydania]') AND type in (N'V')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(conn, sql, "Wynik", true).Length > 0)
                    {
                        i.InstallSQLScript(Properties.Resources.___v_Wydania_, conn);
                    }

                    sql = "IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__v_Sprzedaz]') AND type in (N'V')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(conn, sql, "Wynik", true).Length > 0)
                    {
                        i.InstallSQLScript(Properties.Resources.___v_Sprzedaz_, conn);
                    }

                    sql = "IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__v_Zakup]') AND type in (N'V')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(conn, sql, "Wynik", true).Length > 0)
                    {
                        i.InstallSQLScript(Properties.Resources.___v_Zakup_, conn);
                    }

                    sql = "IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__v_Zamowienia]') AND type in (N'V')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(conn, sql, "Wynik", true).Length > 0)
                    {
                        i.InstallSQLScript(Properties.Resources.___v_Zamowienia_, conn);
                    }

                    sql = "IF NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[__v_Zlecenia]') AND type in (N'V')) SELECT 'NIE' AS [Wynik]  ELSE SELECT '' AS [Wynik]";
                    if (Pomocne.Pomocne.RunSQLRetString(conn, sql, "Wynik", true).Length > 0)
                    {
                        i.InstallSQLScript(Properties.Resources.___v_Zlecenia_, conn);
                    }

                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // An error stops the remaining installs. The constructor then continues and probes
                // the document table regardless.
                MessageBox.Show(ex.Message, "Zakladanie Tabel pomocniczych");
            }
        }

        /// <summary>
        /// Makes every document tab visible. It is called from the constructor, from
        /// RadMenuPolaczenie and from the CzyJestLicencja setter whenever it becomes true.
        /// </summary>
        public void UstawZakladki()
        {
            PrzyjeciaVisibility = Visibility.Visible;
            WydaniaVisibility = Visibility.Visible;
            ZamowieniaDostawcyVisibility = Visibility.Visible;
            ZamowieniaKlientaVisibility = Visibility.Visible;
            DokumentySprzedazyVisibility = Visibility.Visible;
            DokumentyZakupuVisibility = Visibility.Visible;
        }

        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
        }

        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.DoWork -= new DoWorkEventHandler(this.OnBackgroundWorkerDoWork);
            worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(this.OnBackgroundWorkerRunWorkerCompleted);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setters in this class pass the name explicitly; CallerMemberName fills it in only when a
        /// caller omits it.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        private bool isBusy;
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }
            set
            {
                if (isBusy != value)
                {
                    this.isBusy = value;
                }
            }
        }
        /// <summary>
        /// Encrypted licence string kept from the last successful load. RadMenuKupLicencje decrypts
        /// it to find the e-mail field.
        /// </summary>
        private string sLicencja;
        /// <summary>
        /// Status text built by the licence checks and copied into lblMenuStatus. It stays null
        /// until a check has run.
        /// </summary>
        private string StatusLicencji;
        /// <summary>
        /// The view's tab control, passed in by the constructor. Tabs are added, cleared and
        /// selected on it directly.
        /// </summary>
        RadTabControl radTabControl;
        /// <summary>
        /// Encrypted user data. After decryption and a split on '|', field 0 is the user id, field
        /// 1 is shown as the logged-in user name, and field 2 is passed as the second argument of
        /// ZalogujOperatoraSfery.
        /// </summary>
        string sUser = "";
        #region WatekWindows

        /// <summary>
        /// Shared between ZalogujDoSfery and UstawStatusPlywajacy. While it is true the animation
        /// loop keeps rewriting lblStatus, and setting it false ends the loop within one sleep
        /// interval.
        /// </summary>
        bool czyStatusPlywajacy = false;
        #endregion


        #region Komenty menu defaul
        /// <summary>
        /// Opens the connection settings dialog and adopts its connection string and user data only
        /// when the dialog returns true. Cancelling leaves both unchanged.
        /// </summary>
        private void RadMenuPolaczenie(object obj)
        {
            try
            {
                // With no connection string yet, an empty dialog is opened; otherwise the dialog
                // is prefilled with the current string and the encrypted user data.
                ParametryPolaczeniaNexo okno = string.IsNullOrEmpty(this.sConStr) ? new ParametryPolaczeniaNexo() : new ParametryPolaczeniaNexo(this.sConStr, sUser);
                okno.Owner = Application.Current.MainWindow;
                okno.ShowDialog();
                // DialogResult is a nullable bool, so it is checked for null before conversion.
                // Closing the window without a result leaves it null.
                if (okno.DialogResult != null && Convert.ToBoolean(okno.DialogResult) == true)
                {
                    sConStr = okno.Get_Connection;
                    sUser = okno.Get_User;
                    i_AnalitykNexo_v4.Properties.Settings.Default.Save();
                    this.sConStr = sConStr;
                    // Makes the document tabs visible for the new connection. The licence and tab
                    // contents are not reloaded here.
                    UstawZakladki();
                }

            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
            }
        }
        /// <summary>
        /// Runs the licence dialog. It reads the current licence number, lets the user paste a key,
        /// saves it, then reloads the licence and updates status, areas and tabs. It works only
        /// when a connection string is set; otherwise it shows an alert asking for a database.
        /// </summary>
        private void RadMenuPobierzLicencje(object obj)
        {
            try
            {
                try
                {
                    // A null sConStr throws here and ends up in the inner catch, which shows the
                    // error alert.
                    if (sConStr.Length > 1)
                    {
                        string nip = Pomocne.Nexo.DajNIP(sConStr);
                        string program = i_AnalitykNexo_v4.Properties.Settings.Default.Nazwa;
                        string wersja = i_AnalitykNexo_v4.Properties.Settings.Default.Wersja;
                        string klient = Pomocne.Nexo.DajNazwe(sConStr);

                        DlaNexo_WPF.Licencja Lic = new DlaNexo_WPF.Licencja(nip, program, wersja);

                        // The first load supplies the existing licence number shown in the dialog.
                        // The same Licencja object is loaded again after saving.
                        Lic.WczytajDaneLicencjiDB(sConStr, true);
                        LicencjaDla licencjaWindow = new LicencjaDla();

                        //pokaz okno z kluczem, daj do wklejenia klucza i zwroc wkleony klucz
                        licencjaWindow.NrLicencji = Lic.DajNrLicencji;
                        licencjaWindow.Program = program;
                        licencjaWindow.Wersja = wersja;
                        licencjaWindow.Klient = klient;
                        licencjaWindow.NIP = nip;
                        licencjaWindow.GuidProgramu = i_AnalitykNexo_v4.Properties.Settings.Default.Guid;
                        licencjaWindow.CzySaObszary = true;
                        licencjaWindow.Owner = Application.Current.MainWindow;
                        licencjaWindow.ShowDialog();

                        // The key is saved only when the dialog returns a non-empty one. Closing
                        // the dialog without a key skips the save but still reloads the stored
                        // licence below.
                        if (licencjaWindow != null && licencjaWindow.Licencja != null && licencjaWindow.Licencja.Length > 0)
                        {
                            Lic.ZapiszLicencjeDB(sConStr, program, wersja, licencjaWindow.CzyDemo,
                                licencjaWindow.Licencja, licencjaWindow.DataWaznosci,
                                licencjaWindow.IleStanowisk, licencjaWindow.NrLicencji, licencjaWindow.DaneDystrybutora, 4);
                        }
                        //wczytanie licencji
                        if (Lic.WczytajDaneLicencjiDB(sConStr, true))
                        {
                            // A loaded licence marks PobranaLicencja true before the expiry date
                            // is checked.
                            PobranaLicencja = true;
                            //ustawienie etykiety przycisku o licencji
                            if (Lic.DataWaznosci >= DateTime.Today)
                            {
                                // The comparison uses today's date, so a licence expiring today is
                                // still valid; one that expired yesterday takes the expired
                                // branch.
                                StatusLicencji = Lic.CzyDemo ? "Licencja Demo ważna do: " + Lic.DataWaznosci.ToShortDateString() : "Licencja ważna do: " + Lic.DataWaznosci.ToShortDateString();

                                CzyDemo = Lic.CzyDemo;
                                AktywnaLicencja = true;
                                LicencjaDoKiedy = Lic.DataWaznosci;
                                sLicencja = Lic._Licencja;
                                CzyJestLicencja = true;
                                lblStatus = string.Empty;
                                // Tabs are enabled only if a session is already running, so
                                // loading a valid licence while disconnected leaves them locked
                                // until RadMenuPolacz connects.
                                RadTabControlEnabled = NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona();
                                // The area flags are set before the tabs are rebuilt.
                                UstawZakladki(Lic._Licencja);
                                WyswietlZakladki();


                                radMenuDodajNowyEnabled = true;
                            }
                            else
                            {
                                StatusLicencji = "Licencja wygasła! Ważna do dnia: " + Lic.DataWaznosci.ToString();
                                AktywnaLicencja = false;
                                LicencjaDoKiedy = Lic.DataWaznosci;
                                RadTabControlEnabled = false;
                                sLicencja = Lic._Licencja;
                            }
                        }
                        else
                        {
                            // An unreadable licence takes the same path as an expired one, with
                            // the same message and the date the Licencja object reports.
                            StatusLicencji = "Licencja wygasła! Ważna do dnia: " + Lic.DataWaznosci.ToString();
                            AktywnaLicencja = false;
                            LicencjaDoKiedy = Lic.DataWaznosci;
                            RadTabControlEnabled = false;
                            sLicencja = Lic._Licencja;
                        }
                        //pasek statusu
                        lblMenuStatus = StatusLicencji;

                        // When a session is running, the status line shows the database and user
                        // name. The database comes from the connection string, the user from field
                        // 1 of the decrypted user data.
                        if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                        {
                            string[] rozmiarpol = sConStr.Split(';');
                            string[] logowanie = Pomocne.Szyfrowanie.Deszyfrujv2(sUser).Split('|');
                            // The value after '=' in the second-to-last ';' segment is shown as
                            // the database. For a string ending with ';', Split leaves an empty
                            // last element, so Length - 2 is the final key=value pair.
                            lblStatus = "Połączono do bazy: " + rozmiarpol[rozmiarpol.Length - 2].Split('=')[1] + " | Zalogowano użytkownika: " + logowanie[1];
                        }

                    }
                    else
                    {
                        RadWindow.Alert(new DialogParameters
                        {
                            Header = "Pobranie licencji()",
                            Content = "Proszę wybrać bazę danych: \nKonfiguracja => Połączenie"
                        });
                    }
                }
                catch (Exception ex)
                {
                    RadWindow.Alert(new DialogParameters
                    {
                        Header = "Pobranie licencji()",
                        Content = string.Format("Błąd:{0}\nŚlad:{1}", ex.Message, ex.StackTrace),
                    });
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Sets the five enable flags from the licence areas. Each flag is true only if its
        /// configured GUID appears among the areas, so a licence listing only Guid_PZ and Guid_FS
        /// enables only Przyjęcia and Sprzedaż. An empty or unreadable area list leaves all flags
        /// as they were.
        /// </summary>
        private void UstawZakladki(string licencja)
        {
            try
            {
                List<string> obszary = DajObszary(licencja);
                if (obszary != null && obszary.Count > 0)
                {
                    // Where plus FirstOrDefault is a membership test; a match gives a non-null
                    // string, and no match gives null and therefore false.
                    this.DokumentyPrzyjeciaEnabled = obszary.Where(x => x == Properties.Settings.Default.Guid_PZ).FirstOrDefault() != null;
                    this.DokumentyWydaniaEnabled = obszary.Where(x => x == Properties.Settings.Default.Guid_WZ).FirstOrDefault() != null;
                    this.DokumentyZamowieniaEnabled = obszary.Where(x => x == Properties.Settings.Default.Guid_ZK).FirstOrDefault() != null;
                    this.DokumentyZleceniaEnabled = obszary.Where(x => x == Properties.Settings.Default.Guid_ZD).FirstOrDefault() != null;
                    this.DokumentyZakupuEnabled = obszary.Where(x => x == Properties.Settings.Default.Guid_FZ).FirstOrDefault() != null;
                    this.DokumentySprzedazyEnabled = obszary.Where(x => x == Properties.Settings.Default.Guid_FS).FirstOrDefault() != null;
                }
            }
            catch
            {
                
            }

        }

        /// <summary>
        /// Returns the licence areas: the licence is decrypted and split on '|', and its last field
        /// is split on ';'. If that last field is "A;B", the result is ["A", "B"]. An empty
        /// licence, an empty last field or any exception gives an empty list, never null.
        /// </summary>
        private List<string> DajObszary(string licencja)
        {
            List<string> obszary = new List<string>();
            try
            {
                if (!string.IsNullOrEmpty(licencja))
                {
                    string zdekodowanaLic = Pomocne.Szyfrowanie.Deszyfrujv2(licencja);
                    string[] podzielonaLicencja = zdekodowanaLic.Split('|');
                    if (podzielonaLicencja != null && podzielonaLicencja.Length > 0)
                    {
                        // The areas are always read from the last field, so they must stay the
                        // final '|' field of the licence text.
                        int ostatniElementIndex = podzielonaLicencja.Length - 1;
                        string obszaryString = podzielonaLicencja[ostatniElementIndex];
                        if (!string.IsNullOrEmpty(obszaryString))
                        {
                            obszary = obszaryString.Split(';').ToList<string>();
                        }
                    }
                }
            }
            catch
            {
            }
            return obszary;
        }

        /// <summary>
        /// Toggles the connection. With the caption "Połącz" and a licence, it logs in on a
        /// background task and unlocks the tabs. With any other caption, it ends the session and
        /// locks them. async void is the form RelayCommand needs, so exceptions are handled inside.
        /// </summary>
        private async void RadMenuPolacz(object obj)
        {
            try
            {
                // Disabled for the whole operation, including the awaited login, and re-enabled
                // after the try/catch, whichever branch ran.
                PolaczIsEnabled = false;
                if (PrzyciskPolacz == "Połącz")
                {
                    // Without a licence no login is tried and only the status text changes.
                    if (CzyJestLicencja)
                    {
                        // ZalogujDoSfery blocks for at least a few seconds, so it runs on the
                        // thread pool, and the UI thread stays free while it is awaited.
                        if (await Task<bool>.Run(()=>ZalogujDoSfery()))
                        {
                            czyStatusPlywajacy = false;
                            PrzyciskPolacz = "Rozłącz";
                            RadTabControlEnabled = true;
                            radMenuDodajNowyEnabled = true;
                            // The first ';' segment decides the layout. If its value is "true",
                            // segment 3 holds the database name; otherwise segment 2 does,
                            // matching the parsing in ZalogujDoSfery.
                            string[] words = sConStr.Split(';');
                            if (words[0].Split('=')[1].ToLower() == "true")
                            {
                                string[] loginSQL = words[1].Split('=');
                                string[] hasloSQL = words[2].Split('=');
                                string[] nazwaBazy = words[3].Split('=');
                                string[] nazwaSQL = words[4].Split('=');
                                lblStatus = "Połączono z podmiotem: " + nazwaBazy[1];
                            }
                            else
                            {
                                string[] nazwaBazy = words[2].Split('=');
                                string[] nazwaSQL = words[3].Split('=');
                                lblStatus = "Połączono z podmiotem: " + nazwaBazy[1];
                            }

                        }
                        else
                        {
                            // A failed login leaves Sfera started; it is closed so that no later check takes it as connected.
                            NexoHelperClass.Core.NexoHelperClass.ZakonczSfere();
                            MessageBox.Show("Nieprawidłowe lub brak połączenia z bazą SQL.\nKonfiguracja => Połączenie", "Ustaw połączenie SQL", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                    else
                    {
                        lblStatus = "Brak licencji";
                    }
                }
                else
                {
                    // Disconnecting resets the caption first, so the next click connects again
                    // even if ending the session throws.
                    PrzyciskPolacz = "Połącz";
                    NexoHelperClass.Core.NexoHelperClass.ZakonczSfere();
                    RadTabControlEnabled = false;
                    radMenuDodajNowyEnabled = false;
                    czyStatusPlywajacy = false;
                    lblStatus = "Brak połączenia z bazą SQL !";
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a connection string with too few segments for the
                // parsing above, ends here with a generic status and an alert.
                lblStatus = "Błąd krytyczny !";
                RadWindow.Alert(new DialogParameters
                {
                    Content = "Błąd :" + ex.Message,
                    Header = "Bląd logowania do serwera SQL"
                });
            }
            PolaczIsEnabled = true;
        }
        /// <summary>
        /// Applies the theme whose Name equals the command parameter, which is the menu item's
        /// header text set in ZaladujTheme. The setter saves the match to settings, and the saved
        /// value is then applied to the whole application. With no match, FirstOrDefault gives null
        /// and that is stored and applied.
        /// </summary>
        private void RadMenuTheme(object obj)
        {
            try
            {
                styleManagerTheme = PomocneRad.ThemeClass.ListaTheme.Where(x => x.Name == obj.ToString()).Select(x => x.Theme).FirstOrDefault();
                StyleManager.ApplicationTheme = i_AnalitykNexo_v4.Properties.Settings.Default.Thema;
            }
            catch
            {
            }

        }
        /// <summary>
        /// Starts a purchase transaction for the current tax number and opens its page in the
        /// default browser. An empty NIP does nothing.
        /// </summary>
        private void RadMenuKupLicencje(object obj)
        {
            try
            {
                string urlWeb = "";
                string nip = Pomocne.Nexo.DajNIP(sConStr);
                if (!string.IsNullOrEmpty(nip))
                {
                    DlaNexo_WPF.GenLicWS_v4.LicGen_v4 licenseHelper = new DlaNexo_WPF.GenLicWS_v4.LicGen_v4();
                    string nrProgramu = i_AnalitykNexo_v4.Properties.Settings.Default.Guid;
                    // The stored licence must have been loaded first, because sLicencja is set
                    // only by the licence checks. Field 6 of the decrypted licence is used as the
                    // e-mail, and only when at least seven fields exist.
                    string[] licencja = Pomocne.Szyfrowanie.Deszyfrujv2(this.sLicencja).Split('|');
                    string emailLicencji = licencja != null && licencja.Length >= 7 ? licencja[6] : "";
                    string guidTransakcji = "";
                    // The returned transaction id is appended to the address that is opened. An
                    // empty guid string is passed as the third argument.
                    Guid idTransakcji = licenseHelper.StartTransakcji(nrProgramu, nip, guidTransakcji, emailLicencji);
                    urlWeb = "https://licgen.example/Template/Main/" + idTransakcji.ToString();
                    System.Diagnostics.Process.Start(urlWeb);
                }
            }
            catch (Exception)
            {
                RadWindow.Alert(new DialogParameters
                {
                    Header = "Brak rejestracji",
                    Content = "\nWystąpił błąd rejestracji transakcji w systemie. \nSkontaktuj się z dostawcą oprogramowania"
                });
            }
        }
        /// <summary>
        /// Asks for a new analysis definition, saves it, and adds it as a new selected tab without
        /// rebuilding the others. The new analysis is owned by and editable for the current user.
        /// </summary>
        private void RadMenuDodajNowy(object obj)
        {
            try
            {
                // Demo licences may add only while fewer than five tabs exist; with five tabs the
                // message below is shown instead. Full licences have no limit here.
                if (CzyDemo == false || radTabControl.Items.Count < 5)
                {
                    MyDelegate delegat = new MyDelegate(WyswietlZakladki);
                    string odszyfrowaneDane = Pomocne.Szyfrowanie.Deszyfrujv2(sUser);
                    int pozycjaSeparatora = odszyfrowaneDane.IndexOf("|");
                    int userId = Convert.ToInt32(odszyfrowaneDane.Substring(0, pozycjaSeparatora));

                    // Per-type default form settings are sent to the dialog under fixed keys. A
                    // resource that is an empty string leaves an empty dictionary for that type
                    // rather than null.
                    Dictionary<string, Dictionary<string, i_Analityk_WPF.Wspolne.UstawieniaFormularza>> slownikWidokow = new Dictionary<string, Dictionary<string, UstawieniaFormularza>>();
                    Dictionary<string, UstawieniaFormularza> ustawieniaWidokuPrzyjecie = new Dictionary<string, UstawieniaFormularza>();
                    Dictionary<string, UstawieniaFormularza> ustawieniaWidokuWydanie = new Dictionary<string, UstawieniaFormularza>();
                    Dictionary<string, UstawieniaFormularza> ustawieniaWidokuSprzedaz = new Dictionary<string, UstawieniaFormularza>();
                    Dictionary<string, UstawieniaFormularza> ustawieniaWidokuZakup = new Dictionary<string, UstawieniaFormularza>();
                    Dictionary<string, UstawieniaFormularza> ustawieniaWidokuZamowienie = new Dictionary<string, UstawieniaFormularza>();
                    Dictionary<string, UstawieniaFormularza> ustawieniaWidokuZlecenie = new Dictionary<string, UstawieniaFormularza>();

                    #region
                    string ustawieniaDokumentuPrzyjecia = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDokumentuPrzyjecia;
                    if (ustawieniaDokumentuPrzyjecia != string.Empty)
                    {
                        ustawieniaWidokuPrzyjecie = JsonConvert.DeserializeObject<Dictionary<string, UstawieniaFormularza>>(ustawieniaDokumentuPrzyjecia);
                    }

                    string ustawieniaDokumentuWydania = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDokumentuWydania;
                    if (ustawieniaDokumentuWydania != string.Empty)
                    {
                        ustawieniaWidokuWydanie = JsonConvert.DeserializeObject<Dictionary<string, UstawieniaFormularza>>(ustawieniaDokumentuWydania);
                    }

                    string ustawieniaDokumentuSprzedazy = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDokumentuSprzedazy;
                    if (ustawieniaDokumentuSprzedazy != string.Empty)
                    {
                        ustawieniaWidokuSprzedaz = JsonConvert.DeserializeObject<Dictionary<string, UstawieniaFormularza>>(ustawieniaDokumentuSprzedazy);
                    }

                    string ustawieniaDokumentuZakupu = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDokumentuZakupu;
                    if (ustawieniaDokumentuZakupu != string.Empty)
                    {
                        ustawieniaWidokuZakup = JsonConvert.DeserializeObject<Dictionary<string, UstawieniaFormularza>>(ustawieniaDokumentuZakupu);
                    }

                    string ustawieniaDokumentuZamowienia = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDokumentuZamowienia;
                    if (ustawieniaDokumentuZamowienia != string.Empty)
                    {
                        ustawieniaWidokuZamowienie = JsonConvert.DeserializeObject<Dictionary<string, UstawieniaFormularza>>(ustawieniaDokumentuZamowienia);
                    }

                    string ustawieniaDokumentuZlecenia = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDokumentuZlecenia;
                    if (ustawieniaDokumentuZlecenia != string.Empty)
                    {
                        ustawieniaWidokuZlecenie = JsonConvert.DeserializeObject<Dictionary<string, UstawieniaFormularza>>(ustawieniaDokumentuZlecenia);
                    }


                    // The dialog looks up these keys, so their spelling has to match what
                    // OknoAnalityki expects.
                    slownikWidokow.Add("Przyjecie", ustawieniaWidokuPrzyjecie);
                    slownikWidokow.Add("Sprzedaz", ustawieniaWidokuSprzedaz);
                    slownikWidokow.Add("Wydanie", ustawieniaWidokuWydanie);
                    slownikWidokow.Add("Zakup", ustawieniaWidokuZakup);
                    slownikWidokow.Add("Zamowienie", ustawieniaWidokuZamowienie);
                    slownikWidokow.Add("Zlecenie", ustawieniaWidokuZlecenie);
                    #endregion
                    // The enable flags from the licence areas decide which document types the
                    // dialog offers.
                    i_Analityk_WPF.Views.OknoAnalityki oknoAnalityki = new i_Analityk_WPF.Views.OknoAnalityki(this.DokumentyPrzyjeciaEnabled, this.DokumentyWydaniaEnabled, this.DokumentySprzedazyEnabled, this.DokumentyZakupuEnabled, this.DokumentyZamowieniaEnabled, this.DokumentyZleceniaEnabled, sConStr, slownikWidokow, userId, false);
                    oknoAnalityki.Owner = Application.Current.MainWindow;
                    oknoAnalityki.ShowDialog();
                    if (oknoAnalityki.DialogResult == true)
                    {
                        int id = -1;
                        if (oknoAnalityki.Nazwa != null)
                        {
                            // Passing -1 as the id saves a new record, and the returned id is
                            // kept. If the dialog gives no name, nothing is saved and the tab
                            // keeps id -1.
                            id = Wspolne.Ustawienia.ZapiszUstawienie(sConStr, -1, oknoAnalityki.Nazwa, oknoAnalityki.Typ, oknoAnalityki.Zapytanie, oknoAnalityki.Warunek, oknoAnalityki.CzyPrywatne, userId, oknoAnalityki.JsonUstawienia, "", "", "");
                        }
                        i_Analityk_WPF.ctrl_Analityka analityka = new i_Analityk_WPF.ctrl_Analityka();
                        analityka.ID = id;

                        string warunekDlaMagazynow =
                              $@" MagazynId NOT IN (SELECT -1 UNION SELECT Magazyn_Id FROM ModelDanychContainer.MagazynProfile AS PM
 LEFT JOIN ModelDanychContainer.Uzytkownicy AS U ON (U.DefinicjaWidocznosciDanychId = PM.DefinicjaWidocznosciDanychId)
 WHERE U.Id=(SELECT id FROM ModelDanychContainer.Uzytkownicy WHERE Osoba_Id={userId})) ";
                        // The same "1=1" replacement as in WyswietlZakladki, so a new tab is
                        // filtered by warehouse in the same way as a reloaded one.
                        string zapytanieZWarunkiem = $"{oknoAnalityki.Zapytanie} {oknoAnalityki.Warunek}".Replace("1=1", warunekDlaMagazynow);

                        analityka.ZapytanieSQL = zapytanieZWarunkiem;
                        analityka.IdUsera = userId;
                        analityka.Nazwa = oknoAnalityki.Nazwa;
                        analityka.Typ = oknoAnalityki.Typ;
                        analityka.Warunek = oknoAnalityki.Warunek;
                        analityka.CzyPrywatne = oknoAnalityki.CzyPrywatne;
                        analityka.JsonUstawienia = oknoAnalityki.JsonUstawienia;
                        // A new analysis has no stored layout, so both the layout and the default
                        // come from resources, with the sales pair for "Dokumenty sprzedaży".
                        analityka.PivotGridSettings = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDomyslnePivotGrid;
                        analityka.PivotGridDefaultSettings = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDomyslnePivotGrid;
                        analityka.CzyMozeEdytowac = true;
                        if (oknoAnalityki.Typ == "Dokumenty sprzedaży")
                        {
                            analityka.PivotGridSettings = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDomyslnePivotGridSprzedaz;
                            analityka.PivotGridDefaultSettings = i_AnalitykNexo_v4.Properties.Resources.UstawieniaDomyslnePivotGridSprzedaz;
                        }
                        analityka.PolaczenieSQL = this.sConStr;
                        // The control loads its data right away, unlike WyswietlZakladki, which
                        // leaves loading to Wyswietl.
                        analityka.Wyswietl();
                        try
                        {
                            RadTabItem zakladka = new RadTabItem();
                            DataTemplate tabItemNaglowek = new DataTemplate();
                            FrameworkElementFactory blok = new FrameworkElementFactory(typeof(System.Windows.Controls.StackPanel));
                            blok.SetValue(System.Windows.Controls.StackPanel.OrientationProperty, System.Windows.Controls.Orientation.Horizontal);
                            FrameworkElementFactory tekst = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
                            tekst.SetBinding(System.Windows.Controls.TextBlock.TextProperty, new Binding());
                            tekst.SetValue(FrameworkElement.MarginProperty, new Thickness(5, 5, 0, 0));
                            blok.AppendChild(tekst);
                            FrameworkElementFactory tabItemHeaderTemplate = new FrameworkElementFactory(typeof(ctrl_RadTabItemHeaderTemplate));
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.idAnalityki, id);
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.typDokumentu, oknoAnalityki.Typ);
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.czyPrywatne, oknoAnalityki.CzyPrywatne);
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.nazwa, oknoAnalityki.Nazwa);
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.idWlasciciela, userId);
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.idUsera, userId);
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.myDelegate, delegat);
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.sConnStr, sConStr);
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.czyDemo, CzyDemo);
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.zapytanie, oknoAnalityki.Zapytanie);
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.czyMoznaEdytowac, true);
                            // The settings JSON is always parsed here, without the empty-string
                            // check used in WyswietlZakladki. A failure in this block shows a
                            // message and leaves the saved analysis without a tab until the next
                            // rebuild.
                            Dictionary<string, UstawieniaFormularza> ustawienieWarunkow = JsonConvert.DeserializeObject<Dictionary<string, UstawieniaFormularza>>((oknoAnalityki.JsonUstawienia).ToString());
                            tabItemHeaderTemplate.SetValue(ctrl_RadTabItemHeaderTemplate.ustawienie, ustawienieWarunkow);
                            blok.AppendChild(tabItemHeaderTemplate);
                            tabItemNaglowek.VisualTree = blok;
                            zakladka.HeaderTemplate = tabItemNaglowek;
                            zakladka.Header = oknoAnalityki.Nazwa;
                            zakladka.Content = analityka;
                            radTabControl.Items.Add(zakladka);
                            // Selecting the last index brings the new tab to the front.
                            radTabControl.SelectedIndex = radTabControl.Items.Count - 1;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }

                    }
                }
                else
                {
                    MessageBox.Show("Licencja demo, nie można dodać więcej niż 5 zakładek");
                }

            }
            catch (Exception ex)
            {
                // Outer failures are logged to the database under the current user's id instead of
                // being shown.
                string odszyfrowaneDane = Pomocne.Szyfrowanie.Deszyfrujv2(sUser);
                int pozycjaSeparatora = odszyfrowaneDane.IndexOf("|");
                int userId = Convert.ToInt32(odszyfrowaneDane.Substring(0, pozycjaSeparatora));
                Wspolne.Ustawienia.ZapiszLog(sConStr, 1, "i-Analityk", ex.Message, userId);
            }
        }
        /// <summary>
        /// Shows the About window only when licence data loads. Without a licence, or on any error,
        /// nothing is shown.
        /// </summary>
        private void RadMenuAbout(object obj)
        {
            try
            {
                string nip = Pomocne.Nexo.DajNIP(sConStr);
                string program = i_AnalitykNexo_v4.Properties.Settings.Default.Nazwa;
                string wersja = i_AnalitykNexo_v4.Properties.Settings.Default.Wersja;
                string klient = Pomocne.Nexo.DajNazwe(sConStr);

                DlaNexo_WPF.Licencja Lic = new DlaNexo_WPF.Licencja(nip, program, wersja);
                if (Lic.WczytajDaneLicencjiDB(sConStr, true))
                {
                    string jestDemo = Lic.CzyDemo ? "Demo" : "Pełna";
                    DlaNexo_WPF.Views.About AboutWindow = new DlaNexo_WPF.Views.About(klient,
                        string.Format("{0} {1}", program, wersja), Lic.Dystrybutor, Lic.NrLicencji,
                        Lic.IleStanowisk.ToString(), Lic.DajDateLicencji, jestDemo);
                    AboutWindow.Owner = Application.Current.MainWindow;
                    AboutWindow.ShowDialog();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Builds one menu item per entry of ThemeClass.ListaTheme. Each item runs radMenuTheme
        /// with its header text as parameter, so the header must equal the theme name that
        /// RadMenuTheme matches.
        /// </summary>
        private void ZaladujTheme()
        {
            try
            {
                List<RadMenuItem> tempItemTheme = new List<RadMenuItem>();
                for (int i = 0; i < ThemeClass.ListaTheme.Count; i++)
                {
                    var item = ThemeClass.ListaTheme[i];
                    RadMenuItem radMenuItem = new RadMenuItem();
                    // Names are made unique from the loop index, for example btnTheme_0 and
                    // btnTheme_1.
                    radMenuItem.Name = "btnTheme_" + i;
                    radMenuItem.Header = item.Name;
                    radMenuItem.Command = radMenuTheme;
                    radMenuItem.CommandParameter = radMenuItem.Header;
                    tempItemTheme.Add(radMenuItem);
                }
                ListaTheme = tempItemTheme;
            }
            catch
            {
            }

        }
        #endregion
        #region Logowanie i sprawdzanie licencji do SQL
        /// <summary>
        /// Loads the stored licence without a dialog. A valid licence sets the status, demo flag
        /// and areas and rebuilds the tabs; an expired or unreadable one locks the tabs and the
        /// add-new menu. Any exception is swallowed, so the constructor continues with the previous
        /// state.
        /// </summary>
        public void SprawdzLicencje()
        {
            try
            {
                string nip = Pomocne.Nexo.DajNIP(sConStr);
                string program = i_AnalitykNexo_v4.Properties.Settings.Default.Nazwa;
                string wersja = i_AnalitykNexo_v4.Properties.Settings.Default.Wersja;

                DlaNexo_WPF.Licencja Lic = new DlaNexo_WPF.Licencja(nip, program, wersja);
                if (Lic.WczytajDaneLicencjiDB(sConStr, true))
                {
                    PobranaLicencja = true;
                    // As in RadMenuPobierzLicencje, a licence that expires today still counts as
                    // valid.
                    if (Lic.DataWaznosci >= DateTime.Today)
                    {
                        StatusLicencji = Lic.CzyDemo ? "Licencja Demo ważna do: " + Lic.DataWaznosci.ToShortDateString() : "Licencja ważna do: " + Lic.DataWaznosci.ToShortDateString();
                        CzyDemo = Lic.CzyDemo;
                        // Setting CzyJestLicencja true also makes all document tabs visible
                        // through its setter.
                        CzyJestLicencja = true;
                        LicencjaDoKiedy = Lic.DataWaznosci;
                        sLicencja = Lic._Licencja;
                        i_AnalitykNexo_v4.Properties.Settings.Default.Save();
                        // A valid licence unlocks the tabs and the add-new menu only when a
                        // session is already running; at start-up they normally stay locked until
                        // RadMenuPolacz.
                        RadTabControlEnabled = NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona() ? true : false;
                        radMenuDodajNowyEnabled = NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona() ? true : false;
                        CzyJestLicencja = true;
                        PobranaLicencja = true;
                        // The area flags are set before WyswietlZakladki rebuilds the tab
                        // contents.
                        UstawZakladki(Lic._Licencja);
                        WyswietlZakladki();
                    }
                    else
                    {
                        StatusLicencji = "Licencja wygasła! Ważna do dnia: " + Lic.DataWaznosci.ToString();
                        AktywnaLicencja = false;
                        LicencjaDoKiedy = Lic.DataWaznosci;
                        RadTabControlEnabled = false;
                        radMenuDodajNowyEnabled = false;
                    }
                }
                else
                {
                    // A licence that cannot be read is reported with the same text as an expired
                    // one.
                    StatusLicencji = "Licencja wygasła! Ważna do dnia: " + Lic.DataWaznosci.ToString();
                    AktywnaLicencja = false;
                    LicencjaDoKiedy = Lic.DataWaznosci;
                    RadTabControlEnabled = false;
                    radMenuDodajNowyEnabled = false;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Starts a session and logs the operator in. It returns true when that succeeds or when a
        /// session is already running, and false when data is missing, the session does not start,
        /// or anything throws. It runs on a background task from RadMenuPolacz and writes lblStatus
        /// directly.
        /// </summary>
        private bool ZalogujDoSfery()
        {
            try
            {
                // Raised before the animation task starts, because UstawStatusPlywajacy exits at
                // once if the flag is false.
                czyStatusPlywajacy = true;

                // Both the connection string and the user data must be non-empty; otherwise no
                // session is attempted.
                if (this.sConStr.Length > 0 && sUser.Length > 0)
                {
                    // A session that is already running is reused without logging in again.
                    if (!NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                    {
                        Task.Run(() => UstawStatusPlywajacy("Łączenie z bazą danych "));
                        string[] polaczenie = sConStr.Split(';');
                        // A first segment with the value "true" means segments 1 to 4 hold the
                        // login, password, database and server, passed with false as the third
                        // argument. Otherwise segments 2 and 3 hold the database and server,
                        // passed with true and empty credentials.
                        if (polaczenie[0].Split('=')[1].ToLower() == "true")
                        {
                            string[] loginSQL = polaczenie[1].Split('=');
                            string[] hasloSQL = polaczenie[2].Split('=');
                            string[] nazwaBazy = polaczenie[3].Split('=');
                            string[] nazwaSQL = polaczenie[4].Split('=');
                            NexoHelperClass.Core.NexoHelperClass.UruchomSfere(nazwaSQL[1], nazwaBazy[1], false, loginSQL[1], hasloSQL[1]);
                        }
                        else
                        {
                            string[] nazwaBazy = polaczenie[2].Split('=');
                            string[] nazwaSQL = polaczenie[3].Split('=');
                            NexoHelperClass.Core.NexoHelperClass.UruchomSfere(nazwaSQL[1], nazwaBazy[1], true, "", "");
                        }
                        // Stops the first animation before the running check, so the next message
                        // can replace it.
                        czyStatusPlywajacy = false;
                        string[] daneUzytkownika = Pomocne.Szyfrowanie.Deszyfrujv2(sUser).Split('|');

                        // If the session did not start, the method falls through to return false
                        // without setting a status.
                        if (NexoHelperClass.Core.NexoHelperClass.CzySferaUruchomiona())
                        {

                            // These one-second pauses hold the thread-pool thread this method runs
                            // on, not the UI thread.
                            System.Threading.Thread.Sleep(1000);
                            czyStatusPlywajacy = true;
                            Task.Run(() => UstawStatusPlywajacy("Połączono z bazą danych/ Łączenie ze Sferą "));
                            // Field 0 of the user data is converted to an int and used to look up
                            // the login. Field 2 goes with it to the operator login.
                            string login = Pomocne.Nexo.DajLoginDla(Convert.ToInt32(daneUzytkownika[0]), this.sConStr);
                            NexoHelperClass.Core.NexoHelperClass.ZalogujOperatoraSfery(login, daneUzytkownika[2]);
                            czyStatusPlywajacy = false;
                            System.Threading.Thread.Sleep(1000);
                            lblStatus = "Połączono ze Sferą !";
                            return true;
                        }

                    }
                    else
                    {
                        return true;
                    }

                }
                else
                {
                    lblStatus = "Brak połączenia ze Sferą";
                }

            }
            catch (Exception)
            {
                // Clearing the flag stops any running animation, so the error text below is not
                // overwritten.
                czyStatusPlywajacy = false;
                lblStatus = "Sprawdź parametry połączenia z Subiekt nexo";                

            }
            return false;
        }
        /// <summary>
        /// Cycles the status through one to four dots after the message, pausing czas milliseconds
        /// after each. With the default of 300 a full cycle takes 1200 ms. The flag is checked
        /// after every pause, so the loop stops within one interval of being cleared.
        /// </summary>
        private void UstawStatusPlywajacy(string komunikat, int czas = 300)
        {
            // If the flag is already false on entry, the loop does not run and the status is left
            // as it was.
            while (czyStatusPlywajacy)
            {
                lblStatus = komunikat + " .";
                System.Threading.Thread.Sleep(czas);
                if (!czyStatusPlywajacy) return;
                lblStatus = komunikat + " . .";
                System.Threading.Thread.Sleep(czas);
                if (!czyStatusPlywajacy) return;
                lblStatus = komunikat + " . . .";
                System.Threading.Thread.Sleep(czas);
                if (!czyStatusPlywajacy) return;
                lblStatus = komunikat + " . . . .";
                System.Threading.Thread.Sleep(czas);
                if (!czyStatusPlywajacy) return;
            }

        }
        #endregion
    }
}
