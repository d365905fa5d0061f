/*
 * Builds, on first use, one shared list of the Telerik themes a user can pick, each paired with a
 * numeric ID and a display name. The first read of ListaTheme calls ladujListe, which fills the
 * private listTheme. That list is then cached in _list, so later reads return the same list
 * without rebuilding it.
 */
using System.Collections.Generic;
using Telerik.Windows.Controls;

namespace PomocneRad
{
    public class ThemeClass
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public Theme Theme { get; set; }

        /// <summary>
        /// Stays null until ListaTheme is first read. After that it never changes, so later calls
        /// to ladujListe do not change what ListaTheme returns.
        /// </summary>
        private static List<ThemeClass> _list = null;

        public static List<ThemeClass> ListaTheme
        {
            get
            {
                if (_list == null)
                {
                    ladujListe();
                    _list = listTheme;
                }
                return _list;
            }
        }

        private static List<ThemeClass> listTheme;

        /// <summary>
        /// Creates a new list on every call and replaces listTheme with it.
        /// </summary>
        public static void ladujListe()
        {
            listTheme = new List<ThemeClass>();

            // IDs run 0 to 14 in the order added, so each ID equals its index in the list.
            listTheme.Add(new ThemeClass { ID = 0, Name = "Windows 8", Theme = new Windows8Theme() });
            listTheme.Add(new ThemeClass { ID = 1, Name = "Windows 7", Theme = new Windows7Theme() });
            listTheme.Add(new ThemeClass { ID = 2, Name = "Vista", Theme = new VistaTheme() });
            listTheme.Add(new ThemeClass { ID = 3, Name = "Office 2019", Theme = new Office2019Theme() });
            listTheme.Add(new ThemeClass { ID = 4, Name = "Office 2016", Theme = new Office2016Theme() });
            listTheme.Add(new ThemeClass { ID = 5, Name = "Office 2013", Theme = new Office2013Theme() });
            listTheme.Add(new ThemeClass { ID = 6, Name = "Office Silver", Theme = new Office_SilverTheme() });
            listTheme.Add(new ThemeClass { ID = 7, Name = "Office Blue", Theme = new Office_BlueTheme() });
            listTheme.Add(new ThemeClass { ID = 8, Name = "Office Black", Theme = new Office_BlackTheme() });
            listTheme.Add(new ThemeClass { ID = 9, Name = "Crystal", Theme = new CrystalTheme() });
            listTheme.Add(new ThemeClass { ID = 10, Name = "Fluent", Theme = new FluentTheme() });
            listTheme.Add(new ThemeClass { ID = 11, Name = "Green", Theme = new GreenTheme() });
            listTheme.Add(new ThemeClass { ID = 12, Name = "Expression Dark", Theme = new Expression_DarkTheme() });
            listTheme.Add(new ThemeClass { ID = 13, Name = "Transparent", Theme = new TransparentTheme() });
            listTheme.Add(new ThemeClass { ID = 14, Name = "Summer", Theme = new SummerTheme() });

        }
    }
}
