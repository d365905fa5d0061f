/*
 * Keeps a window's size, position and maximized state in one setting. RegisterForm applies the
 * saved values at once (zeroes when nothing usable is saved), then saves them again whenever the
 * window is resized, moved, maximized or restored, and when it closes. Size and position are
 * taken only while the window is in its normal state, so a maximized window keeps the size it is
 * restored to.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;

namespace i_AnalitykNexo_v4.Views.FormSizeSavers
{
    internal static class FormSizeSaverMainWindow
    {
        public static void RegisterForm(RadWindow window, Func<string> load, Action<string> save)
        {
            FormSizeSaverSettings settings = FormSizeSaverSettings.FromString(load());
            window.Width = settings.Width;
            window.Height = settings.Height;
            window.Left = settings.XLoc;
            window.Top = settings.YLoc;
            window.WindowState = settings.Maximized ? WindowState.Maximized : WindowState.Normal;

            Action zapisz = () =>
            {
                if (window.WindowState == WindowState.Normal)
                {
                    settings.Width = window.ActualWidth;
                    settings.Height = window.ActualHeight;
                    settings.XLoc = window.Left;
                    settings.YLoc = window.Top;
                }
                settings.Maximized = window.WindowState == WindowState.Maximized;
                save(settings.ToString());
            };
            window.SizeChanged += (s, e) => zapisz();
            window.LocationChanged += (s, e) => zapisz();
            window.WindowStateChanged += (s, e) => zapisz();
            window.Closed += (s, e) => zapisz();
        }
    }
}
