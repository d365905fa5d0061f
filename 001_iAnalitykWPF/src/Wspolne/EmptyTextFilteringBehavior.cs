/*
 * A filtering behavior for Telerik combo boxes. When the typed text is null, empty or whitespace,
 * it lists every item except the escaped ones; any other text goes to the base matching.
 */
using Telerik.Windows.Controls;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace i_Analityk_WPF.Wspolne
{
    public class EmptyTextFilteringBehavior : FilteringBehavior
    {
        public override IEnumerable<object> FindMatchingItems(string searchText, IList items, IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode)
        {
            if (string.IsNullOrWhiteSpace(searchText))
            {
                // Each item is looked up in escapedItems with default equality, so the cost grows
                // with both counts.
                return items.OfType<object>().Where(x => !escapedItems.Contains(x));
            }
            else
            {
                return base.FindMatchingItems(searchText, items, escapedItems, textSearchPath, textSearchMode);
            }
        }
    }
}
