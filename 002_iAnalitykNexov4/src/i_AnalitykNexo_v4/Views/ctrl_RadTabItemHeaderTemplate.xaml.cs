/*
 * Holds everything needed to describe one saved analysis as dependency properties, and opens that
 * analysis's editor when the header button is clicked. The click handler reads the analysis's
 * stored pivot and chart layout columns by id, then opens OknoAnalityki as a modal dialog, but
 * only when the current user is the owner. Depending on the action the dialog reports, it saves,
 * duplicates or deletes the analysis through Ustawienia and shifts the persisted selected-tab
 * index in application settings. It then invokes Delegate for every confirmed dialog, and any
 * exception along this path ends in a message box.
 */
using i_Analityk_WPF.Views;
using i_Analityk_WPF.Wspolne;
using i_AnalitykNexo_v4.ViewModels;
using i_AnalitykNexo_v4.Wspolne;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace i_AnalitykNexo_v4.Views
{
    /// <summary>
    /// Interaction logic for ctrl_RadTabItemHeaderTemplate.xaml
    /// </summary>
    public partial class ctrl_RadTabItemHeaderTemplate : UserControl
    {
        /// <summary>
        /// Backs Ustawienie and defaults to null, so the dialog receives null unless a caller sets
        /// a dictionary.
        /// </summary>
        public static readonly DependencyProperty ustawienie =
           DependencyProperty.Register("Ustawienie",
               typeof(Dictionary<string, UstawieniaFormularza>),
               typeof(ctrl_RadTabItemHeaderTemplate),
               new PropertyMetadata(null));
        /// <summary>
        /// The registrations below pass no metadata, so strings default to null, ints to 0 and
        /// bools to false until a binding or caller sets them.
        /// </summary>
        public static readonly DependencyProperty nazwa =
            DependencyProperty.Register("Nazwa",
                typeof(string),
                typeof(ctrl_RadTabItemHeaderTemplate));
        public static readonly DependencyProperty myDelegate =
            DependencyProperty.Register("Delegate",
                typeof(Delegate),
                typeof(ctrl_RadTabItemHeaderTemplate));
        /// <summary>
        /// The connection string used both by the data calls in the click handler and by the
        /// dialog.
        /// </summary>
        public static readonly DependencyProperty sConnStr =
            DependencyProperty.Register("ConnStr",
                typeof(string),
                typeof(ctrl_RadTabItemHeaderTemplate));
        public static readonly DependencyProperty czyDemo =
            DependencyProperty.Register("CzyDemo",
                typeof(Boolean),
                typeof(ctrl_RadTabItemHeaderTemplate));
        public static readonly DependencyProperty zapytanie =
            DependencyProperty.Register("Zapytanie",
                typeof(string),
                typeof(ctrl_RadTabItemHeaderTemplate));
        public static readonly DependencyProperty czyMoznaEdytowac =
            DependencyProperty.Register("CzyMoznaEdytowac",
                typeof(Boolean),
                typeof(ctrl_RadTabItemHeaderTemplate));
        /// <summary>
        /// The index this control writes back to the persisted settings after a save.
        /// </summary>
        public static readonly DependencyProperty wybranaZakladka =
            DependencyProperty.Register("WybranaZakladka",
                typeof(int),
                typeof(ctrl_RadTabItemHeaderTemplate));
        public static readonly DependencyProperty czyPrywatne =
            DependencyProperty.Register("CzyPrywatne",
                typeof(bool),
                typeof(ctrl_RadTabItemHeaderTemplate));
        public static readonly DependencyProperty typDokumentu =
            DependencyProperty.Register("TypDokumentu",
                typeof(string),
                typeof(ctrl_RadTabItemHeaderTemplate));
        /// <summary>
        /// Compared with IdUsera in the click handler, and only an exact match lets the editor
        /// open.
        /// </summary>
        public static readonly DependencyProperty idWlasciciela =
            DependencyProperty.Register("IdWlasciciela",
                typeof(int),
                typeof(ctrl_RadTabItemHeaderTemplate));
        public static readonly DependencyProperty idUsera =
            DependencyProperty.Register("IdUsera",
                typeof(int),
                typeof(ctrl_RadTabItemHeaderTemplate));
        public static readonly DependencyProperty idAnalityki =
            DependencyProperty.Register("IdAnalityki",
                typeof(int),
                typeof(ctrl_RadTabItemHeaderTemplate));

        public MyDelegate Delegate
        {
            get
            {
                return (MyDelegate)GetValue(myDelegate);
            }
            set
            {
                SetValue(myDelegate, value);
            }
        }
        public int IdAnalityki
        {
            get
            {
                return (int)GetValue(idAnalityki);
            }
            set
            {
                SetValue(idAnalityki, value);
            }
        }
        public int IdWlasciciela
        {
            get
            {
                return (int)GetValue(idWlasciciela);
            }
            set
            {
                SetValue(idWlasciciela, value);
            }
        }
        public int IdUsera
        {
            get
            {
                return (int)GetValue(idUsera);
            }
            set
            {
                SetValue(idUsera, value);
            }
        }
        public int WybranaZakladka
        {
            get
            {
                return (int)GetValue(wybranaZakladka);
            }
            set
            {
                SetValue(wybranaZakladka, value);
            }
        }
        public string TypDokumentu
        {
            get
            {
                return (string)GetValue(typDokumentu);
            }
            set
            {
                SetValue(typDokumentu, value);
            }
        }
        public string Zapytanie
        {
            get
            {
                return (string)GetValue(zapytanie);
            }
            set
            {
                SetValue(zapytanie, value);
            }
        }

        public bool CzyDemo
        {
            get
            {
                return (bool)GetValue(czyDemo);
            }
            set
            {
                SetValue(czyDemo, value);
            }
        }
        public bool CzyMoznaEdytowac
        {
            get
            {
                return (bool)GetValue(czyMoznaEdytowac);
            }
            set
            {
                SetValue(czyMoznaEdytowac, value);
            }
        }
        public string ConnStr
        {
            get
            {
                return (string)GetValue(sConnStr);
            }
            set
            {
                SetValue(sConnStr, value);
            }
        }
        public string Nazwa
        {
            get
            {
                return (string)GetValue(nazwa);
            }
            set
            {
                SetValue(nazwa, value);
            }
        }
        public bool CzyPrywatne
        {
            get
            {
                return (bool)GetValue(czyPrywatne);
            }
            set
            {
                SetValue(czyPrywatne, value);
            }
        }
        public Dictionary<string, UstawieniaFormularza> Ustawienie
        {
            get
            {
                return (Dictionary<string, UstawieniaFormularza>)GetValue(ustawienie);
            }
            set
            {
                SetValue(ustawienie, value);
            }
        }
        /// <summary>
        /// CzyMoznaEdytowac starts true, overriding the false default that its registration gives.
        /// </summary>
        public ctrl_RadTabItemHeaderTemplate()
        {
            InitializeComponent();
            CzyMoznaEdytowac = true;
        }

        //Ustawienie zakładek
        private void radUstawZakladke_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Appends the id to the query text, so an IdAnalityki of 42 yields "... WHERE
                // id_analityki = 42".
                String sqlZapytanie = string.Format("{0}{1}",
                                    @"SELECT  [id_analityki]  
                  ,[UstawieniaPivotGrid]  
                  ,[PivotGridSettings]
                  ,[UstawieniaWykresu]
                     FROM [dbo].[__welrobex_i-Analityki]
                    WHERE id_analityki = ", IdAnalityki);
                // Only the save and duplicate branches use this table, copying the three layout
                // columns from its first row unchanged.
                DataTable dt = Ustawienia.DajAnalityke(ConnStr, sqlZapytanie);

                // The properties are read into locals once, so the dialog and the later save calls
                // all use the values as they stood at the click.
                int idAnalityki = IdAnalityki;
                string tDokumentu = TypDokumentu.ToString();
                Dictionary<string, UstawieniaFormularza> u = Ustawienie;
                bool cPrywatne = CzyPrywatne;
                string zapytanie = Zapytanie;
                string nazwa = Nazwa;
                int idUser = IdUsera;
                // Any other user gets a message box and nothing is written, although the query
                // above has already run.
                if (idUser == IdWlasciciela)
                {
                    OknoAnalityki o = new OknoAnalityki(ConnStr, tDokumentu, u, nazwa, cPrywatne, idUser, idAnalityki, CzyDemo, zapytanie);
                    // With an owner set, the modal dialog stays above the main window.
                    o.Owner = Application.Current.MainWindow;
                    o.ShowDialog();
                    // DialogResult is a nullable bool, so a dialog closed as false or never set
                    // (null) skips every action and the Delegate call.
                    if (o.DialogResult == true)
                    {
                        // A null name skips all three actions, but Delegate below is still
                        // invoked.
                        if (o.Nazwa != null)
                        {
                            // The action is matched as an exact lowercase string, so any other
                            // value writes nothing and only triggers Delegate.
                            if (o.Akcja == "zapisz")
                            {
                                // Passes the current id together with the dialog's edited fields
                                // and the original layout columns from the table.
                                Ustawienia.ZapiszUstawienie(ConnStr, idAnalityki, o.Nazwa, o.Typ,
                                o.Zapytanie, o.Warunek, o.CzyPrywatne, idUser, o.JsonUstawienia, dt.Rows[0]["UstawieniaPivotGrid"].ToString(), dt.Rows[0]["PivotGridSettings"].ToString(), dt.Rows[0]["UstawieniaWykresu"].ToString());
                                // Persists this control's own tab index rather than adjusting the
                                // stored one.
                                Properties.Settings.Default.WybranaZakladka = WybranaZakladka;//zaznaczenie nowej analityki
                                Properties.Settings.Default.Save();
                            }
                            else if (o.Akcja == "powiel")
                            {
                                // Passes -1 instead of the current id and appends "-1" to the
                                // name, so "Sprzedaz" is stored as "Sprzedaz-1" with the same
                                // layout columns.
                                Ustawienia.ZapiszUstawienie(ConnStr, -1, string.Format("{0}{1}", o.Nazwa, "-1"), o.Typ,
                                o.Zapytanie, o.Warunek, o.CzyPrywatne, idUser, o.JsonUstawienia, dt.Rows[0]["UstawieniaPivotGrid"].ToString(), dt.Rows[0]["PivotGridSettings"].ToString(), dt.Rows[0]["UstawieniaWykresu"].ToString());//zaznaczenie nowej analityki
                                // Adjusts the stored index, not this control's, so a saved 3
                                // becomes 4.
                                int wz = Properties.Settings.Default.WybranaZakladka;
                                Properties.Settings.Default.WybranaZakladka = wz + 1;
                                Properties.Settings.Default.Save();
                            }
                            else if (o.Akcja == "usun")
                            {
                                // After the delete, the stored index drops by one, so 3 becomes 2,
                                // and a stored 0 becomes -1.
                                Ustawienia.UsunAnalityke(ConnStr, idAnalityki);
                                int wz = Properties.Settings.Default.WybranaZakladka;
                                Properties.Settings.Default.WybranaZakladka = wz - 1;//zaznaczenie nowej analityki
                                Properties.Settings.Default.Save();
                            }
                        }

                        // Runs for every confirmed dialog, whatever the action. A null Delegate
                        // throws here, and the catch below reports it.
                        Delegate();
                    }
                }
                else
                {
                    MessageBox.Show("Nie masz uprawnień do edycji tej analityki.", "Komunikat");
                }
            }
            catch (Exception ex)
            {
                // Shows only the exception message. Any settings saved or rows written before the
                // failure stay as they are.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
