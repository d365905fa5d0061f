/*
 * Builds the document filter section. The constructor walks a settings dictionary keyed by fixed
 * names. Each recognised list key becomes a ctrl_FiltrMultiWybor in its own dock, and each
 * recognised date key is handed to UstawFiltrDaty. UstawFiltrDaty uses the selected type's ID (1
 * to 6) to decide whether a date key gets a control and which of DockData1, DockData2 or DockData3
 * it goes to, so the same key can land in different docks or be dropped. All list filters share
 * one SqlConnection. Grid rows are hidden by index, so the XAML rows of myGrid must keep matching
 * those indexes.
 */
using i_Analityk_WPF.Views.Filtry;
using i_Analityk_WPF.Wspolne;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace i_Analityk_WPF.Views.Sekcje
{
    /// <summary>
    /// Interaction logic for ctrl_Dokumenty.xaml
    /// </summary>
    public partial class ctrl_Dokumenty : UserControl
    {
        /// <summary>
        /// Holds the same dictionary instance the constructor receives, not a copy, so later
        /// changes the caller makes to it are visible through this field.
        /// </summary>
        public Dictionary<string, UstawieniaFormularza> Ustawienia;
        /// <summary>
        /// Maps the selected type's ID to a fixed code string. IDs 1 to 6 each return their own
        /// value straight from their case, and any other ID falls out of the switch. A null
        /// wybranyTyp throws when ID is read, because nothing checks for null before the switch.
        /// </summary>
        private static string UstawDomene(MyComboBoxList wybranyTyp)
        {
            // Each case returns at once, so this initial value survives only when no case matches.
            string domena = "";
            switch (wybranyTyp.ID)
            {
                case 1:
                    {
                        domena = "42";
                        return domena;
                    }
                case 2:
                    {
                        domena = "7";
                        return domena;
                    }
                case 3:
                    {
                        domena = "49";
                        return domena;
                    }
                case 4:
                    {
                        domena = "9";
                        return domena;
                    }
                case 5:
                    {
                        domena = "61";
                        return domena;
                    }
                case 6:
                    {
                        domena = "62";
                        return domena;
                    }
            }

            // Reached only for an ID outside 1 to 6.
            return domena;
        }

        /// <summary>
        /// wybranyTyp is needed only for the date keys and is passed unchanged to UstawFiltrDaty,
        /// which adds nothing when it is null. Dictionary keys are unique, so at most one branch
        /// fires for each entry. Keys that match none of the names are skipped without any message.
        /// </summary>
        public ctrl_Dokumenty(string sConn, Dictionary<string, UstawieniaFormularza> ustawienia, MyComboBoxList wybranyTyp)
        {
            // This one connection object is passed to every list filter built below, so they all
            // share it. This constructor neither opens nor disposes it.
            System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(sConn);
            // Must run before the loop, because the docks and myGrid used below are created by the
            // XAML inside InitializeComponent.
            InitializeComponent();
            Ustawienia = ustawienia;
            // Controls are added in the dictionary's enumeration order. Only the date docks can
            // receive more than one control, so only their on-screen order depends on that order.
            foreach (KeyValuePair<string, UstawieniaFormularza> item in ustawienia)
            {

                if (item.Key == "UstawieniaTypDokumentu")
                {

                    // Every list filter is built from the same group of settings fields, and the
                    // settings object itself is also passed whole. Across the six list keys, only
                    // the control Name and the target dock change.
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value,
                        item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrTypDokumentu"
                    };
                    DockTypDokumentu.Children.Add(ctrl);
                }
                if (item.Key == "UstawieniaKategoriaDokumentu")
                {
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value,
                        item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrKategoriaDokumentu"
                    };
                    DockKategoria.Children.Add(ctrl);
                }
                if (item.Key == "UstawieniaFlagaDokumentu")
                {
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value,
                        item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrFlagaDokumentu"
                    };
                    DockFlaga.Children.Add(ctrl);
                }
                if (item.Key == "UstawieniaOddzialDokumentu")
                {
                    // With no query, the branch filter is not built at all. Hidden still reserves
                    // layout space in WPF, so grid rows 13 and 14 are also set to zero height to
                    // close the gap. myGrid must therefore have at least 15 rows. continue skips
                    // the remaining key checks, none of which could match this key anyway.
                    if (item.Value.ZapytanieSql == null)
                    {
                        DockOddzial.Visibility = Visibility.Hidden;
                        myGrid.RowDefinitions[13].Height = new GridLength(0);
                        myGrid.RowDefinitions[14].Height = new GridLength(0);
                        continue;
                    }
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value,
                        item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrOddzialDokumentu"
                    };
                    DockOddzial.Children.Add(ctrl);
                }

                if (item.Key == "UstawieniaMagazyny")
                {

                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value,
                        item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrMagazyny"
                    };

                    DockMagazyn.Children.Add(ctrl);
                }
                if (item.Key == "UstawieniaWystawilDokument")
                {
                    ctrl_FiltrMultiWybor ctrl = new ctrl_FiltrMultiWybor(
                        item.Value.Napis, item.Value.SzerokoscNapisu, item.Value.szerokoscAutocompleteBox,
                        conn, item.Value.ZapytanieSql, item.Value.SId, item.Value.SNazwa,
                        item.Value.PoleDB, item.Value.TabelaDB, item.Value.WynikTest, item.Value,
                        item.Value.And, item.Value.Or)
                    {
                        Name = "FiltrWystawilDokument"
                    };

                    DockWystawil.Children.Add(ctrl);
                }


                // Date keys build no control here; UstawFiltrDaty decides from the type ID. For
                // example, UstawieniaDatySprzedazy is passed on, but no case in UstawFiltrDaty
                // handles that name, so it never produces a control.
                if (item.Key == "UstawieniaDatyPrzyjecia")
                {
                    UstawFiltrDaty(wybranyTyp, item.Value, "UstawieniaDatyPrzyjecia");
                }
                if (item.Key == "UstawieniaPotwierdzeniaDokumentu")
                {
                    UstawFiltrDaty(wybranyTyp, item.Value, "UstawieniaPotwierdzeniaDokumentu");
                }
                if (item.Key == "UstawieniaDatySprzedazy")
                {
                    UstawFiltrDaty(wybranyTyp, item.Value, "UstawieniaDatySprzedazy");
                }
                if (item.Key == "UstawieniaDataOryginalu")
                {
                    UstawFiltrDaty(wybranyTyp, item.Value, "UstawieniaDataOryginalu");
                }
                if (item.Key == "UstawieniaWprowadzeniaDokumentu")
                {
                    UstawFiltrDaty(wybranyTyp, item.Value, "UstawieniaWprowadzeniaDokumentu");
                }
                if (item.Key == "UstawieniaWystawieniaDokumentu")
                {
                    UstawFiltrDaty(wybranyTyp, item.Value, "UstawieniaWystawieniaDokumentu");
                }
                if (item.Key == "UstawieniaTerminFakturowania")
                {
                    UstawFiltrDaty(wybranyTyp, item.Value, "UstawieniaTerminFakturowania");
                }
                if (item.Key == "UstawieniaDataZakonczenia")
                {
                    UstawFiltrDaty(wybranyTyp, item.Value, "UstawieniaDataZakonczenia");
                }
                if (item.Key == "UstawieniaDataOtrzymania")
                {
                    UstawFiltrDaty(wybranyTyp, item.Value, "UstawieniaDataOtrzymania");
                }
                if (item.Key == "UstawieniaWydaniaWystawieniaDokumentu")
                {
                    UstawFiltrDaty(wybranyTyp, item.Value, "UstawieniaWydaniaWystawieniaDokumentu");
                }
                if (item.Key == "UstawieniaTerminRealizacji")
                {
                    UstawFiltrDaty(wybranyTyp, item.Value, "UstawieniaTerminRealizacji");
                }
            }
        }

        /// <summary>
        /// Builds at most one ctrl_WyborDaty per call. Under the current ID it looks for
        /// nazwaFiltra among that case's names and adds the control to the dock listed for it. An
        /// unlisted name, an ID outside 1 to 6, or a null wybranyTyp adds nothing. Example: ID 4
        /// with UstawieniaDataOtrzymania gives FiltrDataOtrzymania in DockData3, while ID 6 with
        /// the same name adds nothing. TerminRealizacji goes to DockData2 under ID 5 but to
        /// DockData3 under ID 6.
        /// </summary>
        public void UstawFiltrDaty(MyComboBoxList wybranyTyp, UstawieniaFormularza value, string nazwaFiltra)
        {
            // An exception while building or adding a control is caught and shown, and the method
            // then returns normally. One failing date key therefore does not stop the
            // constructor's loop over the remaining keys.
            try
            {
                    if (wybranyTyp != null)
                    {
                        switch (wybranyTyp.ID)
                        {

                            // ID 1 accepts DataOryginalu into DockData1 and DatyPrzyjecia into
                            // DockData2.
                            case 1:
                                {
                                    if (nazwaFiltra == "UstawieniaDataOryginalu")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Data oryginału]", "Data oryginału", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "DataOryginalu"
                                        };
                                        DockData1.Children.Add(ctrl);
                                    }
                                    if (nazwaFiltra == "UstawieniaDatyPrzyjecia")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Data przyjecia]", "przyjecia", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrDataPrzyjecia"
                                        };
                                        DockData2.Children.Add(ctrl);
                                    }
                                    // Runs after both checks whatever nazwaFiltra is. Rows 6 and 7
                                    // are collapsed as soon as any date key is processed under ID
                                    // 1, and later calls only repeat it. No other case touches row
                                    // heights.
                                    myGrid.RowDefinitions[6].Height = new GridLength(0);
                                    myGrid.RowDefinitions[7].Height = new GridLength(0);
                                    break;
                                }
                            // ID 2 accepts WystawieniaDokumentu into DockData1 and DataZakonczenia
                            // into DockData2.
                            case 2:
                                {
                                    if (nazwaFiltra == "UstawieniaWystawieniaDokumentu")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Data wystawienia]", "wystawienia", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrWystawieniaDokumentu"
                                        };
                                        DockData1.Children.Add(ctrl);
                                    }

                                    if (nazwaFiltra == "UstawieniaDataZakonczenia")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Data zak. dostawy]", "zakonczenia", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrDataZakonczenia"
                                        };
                                        DockData2.Children.Add(ctrl);
                                    }
                                    break;
                                }
                            // ID 3 is the only case that also sets IsEnabled on the dock it fills.
                            // The other cases leave IsEnabled as it already is.
                            case 3:
                                {
                                    if (nazwaFiltra == "UstawieniaWystawieniaDokumentu")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Data wystawienia]", "wystawienia", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrWystawieniaDokumentu"
                                        };
                                        DockData1.Children.Add(ctrl);
                                        DockData1.IsEnabled = true;
                                    }


                                    if (nazwaFiltra == "UstawieniaTerminFakturowania")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Termin fakturowania]", "Termin fakturowania", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrTerminFakturowania"
                                        };
                                        DockData2.Children.Add(ctrl);
                                        DockData2.IsEnabled = true;
                                    }
                                    break;
                                }
                            // ID 4 is one of the cases that uses all three docks: DataOryginalu in
                            // DockData1, DataZakonczenia in DockData2 and DataOtrzymania in
                            // DockData3.
                            case 4:
                                {
                                    if (nazwaFiltra == "UstawieniaDataOryginalu")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Data oryginału]", "Data oryginału", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "DataOryginalu"
                                        };
                                        DockData1.Children.Add(ctrl);
                                    }

                                    if (nazwaFiltra == "UstawieniaDataZakonczenia")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Data zak. dostawy]", "zakonczenia", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrDataZakonczenia"
                                        };
                                        DockData2.Children.Add(ctrl);
                                    }
                                    if (nazwaFiltra == "UstawieniaDataOtrzymania")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Data otrzymania]", "otrzymania", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrDataOtrzymania"
                                        };
                                        DockData3.Children.Add(ctrl);
                                    }
                                    break;
                                }
                            // ID 5 can put two controls into DockData1, WydaniaWystawienia and
                            // DataOryginalu. Their order there follows the order in which the
                            // constructor meets those keys. TerminRealizacji goes to DockData2.
                            case 5:
                                {
                                    if (nazwaFiltra == "UstawieniaWydaniaWystawieniaDokumentu")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[DataWydaniaWystawienia]", "Data oryginału", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrWydaniaWystawieniaDokumentu"
                                        };
                                        DockData1.Children.Add(ctrl);
                                    }
                                    if (nazwaFiltra == "UstawieniaDataOryginalu")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Data oryginału]", "Data oryginału", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "DataOryginalu"
                                        };
                                        DockData1.Children.Add(ctrl);
                                    }
                                    if (nazwaFiltra == "UstawieniaTerminRealizacji")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Termin realizacji]", "Termin realizacji", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrTerminRealizacji"
                                        };
                                        DockData2.Children.Add(ctrl);
                                    }
                                    break;
                                }
                            // ID 6 fills DockData1 with WystawieniaDokumentu, DockData2 with
                            // PotwierdzeniaDokumentu and DockData3 with TerminRealizacji.
                            case 6:
                                {
                                    if (nazwaFiltra == "UstawieniaWystawieniaDokumentu")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Data wystawienia]", "wystawienia", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrWystawieniaDokumentu"
                                        };
                                        DockData1.Children.Add(ctrl);
                                    }
                                    if (nazwaFiltra == "UstawieniaPotwierdzeniaDokumentu")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Data potwierdzenia]", "potwierdzenia", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrPotwierdzeniaDokumentu"
                                        };
                                        DockData2.Children.Add(ctrl);
                                    }
                                    if (nazwaFiltra == "UstawieniaTerminRealizacji")
                                    {
                                        ctrl_WyborDaty ctrl = new ctrl_WyborDaty(value.DataOd, value.DataDo, "[Termin realizacji]", "Termin realizacji", value.DataItem,
                                        value.And, value.Or)
                                        {
                                            Name = "FiltrTerminRealizacji"
                                        };
                                        DockData3.Children.Add(ctrl);
                                    }
                                    break;
                                }

                        }
                    }
            }
            catch (Exception e)
            {
                // Only the message text is shown; the exception is not rethrown.
                MessageBox.Show(e.Message);
            }

        }

        /// <summary>
        /// Empties only the three date docks. List filter docks and any row heights set earlier
        /// stay as they are, so this does not undo the row collapse done for ID 1.
        /// </summary>
        private void Wyczysc()
        {
            DockData1.Children.Clear();
            DockData3.Children.Clear();
            DockData2.Children.Clear();
        }
    }
}
