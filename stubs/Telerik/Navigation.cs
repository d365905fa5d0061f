/*
 * Stand-in for Telerik UI for WPF: panel bar, menu, tabs and busy indicator are the plain WPF
 * controls they resemble. A panel bar item is a tree view item whose ExpandAll opens it and all
 * it holds; the tab control raises SelectionChanged with RadSelectionChangedEventArgs for its own
 * selection only; the busy indicator holds IsBusy and draws only its content.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public enum ExpandMode
    {
        Single,
        Multiple
    }

    public class RadPanelBar : TreeView
    {
        public ExpandMode ExpandMode { get; set; }
    }

    public class RadPanelBarItem : TreeViewItem
    {
        public void ExpandAll()
        {
            ExpandSubtree();
        }
    }

    public class RadMenu : Menu
    {
    }

    public class RadMenuItem : MenuItem
    {
    }

    public class RadSelectionChangedEventArgs : SelectionChangedEventArgs
    {
        public RadSelectionChangedEventArgs(RoutedEvent routedEvent, IList removedItems, IList addedItems)
            : base(routedEvent, removedItems, addedItems)
        {
        }
    }

    public delegate void RadSelectionChangedEventHandler(object sender, RadSelectionChangedEventArgs e);

    public class RadTabControl : TabControl
    {
        public new event RadSelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            SelectionChanged?.Invoke(this, new RadSelectionChangedEventArgs(e.RoutedEvent, e.RemovedItems, e.AddedItems));
        }
    }

    public class RadTabItem : TabItem
    {
    }

    public class RadBusyIndicator : ContentControl
    {
        public bool IsBusy { get; set; }
    }
}
