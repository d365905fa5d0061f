/*
 * Installs the program's SQL objects. A script is split into batches on its "GO" lines, and each
 * batch runs in turn on the caller's connection, which is opened if it is closed and left open,
 * because the caller goes on using it. The first failing batch throws and stops the script.
 */
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace DlaNexo_WPF
{
    public class Instalator
    {
        public void InstallSQLScript(string script, SqlConnection conn)
        {
            if (conn.State == ConnectionState.Closed) conn.Open();
            foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim().Length == 0) continue;
                using (SqlCommand cmd = new SqlCommand(batch, conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
