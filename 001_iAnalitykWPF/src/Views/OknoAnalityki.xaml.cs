/*
 * Runs a dialog window for creating or editing one analytics entry. The entry has a document type,
 * a name, a privacy flag, an SQL query and per-section filter controls shown in collapsible cards.
 * The edit constructor fixes the type up front and locks the type combo. The add constructor
 * leaves the type open, and each change in radComboTyp rebuilds every section from per-type
 * settings. Save and Duplicate build an SQL fragment in Warunek from the filter controls on
 * visible cards, set Akcja and close the window. Delete only sets Akcja. The PreviewClosed handler
 * serializes the settings of every filter control to JSON in JsonUstawienia and reads the query
 * box back into Zapytanie. All filter controls are found at run time by walking the visual tree
 * for fixed element names, so each card is expanded and laid out before its controls are read.
 */
using i_Analityk_WPF.ViewModels;
using i_Analityk_WPF.Views.Filtry;
using i_Analityk_WPF.Views.Sekcje;
using i_Analityk_WPF.Wspolne;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace i_Analityk_WPF.Views
{
    public partial class OknoAnalityki : RadWindow
    {
        /// <summary>
        /// Typed view of DataContext; yields null if DataContext is not an OknoAnalityki_ViewModel.
        /// Both constructors assign DataContext before the first use of vm, and every later handler
        /// relies on it being non-null.
        /// </summary>
        public OknoAnalityki_ViewModel vm => DataContext as OknoAnalityki_ViewModel;

        /// <summary>
        /// Public results of the dialog. Nazwa, Typ and Zapytanie start from the edit constructor's
        /// arguments. PobierzWarunkiDlaDokumentow refreshes them, and the PreviewClosed handler
        /// overwrites Zapytanie again with the text of the query box.
        /// </summary>
        public string Nazwa { get; set; }
        public string Typ { get; set; }
        public string Zapytanie { get; set; }
        /// <summary>
        /// SQL fragment built by StworzWarunek, either "" or "AND (0=0 ...)". It is set only by
        /// Save and Duplicate; Delete closes without assigning it.
        /// </summary>
        public string Warunek { get; set; }
        /// <summary>
        /// Which button closed the dialog: "zapisz", "powiel" or "usun". It keeps its earlier value
        /// when the window is closed any other way.
        /// </summary>
        public string Akcja { get; set; }
        /// <summary>
        /// Filled from chckCzyPrywatne only in the PreviewClosed handler, so it reflects the
        /// checkbox state at the moment of closing.
        /// </summary>
        public bool CzyPrywatne { get; set; }
        public string SConn { get; set; }
        /// <summary>
        /// JSON object produced on close from the dictionary filled by the Zapisz* methods. Its
        /// keys are strings such as "UstawieniaGrupyDost" or "chckSprzedazAukcyjna", each mapped to
        /// the serialized UstawieniaFormularza of one control.
        /// </summary>
        public string JsonUstawienia { get; set; }
        public string JsonUstawieniaGlowne { get; set; }

        /// <summary>
        /// Assigned only by the edit constructor, so a window opened for adding keeps false. The
        /// Duplicate and Delete handlers check it and show the demo notice instead of acting.
        /// </summary>
        bool _czyDemo;
        /// <summary>
        /// Zero unless the edit constructor receives a positive id. btnPowiel and btnUsun are
        /// enabled only when it is greater than zero.
        /// </summary>
        int IdAnalityki;

        /// <summary>
        /// True only for a window built by the edit constructor. radComboTyp_SelectionChanged does
        /// nothing while it is true, so the controls built by that constructor are never replaced
        /// by a type change.
        /// </summary>
        private bool CzyEdycja { get; set; }
        public int IdUsera { get; set; }
        /// <summary>
        /// Outer key is the per-type key ("Przyjecie", "Sprzedaz", "Wydanie", "Zakup",
        /// "Zamowienie", "Zlecenie"); the inner dictionary is handed unchanged to every section
        /// control. In edit mode it holds only the one entry added by the type switch below.
        /// </summary>
        public Dictionary<string, Dictionary<string, UstawieniaFormularza>> Ustawienia { get; set; }

        /// <summary>
        /// Konstruktor formularza, dla opcji edycji
        /// </summary>
        public OknoAnalityki(string sConn, string typ, Dictionary<string, UstawieniaFormularza> ustawienie, string nazwa, bool czyPrywatne, int idUsera, int idAnalityki, bool czyDemo, string zapytanie)
        {
            // Must run first: every named control used below (radComboTyp, the cards, the
            // containers, txtZapytanie) is created by it.
            InitializeComponent();
            _czyDemo = czyDemo;
            Header = $"Modyfikacja analityki  {nazwa}";
            IdUsera = idUsera;
            IdAnalityki = idAnalityki;
            // Set before vm.UstawTyp is called below. If that call changes the combo's selection,
            // the SelectionChanged handler returns at once instead of rebuilding the sections.
            CzyEdycja = true;
            DataContext = new OknoAnalityki_ViewModel();
            SConn = sConn;
            Ustawienia = new Dictionary<string, Dictionary<string, UstawieniaFormularza>>();
            // Starts as a default entry. If typ matches none of the six labels below, this entry
            // is passed to UstawTyp unchanged, Ustawienia gets no key, and neither switch changes
            // any card visibility.
            MyComboBoxList wybranyTyp = new MyComboBoxList();
            // Maps the display label to a numeric id and a settings key; the strings must match
            // exactly, including Polish diacritics. For example, "Dokumenty zakupu" gives ID 4,
            // and the incoming settings are stored under "Zakup".
            switch (typ)
            {
                case "Dokumenty przyjęcia":
                    wybranyTyp = new MyComboBoxList() { ID = 1, Name = "Dokumenty przyjęcia" };
                    Ustawienia.Add("Przyjecie", ustawienie);
                    break;
                case "Dokumenty sprzedaży":
                    wybranyTyp = new MyComboBoxList() { ID = 2, Name = "Dokumenty sprzedaży" };
                    Ustawienia.Add("Sprzedaz", ustawienie);
                    break;
                case "Dokumenty wydania":
                    wybranyTyp = new MyComboBoxList() { ID = 3, Name = "Dokumenty wydania" };
                    Ustawienia.Add("Wydanie", ustawienie);
                    break;
                case "Dokumenty zakupu":
                    wybranyTyp = new MyComboBoxList() { ID = 4, Name = "Dokumenty zakupu" };
                    Ustawienia.Add("Zakup", ustawienie);
                    break;
                case "Dokumenty zamówienia":
                    wybranyTyp = new MyComboBoxList() { ID = 5, Name = "Dokumenty zamówienia" };
                    Ustawienia.Add("Zamowienie", ustawienie);
                    break;
                case "Dokumenty zlecenia":
                    wybranyTyp = new MyComboBoxList() { ID = 6, Name = "Dokumenty zlecenia" };
                    Ustawienia.Add("Zlecenie", ustawienie);
                    break;

            }
            // Pushes the chosen type into the view model. Turning off hit testing on the combo
            // then keeps the user from picking another type, because a type cannot change while
            // editing.
            vm.UstawTyp(wybranyTyp);
            radComboTyp.IsHitTestVisible = false;
            // Empties the section containers, so the controls created below are the only children
            // found by name in the visual tree.
            WyczyscContainer(AsortymentContainer);
            WyczyscContainer(DokumentyContainer);
            WyczyscContainer(OdbiorcaContainer);
            WyczyscContainer(AsortymentContainer);
            WyczyscContainer(DostawcaContainer);
            WyczyscContainer(SprzedawcaContainer);
            WyczyscContainer(SprzedawcaContainer);
            WyczyscContainer(ZamawiajacyContainer);
            // Shows only the party cards that belong to the type. For ID 2 (sales) these are
            // Płatnik, Nabywca and Odbiorca; for ID 6 they are Dostawca and Odbiorca. CartDokument
            // and CartAsortyment are not touched here. Card visibility matters later because
            // StworzWarunek skips every collapsed card.
            switch (wybranyTyp.ID)
            {
                case 1:
                    CartDostawca.Visibility = Visibility.Visible;
                    CartSprzedawca.Visibility = Visibility.Visible;
                    CartPlatnik.Visibility = Visibility.Collapsed;
                    CartNabywca.Visibility = Visibility.Collapsed;
                    CartOdbiorca.Visibility = Visibility.Collapsed;
                    CartZamawiajacy.Visibility = Visibility.Collapsed;
                    break;
                case 2:
                    CartPlatnik.Visibility = Visibility.Visible;
                    CartNabywca.Visibility = Visibility.Visible;
                    CartOdbiorca.Visibility = Visibility.Visible;

                    CartDostawca.Visibility = Visibility.Collapsed;
                    CartZamawiajacy.Visibility = Visibility.Collapsed;
                    CartSprzedawca.Visibility = Visibility.Collapsed;
                    break;
                case 3:
                    CartPlatnik.Visibility = Visibility.Visible;
                    CartNabywca.Visibility = Visibility.Visible;
                    CartOdbiorca.Visibility = Visibility.Visible;

                    CartDostawca.Visibility = Visibility.Collapsed;
                    CartZamawiajacy.Visibility = Visibility.Collapsed;
                    CartSprzedawca.Visibility = Visibility.Collapsed;
                    break;
                case 4:
                    CartDostawca.Visibility = Visibility.Visible;
                    CartSprzedawca.Visibility = Visibility.Visible;

                    CartPlatnik.Visibility = Visibility.Collapsed;
                    CartNabywca.Visibility = Visibility.Collapsed;
                    CartOdbiorca.Visibility = Visibility.Collapsed;
                    CartZamawiajacy.Visibility = Visibility.Collapsed;
                    break;
                case 5:
                    CartZamawiajacy.Visibility = Visibility.Visible;
                    CartPlatnik.Visibility = Visibility.Visible;
                    CartNabywca.Visibility = Visibility.Visible;
                    CartOdbiorca.Visibility = Visibility.Visible;

                    CartSprzedawca.Visibility = Visibility.Collapsed;
                    CartDostawca.Visibility = Visibility.Collapsed;
                    break;
                case 6:
                    CartDostawca.Visibility = Visibility.Visible;
                    CartOdbiorca.Visibility = Visibility.Visible;

                    CartPlatnik.Visibility = Visibility.Collapsed;
                    CartZamawiajacy.Visibility = Visibility.Collapsed;
                    CartSprzedawca.Visibility = Visibility.Collapsed;
                    CartNabywca.Visibility = Visibility.Collapsed;
                    break;
            }
            // A control is created for every section even when its card is collapsed, and all of
            // them get the same settings dictionary. The PreviewClosed handler later reads filters
            // from all eight sections, hidden ones included.
            AsortymentContainer.Children.Add(new ctrl_Asortyment(SConn, ustawienie));
            // Of the section controls, only the documents control also receives the selected type
            // entry from the view model.
            DokumentyContainer.Children.Add(new ctrl_Dokumenty(SConn, ustawienie, vm.WybranyTyp));
            PlatnikContainer.Children.Add(new ctrl_Platnik(SConn, ustawienie));
            OdbiorcaContainer.Children.Add(new ctrl_Odbiorca(SConn, ustawienie));
            NabywcaContainer.Children.Add(new ctrl_Nabywca(SConn, ustawienie));
            DostawcaContainer.Children.Add(new ctrl_Dostawca(SConn, ustawienie));
            SprzedawcaContainer.Children.Add(new ctrl_Sprzedawca(SConn, ustawienie));
            ZamawiajacyContainer.Children.Add(new ctrl_Zamawiajacy(SConn, ustawienie));
            // Nazwa is copied from the text box right after the box is filled, so it equals the
            // nazwa argument until the user edits the box and PobierzWarunkiDlaDokumentow reads it
            // again.
            txtNazwa.Text = nazwa;
            // The query box ignores mouse input in edit mode. Its text is still read back on
            // close.
            txtZapytanie.IsHitTestVisible = false;
            btnPowiel.IsEnabled = IdAnalityki > 0;
            btnUsun.IsEnabled = IdAnalityki > 0;
            Nazwa = txtNazwa.Text;
            // Removes the document's existing blocks before appending. Otherwise AppendText would
            // add the query after whatever content the box already holds.
            txtZapytanie.Document.Blocks.Clear();
            txtZapytanie.AppendText(zapytanie);
            Zapytanie = zapytanie;
            Typ = typ;
            chckCzyPrywatne.IsChecked = czyPrywatne;
        }

        /// <summary>
        /// Konstruktor formulrza, dla opcji dodawania
        /// </summary>
        public OknoAnalityki(bool dokumentyPrzyjeciaEnabled, bool dokumentyWydaniaEnabled, bool dokumentySprzedazyEnabled, bool dokumentyZakupuEnabled, bool dokumentyZamowieniaEnabled, bool dokumentyZleceniaEnabled, string sConn, Dictionary<string, Dictionary<string, UstawieniaFormularza>> ustawienia, int idUsera, bool isNavireo = false)
        {
            InitializeComponent();
            // The view model takes the enable flags in the order przyjęcia, sprzedaży, wydania,
            // zakupu, zamówienia, zlecenia, which differs from this constructor's parameter order.
            // The arguments are matched by name here, not by position.
            DataContext = new OknoAnalityki_ViewModel(dokumentyPrzyjeciaEnabled, dokumentySprzedazyEnabled, dokumentyWydaniaEnabled, dokumentyZakupuEnabled, dokumentyZamowieniaEnabled, dokumentyZleceniaEnabled, isNavireo);
            Header = "Dodawanie nowej analityki";
            IdUsera = idUsera;
            SConn = sConn;
            // The full per-type dictionary. radComboTyp_SelectionChanged indexes it with fixed
            // keys, so each key for a type the combo can select must be present, or that lookup
            // throws KeyNotFoundException.
            Ustawienia = ustawienia;
            // Runs after Ustawienia is assigned. If vm.UstawTyp changes the combo's selection, the
            // SelectionChanged handler needs that dictionary already in place.
            UstawGlowneParametry();
            // Replaces the "Przyjecie" text that UstawGlowneParametry has just written into the
            // name box.
            txtNazwa.Text = "!nowy!";
            // IdAnalityki is still zero in this constructor, so Duplicate and Delete start
            // disabled.
            btnPowiel.IsEnabled = IdAnalityki > 0;
            btnUsun.IsEnabled = IdAnalityki > 0;

        }

        /// <summary>
        /// Applies the add-mode defaults: a starting name, the view model's default type selection
        /// through the parameterless UstawTyp, and the private flag switched on. Only the add
        /// constructor calls it.
        /// </summary>
        private void UstawGlowneParametry()
        {
            txtNazwa.Text = "Przyjecie";
            vm.UstawTyp();
            chckCzyPrywatne.IsChecked = true;
        }

        /// <summary>
        /// Collects the settings of every section when the window closes. All party cards are made
        /// visible first, and each card is expanded and laid out with UpdateLayout before its
        /// controls are read. Without this, a control inside a collapsed or unexpanded card may not
        /// be in the visual tree yet, FindDescendant would return null, and that section's entries
        /// would be dropped by the catch in its Zapisz* method.
        /// </summary>
        private void RadWindow_PreviewClosed(object sender, WindowPreviewClosedEventArgs e)
        {
            CartDostawca.Visibility = Visibility.Visible;
            CartSprzedawca.Visibility = Visibility.Visible;
            CartPlatnik.Visibility = Visibility.Visible;
            CartNabywca.Visibility = Visibility.Visible;
            CartOdbiorca.Visibility = Visibility.Visible;
            CartZamawiajacy.Visibility = Visibility.Visible;
            // One dictionary shared by all eight Zapisz* calls. Its keys carry a section suffix
            // (Dost, Nab, Pla, Odb, Sprz, Zam) so they stay distinct. Dictionary.Add throws on a
            // repeated key, and inside those methods that throw would end the section's remaining
            // adds.
            var ustawieniaLista = new Dictionary<string, UstawieniaFormularza>();
            CartAsortyment.ExpandAll();
            UpdateLayout();
            ZapiszFiltryAsortymentu(ustawieniaLista);
            CartDokument.ExpandAll();
            UpdateLayout();
            ZapiszFiltryDokumentow(ustawieniaLista);
            CartOdbiorca.ExpandAll();
            UpdateLayout();
            ZapiszFiltryOdbiorcy(ustawieniaLista);
            CartPlatnik.ExpandAll();
            UpdateLayout();
            ZapiszFiltryPlatnika(ustawieniaLista);
            CartNabywca.ExpandAll();
            UpdateLayout();
            ZapiszFiltryNabywcy(ustawieniaLista);
            CartSprzedawca.ExpandAll();
            UpdateLayout();
            ZapiszFiltrySprzedawcy(ustawieniaLista);
            CartDostawca.ExpandAll();
            UpdateLayout();
            ZapiszFiltryDostawcy(ustawieniaLista);
            CartZamawiajacy.ExpandAll();
            UpdateLayout();
            ZapiszFiltryZamawiajacego(ustawieniaLista);
            // Convert.ToBoolean on a nullable bool turns null, the indeterminate checkbox state,
            // into false.
            CzyPrywatne = Convert.ToBoolean(chckCzyPrywatne.IsChecked);
            JsonUstawienia = JsonConvert.SerializeObject(ustawieniaLista);
            // The range covers the whole FlowDocument of the rich text box. When Save or Duplicate
            // closes the window, this value replaces the Zapytanie just taken from
            // vm.ZapytanieSql, so the caller receives whatever the box shows. The range text can
            // end with the paragraph's line break.
            var txtRange = new TextRange(txtZapytanie.Document.ContentStart, txtZapytanie.Document.ContentEnd);
            Zapytanie = txtRange.Text;
        }

        /// <summary>
        /// Finds the five multi-select filters of the Zamawiający section by the name suffix "Zam"
        /// and stores each control's settings under a matching "Ustawienia...Zam" key. All five
        /// reads happen before the first Add. So if one element is not found, the cast yields null,
        /// the call throws, the empty catch swallows the exception, and none of the five keys are
        /// added.
        /// </summary>
        private void ZapiszFiltryZamawiajacego(Dictionary<string, UstawieniaFormularza> ustawieniaLista)
        {
            try
            {
                DependencyObject filtrGrupyZamawiajacego = FindDescendant(this, "FiltrGrupyZam");
                DependencyObject filtrCechyZamawiajacego = FindDescendant(this, "FiltrCechyZam");
                DependencyObject filtrFlagiZamawiajacego = FindDescendant(this, "FiltrFlagiZam");
                DependencyObject filtrOpiekunZamawiajacego = FindDescendant(this, "FiltrOpiekunZam");
                DependencyObject filtrZrodloPozyskaniaZamawiajacego = FindDescendant(this, "FiltrZrodloPozyskaniaZam");
                var ustawieniaFiltrGrupyZamawiajacego = (filtrGrupyZamawiajacego as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrCechyZamawiajacego = (filtrCechyZamawiajacego as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrFlagiZamawiajacego = (filtrFlagiZamawiajacego as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrOpiekunZamawiajacego = (filtrOpiekunZamawiajacego as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrZrodloPozyskaniaZamawiajacego = (filtrZrodloPozyskaniaZamawiajacego as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                ustawieniaLista.Add("UstawieniaGrupyZam", ustawieniaFiltrGrupyZamawiajacego);
                ustawieniaLista.Add("UstawieniaCechyZam", ustawieniaFiltrCechyZamawiajacego);
                ustawieniaLista.Add("UstawieniaFlagiZam", ustawieniaFiltrFlagiZamawiajacego);
                ustawieniaLista.Add("UstawieniaOpiekunZam", ustawieniaFiltrOpiekunZamawiajacego);
                ustawieniaLista.Add("UstawieniaZrodloPozyskaniaZam", ustawieniaFiltrZrodloPozyskaniaZamawiajacego);
            }

            catch { }
        }

        /// <summary>
        /// Same all-or-nothing pattern for the Dostawca filters, suffix "Dost". Because the
        /// PreviewClosed handler expanded the card beforehand, the controls are normally present
        /// even when the card was hidden for the chosen type.
        /// </summary>
        private void ZapiszFiltryDostawcy(Dictionary<string, UstawieniaFormularza> ustawieniaLista)
        {
            try
            {
                DependencyObject filtrGrupyDostawcy = FindDescendant(this, "FiltrGrupyDost");
                DependencyObject filtrCechyDostawcy = FindDescendant(this, "FiltrCechyDost");
                DependencyObject filtrFlagiDostawcy = FindDescendant(this, "FiltrFlagiDost");
                DependencyObject filtrOpiekunDostawcy = FindDescendant(this, "FiltrOpiekunDost");
                DependencyObject filtrZrodloPozyskaniaDostawcy = FindDescendant(this, "FiltrZrodloPozyskaniaDost");
                var ustawieniaFiltrGrupyDostawcy = (filtrGrupyDostawcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrCechyDostawcy = (filtrCechyDostawcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrFlagiDostawcy = (filtrFlagiDostawcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrOpiekunDostawcy = (filtrOpiekunDostawcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrZrodloPozyskaniaDostawcy = (filtrZrodloPozyskaniaDostawcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                ustawieniaLista.Add("UstawieniaGrupyDost", ustawieniaFiltrGrupyDostawcy);
                ustawieniaLista.Add("UstawieniaCechyDost", ustawieniaFiltrCechyDostawcy);
                ustawieniaLista.Add("UstawieniaFlagiDost", ustawieniaFiltrFlagiDostawcy);
                ustawieniaLista.Add("UstawieniaOpiekunDost", ustawieniaFiltrOpiekunDostawcy);
                ustawieniaLista.Add("UstawieniaZrodloPozyskaniaDost", ustawieniaFiltrZrodloPozyskaniaDostawcy);
            }
            catch { }
        }

        /// <summary>
        /// Same all-or-nothing pattern for the Sprzedawca filters, with element names and keys
        /// ending in "Sprz".
        /// </summary>
        private void ZapiszFiltrySprzedawcy(Dictionary<string, UstawieniaFormularza> ustawieniaLista)
        {
            try
            {
                DependencyObject filtrGrupySprzedawcy = FindDescendant(this, "FiltrGrupySprz");
                DependencyObject filtrCechySprzedawcy = FindDescendant(this, "FiltrCechySprz");
                DependencyObject filtrFlagiSprzedawcy = FindDescendant(this, "FiltrFlagiSprz");
                DependencyObject filtrOpiekunSprzedawcy = FindDescendant(this, "FiltrOpiekunSprz");
                DependencyObject filtrZrodloPozyskaniaSprzedawcy = FindDescendant(this, "FiltrZrodloPozyskaniaSprz");
                var ustawieniaFiltrGrupySprzedawcy = (filtrGrupySprzedawcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrCechySprzedawcy = (filtrCechySprzedawcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrFlagiSprzedawcy = (filtrFlagiSprzedawcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrOpiekunSprzedawcy = (filtrOpiekunSprzedawcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrZrodloPozyskaniaSprzedawcy = (filtrZrodloPozyskaniaSprzedawcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                ustawieniaLista.Add("UstawieniaGrupySprz", ustawieniaFiltrGrupySprzedawcy);
                ustawieniaLista.Add("UstawieniaCechySprz", ustawieniaFiltrCechySprzedawcy);
                ustawieniaLista.Add("UstawieniaFlagiSprz", ustawieniaFiltrFlagiSprzedawcy);
                ustawieniaLista.Add("UstawieniaOpiekunSprz", ustawieniaFiltrOpiekunSprzedawcy);
                ustawieniaLista.Add("UstawieniaZrodloPozyskaniaSprz", ustawieniaFiltrZrodloPozyskaniaSprzedawcy);
            }
            catch { }
        }

        /// <summary>
        /// Same all-or-nothing pattern for the Nabywca filters, suffix "Nab". A throw from any of
        /// the five reads leaves all five keys out of the dictionary.
        /// </summary>
        private void ZapiszFiltryNabywcy(Dictionary<string, UstawieniaFormularza> ustawieniaLista)
        {
            try
            {
                DependencyObject filtrGrupyNabywcy = FindDescendant(this, "FiltrGrupyNab");
                DependencyObject filtrCechyNabywcy = FindDescendant(this, "FiltrCechyNab");
                DependencyObject filtrFlagiNabywcy = FindDescendant(this, "FiltrFlagiNab");
                DependencyObject filtrOpiekunNabywcy = FindDescendant(this, "FiltrOpiekunNab");
                DependencyObject filtrZrodloPozyskaniaNabywcy = FindDescendant(this, "FiltrZrodloPozyskaniaNab");
                var ustawieniaFiltrGrupyNabywcy = (filtrGrupyNabywcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrCechyNabywcy = (filtrCechyNabywcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrFlagiNabywcy = (filtrFlagiNabywcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrOpiekunNabywcy = (filtrOpiekunNabywcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrZrodloPozyskaniaNabywcy = (filtrZrodloPozyskaniaNabywcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                ustawieniaLista.Add("UstawieniaGrupyNab", ustawieniaFiltrGrupyNabywcy);
                ustawieniaLista.Add("UstawieniaCechyNab", ustawieniaFiltrCechyNabywcy);
                ustawieniaLista.Add("UstawieniaFlagiNab", ustawieniaFiltrFlagiNabywcy);
                ustawieniaLista.Add("UstawieniaOpiekunNab", ustawieniaFiltrOpiekunNabywcy);
                ustawieniaLista.Add("UstawieniaZrodloPozyskaniaNab", ustawieniaFiltrZrodloPozyskaniaNabywcy);
            }
            catch { }
        }
        /// <summary>
        /// Same all-or-nothing pattern for the Płatnik filters, with element names and keys ending
        /// in "Pla".
        /// </summary>
        private void ZapiszFiltryPlatnika(Dictionary<string, UstawieniaFormularza> ustawieniaLista)
        {
            try
            {
                DependencyObject filtrGrupyPlatnika = FindDescendant(this, "FiltrGrupyPla");
                DependencyObject filtrCechyPlatnika = FindDescendant(this, "FiltrCechyPla");
                DependencyObject filtrFlagiPlatnika = FindDescendant(this, "FiltrFlagiPla");
                DependencyObject filtrOpiekunPlatnika = FindDescendant(this, "FiltrOpiekunPla");
                DependencyObject filtrZrodloPozyskaniaPlatnika = FindDescendant(this, "FiltrZrodloPozyskaniaPla");
                var ustawieniaFiltrGrupyPlatnika = (filtrGrupyPlatnika as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrCechyPlatnika = (filtrCechyPlatnika as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrFlagiPlatnika = (filtrFlagiPlatnika as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrOpiekunPlatnika = (filtrOpiekunPlatnika as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrZrodloPozyskaniaPlatnika = (filtrZrodloPozyskaniaPlatnika as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                ustawieniaLista.Add("UstawieniaGrupyPla", ustawieniaFiltrGrupyPlatnika);
                ustawieniaLista.Add("UstawieniaCechyPla", ustawieniaFiltrCechyPlatnika);
                ustawieniaLista.Add("UstawieniaFlagiPla", ustawieniaFiltrFlagiPlatnika);
                ustawieniaLista.Add("UstawieniaOpiekunPla", ustawieniaFiltrOpiekunPlatnika);
                ustawieniaLista.Add("UstawieniaZrodloPozyskaniaPla", ustawieniaFiltrZrodloPozyskaniaPlatnika);
            }
            catch { }
        }
        /// <summary>
        /// Same all-or-nothing pattern for the Odbiorca filters, with element names and keys ending
        /// in "Odb".
        /// </summary>
        private void ZapiszFiltryOdbiorcy(Dictionary<string, UstawieniaFormularza> ustawieniaLista)
        {
            try
            {
                DependencyObject filtrGrupyOdbiorcy = FindDescendant(this, "FiltrGrupyOdb");
                DependencyObject filtrCechyOdbiorcy = FindDescendant(this, "FiltrCechyOdb");
                DependencyObject filtrFlagiOdbiorcy = FindDescendant(this, "FiltrFlagiOdb");
                DependencyObject filtrOpiekunOdbiorcy = FindDescendant(this, "FiltrOpiekunOdb");
                DependencyObject filtrZrodloPozyskaniaOdbiorcy = FindDescendant(this, "FiltrZrodloPozyskaniaOdb");
                var ustawieniaFiltrGrupyOdbiorcy = (filtrGrupyOdbiorcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrCechyOdbiorcy = (filtrCechyOdbiorcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrFlagiOdbiorcy = (filtrFlagiOdbiorcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrOpiekunOdbiorcy = (filtrOpiekunOdbiorcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrZrodloPozyskaniaOdbiorcy = (filtrZrodloPozyskaniaOdbiorcy as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                ustawieniaLista.Add("UstawieniaGrupyOdb", ustawieniaFiltrGrupyOdbiorcy);
                ustawieniaLista.Add("UstawieniaCechyOdb", ustawieniaFiltrCechyOdbiorcy);
                ustawieniaLista.Add("UstawieniaFlagiOdb", ustawieniaFiltrFlagiOdbiorcy);
                ustawieniaLista.Add("UstawieniaOpiekunOdb", ustawieniaFiltrOpiekunOdbiorcy);
                ustawieniaLista.Add("UstawieniaZrodloPozyskaniaOdb", ustawieniaFiltrZrodloPozyskaniaOdbiorcy);
            }
            catch { }
        }
        private void ZapiszFiltryKlientow(Dictionary<string, UstawieniaFormularza> ustawieniaLista)
        {
            try
            {
                DependencyObject filtrGrupyKlienta = FindDescendant(this, "FiltrGrupyKl");
                DependencyObject filtrCechyKlienta = FindDescendant(this, "FiltrCechyKl");
                DependencyObject filtrOddzialDokumentu = FindDescendant(this, "FiltrOddzialDokumentu");
                DependencyObject filtrOpiekunKlienta = FindDescendant(this, "FiltrOpiekunKl");
                DependencyObject filtrZrodloPozyskania = FindDescendant(this, "FiltrZrodloPozyskania");

                var ustawieniaFiltrGrupyKlienta = (filtrGrupyKlienta as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrCechyKlienta = (filtrCechyKlienta as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrFlagiKlienta = (filtrOddzialDokumentu as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrOpiekunKlienta = (filtrOpiekunKlienta as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrZrodloPozyskania = (filtrZrodloPozyskania as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                ustawieniaLista.Add("UstawieniaGrupyKl", ustawieniaFiltrGrupyKlienta);
                ustawieniaLista.Add("UstawieniaCechyKl", ustawieniaFiltrCechyKlienta);
                ustawieniaLista.Add("UstawieniaFlagiKl", ustawieniaFiltrFlagiKlienta);
                ustawieniaLista.Add("UstawieniaOpiekunKl", ustawieniaFiltrOpiekunKlienta);
                ustawieniaLista.Add("UstawieniaZrodloPozyskania", ustawieniaFiltrZrodloPozyskania);
            }
            catch { }
        }
        /// <summary>
        /// Unlike the party sections, each document filter is optional: a filter is saved only when
        /// its element is found. The multi-select filters sit directly in the outer try, so an
        /// exception there skips every later filter, dates included. Each date filter has its own
        /// try, so a failure in one date filter does not stop the next. Keys do not always mirror
        /// element names; for example, element "FiltrDataSprzedazy" is stored as
        /// "UstawieniaDatySprzedazy" and element "DataOryginalu" as "UstawieniaDataOryginalu".
        /// </summary>
        private void ZapiszFiltryDokumentow(Dictionary<string, UstawieniaFormularza> ustawieniaLista)
        {
            try
            {
                DependencyObject filtrTypDokumentu = FindDescendant(this, "FiltrTypDokumentu");
                DependencyObject filtrKategoriaDokumentu = FindDescendant(this, "FiltrKategoriaDokumentu");
                DependencyObject filtrOddzialDokumentu = FindDescendant(this, "FiltrOddzialDokumentu");
                DependencyObject filtrFlagaDokumentu = FindDescendant(this, "FiltrFlagaDokumentu");
                DependencyObject filtrMagazyny = FindDescendant(this, "FiltrMagazyny");
                DependencyObject filtrDataPrzyjecia = FindDescendant(this, "FiltrDataPrzyjecia");
                DependencyObject filtrDataOryginalu = FindDescendant(this, "DataOryginalu");
                DependencyObject filtrDataWprowadzenia = FindDescendant(this, "FiltrWprowadzeniaDokumentu");
                DependencyObject filtrDataSprzedazy = FindDescendant(this, "FiltrDataSprzedazy");
                DependencyObject filtrDataWystawienia = FindDescendant(this, "FiltrWystawieniaDokumentu");
                DependencyObject filtrDataPotwierdzenia = FindDescendant(this, "FiltrPotwierdzeniaDokumentu");
                DependencyObject filtrTerminFakturowania = FindDescendant(this, "FiltrTerminFakturowania");
                DependencyObject filtrDataZakonczenia = FindDescendant(this, "FiltrDataZakonczenia");
                DependencyObject filtrDataOtrzymania = FindDescendant(this, "FiltrDataOtrzymania");
                DependencyObject filtrDataWydaniaWystawienia = FindDescendant(this, "FiltrWydaniaWystawieniaDokumentu");
                DependencyObject filtrTerminRealizacji = FindDescendant(this, "FiltrTerminRealizacji");
                DependencyObject filtrWystawilDokument = FindDescendant(this, "FiltrWystawilDokument");
                // `as` gives null for an element of another type. The null check only covers an
                // element that was not found, so a wrong type throws and is caught by the outer
                // catch.
                if (filtrTypDokumentu != null)
                {
                    var ustawieniaFiltrTypDokumentu = (filtrTypDokumentu as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                    ustawieniaLista.Add("UstawieniaTypDokumentu", ustawieniaFiltrTypDokumentu);
                }
                if (filtrKategoriaDokumentu != null)
                {
                    var ustawieniaFiltrKategoriaDokumentu = (filtrKategoriaDokumentu as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                    ustawieniaLista.Add("UstawieniaKategoriaDokumentu", ustawieniaFiltrKategoriaDokumentu);
                }
                if (filtrOddzialDokumentu != null)
                {
                    var ustawieniaFiltrOddzialDokumentu = (filtrOddzialDokumentu as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                    ustawieniaLista.Add("UstawieniaOddzialDokumentu", ustawieniaFiltrOddzialDokumentu);
                }
                if (filtrMagazyny != null)
                {
                    var ustawieniaFiltrMagazyny = (filtrMagazyny as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                    ustawieniaLista.Add("UstawieniaMagazyny", ustawieniaFiltrMagazyny);
                }
                if (filtrFlagaDokumentu != null)
                {
                    var ustawieniaFiltrFlagaDokumentu = (filtrFlagaDokumentu as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                    ustawieniaLista.Add("UstawieniaFlagaDokumentu", ustawieniaFiltrFlagaDokumentu);
                }

                if (filtrWystawilDokument != null)
                {
                    var ustawieniaFiltrWystawilDokument = (filtrWystawilDokument as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                    ustawieniaLista.Add("UstawieniaWystawilDokument", ustawieniaFiltrWystawilDokument);
                }
                // Isolated so that a failing date control loses only its own entry, not the date
                // filters after it.
                try
                {
                    if (filtrDataSprzedazy != null)
                    {
                        var ustawieniaFiltrDataSprzedazy = (filtrDataSprzedazy as ctrl_WyborDaty).PobierzUstawieniaKontrolki();
                        ustawieniaLista.Add("UstawieniaDatySprzedazy", ustawieniaFiltrDataSprzedazy);
                    }
                }
                catch { }
                try
                {
                    if (filtrDataPrzyjecia != null)
                    {
                        var ustawieniaFiltrDataPrzyjecia = (filtrDataPrzyjecia as ctrl_WyborDaty).PobierzUstawieniaKontrolki();
                        ustawieniaLista.Add("UstawieniaDatyPrzyjecia", ustawieniaFiltrDataPrzyjecia);
                    }
                }
                catch { }
                try
                {
                    if (filtrDataPotwierdzenia != null)
                    {
                        var ustawieniaFiltrDataPotwierdzenia = (filtrDataPotwierdzenia as ctrl_WyborDaty).PobierzUstawieniaKontrolki();
                        ustawieniaLista.Add("UstawieniaPotwierdzeniaDokumentu", ustawieniaFiltrDataPotwierdzenia);
                    }
                }
                catch { }
                try
                {
                    if (filtrDataOryginalu != null)
                    {
                        var ustawieniaFiltrDataOryginalu = (filtrDataOryginalu as ctrl_WyborDaty).PobierzUstawieniaKontrolki();
                        ustawieniaLista.Add("UstawieniaDataOryginalu", ustawieniaFiltrDataOryginalu);
                    }
                }
                catch { }
                try
                {
                    if (filtrDataWprowadzenia != null)
                    {
                        var ustawieniaFiltrDataWprowadzenia = (filtrDataWprowadzenia as ctrl_WyborDaty).PobierzUstawieniaKontrolki();
                        ustawieniaLista.Add("UstawieniaWprowadzeniaDokumentu", ustawieniaFiltrDataWprowadzenia);
                    }
                }
                catch { }
                try
                {
                    if (filtrDataWystawienia != null)
                    {
                        var ustawieniaFiltrDataWystawienia = (filtrDataWystawienia as ctrl_WyborDaty).PobierzUstawieniaKontrolki();
                        ustawieniaLista.Add("UstawieniaWystawieniaDokumentu", ustawieniaFiltrDataWystawienia);
                    }
                }
                catch { }
                try
                {
                    if (filtrTerminFakturowania != null)
                    {
                        var ustawieniaFiltrTerminFakturowania = (filtrTerminFakturowania as ctrl_WyborDaty).PobierzUstawieniaKontrolki();
                        ustawieniaLista.Add("UstawieniaTerminFakturowania", ustawieniaFiltrTerminFakturowania);
                    }
                }
                catch { }
                try
                {
                    if (filtrDataZakonczenia != null)
                    {
                        var ustawieniaFiltrDataZakonczenia = (filtrDataZakonczenia as ctrl_WyborDaty).PobierzUstawieniaKontrolki();
                        ustawieniaLista.Add("UstawieniaDataZakonczenia", ustawieniaFiltrDataZakonczenia);
                    }
                }
                catch { }
                try
                {
                    if (filtrDataOtrzymania != null)
                    {
                        var ustawieniaFiltrDataOtrzymania = (filtrDataOtrzymania as ctrl_WyborDaty).PobierzUstawieniaKontrolki();
                        ustawieniaLista.Add("UstawieniaDataOtrzymania", ustawieniaFiltrDataOtrzymania);
                    }
                }
                catch { }
                try
                {
                    if (filtrDataWydaniaWystawienia != null)
                    {
                        var ustawieniaFiltrDataWydaniaWystawienia = (filtrDataWydaniaWystawienia as ctrl_WyborDaty).PobierzUstawieniaKontrolki();
                        ustawieniaLista.Add("UstawieniaWydaniaWystawieniaDokumentu", ustawieniaFiltrDataWydaniaWystawienia);
                    }
                }
                catch { }
                try
                {
                    if (filtrTerminRealizacji != null)
                    {
                        var ustawieniaFiltrTerminRealizacji = (filtrTerminRealizacji as ctrl_WyborDaty).PobierzUstawieniaKontrolki();
                        ustawieniaLista.Add("UstawieniaTerminRealizacji", ustawieniaFiltrTerminRealizacji);
                    }
                }
                catch { }


            }
            catch { }
        }

        /// <summary>
        /// Saves the four multi-select filters plus the three sales-channel switches. Each switch
        /// gets its own UstawieniaFormularza with only one boolean set. For example, the internet
        /// switch turned on is stored as { PozycjaDoSprzedazyInternetowej = true } under
        /// "chckSprzedazInternetowa". All reads precede the adds, so any element that is not found
        /// drops the whole section.
        /// </summary>
        private void ZapiszFiltryAsortymentu(Dictionary<string, UstawieniaFormularza> ustawieniaLista)
        {
            try
            {
                DependencyObject filtrGrupyAsortymentu = FindDescendant(this, "FiltrGrupyAsortymentu");
                DependencyObject filtrFlagiAsortymentu = FindDescendant(this, "FiltrFlagiAsortymentu");
                DependencyObject filtrCechyAsortymentu = FindDescendant(this, "CechyAsortymentu");
                DependencyObject filtrRodzajeAsortymentu = FindDescendant(this, "FiltrRodzajeAsortymentu");
                DependencyObject chckSprzedazInternetowa = FindDescendant(this, "chckSprzedazInternetowa");
                DependencyObject chckSprzedazMobilna = FindDescendant(this, "chckSprzedazMobilna");
                DependencyObject chckSprzedazAukcyjna = FindDescendant(this, "chckSprzedazAukcyjna");
                var ustawieniaFiltrGrupyAsortymentu = (filtrGrupyAsortymentu as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrFlagiAsortymentu = (filtrFlagiAsortymentu as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrCechyAsortymentu = (filtrCechyAsortymentu as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaFiltrRodzajeAsortymentu = (filtrRodzajeAsortymentu as ctrl_FiltrMultiWybor).PobierzUstawieniaKontrolki();
                var ustawieniaSprzedazInternetowa = new UstawieniaFormularza
                {
                    PozycjaDoSprzedazyInternetowej = Convert.ToBoolean((chckSprzedazInternetowa as RadToggleSwitchButton).IsChecked)
                };
                var ustawieniaSprzedazMobilna = new UstawieniaFormularza
                {
                    PozycjaDoSprzedazyMobilnej = Convert.ToBoolean((chckSprzedazMobilna as RadToggleSwitchButton).IsChecked)
                };
                var ustawieniaSprzedazAukcyjna = new UstawieniaFormularza
                {
                    PozycjaDoSprzedazyAukcyjnej = Convert.ToBoolean((chckSprzedazAukcyjna as RadToggleSwitchButton).IsChecked)
                };
                ustawieniaLista.Add("UstawieniaGrupyAsortymentu", ustawieniaFiltrGrupyAsortymentu);
                ustawieniaLista.Add("UstawieniaFlagiAsortymentu", ustawieniaFiltrFlagiAsortymentu);
                ustawieniaLista.Add("UstawieniaCechyAsortymentu", ustawieniaFiltrCechyAsortymentu);
                ustawieniaLista.Add("UstawieniaRodzajeAsortymentu", ustawieniaFiltrRodzajeAsortymentu);
                ustawieniaLista.Add("chckSprzedazInternetowa", ustawieniaSprzedazInternetowa);
                // The key is "chckDockSprzedazMobilna" even though the element is named
                // "chckSprzedazMobilna"; code reading the JSON must use this key.
                ustawieniaLista.Add("chckDockSprzedazMobilna", ustawieniaSprzedazMobilna);
                ustawieniaLista.Add("chckSprzedazAukcyjna", ustawieniaSprzedazAukcyjna);
            }
            catch { }
        }

        /// <summary>
        /// Depth-first, pre-order search of the visual tree from parent. It returns the first
        /// FrameworkElement whose Name equals name, or null when none matches. Element names
        /// therefore have to be unique across the whole window, or the first match in tree order
        /// wins. Each call walks from the root, so every lookup costs time in proportion to the
        /// size of the tree.
        /// </summary>
        private static DependencyObject FindDescendant(DependencyObject parent, string name)
        {
            if (parent is FrameworkElement feParent && feParent.Name == name)
                return parent;

            // Only visual children are visited. Elements inside content that has not been realized
            // yet, such as an unexpanded card, are not reached, which is why callers expand the
            // cards and call UpdateLayout first.
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                var descendant = FindDescendant(child, name);
                if (descendant != null)
                    return descendant;
            }
            return null;
        }

        /// <summary>
        /// Save button. Index 0 in the type combo counts as "no type chosen", so the user gets a
        /// message and the window stays open. Otherwise StworzWarunek runs while the filter
        /// controls are still alive, and Close then raises the PreviewClosed handler, which records
        /// the JSON settings and the query text.
        /// </summary>
        private void btnStworz_Click(object sender, RoutedEventArgs e)
        {

            if (radComboTyp.SelectedIndex == 0)
            {
                MessageBox.Show("Wybierz typ!", "Komkunikat");
                return;
            }
            else
            {
                Akcja = "zapisz";
                StworzWarunek();
                Close();
                DialogResult = true;
            }
        }

        /// <summary>
        /// Builds the SQL condition from the visible cards in a fixed order: Dostawca, Nabywca,
        /// Płatnik, Sprzedawca, Zamawiający, Odbiorca, Asortyment, Dokument. Each visible card is
        /// expanded and laid out so its controls can be found. Its fragment is appended on its own
        /// line only when non-empty. Collapsed cards add nothing, even if their controls still hold
        /// selections. None of the Pobierz* calls are guarded, so an exception from one of them
        /// propagates to the button handler.
        /// </summary>
        private void StworzWarunek()
        {
            //---------FILTRY KONTRAHENTÓW---------
            StringBuilder warunek = new StringBuilder();

            if (CartDostawca.Visibility != Visibility.Collapsed)
            {
                CartDostawca.ExpandAll();
                UpdateLayout();
                string warunekFiltruDostawcy = PobierzWarunkiDlaDostawcy();
                if (warunekFiltruDostawcy.Length > 0) warunek.AppendLine(warunekFiltruDostawcy);
            }

            if (CartNabywca.Visibility != Visibility.Collapsed)
            {
                CartNabywca.ExpandAll();
                UpdateLayout();
                string warunekFiltruNabywcy = PobierzWarunkiDlaNabywcy();
                if (warunekFiltruNabywcy.Length > 0) warunek.AppendLine(warunekFiltruNabywcy);
            }

            if (CartPlatnik.Visibility != Visibility.Collapsed)
            {
                CartPlatnik.ExpandAll();
                UpdateLayout();
                string warunekFiltruPlatnika = PobierzWarunkiDlaPlatnika();
                if (warunekFiltruPlatnika.Length > 0) warunek.AppendLine(warunekFiltruPlatnika);
            }

            if (CartSprzedawca.Visibility != Visibility.Collapsed)
            {
                CartSprzedawca.ExpandAll();
                UpdateLayout();
                string warunekFiltruSprzedawcy = PobierzWarunkiDlaSprzedawcy();
                if (warunekFiltruSprzedawcy.Length > 0) warunek.AppendLine(warunekFiltruSprzedawcy);
            }

            if (CartZamawiajacy.Visibility != Visibility.Collapsed)
            {
                CartZamawiajacy.ExpandAll();
                UpdateLayout();
                string warunekFiltruZamawiajacego = PobierzWarunkiDlaZamawiajacego();
                if (warunekFiltruZamawiajacego.Length > 0) warunek.AppendLine(warunekFiltruZamawiajacego);
            }
            if (CartOdbiorca.Visibility != Visibility.Collapsed)
            {
                CartOdbiorca.ExpandAll();
                UpdateLayout();
                string warunekFiltruOdbiorcy = PobierzWarunkiDlaOdbiorcy();
                if (warunekFiltruOdbiorcy.Length > 0) warunek.AppendLine(warunekFiltruOdbiorcy);
            }

            if (CartAsortyment.Visibility != Visibility.Collapsed)
            {
                CartAsortyment.ExpandAll();
                UpdateLayout();
                string warunekFiltruAsortymentu = PobierzWarunkiDlaAsortymentu();
                if (warunekFiltruAsortymentu.Length > 0) warunek.AppendLine(warunekFiltruAsortymentu);
            }

            if (CartDokument.Visibility != Visibility.Collapsed)
            {
                CartDokument.ExpandAll();
                UpdateLayout();
                string warunekFiltruDokumentow = PobierzWarunkiDlaDokumentow();
                if (warunekFiltruDokumentow.Length > 0) warunek.AppendLine(warunekFiltruDokumentow);
            }

            // The fragments appended here can begin with a connective (the asortyment fragments
            // begin with "AND " or "OR "), and 0=0 gives such a connective a true left operand.
            // Example: one fragment "AND Tow.SklepInternetowy IN (1)" yields "AND (0=0 AND
            // Tow.SklepInternetowy IN (1)" plus a line break and ")". With no fragments the result
            // is "".
            Warunek = (warunek.Length > 0 ? $"AND (0=0 {warunek})" : "");
        }

        /// <summary>
        /// Concatenates the Warunek of each of the five Nabywca multi-select filters whose inner
        /// radMultiWybor is enabled; a disabled filter contributes an empty string. Fragments are
        /// joined with no separator, so any spacing or connective between them has to come from the
        /// fragments themselves. There is no try here: if an element is not found, the cast yields
        /// null and a NullReferenceException reaches the caller.
        /// </summary>
        private string PobierzWarunkiDlaNabywcy()
        {
            StringBuilder warunek = new StringBuilder();

            DependencyObject filtrGrupyKlientaNabywcy = FindDescendant(this, "FiltrGrupyNab");
            DependencyObject filtrCechyKlientaNabywcy = FindDescendant(this, "FiltrCechyNab");
            DependencyObject filtrFlagiKlientaNabywcy = FindDescendant(this, "FiltrFlagiNab");
            DependencyObject filtrOpiekunKlientaNabywcy = FindDescendant(this, "FiltrOpiekunNab");
            DependencyObject filtrZrodloPozyskaniaNabywcy = FindDescendant(this, "FiltrZrodloPozyskaniaNab");

            string warunekFiltrGrupyNabywcy = (filtrGrupyKlientaNabywcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrGrupyKlientaNabywcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrGrupyNabywcy != null)
            {
                warunek.Append(warunekFiltrGrupyNabywcy);
            }
            string warunekFiltrCechyNabywcy = (filtrCechyKlientaNabywcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrCechyKlientaNabywcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrCechyNabywcy != null)
            {
                warunek.Append(warunekFiltrCechyNabywcy);
            }
            string warunekFiltrFlagiNabywcy = (filtrFlagiKlientaNabywcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrFlagiKlientaNabywcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrFlagiNabywcy != null)
            {
                warunek.Append(warunekFiltrFlagiNabywcy);
            }
            string warunekFiltrOpiekunNabywcy = (filtrOpiekunKlientaNabywcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrOpiekunKlientaNabywcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrOpiekunNabywcy != null)
            {
                warunek.Append(warunekFiltrOpiekunNabywcy);
            }
            string warunekFiltrZrodloPozyskaniaNabywcy = (filtrZrodloPozyskaniaNabywcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrZrodloPozyskaniaNabywcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrZrodloPozyskaniaNabywcy != null)
            {
                warunek.Append(warunekFiltrZrodloPozyskaniaNabywcy);
            }
            return warunek.ToString();
        }

        /// <summary>
        /// Same construction for the Płatnik filters with the "Pla" names. Only enabled
        /// multi-select filters contribute, and an element that is not found throws out to
        /// StworzWarunek.
        /// </summary>
        private string PobierzWarunkiDlaPlatnika()
        {
            StringBuilder warunek = new StringBuilder();

            DependencyObject filtrGrupyKlientaPlatnika = FindDescendant(this, "FiltrGrupyPla");
            DependencyObject filtrCechyKlientaPlatnika = FindDescendant(this, "FiltrCechyPla");
            DependencyObject filtrFlagiKlientaPlatnika = FindDescendant(this, "FiltrFlagiPla");
            DependencyObject filtrOpiekunKlientaPlatnika = FindDescendant(this, "FiltrOpiekunPla");
            DependencyObject filtrZrodloPozyskaniaPlatnika = FindDescendant(this, "FiltrZrodloPozyskaniaPla");

            string warunekFiltrGrupyPlatnika = (filtrGrupyKlientaPlatnika as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrGrupyKlientaPlatnika as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrGrupyPlatnika != null)
            {
                warunek.Append(warunekFiltrGrupyPlatnika);
            }
            string warunekFiltrCechyPlatnika = (filtrCechyKlientaPlatnika as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrCechyKlientaPlatnika as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrCechyPlatnika != null)
            {
                warunek.Append(warunekFiltrCechyPlatnika);
            }
            string warunekFiltrFlagiPlatnika = (filtrFlagiKlientaPlatnika as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrFlagiKlientaPlatnika as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrFlagiPlatnika != null)
            {
                warunek.Append(warunekFiltrFlagiPlatnika);
            }
            string warunekFiltrOpiekunPlatnika = (filtrOpiekunKlientaPlatnika as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrOpiekunKlientaPlatnika as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrOpiekunPlatnika != null)
            {
                warunek.Append(warunekFiltrOpiekunPlatnika);
            }
            string warunekFiltrZrodloPozyskaniaPlatnika = (filtrZrodloPozyskaniaPlatnika as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrZrodloPozyskaniaPlatnika as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrZrodloPozyskaniaPlatnika != null)
            {
                warunek.Append(warunekFiltrZrodloPozyskaniaPlatnika);
            }
            return warunek.ToString();
        }
        /// <summary>
        /// Same construction for the Sprzedawca filters with the "Sprz" names. The fragments are
        /// joined without separators, in the order grupy, cechy, flagi, opiekun, źródło pozyskania.
        /// </summary>
        private string PobierzWarunkiDlaSprzedawcy()
        {
            StringBuilder warunek = new StringBuilder();

            DependencyObject filtrGrupyKlientaSprzedawcy = FindDescendant(this, "FiltrGrupySprz");
            DependencyObject filtrCechyKlientaSprzedawcy = FindDescendant(this, "FiltrCechySprz");
            DependencyObject filtrFlagiKlientaSprzedawcy = FindDescendant(this, "FiltrFlagiSprz");
            DependencyObject filtrOpiekunKlientaSprzedawcy = FindDescendant(this, "FiltrOpiekunSprz");
            DependencyObject filtrZrodloPozyskaniaSprzedawcy = FindDescendant(this, "FiltrZrodloPozyskaniaSprz");

            string warunekFiltrGrupySprzedawcy = (filtrGrupyKlientaSprzedawcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrGrupyKlientaSprzedawcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrGrupySprzedawcy != null)
            {
                warunek.Append(warunekFiltrGrupySprzedawcy);
            }
            string warunekFiltrCechySprzedawcy = (filtrCechyKlientaSprzedawcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrCechyKlientaSprzedawcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrCechySprzedawcy != null)
            {
                warunek.Append(warunekFiltrCechySprzedawcy);
            }
            string warunekFiltrFlagiSprzedawcy = (filtrFlagiKlientaSprzedawcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrFlagiKlientaSprzedawcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrFlagiSprzedawcy != null)
            {
                warunek.Append(warunekFiltrFlagiSprzedawcy);
            }
            string warunekFiltrOpiekunSprzedawcy = (filtrOpiekunKlientaSprzedawcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrOpiekunKlientaSprzedawcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrOpiekunSprzedawcy != null)
            {
                warunek.Append(warunekFiltrOpiekunSprzedawcy);
            }
            string warunekFiltrZrodloPozyskaniaSprzedawcy = (filtrZrodloPozyskaniaSprzedawcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrZrodloPozyskaniaSprzedawcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrZrodloPozyskaniaSprzedawcy != null)
            {
                warunek.Append(warunekFiltrZrodloPozyskaniaSprzedawcy);
            }
            return warunek.ToString();
        }
        /// <summary>
        /// Same construction for the Zamawiający filters with the "Zam" names. StworzWarunek calls
        /// it only while CartZamawiajacy is not collapsed, which the type switches allow only for
        /// ID 5.
        /// </summary>
        private string PobierzWarunkiDlaZamawiajacego()
        {
            StringBuilder warunek = new StringBuilder();

            DependencyObject filtrGrupyKlientaZamawiajacego = FindDescendant(this, "FiltrGrupyZam");
            DependencyObject filtrCechyKlientaZamawiajacego = FindDescendant(this, "FiltrCechyZam");
            DependencyObject filtrFlagiKlientaZamawiajacego = FindDescendant(this, "FiltrFlagiZam");
            DependencyObject filtrOpiekunKlientaZamawiajacego = FindDescendant(this, "FiltrOpiekunZam");
            DependencyObject filtrZrodloPozyskaniaZamawiajacego = FindDescendant(this, "FiltrZrodloPozyskaniaZam");

            string warunekFiltrGrupyZamawiajacego = (filtrGrupyKlientaZamawiajacego as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrGrupyKlientaZamawiajacego as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrGrupyZamawiajacego != null)
            {
                warunek.Append(warunekFiltrGrupyZamawiajacego);
            }
            string warunekFiltrCechyZamawiajacego = (filtrCechyKlientaZamawiajacego as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrCechyKlientaZamawiajacego as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrCechyZamawiajacego != null)
            {
                warunek.Append(warunekFiltrCechyZamawiajacego);
            }
            string warunekFiltrFlagiZamawiajacego = (filtrFlagiKlientaZamawiajacego as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrFlagiKlientaZamawiajacego as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrFlagiZamawiajacego != null)
            {
                warunek.Append(warunekFiltrFlagiZamawiajacego);
            }
            string warunekFiltrOpiekunZamawiajacego = (filtrOpiekunKlientaZamawiajacego as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrOpiekunKlientaZamawiajacego as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrOpiekunZamawiajacego != null)
            {
                warunek.Append(warunekFiltrOpiekunZamawiajacego);
            }
            string warunekFiltrZrodloPozyskaniaZamawiajacego = (filtrZrodloPozyskaniaZamawiajacego as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrZrodloPozyskaniaZamawiajacego as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrZrodloPozyskaniaZamawiajacego != null)
            {
                warunek.Append(warunekFiltrZrodloPozyskaniaZamawiajacego);
            }
            return warunek.ToString();
        }
        /// <summary>
        /// Same construction for the Dostawca filters with the "Dost" names. StworzWarunek calls it
        /// only while CartDostawca is visible, which the type switches allow for IDs 1, 4 and 6.
        /// </summary>
        private string PobierzWarunkiDlaDostawcy()
        {
            StringBuilder warunek = new StringBuilder();

            DependencyObject filtrGrupyKlientaDostawcy = FindDescendant(this, "FiltrGrupyDost");
            DependencyObject filtrCechyKlientaDostawcy = FindDescendant(this, "FiltrCechyDost");
            DependencyObject filtrFlagiKlientaDostawcy = FindDescendant(this, "FiltrFlagiDost");
            DependencyObject filtrOpiekunKlientaDostawcy = FindDescendant(this, "FiltrOpiekunDost");
            DependencyObject filtrZrodloPozyskaniaDostawcy = FindDescendant(this, "FiltrZrodloPozyskaniaDost");

            string warunekFiltrGrupyDostawcy = (filtrGrupyKlientaDostawcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrGrupyKlientaDostawcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrGrupyDostawcy != null)
            {
                warunek.Append(warunekFiltrGrupyDostawcy);
            }
            string warunekFiltrCechyDostawcy = (filtrCechyKlientaDostawcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrCechyKlientaDostawcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrCechyDostawcy != null)
            {
                warunek.Append(warunekFiltrCechyDostawcy);
            }
            string warunekFiltrFlagiDostawcy = (filtrFlagiKlientaDostawcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrFlagiKlientaDostawcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrFlagiDostawcy != null)
            {
                warunek.Append(warunekFiltrFlagiDostawcy);
            }
            string warunekFiltrOpiekunDostawcy = (filtrOpiekunKlientaDostawcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrOpiekunKlientaDostawcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrOpiekunDostawcy != null)
            {
                warunek.Append(warunekFiltrOpiekunDostawcy);
            }
            string warunekFiltrZrodloPozyskaniaDostawcy = (filtrZrodloPozyskaniaDostawcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrZrodloPozyskaniaDostawcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrZrodloPozyskaniaDostawcy != null)
            {
                warunek.Append(warunekFiltrZrodloPozyskaniaDostawcy);
            }
            return warunek.ToString();
        }

        /// <summary>
        /// Builds the documents part of the condition. It first adds each date filter that is found
        /// and yields a non-empty condition, then the multi-select filters, each on its own line.
        /// The type, category, warehouse, flag and issuer filters are read without a null check, so
        /// each of them must be found. The branch filter is optional. The method also refreshes
        /// Nazwa, Typ and Zapytanie, but only runs while CartDokument is visible.
        /// </summary>
        private string PobierzWarunkiDlaDokumentow()
        {
            //-----FILTRY DOKUMENTÓW-------
            StringBuilder warunek = new StringBuilder();
            DependencyObject filtrTypDokumentu = FindDescendant(this, "FiltrTypDokumentu");
            DependencyObject filtrKategoriaDokumentu = FindDescendant(this, "FiltrKategoriaDokumentu");
            DependencyObject filtrOddzialDokumentu = FindDescendant(this, "FiltrOddzialDokumentu");
            DependencyObject filtrFlagaDokumentu = FindDescendant(this, "FiltrFlagaDokumentu");
            DependencyObject filtrMagazyny = FindDescendant(this, "FiltrMagazyny");
            DependencyObject filtrWystawilDokument = FindDescendant(this, "FiltrWystawilDokument");

            DependencyObject filtrZOkresuDokumentu = FindDescendant(this, "FiltrZOkresuDokumentu");
            // Date filters are optional. A date control that is not found, or whose Warunek is
            // null or empty, adds nothing.
            if (filtrZOkresuDokumentu != null)
            {
                var warunekDaty = (filtrZOkresuDokumentu as ctrl_WyborDaty).Warunek;
                if (!string.IsNullOrEmpty(warunekDaty))
                {
                    warunek.AppendLine(warunekDaty);
                }
            }
            DependencyObject filtrDataPrzyjecia = FindDescendant(this, "FiltrDataPrzyjecia");
            if (filtrDataPrzyjecia != null)
            {
                var warunekDaty = (filtrDataPrzyjecia as ctrl_WyborDaty).Warunek;
                if (!string.IsNullOrEmpty(warunekDaty))
                {
                    warunek.AppendLine(warunekDaty);
                }
            }
            DependencyObject filtrDataWprowadzenia = FindDescendant(this, "FiltrWprowadzeniaDokumentu");
            if (filtrDataWprowadzenia != null)
            {
                var warunekDaty = (filtrDataWprowadzenia as ctrl_WyborDaty).Warunek;
                if (!string.IsNullOrEmpty(warunekDaty))
                {
                    warunek.AppendLine(warunekDaty);
                }
            }
            DependencyObject filtrDataSprzedazy = FindDescendant(this, "FiltrDataSprzedazy");
            if (filtrDataSprzedazy != null)
            {
                var warunekDaty = (filtrDataSprzedazy as ctrl_WyborDaty).Warunek;
                if (!string.IsNullOrEmpty(warunekDaty))
                {
                    warunek.AppendLine(warunekDaty);
                }
            }
            DependencyObject filtrDataWystawienia = FindDescendant(this, "FiltrWystawieniaDokumentu");
            if (filtrDataWystawienia != null)
            {
                var warunekDaty = (filtrDataWystawienia as ctrl_WyborDaty).Warunek;
                if (!string.IsNullOrEmpty(warunekDaty))
                {
                    warunek.AppendLine(warunekDaty);
                }
            }
            DependencyObject filtrTerminFakturowania = FindDescendant(this, "FiltrTerminFakturowania");
            if (filtrTerminFakturowania != null)
            {
                var warunekDaty = (filtrTerminFakturowania as ctrl_WyborDaty).Warunek;
                if (!string.IsNullOrEmpty(warunekDaty))
                {
                    warunek.AppendLine(warunekDaty);
                }
            }
            DependencyObject filtrDataZakonczenia = FindDescendant(this, "FiltrDataZakonczenia");
            if (filtrDataZakonczenia != null)
            {
                var warunekDaty = (filtrDataZakonczenia as ctrl_WyborDaty).Warunek;
                if (!string.IsNullOrEmpty(warunekDaty))
                {
                    warunek.AppendLine(warunekDaty);
                }
            }
            DependencyObject filtrTerminRealizacji = FindDescendant(this, "FiltrTerminRealizacji");
            if (filtrTerminRealizacji != null)
            {
                var warunekDaty = (filtrTerminRealizacji as ctrl_WyborDaty).Warunek;
                if (!string.IsNullOrEmpty(warunekDaty))
                {
                    warunek.AppendLine(warunekDaty);
                }
            }
            // The remaining date filters are handled in a loop. `?.` turns an element that is not
            // found, or is not a ctrl_WyborDaty, into null, which IsNullOrEmpty then skips.
            // "DataOryginalu" has no "Filtr" prefix, and the lookup must use the element name
            // exactly as it stands.
            foreach (string nazwaFiltraDaty in new[] { "DataOryginalu", "FiltrDataOtrzymania", "FiltrPotwierdzeniaDokumentu", "FiltrWydaniaWystawieniaDokumentu" })
            {
                var warunekDaty = (FindDescendant(this, nazwaFiltraDaty) as ctrl_WyborDaty)?.Warunek;
                if (!string.IsNullOrEmpty(warunekDaty))
                {
                    warunek.AppendLine(warunekDaty);
                }
            }

            // A disabled filter yields string.Empty and is skipped. If this element is not found,
            // `as` gives null and dereferencing radMultiWybor throws.
            string warunekFiltruTypuDokumentu = (filtrTypDokumentu as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrTypDokumentu as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (!string.IsNullOrEmpty(warunekFiltruTypuDokumentu))
            {
                warunek.AppendLine(warunekFiltruTypuDokumentu);
            }
            string warunekFiltruKategoriiDokumentu = (filtrKategoriaDokumentu as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrKategoriaDokumentu as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (!string.IsNullOrEmpty(warunekFiltruKategoriiDokumentu))
            {
                warunek.AppendLine(warunekFiltruKategoriiDokumentu);
            }
            // The branch filter is the only multi-select filter in this method with a null check,
            // so it may be absent from the documents control.
            if (filtrOddzialDokumentu != null)
            {
                string warunekFiltruOddzialuDokumentu = (filtrOddzialDokumentu as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrOddzialDokumentu as ctrl_FiltrMultiWybor).Warunek : string.Empty;
                if (!string.IsNullOrEmpty(warunekFiltruOddzialuDokumentu))
                {
                    warunek.AppendLine(warunekFiltruOddzialuDokumentu);
                }
            }
            string warunekFiltruMagazynow = (filtrMagazyny as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrMagazyny as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (!string.IsNullOrEmpty(warunekFiltruMagazynow))
            {
                warunek.AppendLine(warunekFiltruMagazynow);
            }

            string warunekFiltruFlagiDokumentu = (filtrFlagaDokumentu as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrFlagaDokumentu as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (!string.IsNullOrEmpty(warunekFiltruFlagiDokumentu))
            {
                warunek.AppendLine(warunekFiltruFlagiDokumentu);
            }


            string warunekFiltruWystawil = (filtrWystawilDokument as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrWystawilDokument as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (!string.IsNullOrEmpty(warunekFiltruWystawil))
            {
                warunek.AppendLine(warunekFiltruWystawil);
            }
            // Side effects: the name, the combo's display text and the view model's generated
            // query are copied into the public results here. Through StworzWarunek this happens on
            // Save and Duplicate, before the close handler replaces Zapytanie with the box text.
            Nazwa = txtNazwa.Text;
            Typ = radComboTyp.Text;
            Zapytanie = vm.ZapytanieSql;
            return warunek.ToString();
        }

        /// <summary>
        /// Builds the assortment part of the condition. Each enabled sales-channel switch adds a
        /// connective, chosen by its AND radio button, followed by a column test. The enabled
        /// multi-select filters are then appended. Everything is joined with no separator.
        /// </summary>
        private string PobierzWarunkiDlaAsortymentu()
        {
            StringBuilder warunek = new StringBuilder();

            DependencyObject filtrGrupyAsortymentu = FindDescendant(this, "FiltrGrupyAsortymentu");
            DependencyObject filtrFlagiAsortymentu = FindDescendant(this, "FiltrFlagiAsortymentu");
            DependencyObject filtrCechyAsortymentu = FindDescendant(this, "CechyAsortymentu");
            DependencyObject filtrRodzajeAsortymentu = FindDescendant(this, "FiltrRodzajeAsortymentu");
            DependencyObject chckSprzedazInternetowa = FindDescendant(this, "chckSprzedazInternetowa");
            DependencyObject chckSprzedazMobilna = FindDescendant(this, "chckSprzedazMobilna");
            DependencyObject chckSprzedazAukcyjna = FindDescendant(this, "chckSprzedazAukcyjna");
            DependencyObject rbtnSklepInternetoweAND = FindDescendant(this, "rbtnInternetowaAND");
            DependencyObject rbtnSprzedazMobilnaAND = FindDescendant(this, "rbtnMobilnaAND");
            DependencyObject rbtnSprzedazAukcyjnaAND = FindDescendant(this, "rbtnAukcyjnaAND");

            // Only an enabled switch contributes; a disabled one adds nothing whatever its state.
            // Worked case: the internet switch is enabled and on, and rbtnInternetowaAND is
            // checked, giving "AND Tow.SklepInternetowy IN (1)".
            if ((chckSprzedazInternetowa as RadToggleButton).IsEnabled)
            {
                // An unchecked or null AND radio state turns into false, which selects "OR ".
                var czyAnd = Convert.ToBoolean((rbtnSklepInternetoweAND as RadRadioButton).IsChecked);

                // The switch state maps to "1" when on and "0" when off or null. Example: the
                // mobile switch enabled and off, with its AND radio unchecked, appends "OR
                // Tow.SprzedazMobilna IN (0)".
                var value = Convert.ToBoolean((chckSprzedazInternetowa as RadToggleSwitchButton).IsChecked) ? "1" : "0";
                if (value != null)
                {
                    warunek.Append(
                        (czyAnd ? "AND " : "OR ") +
                        "Tow.SklepInternetowy IN (" +
                        value +
                        ")");
                }
            }

            if ((chckSprzedazMobilna as RadToggleButton).IsEnabled)
            {
                var czyAnd = Convert.ToBoolean((rbtnSprzedazMobilnaAND as RadRadioButton).IsChecked);

                var value = Convert.ToBoolean((chckSprzedazMobilna as RadToggleSwitchButton).IsChecked) ? "1" : "0";
                if (value != null)
                {
                    warunek.Append(
                        (czyAnd ? "AND " : "OR ") +
                        "Tow.SprzedazMobilna IN (" +
                        value +
                        ")");
                }
            }

            if ((chckSprzedazAukcyjna as RadToggleButton).IsEnabled)
            {
                var czyAnd = Convert.ToBoolean((rbtnSprzedazAukcyjnaAND as RadRadioButton).IsChecked);

                var value = Convert.ToBoolean((chckSprzedazAukcyjna as RadToggleSwitchButton).IsChecked) ? "1" : "0";
                if (value != null)
                {
                    warunek.Append(
                        (czyAnd ? "AND " : "OR ") +
                        "Tow.SerwisAukcyjny IN (" +
                        value +
                        ")");
                }
            }
            // Multi-select fragments follow the three switch tests directly. Each comes from a
            // control whose inner radMultiWybor is enabled and is added only when non-empty.
            string warunekFiltruGrupy = (filtrGrupyAsortymentu as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrGrupyAsortymentu as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (!string.IsNullOrEmpty(warunekFiltruGrupy))
            {
                warunek.Append(warunekFiltruGrupy);
            }
            string warunekFiltruFlagi = (filtrFlagiAsortymentu as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrFlagiAsortymentu as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (!string.IsNullOrEmpty(warunekFiltruFlagi))
            {
                warunek.Append(warunekFiltruFlagi);
            }
            string warunekFiltruCechy = (filtrCechyAsortymentu as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrCechyAsortymentu as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (!string.IsNullOrEmpty(warunekFiltruCechy))
            {
                warunek.Append(warunekFiltruCechy);
            }
            string warunekFiltruRodzaje = (filtrRodzajeAsortymentu as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrRodzajeAsortymentu as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (!string.IsNullOrEmpty(warunekFiltruRodzaje))
            {
                warunek.Append(warunekFiltruRodzaje);
            }
            return warunek.ToString();
        }

        /// <summary>
        /// Same construction for the Odbiorca filters with the "Odb" names. A filter whose
        /// radMultiWybor is disabled contributes nothing, and an element that is not found throws
        /// out of the method.
        /// </summary>
        private string PobierzWarunkiDlaOdbiorcy()
        {
            StringBuilder warunek = new StringBuilder();

            DependencyObject filtrGrupyKlientaOdbiorcy = FindDescendant(this, "FiltrGrupyOdb");
            DependencyObject filtrCechyKlientaOdbiorcy = FindDescendant(this, "FiltrCechyOdb");
            DependencyObject filtrFlagiKlientaOdbiorcy = FindDescendant(this, "FiltrFlagiOdb");
            DependencyObject filtrOpiekunKlientaOdbiorcy = FindDescendant(this, "FiltrOpiekunOdb");
            DependencyObject filtrZrodloPozyskaniaOdbiorcy = FindDescendant(this, "FiltrZrodloPozyskaniaOdb");

            string warunekFiltrGrupyOdbiorcy = (filtrGrupyKlientaOdbiorcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrGrupyKlientaOdbiorcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrGrupyOdbiorcy != null)
            {
                warunek.Append(warunekFiltrGrupyOdbiorcy);
            }
            string warunekFiltrCechyOdbiorcy = (filtrCechyKlientaOdbiorcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrCechyKlientaOdbiorcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrCechyOdbiorcy != null)
            {
                warunek.Append(warunekFiltrCechyOdbiorcy);
            }
            string warunekFiltrFlagiOdbiorcy = (filtrFlagiKlientaOdbiorcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrFlagiKlientaOdbiorcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrFlagiOdbiorcy != null)
            {
                warunek.Append(warunekFiltrFlagiOdbiorcy);
            }
            string warunekFiltrOpiekunOdbiorcy = (filtrOpiekunKlientaOdbiorcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrOpiekunKlientaOdbiorcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrOpiekunOdbiorcy != null)
            {
                warunek.Append(warunekFiltrOpiekunOdbiorcy);
            }
            string warunekFiltrZrodloPozyskaniaOdbiorcy = (filtrZrodloPozyskaniaOdbiorcy as ctrl_FiltrMultiWybor).radMultiWybor.IsEnabled ? (filtrZrodloPozyskaniaOdbiorcy as ctrl_FiltrMultiWybor).Warunek : string.Empty;
            if (warunekFiltrZrodloPozyskaniaOdbiorcy != null)
            {
                warunek.Append(warunekFiltrZrodloPozyskaniaOdbiorcy);
            }
            return warunek.ToString();
        }
        /// <summary>
        /// Add mode only. It empties all eight containers, sets card visibility for
        /// vm.WybranyTyp.ID and creates new section controls from that type's settings. It then
        /// regenerates the default query in the view model and replaces the query box text, so any
        /// text typed into the box before the type change is discarded.
        /// </summary>
        private void radComboTyp_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!CzyEdycja)
            {
                // Clearing first matters because FindDescendant returns the first name match.
                // Controls left over from the previous type would duplicate every filter name.
                WyczyscContainer(AsortymentContainer);
                WyczyscContainer(DokumentyContainer);
                WyczyscContainer(OdbiorcaContainer);
                WyczyscContainer(DostawcaContainer);
                WyczyscContainer(SprzedawcaContainer);
                WyczyscContainer(NabywcaContainer);
                WyczyscContainer(ZamawiajacyContainer);
                WyczyscContainer(PlatnikContainer);
                switch (vm.WybranyTyp.ID)
                {
                    // ID 0 (no type) hides every card, including Dokument and Asortyment, and
                    // creates no controls. StworzWarunek would then produce "", but Save rejects
                    // index 0 before that.
                    case 0:
                        CartDokument.Visibility = Visibility.Collapsed;
                        CartAsortyment.Visibility = Visibility.Collapsed;
                        CartDostawca.Visibility = Visibility.Collapsed;
                        CartSprzedawca.Visibility = Visibility.Collapsed;
                        CartPlatnik.Visibility = Visibility.Collapsed;
                        CartNabywca.Visibility = Visibility.Collapsed;
                        CartOdbiorca.Visibility = Visibility.Collapsed;
                        CartZamawiajacy.Visibility = Visibility.Collapsed;
                        break;
                    case 1:
                        CartDokument.Visibility = Visibility.Visible;
                        CartAsortyment.Visibility = Visibility.Visible;
                        CartDostawca.Visibility = Visibility.Visible;
                        CartSprzedawca.Visibility = Visibility.Visible;
                        CartPlatnik.Visibility = Visibility.Collapsed;
                        CartNabywca.Visibility = Visibility.Collapsed;
                        CartOdbiorca.Visibility = Visibility.Collapsed;
                        CartZamawiajacy.Visibility = Visibility.Collapsed;
                        // Every section control is created even though only some cards are
                        // visible, all from the same per-type entry. For ID 1 that entry is
                        // Ustawienia["Przyjecie"], and the indexer throws KeyNotFoundException if
                        // the key is absent.
                        AsortymentContainer.Children.Add(new ctrl_Asortyment(SConn, Ustawienia["Przyjecie"]));
                        DokumentyContainer.Children.Add(new ctrl_Dokumenty(SConn, Ustawienia["Przyjecie"], vm.WybranyTyp));
                        PlatnikContainer.Children.Add(new ctrl_Platnik(SConn, Ustawienia["Przyjecie"]));
                        OdbiorcaContainer.Children.Add(new ctrl_Odbiorca(SConn, Ustawienia["Przyjecie"]));
                        NabywcaContainer.Children.Add(new ctrl_Nabywca(SConn, Ustawienia["Przyjecie"]));
                        DostawcaContainer.Children.Add(new ctrl_Dostawca(SConn, Ustawienia["Przyjecie"]));
                        SprzedawcaContainer.Children.Add(new ctrl_Sprzedawca(SConn, Ustawienia["Przyjecie"]));
                        ZamawiajacyContainer.Children.Add(new ctrl_Zamawiajacy(SConn, Ustawienia["Przyjecie"]));
                        break;
                    case 2:
                        CartDokument.Visibility = Visibility.Visible;
                        CartAsortyment.Visibility = Visibility.Visible;
                        CartPlatnik.Visibility = Visibility.Visible;
                        CartNabywca.Visibility = Visibility.Visible;
                        CartOdbiorca.Visibility = Visibility.Visible;

                        CartDostawca.Visibility = Visibility.Collapsed;
                        CartZamawiajacy.Visibility = Visibility.Collapsed;
                        CartSprzedawca.Visibility = Visibility.Collapsed;
                        AsortymentContainer.Children.Add(new ctrl_Asortyment(SConn, Ustawienia["Sprzedaz"]));
                        DokumentyContainer.Children.Add(new ctrl_Dokumenty(SConn, Ustawienia["Sprzedaz"], vm.WybranyTyp));
                        PlatnikContainer.Children.Add(new ctrl_Platnik(SConn, Ustawienia["Sprzedaz"]));
                        OdbiorcaContainer.Children.Add(new ctrl_Odbiorca(SConn, Ustawienia["Sprzedaz"]));
                        NabywcaContainer.Children.Add(new ctrl_Nabywca(SConn, Ustawienia["Sprzedaz"]));
                        DostawcaContainer.Children.Add(new ctrl_Dostawca(SConn, Ustawienia["Sprzedaz"]));
                        SprzedawcaContainer.Children.Add(new ctrl_Sprzedawca(SConn, Ustawienia["Sprzedaz"]));
                        ZamawiajacyContainer.Children.Add(new ctrl_Zamawiajacy(SConn, Ustawienia["Sprzedaz"]));

                        break;
                    case 3:
                        CartDokument.Visibility = Visibility.Visible;
                        CartAsortyment.Visibility = Visibility.Visible;
                        CartPlatnik.Visibility = Visibility.Visible;
                        CartNabywca.Visibility = Visibility.Visible;
                        CartOdbiorca.Visibility = Visibility.Visible;

                        CartDostawca.Visibility = Visibility.Collapsed;
                        CartZamawiajacy.Visibility = Visibility.Collapsed;
                        CartSprzedawca.Visibility = Visibility.Collapsed;
                        AsortymentContainer.Children.Add(new ctrl_Asortyment(SConn, Ustawienia["Wydanie"]));
                        DokumentyContainer.Children.Add(new ctrl_Dokumenty(SConn, Ustawienia["Wydanie"], vm.WybranyTyp));
                        PlatnikContainer.Children.Add(new ctrl_Platnik(SConn, Ustawienia["Wydanie"]));
                        OdbiorcaContainer.Children.Add(new ctrl_Odbiorca(SConn, Ustawienia["Wydanie"]));
                        NabywcaContainer.Children.Add(new ctrl_Nabywca(SConn, Ustawienia["Wydanie"]));
                        DostawcaContainer.Children.Add(new ctrl_Dostawca(SConn, Ustawienia["Wydanie"]));
                        SprzedawcaContainer.Children.Add(new ctrl_Sprzedawca(SConn, Ustawienia["Wydanie"]));
                        ZamawiajacyContainer.Children.Add(new ctrl_Zamawiajacy(SConn, Ustawienia["Wydanie"]));

                        break;
                    case 4:
                        CartDokument.Visibility = Visibility.Visible;
                        CartAsortyment.Visibility = Visibility.Visible;
                        CartDostawca.Visibility = Visibility.Visible;
                        CartSprzedawca.Visibility = Visibility.Visible;


                        CartPlatnik.Visibility = Visibility.Collapsed;
                        CartNabywca.Visibility = Visibility.Collapsed;
                        CartOdbiorca.Visibility = Visibility.Collapsed;
                        CartZamawiajacy.Visibility = Visibility.Collapsed;
                        AsortymentContainer.Children.Add(new ctrl_Asortyment(SConn, Ustawienia["Zakup"]));
                        DokumentyContainer.Children.Add(new ctrl_Dokumenty(SConn, Ustawienia["Zakup"], vm.WybranyTyp));
                        PlatnikContainer.Children.Add(new ctrl_Platnik(SConn, Ustawienia["Zakup"]));
                        OdbiorcaContainer.Children.Add(new ctrl_Odbiorca(SConn, Ustawienia["Zakup"]));
                        NabywcaContainer.Children.Add(new ctrl_Nabywca(SConn, Ustawienia["Zakup"]));
                        DostawcaContainer.Children.Add(new ctrl_Dostawca(SConn, Ustawienia["Zakup"]));
                        SprzedawcaContainer.Children.Add(new ctrl_Sprzedawca(SConn, Ustawienia["Zakup"]));
                        ZamawiajacyContainer.Children.Add(new ctrl_Zamawiajacy(SConn, Ustawienia["Zakup"]));

                        break;
                    case 5:
                        CartDokument.Visibility = Visibility.Visible;
                        CartAsortyment.Visibility = Visibility.Visible;
                        CartZamawiajacy.Visibility = Visibility.Visible;
                        CartPlatnik.Visibility = Visibility.Visible;
                        CartNabywca.Visibility = Visibility.Visible;
                        CartOdbiorca.Visibility = Visibility.Visible;

                        CartSprzedawca.Visibility = Visibility.Collapsed;
                        CartDostawca.Visibility = Visibility.Collapsed;
                        AsortymentContainer.Children.Add(new ctrl_Asortyment(SConn, Ustawienia["Zamowienie"]));
                        DokumentyContainer.Children.Add(new ctrl_Dokumenty(SConn, Ustawienia["Zamowienie"], vm.WybranyTyp));
                        PlatnikContainer.Children.Add(new ctrl_Platnik(SConn, Ustawienia["Zamowienie"]));
                        OdbiorcaContainer.Children.Add(new ctrl_Odbiorca(SConn, Ustawienia["Zamowienie"]));
                        NabywcaContainer.Children.Add(new ctrl_Nabywca(SConn, Ustawienia["Zamowienie"]));
                        DostawcaContainer.Children.Add(new ctrl_Dostawca(SConn, Ustawienia["Zamowienie"]));
                        SprzedawcaContainer.Children.Add(new ctrl_Sprzedawca(SConn, Ustawienia["Zamowienie"]));
                        ZamawiajacyContainer.Children.Add(new ctrl_Zamawiajacy(SConn, Ustawienia["Zamowienie"]));
                        break;
                    case 6:
                        CartDokument.Visibility = Visibility.Visible;
                        CartAsortyment.Visibility = Visibility.Visible;
                        CartDostawca.Visibility = Visibility.Visible;
                        CartOdbiorca.Visibility = Visibility.Visible;

                        CartPlatnik.Visibility = Visibility.Collapsed;
                        CartZamawiajacy.Visibility = Visibility.Collapsed;
                        CartSprzedawca.Visibility = Visibility.Collapsed;
                        CartNabywca.Visibility = Visibility.Collapsed;
                        AsortymentContainer.Children.Add(new ctrl_Asortyment(SConn, Ustawienia["Zlecenie"]));
                        DokumentyContainer.Children.Add(new ctrl_Dokumenty(SConn, Ustawienia["Zlecenie"], vm.WybranyTyp));
                        PlatnikContainer.Children.Add(new ctrl_Platnik(SConn, Ustawienia["Zlecenie"]));
                        OdbiorcaContainer.Children.Add(new ctrl_Odbiorca(SConn, Ustawienia["Zlecenie"]));
                        NabywcaContainer.Children.Add(new ctrl_Nabywca(SConn, Ustawienia["Zlecenie"]));
                        DostawcaContainer.Children.Add(new ctrl_Dostawca(SConn, Ustawienia["Zlecenie"]));
                        SprzedawcaContainer.Children.Add(new ctrl_Sprzedawca(SConn, Ustawienia["Zlecenie"]));
                        ZamawiajacyContainer.Children.Add(new ctrl_Zamawiajacy(SConn, Ustawienia["Zlecenie"]));

                        break;
                }
                // Must run after the switch has handled the new type, so that vm.ZapytanieSql
                // holds the query for vm.WybranyTyp before it is copied into the cleared box.
                vm.UstawZapytanie(vm.WybranyTyp);
                txtZapytanie.Document.Blocks.Clear();
                txtZapytanie.AppendText(vm.ZapytanieSql);
            }
        }

        /// <summary>
        /// Removes children from the last one down until the panel is empty. Removed controls leave
        /// the visual tree, so later name searches cannot reach them.
        /// </summary>
        private void WyczyscContainer(StackPanel stackPanel)
        {
            while (stackPanel.Children.Count > 0)
            {
                stackPanel.Children.RemoveAt(stackPanel.Children.Count - 1);
            }
        }


        /// <summary>
        /// Duplicate button, enabled only for a saved entry (IdAnalityki &gt; 0). In demo mode it
        /// only shows the notice and the window stays open. Otherwise it sets Akcja to "powiel" and
        /// builds the condition exactly as Save does, before closing.
        /// </summary>
        private void btnPowiel_Click(object sender, RoutedEventArgs e)
        {
            if (!_czyDemo)
            {
                Akcja = "powiel";
                StworzWarunek();
                Close();
                DialogResult = true;
            }
            else
                WersjaDemoShowMessageBox();

        }

        /// <summary>
        /// Delete button, enabled only when IdAnalityki &gt; 0. After a Yes confirmation it sets
        /// Akcja to "usun" and closes without calling StworzWarunek, so Warunek keeps its previous
        /// value. After No, nothing changes and the window stays open. In demo mode only the notice
        /// is shown.
        /// </summary>
        private void btnUsun_Click(object sender, RoutedEventArgs e)
        {
            if (!_czyDemo)
            {
                var result = MessageBox.Show("Czy chcesz usunąć analitykę?", "Usuwanie", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    Akcja = "usun";
                    Close();
                    DialogResult = true;
                }
                else if (result == MessageBoxResult.No)
                {

                }
            }
            else
                WersjaDemoShowMessageBox();
        }

        /// <summary>
        /// Keeps the text label beside the privacy checkbox in step with its state: "(Tak)" when
        /// checked.
        /// </summary>
        private void chckCzyPrywatne_Checked(object sender, RoutedEventArgs e)
        {
            lbNapis.Content = "(Tak)";
        }

        /// <summary>
        /// Shows "(Nie)" when the privacy checkbox is cleared.
        /// </summary>
        private void chckCzyPrywatne_Unchecked(object sender, RoutedEventArgs e)
        {
            lbNapis.Content = "(Nie)";
        }

        /// <summary>
        /// Shared notice for the actions blocked in demo mode. It is a plain message box, and the
        /// dialog stays open afterwards.
        /// </summary>
        private void WersjaDemoShowMessageBox()

        {
            MessageBox.Show("Ta funkcja została wyłączona w wersji demo." + "\nZachęcamy do skorzystania z pełnej wersji programu.", "Ograniczenie wersji demo");
        }



    }
}
