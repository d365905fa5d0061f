/*
 * Saves and loads analysis profiles and per-user application settings by calling SQL Server stored
 * procedures. Profile methods work by profile id in the dbo schema: one call writes a whole
 * profile and returns its id, and matching save and read pairs handle selected fields, pivot
 * layout and chart settings separately, alongside default-value readers and a delete. Per-user
 * settings live in the i-Kontrola schema, keyed by user id, application name and setting name.
 * Overloads given a connection string open and dispose their own connection; those given a
 * SqlConnection use the caller's, which must already be open and stays open.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace i_Analityk_WPF.Helpers
{
    /// <summary>
    /// Klasa obsługująca zapis modeli analityk
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class UstawieniaAnalityka
    {
        /// <summary>
        /// Metoda zapisuje konfigurację modelu analityki
        /// </summary>
        /// <param name="sConStr">Connection string</param>
        /// <param name="id_analityki">id analityki, jeżeli id_analityki==0 jest to nowa analityka</param>
        /// <param name="sNazwa">Nazwa modelu</param>
        /// <param name="sTyp">Typ modelu</param>
        /// <param name="sZapytanie">Zapytanie użyte do modelu</param>
        /// <param name="sWarunek">Warunek zapytania</param>
        /// <param name="sCzyPubliczne">Czy jest publiczne</param>
        /// <param name="sIdWlascicela">Id_usera</param>
        /// <param name="JsonUstawienia">JSON wielu warunków w formie tablicy, basuj na strukturach: Helpers.PomocneFiltr, Helpers.Warunki, dane oczekiwane przez klase Helpers.PomocneFiltr.DodajWarunki</param>
        /// <param name="sUstawieniaPivot">Ustawienia modelu zachowane z kontrolki pivot grid. Ustawianie wszystkiego jako null spowoduje użycie ustawień domyślnych modelu. Patrz Surowce.AnalitykaWithViewsEntities</param>
        /// <param name="sWybranePola">Wybrane aktualne pola do analityki modelu. Ustawianie wszystkiego jako null spowoduje użycie ustawień domyślnych modelu. Patrz Surowce.AnalitykaWithViewsEntities</param>
        /// <param name="sUstawieniaWykresu">Ustawienie wykresu dla analityki, jeżeli == null wykres zostanie wyłączony. Patrz Surowce.AnalitykaWithViewsEntities</param>
        /// <returns>Id analityki, nowe id analityki jeżeli analityka została utworzona</returns>
        public static int ZapiszUstawienie(string sConStr, int id_analityki, string sNazwa, string sTyp, string sZapytanie, string sWarunek, bool sCzyPubliczne, int sIdWlascicela,
            string JsonUstawienia = "", string sUstawieniaPivot = "",
            string sWybranePola = "", string sUstawieniaWykresu = "")
        {
            // Sends every part of a profile in one procedure call and returns the id the procedure
            // writes back, so a caller creating a profile must keep the returned id for the later
            // per-part saves, reads and UsunUstawienie.
            try
            {
                // The connection belongs to this method: the using block closes and disposes it on
                // return and on any exception.
                using (SqlConnection cnn = new SqlConnection(sConStr))
                {
                    // If opening fails, the procedure never runs and control goes straight to the
                    // catch.
                    cnn.Open();
                    
                    using (SqlCommand cmd = new SqlCommand())
                    {
                        // CommandType.StoredProcedure makes CommandText a procedure name and binds
                        // parameters by name, so the order of the Add calls below does not matter.
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = cnn;
                        cmd.CommandText = "[dbo].[__i-sys_Analityka_Zmien]";
                        
                        SqlParameter paramId = new SqlParameter();
                        paramId.ParameterName = "@id_analityki";
                        paramId.Value = id_analityki;
                        // InputOutput lets the one parameter carry the caller's id in and the
                        // procedure's id out; as a plain input, paramId.Value would still hold
                        // id_analityki after the call.
                        paramId.Direction = ParameterDirection.InputOutput;
                        cmd.Parameters.Add(paramId);
                        
                        cmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                        // Null and empty sTyp both become "", so @Typ always receives a string;
                        // for example, null is sent as "".
                        cmd.Parameters.Add(new SqlParameter("@Typ", string.IsNullOrEmpty(sTyp) ? "" : sTyp));
                        cmd.Parameters.Add(new SqlParameter("@Zapytanie", "brak"));
                        cmd.Parameters.Add(new SqlParameter("@Warunek", "brak"));
                        cmd.Parameters.Add(new SqlParameter("@UstawieniaPivotGrid", sUstawieniaPivot));
                        // The selected fields travel as @PivotGridSettings here, whereas
                        // ZapiszUstawieniePol sends them to a separate procedure as
                        // @WybranePolaPivotGrid.
                        cmd.Parameters.Add(new SqlParameter("@PivotGridSettings", sWybranePola));
                        cmd.Parameters.Add(new SqlParameter("@UstawieniaWykresu", sUstawieniaWykresu));
                        cmd.Parameters.Add(new SqlParameter("@CzyPubliczne", sCzyPubliczne));
                        // A public profile is stored with owner -1 whatever id the caller gave;
                        // for example, sCzyPubliczne true with sIdWlascicela 42 sends -1, and
                        // false sends 42.
                        cmd.Parameters.Add(new SqlParameter("@id_wlasciciela", sCzyPubliczne ? -1 : sIdWlascicela));

                        // When the caller omits the optional strings, their default "" is sent as
                        // an empty string rather than SQL NULL.
                        cmd.Parameters.Add(new SqlParameter("@UstawieniaWarunkow", JsonUstawienia));
                        
                        cmd.ExecuteNonQuery();

                        // paramId.Value holds the procedure's output only after ExecuteNonQuery
                        // returns; if the procedure leaves it NULL, Convert.ToInt32 throws on
                        // DBNull and the catch below reports it.
                        return Convert.ToInt32(paramId.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, from opening the connection to the conversion above, reaches the
                // caller as a plain System.Exception carrying only the original message, so
                // callers cannot catch SqlException here; the using blocks have already disposed
                // the command and connection by this point.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sends only the selected-fields text for profile id_profilu, on a connection opened and
        /// disposed here; DajUstawienie(SqlConnection, int) reads the same part back.
        /// </summary>
        public static void ZapiszUstawieniePol(string sConStr, int id_profilu, string sWybranePolaPivotGrid)
        {
            try
            {
                using (SqlConnection cnn = new SqlConnection(sConStr))
                {
                    cnn.Open();

                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = cnn;
                        cmd.CommandText = "[dbo].[__i-sys_Analityk_Profile_ZmienUstawieniaPol]";

                        cmd.Parameters.Add(new SqlParameter("@WybranePolaPivotGrid", sWybranePolaPivotGrid));
                        cmd.Parameters.Add(new SqlParameter("@id_profilu", id_profilu));

                        // No result is read back: the call either completes or throws, and the
                        // catch below turns a throw into a plain Exception.
                        cmd.ExecuteNonQuery();

                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Sends only the pivot layout text for profile id_profilu, to its own procedure;
        /// DajUstawieniePivotGrid is the matching reader.
        /// </summary>
        public static void ZapiszUstawieniePivotGrid(string sConStr, int id_profilu, string sUstawieniaPivotGrid)
        {
            try
            {
                using (SqlConnection cnn = new SqlConnection(sConStr))
                {
                    cnn.Open();

                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = cnn;
                        cmd.CommandText = "[dbo].[__i-sys_Analityk_Profile_ZmienUstawieniaPivotGrid]";

                        cmd.Parameters.Add(new SqlParameter("@UstawieniaPivotGrid", sUstawieniaPivotGrid));
                        cmd.Parameters.Add(new SqlParameter("@id_profilu", id_profilu));

                        cmd.ExecuteNonQuery();

                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public static void ZapiszUstawienieWykresu(string sConStr, int id_profilu, string sUstawieniaWykresu)
        {
            try
            {
                using (SqlConnection cnn = new SqlConnection(sConStr))
                {
                    cnn.Open();

                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = cnn;
                        cmd.CommandText = "[dbo].[__i-sys_Analityk_Profile_ZmienUstawieniaWykresu]";

                        cmd.Parameters.Add(new SqlParameter("@UstawieniaWykresu", sUstawieniaWykresu));
                        cmd.Parameters.Add(new SqlParameter("@id_profilu", id_profilu));

                        cmd.ExecuteNonQuery();

                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Stores one per-user value under the key id_usera, sAplikacja and sNazwa; DajUstawienie
        /// and UsunUstawienie given the same three values read and delete it.
        /// </summary>
        public static void ZapiszUstawienie(SqlConnection myConn, int id_usera, string sAplikacja, string sNazwa, string sWartosc)
        {

            try
            {

                // myConn is used as given: nothing here opens or closes it, so the caller must
                // open it first and still owns it afterwards; the using disposes only the command.
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = myConn;
                    cmd.CommandText = "[i-Kontrola].[__ZapiszUstawienie]";
                    cmd.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                    cmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                    cmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                    cmd.Parameters.Add(new SqlParameter("@Wartosc", sWartosc));

                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the default selected-fields text for profile id_profilu through an output
        /// parameter, running on the caller's already open connection; the other profile readers
        /// below follow the same steps and differ only in procedure and output parameter.
        /// </summary>
        public static string DajUstawienieDomyslnePola(SqlConnection myConn, int id_profilu)
        {
            string sWartoscAtr = "";
            try
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = myConn;
                    cmd.CommandText = "[dbo].[__i-sys_Analityk_Profile_DajUstawienieDomyslnePola]";
                    cmd.Parameters.Add(new SqlParameter("@id_profilu", id_profilu));
                    // The size caps the text returned through the output parameter at 64000
                    // characters, so a longer stored value arrives cut to that length.
                    SqlParameter paramRetVal = new SqlParameter("@WybranePolaPivotGridDomyslne", SqlDbType.NVarChar, 64000);
                    paramRetVal.Direction = ParameterDirection.Output;
                    // Output parameters are filled only when the command runs, so
                    // paramRetVal.Value is read after ExecuteNonQuery.
                    cmd.Parameters.Add(paramRetVal);
                    cmd.ExecuteNonQuery();
                    // Convert.ToString turns a NULL output (DBNull) into "", so callers get an
                    // empty string rather than null when the output comes back NULL.
                    sWartoscAtr = Convert.ToString(paramRetVal.Value);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return sWartoscAtr;
        }

        /// <summary>
        /// Returns the default pivot layout text for profile id_profilu on the caller's open
        /// connection; a NULL output yields "".
        /// </summary>
        public static string DajUstawienieDomyslnePivotGrid(SqlConnection myConn, int id_profilu)
        {
            string sWartoscAtr = "";
            try
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = myConn;
                    cmd.CommandText = "[dbo].[__i-sys_Analityk_Profile_DajUstawienieDomyslnePivotGrid]";
                    cmd.Parameters.Add(new SqlParameter("@id_profilu", id_profilu));
                    SqlParameter paramRetVal = new SqlParameter("@UstawieniaDomyslnePivotGrid", SqlDbType.NVarChar, 64000);
                    paramRetVal.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(paramRetVal);
                    cmd.ExecuteNonQuery();
                    sWartoscAtr = Convert.ToString(paramRetVal.Value);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return sWartoscAtr;
        }


        /// <summary>
        /// Returns the default chart settings text for profile id_profilu on the caller's open
        /// connection, or "" when the output is NULL.
        /// </summary>
        public static string DajUstawienieDomyslneWykresu(SqlConnection myConn, int id_profilu)
        {
            string sWartoscAtr = "";
            try
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = myConn;
                    cmd.CommandText = "[dbo].[__i-sys_Analityk_Profile_DajUstawienieDomyslneWykresu]";
                    cmd.Parameters.Add(new SqlParameter("@id_profilu", id_profilu));
                    SqlParameter paramRetVal = new SqlParameter("@UstawieniaDomyslneWykresu", SqlDbType.NVarChar, 64000);
                    paramRetVal.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(paramRetVal);
                    cmd.ExecuteNonQuery();
                    sWartoscAtr = Convert.ToString(paramRetVal.Value);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return sWartoscAtr;
        }

        /// <summary>
        /// Returns the pivot layout stored for profile id_profilu, the part written by
        /// ZapiszUstawieniePivotGrid, on the caller's open connection.
        /// </summary>
        public static string DajUstawieniePivotGrid(SqlConnection myConn, int id_profilu)
        {
            string sWartoscAtr = "";
            try
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = myConn;
                    cmd.CommandText = "[dbo].[__i-sys_Analityk_Profile_DajUstawieniePivotGrid]";
                    cmd.Parameters.Add(new SqlParameter("@id_profilu", id_profilu));
                    SqlParameter paramRetVal = new SqlParameter("@UstawieniaPivotGrid", SqlDbType.NVarChar, 64000);
                    paramRetVal.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(paramRetVal);
                    cmd.ExecuteNonQuery();
                    sWartoscAtr = Convert.ToString(paramRetVal.Value);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return sWartoscAtr;
        }

        /// <summary>
        /// Returns the chart settings stored for profile id_profilu, the part written by
        /// ZapiszUstawienieWykresu, on the caller's open connection.
        /// </summary>
        public static string DajUstawienieWykresu(SqlConnection myConn, int id_profilu)
        {
            string sWartoscAtr = "";
            try
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = myConn;
                    cmd.CommandText = "[dbo].[__i-sys_Analityk_Profile_DajUstawienieWykresu]";
                    cmd.Parameters.Add(new SqlParameter("@id_profilu", id_profilu));
                    SqlParameter paramRetVal = new SqlParameter("@UstawieniaWykresu", SqlDbType.NVarChar, 64000);
                    paramRetVal.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(paramRetVal);
                    cmd.ExecuteNonQuery();
                    sWartoscAtr = Convert.ToString(paramRetVal.Value);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return sWartoscAtr;
        }

        /// <summary>
        /// Returns the selected-fields text of profile id_profilu, the part written by
        /// ZapiszUstawieniePol; the overloads below that take a user id, application and name read
        /// per-user settings instead.
        /// </summary>
        public static string DajUstawienie(SqlConnection myConn, int id_profilu)
        {
            string sWartoscAtr = "";
            try
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = myConn;
                    cmd.CommandText = "[dbo].[__i-sys_Analityk_Profile_DajUstawieniePola]";
                    cmd.Parameters.Add(new SqlParameter("@id_profilu", id_profilu));
                    SqlParameter paramRetVal = new SqlParameter("@WybranePolaPivotGrid", SqlDbType.NVarChar, 64000);
                    paramRetVal.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(paramRetVal);
                    cmd.ExecuteNonQuery();
                    sWartoscAtr = Convert.ToString(paramRetVal.Value);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return sWartoscAtr;
        }
        /// <summary>
        /// Reads the per-user value stored by ZapiszUstawienie into sWartosc on the caller's open
        /// connection; the result is true whenever the procedure runs, a database error throws
        /// rather than returning false, and a NULL value shows up as "" in sWartosc.
        /// </summary>
        public static bool DajUstawienie(SqlConnection myConn,int id_usera, string sAplikacja, string sNazwa, out string sWartosc)
        {
            bool bRetVal = false;
            sWartosc = "";
            try
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = myConn;
                    cmd.CommandText = "[i-Kontrola].[__DajUstawienie]";
                    cmd.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                    cmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                    cmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                    // Per-user values have the same 64000-character cap on the output parameter as
                    // the profile readers.
                    SqlParameter paramRetVal = new SqlParameter("@Wartosc", SqlDbType.NVarChar, 64000);
                    paramRetVal.Direction = ParameterDirection.Output;
                    cmd.Parameters.Add(paramRetVal);
                    cmd.ExecuteNonQuery();
                    bRetVal = true;
                    sWartosc = Convert.ToString(paramRetVal.Value);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return bRetVal;

        }

        /// <summary>
        /// Same lookup as the overload above, but it opens and disposes its own connection from
        /// sConStr and returns the value itself, or "" when the stored value is NULL.
        /// </summary>
        public static string DajUstawienie(string sConStr, int id_usera, string sAplikacja, string sNazwa)
        {
            string sWartosc = "";
            try
            {
                using (SqlConnection cnn = new SqlConnection(sConStr))
                {
                    cnn.Open();


                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = cnn;
                        cmd.CommandText = "[i-Kontrola].[__DajUstawienie]";
                        cmd.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                        cmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                        cmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                        SqlParameter paramRetVal = new SqlParameter("@Wartosc", SqlDbType.NVarChar, 64000);
                        paramRetVal.Direction = ParameterDirection.Output;
                        cmd.Parameters.Add(paramRetVal);
                        cmd.ExecuteNonQuery();
                        sWartosc = Convert.ToString(paramRetVal.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return sWartosc;

        }
        /// <summary>
        /// Combines the two overloads above: it uses its own connection from sConStr, puts the
        /// value in sWartosc and returns true once the procedure has run, with errors thrown as a
        /// plain Exception.
        /// </summary>
        public static bool DajUstawienie(string sConStr, int id_usera, string sAplikacja, string sNazwa, out string sWartosc)
        {
            bool bRetVal = false;
            sWartosc = "";
            try
            {
                using (SqlConnection cnn = new SqlConnection(sConStr))
                {
                    cnn.Open();
                    

                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = cnn;
                        cmd.CommandText = "[i-Kontrola].[__DajUstawienie]";
                        cmd.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                        cmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                        cmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));
                        SqlParameter paramRetVal = new SqlParameter("@Wartosc", SqlDbType.NVarChar, 64000);
                        paramRetVal.Direction = ParameterDirection.Output;
                        cmd.Parameters.Add(paramRetVal);
                        cmd.ExecuteNonQuery();
                        bRetVal = true;
                        sWartosc = Convert.ToString(paramRetVal.Value);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return bRetVal;

        }

        /// <summary>
        /// Deletes a whole profile by id_profilu on a connection opened and disposed here; the
        /// per-user overload below is keyed by user, application and name instead.
        /// </summary>
        public static void UsunUstawienie(string sConStr, int id_profilu)
        {

            try
            {
                using (SqlConnection cnn = new SqlConnection(sConStr))
                {
                    // The connection opens before the command is built, so a bad connection string
                    // or an unreachable server fails here, before any procedure runs.
                    cnn.Open();

                    using (SqlCommand cmd = new SqlCommand())
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Connection = cnn;
                        cmd.CommandText = "[dbo].[__i-sys_Analityk_Profile_Usun]";
                        cmd.Parameters.Add(new SqlParameter("@id_profilu", id_profilu));

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Deletes the per-user value under the same id_usera, sAplikacja and sNazwa key used by
        /// ZapiszUstawienie, on the caller's already open connection.
        /// </summary>
        public static void UsunUstawienie(SqlConnection myConn, int id_usera, string sAplikacja, string sNazwa)
        {

            try
            {

                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Connection = myConn;
                    cmd.CommandText = "[i-Kontrola].[__UsunUstawienie]";
                    cmd.Parameters.Add(new SqlParameter("@id_usera", id_usera));
                    cmd.Parameters.Add(new SqlParameter("@Aplikacja", sAplikacja));
                    cmd.Parameters.Add(new SqlParameter("@Nazwa", sNazwa));                    

                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
