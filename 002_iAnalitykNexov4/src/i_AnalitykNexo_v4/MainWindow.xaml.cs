/*
 * Hosts the tabbed analysis window and runs the sign-in sequence before any analysis is shown. The
 * constructor applies the Office2019 theme, restores the saved window size and installs a global
 * handler for unhandled exceptions. On Loaded, RunLog shows the login dialog and fills sUser,
 * sConnStr and status. Only then is the view model built with the tab control and busy indicator.
 * After that, tab switches are handed to the view model, and closing the window stores the
 * selected tab in user settings. The order matters: Loaded reads the three fields only after
 * awaiting RunLog.
 */
using DlaNexo_WPF;
using DlaNexo_WPF.Views;
using i_AnalitykNexo_v4.Properties;
using i_AnalitykNexo_v4.ViewModels;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace i_AnalitykNexo_v4
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RadWindow
    {


        /// <summary>
        /// Created only in Loaded, and only once a connection string exists. The tab-change and
        /// closing handlers both use it.
        /// </summary>
        MainWindow_ViewModel mw_VM;
        /// <summary>
        /// status and sConnStr stay empty unless the login dialog in RunLog succeeds. An empty
        /// sConnStr after RunLog means "not connected".
        /// </summary>
        String status = "";
        String sConnStr = "";
        /// <summary>
        /// Holds the user value exactly as the login dialog returns it. Every place that reads its
        /// parts first passes it through Deszyfrujv2.
        /// </summary>
        public string sUser;

        public MainWindow()
        {
            try
            {
                // Shows each unhandled UI-thread exception and then marks it handled, so the
                // application keeps running instead of terminating.
                System.Windows.Application.Current.DispatcherUnhandledException += (sender, args) =>
                {
                    MessageBox.Show(args.Exception.ToString(), "Unhandled Exception");

                    args.Handled = true;
                };
                // The size saver reads and writes the MainWindowSettings user setting, and each
                // write is saved straight away.
                Views.FormSizeSavers.FormSizeSaverMainWindow.RegisterForm(this, 
                    () => Properties.Settings.Default.MainWindowSettings, 
                    s =>
                    {
                        Properties.Settings.Default.MainWindowSettings = s;
                        Properties.Settings.Default.Save();
                    });
                

                Telerik.Windows.Controls.StyleManager.ApplicationTheme = new Telerik.Windows.Controls.Office2019Theme();
                InitializeComponent();
                // A height below 10 means no usable saved size, so the window falls back to 950 by
                // 500, centred.
                if( radWindow.Height < 10 )
                {
                    radWindow.Height = 500;
                    radWindow.Width  = 950;
                    radWindow.HorizontalAlignment = HorizontalAlignment.Center;
                }
                radWindow.IconTemplate = this.Resources["WindowIconTemplate"] as DataTemplate;

            }
            catch (Exception err)
            {
                MessageBox.Show("Napotkano problem\n" + err.Message, "MainWindow");
            }

        }


        private async void radWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                busy.IsBusy = true;
                // The RadWindow sits inside a WPF Window. That outer window is found by walking up
                // the tree so it can get a taskbar entry and icon.
                System.Windows.Window root = (sender as RadWindow).ParentOfType<Window>();
                if (root != null)
                {
                    root.ShowInTaskbar = true;
                    root.Icon = ConvertToImageSource(Properties.Resources.welrobex);
                }

                // RunLog waits 500 ms on a pool thread and then does all of its work on the UI
                // thread through Invoke. This lets the busy indicator render before the modal
                // login dialog opens. The await ensures sConnStr, sUser and status are filled
                // before they are checked below.
                await Task.Run(() => RunLog());

                if (String.IsNullOrEmpty(sConnStr))
                {
                    radMenu.IsEnabled = false;
                    // If the user answers No, the window stays open with the menu disabled and no
                    // view model.
                    if (MessageBox.Show("Nie połączono z bazą danych. \n Czy zamknąć program?", "Komunikat", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        this.Close();
                    }
                }
                else
                {
                    // The view model receives the status text, the connection string, the raw user
                    // value, and references to the tab control and busy indicator.
                    mw_VM = new MainWindow_ViewModel(status, sConnStr, ref radTabControl, ref busy, sUser);
                    this.DataContext = mw_VM;
                    
                    this.Header = String.Format("{0} {1} {2}", Properties.Settings.Default.Nazwa, Properties.Settings.Default.Wersja, " - Program do analizy dokumentów wystawionych w Subiekt nexo");
                    // Restores the tab saved by radWindow_PreviewClosed in an earlier session.
                    mw_VM.WybranaZakladka = Settings.Default.WybranaZakladka;
                    // The tabs were selected before mw_VM was set, so the selected one is shown here.
                    radTabControl_SelectionChanged(radTabControl, null);
                }

            }
            catch (Exception err)
            {
                MessageBox.Show("Napotkano problem\n" + err.Message, "MainWindow");
            }
            finally
            {
                // Runs even when loading throws, after the problem is shown, so the indicator is
                // still cleared.
                busy.IsBusy = false;
            }
        }

        public void RunLog()
        {
            try
            {
                Thread.Sleep(500);
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    string przelacznik = "/UruchomionePrzezInsLauncher";
                    // The login dialog appears only when a command-line argument equals this
                    // switch, compared case-insensitively. Without the switch, the fields stay
                    // empty and Loaded reports that there is no connection.
                    bool isFound = System.Environment.GetCommandLineArgs().Any(a => String.Compare(a, przelacznik, true) == 0);
                    if (isFound)
                    {
                        LogowanieNexoLauncher logowanie = string.IsNullOrEmpty(sUser) ? new LogowanieNexoLauncher() : new LogowanieNexoLauncher(Pomocne.Szyfrowanie.Deszyfrujv2(sUser));
                        if (!String.IsNullOrEmpty(sConnStr))
                        {
                            try
                            {
                                string[] sConnStrArr = sConnStr.Split(';');
                                // Uses the value of the second ';'-separated segment. For example,
                                // "A=x;B=y" gives the header "Logowanie do y". If parsing fails,
                                // the dialog keeps its default header.
                                logowanie.Set_Header = "Logowanie do " + sConnStrArr[1].Split('=')[1];
                            }
                            catch
                            {

                            }
                        }
                        logowanie.Owner = Application.Current.MainWindow;

                        logowanie.ShowDialog();
                        if (logowanie.DialogRes)
                        {
                            sUser = logowanie.Get_User;
                            string[] conArr = Pomocne.Szyfrowanie.Deszyfrujv2(logowanie.Get_Conn).Split(';');

                            // The connection value is split on ';' and the user value on '|'. The
                            // database is the segment before the last (Initial Catalog), so
                            // "A=x;Initial Catalog=db;Data Source=s" with "7|user" gives the status
                            // "Połączono do bazy: db | Zalogowano użytkownika: user".
                            string[] userArr = Pomocne.Szyfrowanie.Deszyfrujv2(logowanie.Get_User).Split('|');
                            status = "Połączono do bazy: " + conArr[conArr.Length - 2].Split('=')[1] + " | Zalogowano użytkownika: " + userArr[1];
                            // sConnStr stores the Deszyfrujv2 form of the connection value, while
                            // sUser keeps the raw value.
                            sConnStr = Pomocne.Szyfrowanie.Deszyfrujv2(logowanie.Get_Conn);
                        }
                    }
                }));
            }
            catch (Exception ex)
            {
                // Any failure in the login sequence is shown as an alert, on the UI thread since
                // RunLog runs on a pool thread. The fields keep whatever they held before the
                // failure.
                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    RadWindow.Alert(new DialogParameters() { Content = "Błąd podczas uruchamiana aplikacji. " + ex.Message, Header = "Błąd" })));
            }
        }

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Converts a GDI icon into a WPF image for the window icon, then frees the GDI bitmap.
        /// Returns null if the conversion throws.
        /// </summary>
        public static System.Windows.Media.ImageSource ConvertToImageSource(System.Drawing.Icon icon)
        {
            System.Windows.Media.ImageSource imageSource = null;

            //Convert System.Drawing.Icon to ImageSource.
            try
            {
                System.Drawing.Bitmap bitmap = icon.ToBitmap();
                IntPtr hBitmap = bitmap.GetHbitmap();
                imageSource =
                    System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        System.Windows.Int32Rect.Empty,
                        System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(hBitmap);
                bitmap.Dispose();
            }
            catch
            {
            }

            return imageSource;
        }

        private void radTabControl_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            try
            {
                // SelectedItem can be null, for example when the tabs are cleared, so nothing is
                // displayed in that case.
                if (radTabControl.SelectedItem != null)
                {
                    busy.IsBusy = true;
                    // The content is cast with "as", so a tab whose content is not a
                    // ctrl_Analityka passes null to Wyswietl.
                    mw_VM.Wyswietl((radTabControl.SelectedItem as RadTabItem).Content as i_Analityk_WPF.ctrl_Analityka);

                }
            }
            catch (Exception ex)
            {
                // The user id is the number before the first '|'. For example, "12|user" gives
                // IndexOf 2, so the id is 12. The error is logged with message type 1.
                string odszyfrowaneDane = Pomocne.Szyfrowanie.Deszyfrujv2(sUser);
                int pozycjaSeparatora = odszyfrowaneDane.IndexOf("|");
                int userId = Convert.ToInt32(odszyfrowaneDane.Substring(0, pozycjaSeparatora));
                Wspolne.Ustawienia.ZapiszLog(sConnStr, 1, "i-Analityk", ex.Message, userId);
            }
            finally
            {
                busy.IsBusy = false;
            }
        }

        private void radWindow_PreviewClosed(object sender, WindowPreviewClosedEventArgs e)
        {
            // Copies the view model's selected tab, if there is one, into the setting that Loaded
            // reads on the next start (the size saver saves the settings once the window closes).
            if (mw_VM != null) Settings.Default.WybranaZakladka = mw_VM.WybranaZakladka;
        }
    }
}
