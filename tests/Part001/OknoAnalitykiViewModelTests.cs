/*
 * Checks OknoAnalityki_ViewModel's list of document types, its type selection and the SQL it
 * builds. Each test works on a new view model, so no state is shared between them. The tests
 * assume that item 0 of ListaTypow is a hint with ID 0, and that IDs 1 to 6 are the document types
 * in the order of their views.
 */
using System.Collections.Generic;
using System.Linq;
using i_Analityk_WPF.ViewModels;
using i_Analityk_WPF.Wspolne;
using Xunit;

namespace iAnalityk.Tests.Part001
{
    public class OknoAnalitykiViewModelTests
    {
        [Fact]
        public void ListaTypow_NajpierwPodpowiedzPotemDozwoloneTypy()
        {
            // The names are the ones the window switches on when an analysis is edited.
            Assert.Equal(new[] { "Dokumenty przyjęcia", "Dokumenty sprzedaży", "Dokumenty wydania", "Dokumenty zakupu", "Dokumenty zamówienia", "Dokumenty zlecenia" },
                new OknoAnalityki_ViewModel().ListaTypow.Skip(1).Select(x => x.Name));

            // Flags one, three and six are true, so only types 1, 3 and 6 follow the hint, which
            // has ID 0.
            var vm = new OknoAnalityki_ViewModel(true, false, true, false, false, true, false);

            Assert.Equal(new[] { 0, 1, 3, 6 }, vm.ListaTypow.Select(x => x.ID));
        }

        [Fact]
        public void UstawTyp_WybieraPozycjeZListy()
        {
            var vm = new OknoAnalityki_ViewModel();
            var zmiany = new List<string>();
            vm.PropertyChanged += (s, e) => zmiany.Add(e.PropertyName);

            // A new object with ID 5 is passed in. The view model must select its own list item
            // with that ID, not store this instance.
            vm.UstawTyp(new MyComboBoxList { ID = 5, Name = "Dokumenty zamówienia" });

            // The bound type box shows only an item of its own list.
            Assert.Same(vm.ListaTypow.Single(x => x.ID == 5), vm.WybranyTyp);
            Assert.Contains(nameof(vm.WybranyTyp), zmiany);

            // With no argument, the selection goes back to the hint at index 0.
            vm.UstawTyp();
            Assert.Same(vm.ListaTypow[0], vm.WybranyTyp);
        }

        [Fact]
        public void UstawZapytanie_ZapytanieBazoweNadWidokiemTypu()
        {
            var vm = new OknoAnalityki_ViewModel();
            string[] widoki = { "__v_Przyjecia", "__v_Sprzedaz", "__v_Wydania", "__v_Zakup", "__v_Zamowienia", "__v_Zlecenia" };

            foreach (MyComboBoxList typ in vm.ListaTypow.Skip(1))
            {
                vm.UstawZapytanie(typ);
                // For example, ID 2 maps to widoki[1], which gives "SELECT * FROM
                // [dbo].[__v_Sprzedaz] Tow WHERE 1=1".
                Assert.Equal($"SELECT * FROM [dbo].[{widoki[typ.ID - 1]}] Tow WHERE 1=1", vm.ZapytanieSql);
            }

            vm.UstawZapytanie(vm.ListaTypow[0]);
            // The hint has no view, so the query is empty.
            Assert.Equal(string.Empty, vm.ZapytanieSql);
        }
    }
}
