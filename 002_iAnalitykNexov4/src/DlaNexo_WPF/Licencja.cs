/*
 * This program's licence for one client (the owner company's NIP), kept as one row of
 * [dbo].[__welrobex_Licencje] per NIP and program, which the scripts in Properties/Resources
 * create. It reads and writes the row only through these procedures:
 *   [dbo].[__i-sys_Licencja_Daj] @NIP NVARCHAR(20), @Program NVARCHAR(100)
 *       returns the row of that NIP and program (no row when there is none), with the columns
 *       Wersja, CzyDemo BIT, Licencja NVARCHAR(MAX), DataWaznosci DATETIME, IleStanowisk INT,
 *       NrLicencji NVARCHAR(100), Dystrybutor NVARCHAR(MAX), WersjaLicencji INT;
 *   [dbo].[__i-sys_Licencja_Zmien] @NIP NVARCHAR(20), @Program NVARCHAR(100), @Wersja NVARCHAR(50),
 *       @CzyDemo BIT, @Licencja NVARCHAR(MAX), @DataWaznosci DATETIME, @IleStanowisk INT,
 *       @NrLicencji NVARCHAR(100), @Dystrybutor NVARCHAR(MAX), @WersjaLicencji INT
 *       inserts the row of that NIP and program, or updates it when there is one.
 * Licencja is the licence as the licence server issued it, encrypted; a row counts only when it
 * decrypts. Whether the licence is still valid (DataWaznosci) is the caller's check.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DlaNexo_WPF
{
    public class Licencja
    {
        private readonly string nip;
        private readonly string program;

        /// <summary>The version is not part of the row's key: a licence outlives updates.</summary>
        public Licencja(string nip, string program, string wersja)
        {
            this.nip = nip;
            this.program = program;
        }

        public DateTime DataWaznosci { get; private set; }
        public bool CzyDemo { get; private set; }
        /// <summary>The licence as issued, encrypted (Pomocne.Szyfrowanie).</summary>
        public string _Licencja { get; private set; }
        public string NrLicencji { get; private set; }
        public string Dystrybutor { get; private set; }
        public int IleStanowisk { get; private set; }

        /// <summary>The licence number, "" when no licence has been read.</summary>
        public string DajNrLicencji
        {
            get { return NrLicencji ?? ""; }
        }

        /// <summary>The expiry date as shown to the user.</summary>
        public string DajDateLicencji
        {
            get { return DataWaznosci.ToShortDateString(); }
        }

        /// <summary>
        /// Reads the licence row of this NIP and program. Returns true when there is one and its
        /// licence decrypts to a text that is not empty. With bWyswietlError true any error gives false, with false it is
        /// rethrown.
        /// </summary>
        public bool WczytajDaneLicencjiDB(string sConStr, bool bWyswietlError = true)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(sConStr))
                using (SqlCommand cmd = new SqlCommand("[dbo].[__i-sys_Licencja_Daj]", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@NIP", nip);
                    cmd.Parameters.AddWithValue("@Program", program);
                    conn.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        if (!dr.Read()) return false;
                        CzyDemo = Convert.ToBoolean(dr["CzyDemo"]);
                        _Licencja = Convert.ToString(dr["Licencja"]);
                        DataWaznosci = Convert.ToDateTime(dr["DataWaznosci"]);
                        IleStanowisk = Convert.ToInt32(dr["IleStanowisk"]);
                        NrLicencji = Convert.ToString(dr["NrLicencji"]);
                        Dystrybutor = Convert.ToString(dr["Dystrybutor"]);
                    }
                }
                return Pomocne.Szyfrowanie.Deszyfrujv2(_Licencja).Length > 0;
            }
            catch
            {
                if (!bWyswietlError) throw;
                return false;
            }
        }

        /// <summary>Writes the licence row of this NIP and the given program.</summary>
        public void ZapiszLicencjeDB(string sConStr, string sProgram, string sWersja, bool bCzyDemo, string sLicencja,
            DateTime dDataWaznosci, int iIleStanowisk, string sNrLicencji, string sDystrybutor, int iWersjaLicencji)
        {
            using (SqlConnection conn = new SqlConnection(sConStr))
            using (SqlCommand cmd = new SqlCommand("[dbo].[__i-sys_Licencja_Zmien]", conn))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@NIP", nip);
                cmd.Parameters.AddWithValue("@Program", sProgram);
                cmd.Parameters.AddWithValue("@Wersja", sWersja);
                cmd.Parameters.AddWithValue("@CzyDemo", bCzyDemo);
                cmd.Parameters.AddWithValue("@Licencja", sLicencja);
                cmd.Parameters.AddWithValue("@DataWaznosci", dDataWaznosci);
                cmd.Parameters.AddWithValue("@IleStanowisk", iIleStanowisk);
                cmd.Parameters.AddWithValue("@NrLicencji", (object)sNrLicencji ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@Dystrybutor", (object)sDystrybutor ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@WersjaLicencji", iWersjaLicencji);
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
