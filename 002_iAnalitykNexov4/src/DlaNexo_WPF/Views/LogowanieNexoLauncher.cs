/*
 * The sign-in dialog the program opens when the ERP's launcher starts it: the connection dialog
 * under another title, answering in the form the start-up reads (DialogRes, and the connection
 * as well as the user encrypted).
 */
namespace DlaNexo_WPF.Views
{
    public class LogowanieNexoLauncher : ParametryPolaczeniaNexo
    {
        public LogowanieNexoLauncher()
        {
            Title = "Logowanie";
        }

        /// <summary>Starts from the last user, plain "<Osoba_Id>|<login>|<password>".</summary>
        public LogowanieNexoLauncher(string user) : this()
        {
            UstawUzytkownika(user);
        }

        public string Set_Header
        {
            set { Title = value; }
        }

        public bool DialogRes
        {
            get { return DialogResult == true; }
        }

        public string Get_Conn
        {
            get { return Pomocne.Szyfrowanie.Szyfrujv2(Get_Connection); }
        }
    }
}
