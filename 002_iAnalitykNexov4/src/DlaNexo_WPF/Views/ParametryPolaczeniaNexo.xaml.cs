/*
 * The connection dialog: the SQL Server and the ERP's database, SQL Server or Windows
 * authentication, and the ERP user with the password. OK builds the connection string in the
 * layout the program splits
 *   Persist Security Info=True;User ID=…;Password=…;Initial Catalog=…;Data Source=…   or
 *   Persist Security Info=False;Integrated Security=SSPI;Initial Catalog=…;Data Source=…
 * connects with it and looks the user's login up among the ERP's users. Only when the user is
 * found does it close with DialogResult true, giving Get_Connection (plain) and Get_User
 * ("<Osoba_Id>|<login>|<password>", encrypted). The password itself is checked when the program
 * signs in to the SDK.
 */
using System;
using System.Data.SqlClient;
using System.Windows;

namespace DlaNexo_WPF.Views
{
    public partial class ParametryPolaczeniaNexo : Window
    {
        public ParametryPolaczeniaNexo()
        {
            InitializeComponent();
        }

        /// <summary>Starts from the current connection (plain) and user (encrypted).</summary>
        public ParametryPolaczeniaNexo(string conn, string user) : this()
        {
            SqlConnectionStringBuilder dane = new SqlConnectionStringBuilder(conn);
            txtSerwer.Text = dane.DataSource;
            txtBaza.Text = dane.InitialCatalog;
            rbWindows.IsChecked = dane.IntegratedSecurity;
            txtLoginSQL.Text = dane.UserID;
            pwdHasloSQL.Password = dane.Password;
            if (!string.IsNullOrEmpty(user)) UstawUzytkownika(Pomocne.Szyfrowanie.Deszyfrujv2(user));
        }

        public string Get_Connection { get; private set; }

        public string Get_User { get; private set; }

        /// <summary>Fills in the login of a plain "<Osoba_Id>|<login>|<password>".</summary>
        protected void UstawUzytkownika(string user)
        {
            txtUzytkownik.Text = user.Split('|')[1];
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string conn = rbWindows.IsChecked == true
                    ? string.Format("Persist Security Info=False;Integrated Security=SSPI;Initial Catalog={0};Data Source={1}", txtBaza.Text, txtSerwer.Text)
                    : string.Format("Persist Security Info=True;User ID={0};Password={1};Initial Catalog={2};Data Source={3}", txtLoginSQL.Text, pwdHasloSQL.Password, txtBaza.Text, txtSerwer.Text);
                string idOsoby;
                using (SqlConnection polaczenie = new SqlConnection(conn))
                using (SqlCommand cmd = new SqlCommand("SELECT TOP(1) Osoba_Id FROM ModelDanychContainer.Uzytkownicy WHERE Login = @login", polaczenie))
                {
                    cmd.Parameters.AddWithValue("@login", txtUzytkownik.Text);
                    polaczenie.Open();
                    idOsoby = Convert.ToString(cmd.ExecuteScalar());
                }
                if (idOsoby.Length == 0)
                {
                    MessageBox.Show("Nie znaleziono użytkownika: " + txtUzytkownik.Text, Title);
                    return;
                }
                Get_Connection = conn;
                Get_User = Pomocne.Szyfrowanie.Szyfrujv2(idOsoby + "|" + txtUzytkownik.Text + "|" + pwdHaslo.Password);
                DialogResult = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Nie można połączyć z bazą danych.\n" + ex.Message, Title);
            }
        }
    }
}
