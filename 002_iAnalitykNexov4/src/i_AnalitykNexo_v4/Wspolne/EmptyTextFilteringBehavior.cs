/*
 * Replaces Telerik's text filtering so that blank search text keeps every item. Any non-blank text
 * goes to the base implementation unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Telerik.Windows.Controls;

namespace i_AnalitykNexo_v4.Wspolne
{
    public class EmptyTextFilteringBehavior : FilteringBehavior
    {
        public override IEnumerable<object> FindMatchingItems(string searchText, IList items,
            IEnumerable<object> escapedItems,
            string textSearchPath, TextSearchMode textSearchMode)
        {
            if (string.IsNullOrWhiteSpace(searchText))
            {
                // For null, empty or whitespace text, returns all items except those listed in
                // escapedItems.
                return items.OfType<object>().Where(x => !escapedItems.Contains(x));
            }

            return base.FindMatchingItems(searchText, items, escapedItems, textSearchPath, textSearchMode);
        }
    }
}
