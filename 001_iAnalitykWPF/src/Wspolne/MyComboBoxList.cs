/*
 * Plain data holders: an ID and Name pair, and a form's main settings whose Typ uses that pair.
 */
namespace i_Analityk_WPF.Wspolne
{
    public class MyComboBoxList
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class UstawieniaGlowneFormularza
    {
        public string Nazwa { get; set; }
        public MyComboBoxList Typ { get; set; }
        public bool CzyPubliczne { get; set; }
        public string Zapytanie { get; set; }
    }
}
