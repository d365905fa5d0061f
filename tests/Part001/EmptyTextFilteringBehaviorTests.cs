/*
 * Checks that EmptyTextFilteringBehavior treats a search text of one space as no search: it
 * returns every item not already chosen, in list order.
 */
using System.Collections.Generic;
using i_Analityk_WPF.Wspolne;
using Telerik.Windows.Controls;
using Xunit;

namespace iAnalityk.Tests.Part001
{
    public class EmptyTextFilteringBehaviorTests
    {
        [Fact]
        public void PustyTekst_PodajeWszystkieNiewybranePozycje()
        {
            var a = new MyComboBoxList { ID = 1, Name = "A" };
            var b = new MyComboBoxList { ID = 2, Name = "B" };
            var c = new MyComboBoxList { ID = 3, Name = "C" };

            // b is passed as already chosen, so a and c are expected. No name contains a space, so
            // the stub's plain Contains search would return nothing.
            var wynik = new EmptyTextFilteringBehavior().FindMatchingItems(" ", new List<MyComboBoxList> { a, b, c }, new object[] { b }, "Name", TextSearchMode.Contains);

            Assert.Equal(new object[] { a, c }, wynik);
        }
    }
}
