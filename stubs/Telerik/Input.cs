/*
 * Stand-in for Telerik UI for WPF: the input controls are the plain WPF controls they resemble.
 * RadAutoCompleteBox is a list box (its SelectionMode, SelectedItems and SelectionChanged are the
 * list box's own) that holds a FilteringBehavior; RadDatePicker is a DatePicker whose
 * SelectedValue is its SelectedDate and which raises SelectionChanged when that date changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadComboBox : ComboBox
    {
    }

    public class RadAutoCompleteBox : ListBox
    {
        public FilteringBehavior FilteringBehavior { get; set; }
    }

    public enum TextSearchMode
    {
        Contains,
        StartsWith,
        ContainsCaseSensitive,
        StartsWithCaseSensitive
    }

    /// <summary>Picks the items whose text, read at textSearchPath, matches the search text.</summary>
    public class FilteringBehavior
    {
        public virtual IEnumerable<object> FindMatchingItems(string searchText, IList items, IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode)
        {
            bool caseSensitive = textSearchMode == TextSearchMode.ContainsCaseSensitive || textSearchMode == TextSearchMode.StartsWithCaseSensitive;
            bool atStart = textSearchMode == TextSearchMode.StartsWith || textSearchMode == TextSearchMode.StartsWithCaseSensitive;
            StringComparison comparison = caseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
            return items.OfType<object>().Where(item => !escapedItems.Contains(item)).Where(item =>
            {
                int position = ItemText(item, textSearchPath).IndexOf(searchText ?? string.Empty, comparison);
                return atStart ? position == 0 : position >= 0;
            });
        }

        private static string ItemText(object item, string textSearchPath)
        {
            object value = string.IsNullOrEmpty(textSearchPath) ? item : item.GetType().GetProperty(textSearchPath)?.GetValue(item);
            return Convert.ToString(value) ?? string.Empty;
        }
    }

    public class RadDatePicker : DatePicker
    {
        public DateTime? SelectedValue
        {
            get { return SelectedDate; }
            set { SelectedDate = value; }
        }

        public event SelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            SelectionChanged?.Invoke(this, e);
        }
    }
}
