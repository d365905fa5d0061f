/*
 * View model of the new/edit analysis window: the list of document types (a placeholder first,
 * then each type the licence allows), the chosen type and the chosen type's base query.
 */
using i_Analityk_WPF.Wspolne;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace i_Analityk_WPF.ViewModels
{
    public class OknoAnalityki_ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// The view each type reads, by type ID. The views are installed by the program, and each
        /// must expose every column that the window's conditions name, since the query reads the
        /// view as Tow and the conditions are appended to it:
        /// - MagazynId, which the program puts in place of "1=1";
        /// - the date columns that ctrl_Dokumenty filters on: [Data oryginału] and [Data przyjecia]
        ///   (przyjęcia), [Data wystawienia] and [Data zak. dostawy] (sprzedaży), [Data wystawienia]
        ///   and [Termin fakturowania] (wydania), [Data oryginału], [Data zak. dostawy] and [Data
        ///   otrzymania] (zakupu), [DataWydaniaWystawienia], [Data oryginału] and [Termin
        ///   realizacji] (zamówienia), [Data wystawienia], [Data potwierdzenia] and [Termin
        ///   realizacji] (zlecenia);
        /// - the product flags SklepInternetowy, SprzedazMobilna and SerwisAukcyjny (as Tow.*);
        /// - the PoleDB column of each filter in the type's settings;
        /// - the values that the pivot sums.
        /// </summary>
        private static readonly string[] Widoki = { "", "__v_Przyjecia", "__v_Sprzedaz", "__v_Wydania", "__v_Zakup", "__v_Zamowienia", "__v_Zlecenia" };

        public ObservableCollection<MyComboBoxList> ListaTypow { get; }

        private MyComboBoxList _wybranyTyp;
        public MyComboBoxList WybranyTyp
        {
            get => _wybranyTyp;
            set
            {
                _wybranyTyp = value;
                OnPropertyChanged(nameof(WybranyTyp));
            }
        }

        private string _zapytanieSql;
        public string ZapytanieSql
        {
            get => _zapytanieSql;
            set
            {
                _zapytanieSql = value;
                OnPropertyChanged(nameof(ZapytanieSql));
            }
        }

        /// <summary>
        /// Edit mode: every type is listed, so the analysis's own type can be selected.
        /// </summary>
        public OknoAnalityki_ViewModel() : this(true, true, true, true, true, true, false)
        {
        }

        public OknoAnalityki_ViewModel(bool przyjecia, bool sprzedazy, bool wydania, bool zakupu, bool zamowienia, bool zlecenia, bool isNavireo)
        {
            ListaTypow = new ObservableCollection<MyComboBoxList>
            {
                new MyComboBoxList() { ID = 0, Name = "Wybierz typ dokumentów" }
            };
            if (przyjecia) ListaTypow.Add(new MyComboBoxList() { ID = 1, Name = "Dokumenty przyjęcia" });
            if (sprzedazy) ListaTypow.Add(new MyComboBoxList() { ID = 2, Name = "Dokumenty sprzedaży" });
            if (wydania) ListaTypow.Add(new MyComboBoxList() { ID = 3, Name = "Dokumenty wydania" });
            if (zakupu) ListaTypow.Add(new MyComboBoxList() { ID = 4, Name = "Dokumenty zakupu" });
            if (zamowienia) ListaTypow.Add(new MyComboBoxList() { ID = 5, Name = "Dokumenty zamówienia" });
            if (zlecenia) ListaTypow.Add(new MyComboBoxList() { ID = 6, Name = "Dokumenty zlecenia" });
        }

        /// <summary>
        /// Selects the placeholder.
        /// </summary>
        public void UstawTyp()
        {
            WybranyTyp = ListaTypow[0];
        }

        /// <summary>
        /// Selects the listed type with the given ID, or the placeholder when it isn't listed.
        /// </summary>
        public void UstawTyp(MyComboBoxList typ)
        {
            WybranyTyp = ListaTypow.FirstOrDefault(x => x.ID == typ.ID) ?? ListaTypow[0];
        }

        /// <summary>
        /// Sets ZapytanieSql to the type's base query, "SELECT * FROM [dbo].[view] Tow WHERE 1=1";
        /// the placeholder has none.
        /// </summary>
        public void UstawZapytanie(MyComboBoxList typ)
        {
            ZapytanieSql = typ.ID > 0 && typ.ID < Widoki.Length ? $"SELECT * FROM [dbo].[{Widoki[typ.ID]}] Tow WHERE 1=1" : string.Empty;
        }
    }
}
