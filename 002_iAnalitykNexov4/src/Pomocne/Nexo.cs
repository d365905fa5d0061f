/*
 * Reads from the ERP's database, in plain SQL, what the program needs before (and besides) the
 * SDK: the owner company's NIP and name, which the licence is bound to, and a person's operator
 * login, which signs in to the SDK. Each call opens its own connection; an error reaches the
 * caller, and a missing row gives "".
 */
using System;
using System.Data.SqlClient;

namespace Pomocne
{
    public static class Nexo
    {
        private const string MojaFirma = "SELECT TOP(1) {0} FROM ModelDanychContainer.Podmioty WHERE MojaFirma = 1";

        public static string DajNIP(string sConStr)
        {
            return DajWartosc(sConStr, string.Format(MojaFirma, "NIP"));
        }

        public static string DajNazwe(string sConStr)
        {
            return DajWartosc(sConStr, string.Format(MojaFirma, "NazwaSkrocona"));
        }

        public static string DajLoginDla(int idOsoby, string sConStr)
        {
            return DajWartosc(sConStr, "SELECT TOP(1) Login FROM ModelDanychContainer.Uzytkownicy WHERE Osoba_Id = @idOsoby",
                new SqlParameter("@idOsoby", idOsoby));
        }

        private static string DajWartosc(string sConStr, string sql, params SqlParameter[] parametry)
        {
            using (SqlConnection conn = new SqlConnection(sConStr))
            using (SqlCommand cmd = new SqlCommand(sql, conn))
            {
                cmd.Parameters.AddRange(parametry);
                conn.Open();
                return Convert.ToString(cmd.ExecuteScalar());
            }
        }
    }
}
