/*
 * Stand-in for Telerik UI for WPF: RadWindow is a content control, not a Window. Show and
 * ShowDialog place it in a plain WPF Window of its own; closing that window, by Close or by its
 * frame, raises PreviewClosed first and honours its Cancel, and Closed once it has closed.
 * ShowDialog returns nothing: the caller reads DialogResult, which the window's own code sets
 * before or after Close. Left, Top and WindowState are given to that window when it is shown and
 * follow it afterwards (with LocationChanged and WindowStateChanged). The window first takes the
 * RadWindow's size; once shown it keeps its own, which the RadWindow fills, as a window's content.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadWindow : ContentControl
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(RadWindow));

        private Window host;

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public DataTemplate IconTemplate { get; set; }

        public bool? DialogResult { get; set; }

        /// <summary>The window or control this one belongs to; its Window owns the host.</summary>
        public ContentControl Owner { get; set; }

        public WindowStartupLocation WindowStartupLocation { get; set; }

        public double Left { get; set; } = double.NaN;

        public double Top { get; set; } = double.NaN;

        public WindowState WindowState { get; set; }

        public event EventHandler<WindowPreviewClosedEventArgs> PreviewClosed;

        public event EventHandler<WindowClosedEventArgs> Closed;

        public event EventHandler LocationChanged;

        public event EventHandler WindowStateChanged;

        public void Show()
        {
            CreateHost().Show();
        }

        public void ShowDialog()
        {
            CreateHost().ShowDialog();
        }

        public void Close()
        {
            if (host != null)
            {
                host.Close();
            }
        }

        /// <summary>Shows a message with an OK button.</summary>
        public static void Alert(DialogParameters dialogParameters)
        {
            MessageBox.Show(Convert.ToString(dialogParameters.Content), Convert.ToString(dialogParameters.Header));
        }

        private Window CreateHost()
        {
            host = new Window
            {
                Content = this,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation,
                Left = Left,
                Top = Top,
                WindowState = WindowState
            };
            host.SetBinding(Window.TitleProperty, new Binding("Header") { Source = this });
            Window ownerWindow = Owner as Window ?? Owner?.ParentOfType<Window>();
            if (ownerWindow != null && ownerWindow.IsLoaded)
            {
                host.Owner = ownerWindow;
            }
            host.Closing += Host_Closing;
            host.Closed += Host_Closed;
            host.LocationChanged += Host_LocationChanged;
            host.StateChanged += Host_StateChanged;
            host.ContentRendered += Host_ContentRendered;
            return host;
        }

        private void Host_LocationChanged(object sender, EventArgs e)
        {
            Left = host.Left;
            Top = host.Top;
            LocationChanged?.Invoke(this, e);
        }

        private void Host_StateChanged(object sender, EventArgs e)
        {
            WindowState = host.WindowState;
            WindowStateChanged?.Invoke(this, e);
        }

        private void Host_ContentRendered(object sender, EventArgs e)
        {
            host.SizeToContent = SizeToContent.Manual;
            Width = double.NaN;
            Height = double.NaN;
        }

        private void Host_Closing(object sender, CancelEventArgs e)
        {
            WindowPreviewClosedEventArgs args = new WindowPreviewClosedEventArgs();
            PreviewClosed?.Invoke(this, args);
            e.Cancel = args.Cancel == true;
        }

        private void Host_Closed(object sender, EventArgs e)
        {
            host.Content = null;
            host = null;
            Closed?.Invoke(this, new WindowClosedEventArgs());
        }
    }

    public class WindowClosedEventArgs : EventArgs
    {
    }

    public class WindowPreviewClosedEventArgs : EventArgs
    {
        public bool? Cancel { get; set; }
    }

    public class DialogParameters
    {
        public object Header { get; set; }
        public object Content { get; set; }
    }

    public static class ParentOfTypeExtensions
    {
        /// <summary>The nearest ancestor of type T, through the visual tree and then the logical one.</summary>
        public static T ParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject parent = element;
            do
            {
                DependencyObject visualParent = parent is Visual ? VisualTreeHelper.GetParent(parent) : null;
                parent = visualParent ?? LogicalTreeHelper.GetParent(parent);
            }
            while (parent != null && !(parent is T));
            return parent as T;
        }
    }
}
