/*
 * Switches the UI thread to the Polish culture ("pl-Pl") for formatting and UI text, then creates
 * and shows the main window. Any exception during this startup appears in a message box and is not
 * rethrown.
 */
using System;
using System.Windows;

namespace i_AnalitykNexo_v4
{
    public partial class App : Application
    {
        public App()
        {
            try
            {
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("pl-Pl");
                System.Threading.Thread.CurrentThread.CurrentCulture = ci;
                System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

                MainWindow mw = new MainWindow();
                mw.Owner = System.Windows.Application.Current.MainWindow;
                mw.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "App");
            }
            
        }
    }
}
