/*
 * Provides static SQL Server helpers built on stored procedures. They cover per-user settings
 * keyed by user id, application and name; saving, deleting and querying analyses; and writing
 * error-log entries. Most operations come in two forms. One takes a connection string and opens
 * and disposes its own connection. The other takes an existing SqlConnection, opens it if it is
 * Closed, and leaves it open for the caller to reuse and dispose. Apart from ZapiszLog, every
 * method catches any failure and rethrows a plain Exception that carries only the message, so
 * callers cannot tell SQL errors apart by type.
 */
using DlaNexo_WPF;
using i_AnalitykNexo_v4.Properties;
using i_AnalitykNexo_v4.Views;
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace i_AnalitykNexo_v4.Wspolne
{
    public static class Ustawienia
    {
        public static int ZapiszLog(string sConStr, int typKomunikatu, string nazwaPliku, string komunikat, int idUser)
        {
            int recordId = 0;

            try
            {
                Instalator instalator = new Instalator();

                using (SqlConnection myConn = new SqlConnection(sConStr))
                {

                    myConn.Open();
                    // On every log write, the _Zapisz_Log_ script resource and the open connection
                    // are passed to InstallSQLScript before the procedure is called.
                    instalator.InstallSQLScript(Properties.Resources._Zapisz_Log_, myConn);

                    using (SqlCommand myCommand = new SqlCommand("__i-sys_Zapisz_Log_FV", myConn))
                    {

                        myCommand.CommandType = CommandType.StoredProcedure;
                        myCommand.Parameters.AddWithValue("@typ", typKomunikatu);
                        // The application name comes from the Nazwa setting, the same value used
                        // in the main window header.
                        myCommand.Parameters.AddWithValue("@app", Settings.Default.Nazwa);
                        myCommand.Parameters.AddWithValue("@nazwaPliku", nazwaPliku);
                        myCommand.Parameters.AddWithValue("@kom", komunikat);
                        myCommand.Parameters.AddWithValue("@idUser", idUser);
                        myCommand.Parameters.Add("@idLog", SqlDbType.Int).Direction = ParameterDirection.Output;

                        try
                        {
                            myCommand.ExecuteNonQuery();
                            // Reads @idLog from the command's parameter collection. Any exception
                            // here closes the connection and falls through to return 0.
                            recordId = (int)myCommand.Parameters["@idLog"].Value;
                            myConn.Close();
                            return recordId;

                        }
                        catch (Exception ex)
                        {
                            myConn.Close();
                        }

                    }


                }

                return 0;
            }
            catch (Exception ex)
            {
                return 0;
            }
        }

        /// <summary>
        /// Saves one setting value through __ZapiszUstawienie on a connection it opens itself. The
        /// affected-row count is ignored.
        /// </summary>
        public static void ZapiszUstawienie(string sConStr, int id_usera, string sAplikacja, string sNazwa, string sWartosc)
        {
            try
            {
                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();
                    using (SqlCommand myCommand = new SqlCommand())
                    {
                        myCommand.CommandType = CommandType.StoredProcedure;
                        myCommand.Connection = myConn;
                        myCommand.CommandText = "[dbo].[__ZapiszUstawienie]";
                        myCommand.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                        myCommand.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                        myCommand.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                        myCommand.Parameters.Add(new SqlParameter("@Wartosc", sWartosc));
                        myCommand.ExecuteNonQuery();
                    }
                }

            }
            catch (Exception err)
            {
                // Only the message survives. The original exception type and stack trace are not
                // passed on to the caller.
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Same procedure as the connection-string overload, but on a shared connection. It is
        /// opened only when its state is Closed and is not closed or disposed here, so one
        /// connection can serve several calls.
        /// </summary>
        public static void ZapiszUstawienie(SqlConnection myConn, int id_usera, string sAplikacja, string sNazwa, string sWartosc)
        {
            try
            {
                using (SqlCommand myCommand = new SqlCommand())
                {
                    if (myConn.State == ConnectionState.Closed) myConn.Open();
                    myCommand.CommandType = CommandType.StoredProcedure;
                    myCommand.Connection = myConn;
                    myCommand.CommandText = "[dbo].[__ZapiszUstawienie]";
                    myCommand.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                    myCommand.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                    myCommand.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                    myCommand.Parameters.Add(new SqlParameter("@Wartosc", sWartosc));
                    myCommand.ExecuteNonQuery();
                }
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        public static string DajUstawienie(SqlConnection myConn, int id_usera, string sAplikacja, string sNazwa)
        {
            String sWartosc = "";
            try
            {

                using (SqlCommand myCommand = new SqlCommand())
                {
                    if (myConn.State == ConnectionState.Closed) myConn.Open();
                    myCommand.CommandType = CommandType.StoredProcedure;
                    myCommand.Connection = myConn;
                    myCommand.CommandText = "[dbo].[__DajUstawienie]";
                    myCommand.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                    myCommand.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                    myCommand.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                    SqlParameter p = new SqlParameter("@Wartosc", SqlDbType.NVarChar, 64000);
                    p.Direction = ParameterDirection.Output;
                    myCommand.Parameters.Add(p);
                    myCommand.ExecuteNonQuery();
                    sWartosc = Convert.ToString(p.Value);
                }

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            return sWartosc;
        }

        /// <summary>
        /// Same lookup as above, returning the value through sWartosc. It returns true whenever the
        /// procedure runs without an exception, even if no row matched, and it never returns false
        /// because failures are thrown instead.
        /// </summary>
        public static bool DajUstawienie(SqlConnection myConn, int id_usera, string sAplikacja, string sNazwa, out string sWartosc)
        {
            bool b = false;
            sWartosc = "";
            try
            {

                using (SqlCommand myCommand = new SqlCommand())
                {
                    if (myConn.State == ConnectionState.Closed) myConn.Open();
                    myCommand.CommandType = CommandType.StoredProcedure;
                    myCommand.Connection = myConn;
                    myCommand.CommandText = "[dbo].[__DajUstawienie]";
                    myCommand.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                    myCommand.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                    myCommand.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                    SqlParameter p = new SqlParameter("@Wartosc", SqlDbType.NVarChar, 64000);
                    p.Direction = ParameterDirection.Output;
                    myCommand.Parameters.Add(p);
                    myCommand.ExecuteNonQuery();
                    b = true;
                    sWartosc = Convert.ToString(p.Value);
                }

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            return b;
        }

        /// <summary>
        /// Runs the given text as a plain command (the default CommandType is Text) and fills a new
        /// DataTable with the first result set. A query that returns no rows gives a table that has
        /// columns but no rows.
        /// </summary>
        public static DataTable DajAnalityke(string sConStr, string query)
        {
            DataTable tabela = new DataTable();
            try
            {

                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();
                    using (SqlCommand myCommand = new SqlCommand(query, myConn))
                    {
                        // The adapter uses the connection that is already open, so it leaves that
                        // connection open after Fill. The using block then closes it.
                        SqlDataAdapter da = new SqlDataAdapter(myCommand);

                        da.Fill(tabela);
                    }

                }

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            return tabela;
        }

        /// <summary>
        /// Connection-string form of DajUstawienie. It opens and disposes its own connection and
        /// turns a null or DBNull output into "".
        /// </summary>
        public static string DajUstawienie(string sConStr, int id_usera, string sAplikacja, string sNazwa)
        {
            String sWartosc = "";
            try
            {

                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();
                    using (SqlCommand myCommand = new SqlCommand())
                    {
                        myCommand.CommandType = CommandType.StoredProcedure;
                        myCommand.Connection = myConn;
                        myCommand.CommandText = "[dbo].[__DajUstawienie]";
                        myCommand.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                        myCommand.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                        myCommand.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                        SqlParameter p = new SqlParameter("@Wartosc", SqlDbType.NVarChar, 64000);
                        p.Direction = ParameterDirection.Output;
                        myCommand.Parameters.Add(p);
                        myCommand.ExecuteNonQuery();
                        sWartosc = Convert.ToString(p.Value);
                    }

                }

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            return sWartosc;
        }

        /// <summary>
        /// Connection-string form of the out-parameter lookup. As with the other form, it returns
        /// true on any completed call and signals failure only by throwing.
        /// </summary>
        public static bool DajUstawienie(string sConStr, int id_usera, string sAplikacja, string sNazwa, out string sWartosc)
        {
            bool b = false;
            sWartosc = "";
            try
            {

                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();
                    using (SqlCommand myCommand = new SqlCommand())
                    {
                        myCommand.CommandType = CommandType.StoredProcedure;
                        myCommand.Connection = myConn;
                        myCommand.CommandText = "[dbo].[__DajUstawienie]";
                        myCommand.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                        myCommand.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                        myCommand.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                        SqlParameter p = new SqlParameter("@Wartosc", SqlDbType.NVarChar, 64000);
                        p.Direction = ParameterDirection.Output;
                        myCommand.Parameters.Add(p);
                        myCommand.ExecuteNonQuery();
                        b = true;
                        sWartosc = Convert.ToString(p.Value);
                    }
                }

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            return b;
        }

        /// <summary>
        /// Deletes one setting through __UsunUstawienie on a connection it owns.
        /// </summary>
        public static void UsunUstawienie(string sConStr, int id_usera, string sAplikacja, string sNazwa)
        {
            try
            {
                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();
                    using (SqlCommand myCommand = new SqlCommand())
                    {
                        myCommand.CommandType = CommandType.StoredProcedure;
                        myCommand.Connection = myConn;
                        myCommand.CommandText = "[dbo].[__UsunUstawienie]";
                        myCommand.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                        myCommand.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                        myCommand.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                        myCommand.ExecuteNonQuery();
                    }
                }

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Unlike the other shared-connection overloads, this one does not open the connection. The
        /// caller must pass an already open connection, or ExecuteNonQuery throws, which surfaces
        /// as the rethrown Exception.
        /// </summary>
        public static void UsunUstawienie(SqlConnection myConn, int id_usera, string sAplikacja, string sNazwa)
        {
            try
            {
                using (SqlCommand myCommand = new SqlCommand())
                {
                    myCommand.CommandType = CommandType.StoredProcedure;
                    myCommand.Connection = myConn;
                    myCommand.CommandText = "[dbo].[__UsunUstawienie]";
                    myCommand.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                    myCommand.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                    myCommand.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                    myCommand.ExecuteNonQuery();
                }

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Deletes an analysis by id through __i-sys_Analityka_Usun.
        /// </summary>
        public static void UsunAnalityke(string sConStr, int idAnalityki)
        {
            try
            {
                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();
                    using (SqlCommand myCommand = new SqlCommand())
                    {
                        myCommand.CommandType = CommandType.StoredProcedure;
                        myCommand.Connection = myConn;
                        myCommand.CommandText = "[dbo].[__i-sys_Analityka_Usun]";
                        myCommand.Parameters.Add(new SqlParameter("@id_analityki", idAnalityki));
                        myCommand.ExecuteNonQuery();
                    }
                    myConn.Close();
                }

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Saves an analysis definition through __i-sys_Analityka_Zmien and returns the id the
        /// procedure writes back. The four trailing strings are optional and default to empty.
        /// </summary>
        public static int ZapiszUstawienie(string sConStr, int id_analityki, string sNazwa, string sTyp, string sZapytanie, string sWarunek, bool bCzyPrywatne, int idWlasciciela, string JsonUstawienia = "", string sUstawieniaPivot = "", string sWybranePola = "", string sUstawieniaWykresu = "")
        {
            try
            {
                using (SqlConnection myConn = new SqlConnection(sConStr))
                {
                    myConn.Open();
                    using (SqlCommand myCommand = new SqlCommand())
                    {
                        myCommand.CommandType = CommandType.StoredProcedure;
                        myCommand.Connection = myConn;
                        myCommand.CommandText = "[dbo].[__i-sys_Analityka_Zmien]";
                        SqlParameter p1 = new SqlParameter();
                        p1.ParameterName = "@id_analityki";
                        p1.Value = id_analityki;
                        // InputOutput lets the procedure both receive the given id and replace it.
                        // The value read back is what this method returns.
                        p1.Direction = ParameterDirection.InputOutput;
                        myCommand.Parameters.Add(p1);
                        myCommand.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                        // A null or empty type is always sent as an empty string. The other text
                        // arguments are passed exactly as given.
                        myCommand.Parameters.Add(new SqlParameter("@Typ", string.IsNullOrEmpty(sTyp) ? string.Empty : sTyp));
                        myCommand.Parameters.Add(new SqlParameter("@Zapytanie", sZapytanie));
                        myCommand.Parameters.Add(new SqlParameter("@Warunek", sWarunek));
                        // Note the crossed names: sUstawieniaPivot goes to @UstawieniaPivotGrid,
                        // and sWybranePola goes to @PivotGridSettings.
                        myCommand.Parameters.Add(new SqlParameter("@UstawieniaPivotGrid", sUstawieniaPivot));
                        myCommand.Parameters.Add(new SqlParameter("@PivotGridSettings", sWybranePola));
                        myCommand.Parameters.Add(new SqlParameter("@UstawieniaWykresu", sUstawieniaWykresu));
                        // The flag is inverted: bCzyPrywatne = true sends @CzyPubliczne = false,
                        // and false sends true.
                        myCommand.Parameters.Add(new SqlParameter("@CzyPubliczne", !bCzyPrywatne));
                        myCommand.Parameters.Add(new SqlParameter("@id_wlasciciela", idWlasciciela));
                        myCommand.Parameters.Add(new SqlParameter("@UstawieniaWarunkow", JsonUstawienia));
                        myCommand.ExecuteNonQuery();
                        // Converts the value left in @id_analityki after execution. For example,
                        // if the procedure sets it to 42, the method returns 42.
                        return Convert.ToInt32(p1.Value);
                    }
                }

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }


    }
}
