/*
 * Stateless static helpers grouped in one class. It does working-day arithmetic built on a single
 * day-off test that combines weekends, fixed dates and Easter-based days. It converts strings to
 * Base64 and XML and back, reads whole files, and starts files through the shell, with
 * temporary-file PDF printing and viewing. It also wraps ADO.NET for running SQL, reading one
 * field, filling DataTables and asking a stored procedure about a user's permission. The methods
 * share no state, so they can be called in any order. The SqlConnection methods other than GetData
 * and the first Result overload need the caller to open the connection first. Those with a display
 * flag either show errors in a MessageBox or rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;

namespace Pomocne
{
    /// <summary>
    /// Keeps this class out of COM type exports even when the assembly as a whole is COM-visible.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class Pomocne
    {
        /// <summary>
        /// Maps 1 to 12 onto Polish month names; any other value, such as 0 or 13, gets the
        /// fallback text below instead of an exception.
        /// </summary>
        public static string NazwaMiesiaca(int i)
        {
            switch (i)
            {
                case 1: return "Styczeń";
                case 2: return "Luty";
                case 3: return "Marzec";
                case 4: return "Kwiecień";
                case 5: return "Maj";
                case 6: return "Czerwiec";
                case 7: return "Lipiec";
                case 8: return "Sierpień";
                case 9: return "Wrzesień";
                case 10: return "Październik";
                case 11: return "Listopad";
                case 12: return "Grudzień";
            }
            return "Brak takiego miesiąca";
        }

        ///<summary>
        ///Add business days to a datetime
        ///</summary>        
        public static DateTime DodajDniRoboczych(DateTime startDate, int iIleDni)
        {
            // The start date itself is never tested. Each of the iIleDni steps moves one calendar
            // day forward and then keeps moving while CzyDzienWolny reports a day off, so for a
            // count of 1 or more the result is always a working day. Example: Friday plus 1 goes
            // to Saturday, skips Saturday and Sunday and returns Monday, unless that Monday is
            // also a day off. Zero or a negative count returns startDate unchanged.
            DateTime currentDate = startDate;
            for (int i = 1; i <= iIleDni; i++)
            {
                currentDate = currentDate.AddDays(1);
                while (CzyDzienWolny(currentDate))
                {
                    currentDate = currentDate.AddDays(1);
                }
            }
            return currentDate;
        }

        ///<summary>
        ///Subtract business days from a datetime
        ///</summary>        
        public static DateTime OdejmijDniRoboczych(DateTime startDate, int iIleDni)
        {
            // Mirror of DodajDniRoboczych stepping backwards: Monday minus 1 skips Sunday and
            // Saturday and returns Friday, unless that Friday is a day off. A non-positive count
            // returns startDate unchanged.
            DateTime currentDate = startDate;
            for (int i = 1; i <= iIleDni; i++)
            {
                currentDate = currentDate.AddDays(-1);
                while (CzyDzienWolny(currentDate))
                {
                    currentDate = currentDate.AddDays(-1);
                }
            }
            return currentDate;
        }

        /// <summary>
        /// Day-off test shared by the two stepping methods: weekends first, then fixed day and
        /// month pairs, then the Easter-based days. Only the date parts are compared, so the time
        /// of day never changes the answer.
        /// </summary>
        private static bool CzyDzienWolny(DateTime currentDate)
        {
            bool bCzyWolne = false;

            switch (currentDate.DayOfWeek)
            {
                case DayOfWeek.Saturday:
                case DayOfWeek.Sunday:
                    bCzyWolne = true;
                    break;
                default:
                    // Fixed dates are matched on day and month only, so they recur in every year;
                    // the Easter check is the last operand and runs only when no fixed date
                    // matched.
                    if ((currentDate.Day == 1 && currentDate.Month == 1) ||
                      (currentDate.Day == 6 && currentDate.Month == 1) || //Święto Trzech Króli (od 2011 roku)
                      (currentDate.Day == 1 && currentDate.Month == 5) ||
                      (currentDate.Day == 3 && currentDate.Month == 5) ||
                      (currentDate.Day == 15 && currentDate.Month == 8) ||
                      (currentDate.Day == 1 && currentDate.Month == 11) ||
                      (currentDate.Day == 11 && currentDate.Month == 11) ||
                      (currentDate.Day == 25 && currentDate.Month == 12) ||
                      (currentDate.Day == 26 && currentDate.Month == 12) ||
                      CzySwietoRuchome(currentDate))
                    {
                        bCzyWolne = true;
                    }
                    break;
            }

            return bCzyWolne;
        }

        ///<summary>
        ///Poniedziałek Wielkanocny i Boże Ciało (Wielkanoc według kalendarza gregoriańskiego)
        ///</summary>
        private static bool CzySwietoRuchome(DateTime currentDate)
        {
            // Integer arithmetic for the Gregorian Easter Sunday of the date's year, where n packs
            // month and day as month = n / 31 and day = n % 31 + 1. Worked for 2024: a = 10, b =
            // 20, c = 24, h = 4, l = 5, n = 123, giving month 3 and day 31, so Easter Sunday is 31
            // March.
            int y = currentDate.Year, a = y % 19, b = y / 100, c = y % 100;
            int h = (19 * a + b - b / 4 - (b - (b + 8) / 25 + 1) / 3 + 15) % 30;
            int l = (32 + 2 * (b % 4) + 2 * (c / 4) - h - c % 4) % 7;
            int n = h + l - 7 * ((a + 11 * h + 22 * l) / 451) + 114;
            DateTime wielkanoc = new DateTime(y, n / 31, n % 31 + 1);
            // Only two Easter-based days count: the day after Easter Sunday and the day 60 days
            // after it, for 2024 these are 1 April and 30 May. Using currentDate.Date drops the
            // time of day, since wielkanoc is at midnight.
            return currentDate.Date == wielkanoc.AddDays(1) || currentDate.Date == wielkanoc.AddDays(60);
        }

        ///<summary>
        ///Ile dni roboczych pomiędzy datami
        ///</summary>
        public static int IleDniRoboczych(DateTime startDate, DateTime endDate)
        {

            // Counts both endpoints: offsets 0 through the span's whole-day count are checked, so
            // Monday to Friday of a week with no days off gives 5. An endDate a whole day or more
            // before startDate gives 0 because the loop never starts.
            int iRes = 0;
            TimeSpan oRoznica = endDate.Subtract(startDate);

            // TimeSpan.Days drops partial days, so the times on the two dates can change the
            // count; 10:00 Monday to 09:00 Tuesday gives Days = 0 and counts Monday only.
            for (int i = 0; i <= oRoznica.Days; i++)
            {
                DateTime currentDate = startDate.AddDays(i);
                switch (currentDate.DayOfWeek)
                {
                    case DayOfWeek.Saturday: break;
                    case DayOfWeek.Sunday: break;
                    default:
                        // Repeats the fixed dates and Easter check of CzyDzienWolny instead of
                        // calling it, so a change to one holiday list does not reach the other; a
                        // match leaves the count unchanged through the empty block.
                        if ((currentDate.Day == 1 && currentDate.Month == 1) ||
                          (currentDate.Day == 6 && currentDate.Month == 1) || // Święto Trzech Króli (od 2011 roku)
                          (currentDate.Day == 1 && currentDate.Month == 5) ||
                          (currentDate.Day == 3 && currentDate.Month == 5) ||
                          (currentDate.Day == 15 && currentDate.Month == 8) ||
                          (currentDate.Day == 1 && currentDate.Month == 11) ||
                          (currentDate.Day == 11 && currentDate.Month == 11) ||
                          (currentDate.Day == 25 && currentDate.Month == 12) ||
                          (currentDate.Day == 26 && currentDate.Month == 12) ||
                          CzySwietoRuchome(currentDate)) { }
                        else
                        {
                            iRes += 1;
                        }
                        break;
                }
            }
            return iRes;
        }

        ///<summary>
        ///Zakodowanie do base64
        ///</summary>
        public static string EncodeTo64(string toEncode)
        {
            // UTF-8 first, then Base64, so non-ASCII text survives the round trip through
            // DecodeFrom64; a null argument throws from GetBytes.
            byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(toEncode);
            string returnValue = System.Convert.ToBase64String(toEncodeAsBytes);
            return returnValue;
        }

        public static string DecodeFrom64(string encodedData)
        {
            // Reverses EncodeTo64; input that is not valid Base64 makes FromBase64String throw a
            // FormatException, which is not caught here.
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
            string returnValue = System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
            return returnValue;
        }

        /// <summary>
        /// Serializes an object.
        /// </summary>
        public static string XmlSerializeToString(object objectInstance)
        {
            // The serializer is built from the runtime type, so a derived object is written as its
            // own type; a null argument fails at GetType. XmlSerializer needs a public type with a
            // parameterless constructor.
            var serializer = new System.Xml.Serialization.XmlSerializer(objectInstance.GetType());

            var sbuilder = new StringBuilder();

            // The writer is disposed before ToString is read, so the builder holds the complete
            // XML; a StringWriter reports UTF-16, which is what the XML declaration will name.
            using (TextWriter writer = new StringWriter(sbuilder))
            {
                serializer.Serialize(writer, objectInstance);
            }
            return sbuilder.ToString();
        }

        /// <summary>
        /// Deserializes an xml string with type T.
        /// </summary>
        public static T XmlDeserializeFromString<T>(string objectData)
        {
            // Typed wrapper over the non-generic overload; the cast matches because the serializer
            // there is built for typeof(T).
            return (T)XmlDeserializeFromString(objectData, typeof(T));
        }

        /// <summary>
        /// Deserializes an xml string with type.
        /// </summary>
        public static object XmlDeserializeFromString(string objectData, Type type)
        {
            // Malformed XML or a root element that does not fit the type surfaces as an
            // InvalidOperationException from Deserialize; nothing is caught here.
            var serializer = new System.Xml.Serialization.XmlSerializer(type);
            object result;

            using (TextReader reader = new StringReader(objectData))
            {
                result = serializer.Deserialize(reader);
            }

            return result;
        }

        /// <summary>
        /// Wczytaj plik i zwórć całą jego zawartość
        /// </summary>
        public static byte[] WczytajPlik(string sPlik)
        {
            var ret = new byte[0];

            // Opens read-only with the constructor's default FileShare.Read, so a missing file or
            // one another process holds for writing makes this throw; the buffer is sized to the
            // length seen at open time.
            using (FileStream stream = new System.IO.FileStream(sPlik, FileMode.Open, FileAccess.Read))
            {
                ret = new byte[stream.Length];
                stream.Read(ret, 0, (int)stream.Length);
                stream.Close();
            }

            return ret;
        }

        /// <summary>
        /// Otwiera plik
        /// </summary>
        public static void OtworzPlik(string file, bool bCzekaj = false)
        {
            // Hands the path to the shell with the Open verb, so the program registered for the
            // extension opens it; this method waits for nothing unless bCzekaj is set.
            Process p = new Process();
            p.StartInfo.FileName = @file;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            p.StartInfo.Verb = "Open";
            p.StartInfo.CreateNoWindow = true;
            p.Start();

            // With bCzekaj, waits 2 seconds for the opening program to lock the file, then polls
            // CzyZajety until an exclusive open succeeds. Each poll sleeps at least 500 ms inside
            // CzyZajety, so the empty loop does not spin. If the file is never locked, the first
            // poll returns false and the wait ends.
            if (bCzekaj)
            {
                System.Threading.Thread.Sleep(2000);
                while (CzyZajety(file))
                {
                }
            }
        }

        /// <summary>
        /// Czy plik jest zajęty
        /// </summary>
        public static bool CzyZajety(string sPlik)
        {
            // Starts as busy, so any exception, such as a sharing violation or denied access,
            // leaves the answer true; a file that does not exist counts as free.
            bool bZajety = true;
            try
            {
                if (System.IO.File.Exists(sPlik))
                {
                    // These sleeps make a call take about 0.5 s when the file is busy and about 1
                    // s when it is free, which paces the polling loop in OtworzPlik.
                    System.Threading.Thread.Sleep(500);

                    // FileShare.None fails while another process holds the file open; reading
                    // lets a read-only file count as free.
                    using (FileStream stream = System.IO.File.Open(sPlik, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        bZajety = false;
                        stream.Close();
                        System.Threading.Thread.Sleep(500);
                    }
                }
                else
                    bZajety = false;
            }
            catch { }

            return bZajety;
        }

        /// <summary>
        /// Wydrukuj PDF w drukarce domyslnej
        /// </summary>
        public static void WydrukujPDFzPliku(string file)
        {
            // Shell PrintTo verb with a hidden window; WaitForExit(4000) gives the print handler
            // at most 4 seconds and then returns whether or not it finished, without stopping it.
            Process p = new Process();
            p.StartInfo.FileName = @file;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo.Verb = "PrintTo";
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            //Zakonczenie procesu druku                
            p.WaitForExit(4000);
        }

        /// <summary>
        /// Otwiera PDF z pliku
        /// </summary>
        public static void OtworzPDFzPliku(string file)
        {
            // Same shell Open start as OtworzPlik, with no waiting at all.
            Process p = new Process();
            p.StartInfo.FileName = @file;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            p.StartInfo.Verb = "Open";
            p.StartInfo.CreateNoWindow = true;
            p.Start();
        }

        /// <summary>
        /// Wydrukuj PDF w drukarce domyslnej
        /// </summary>
        public static void WydrukujPDF(byte[] b)
        {
            // A null array does nothing; otherwise the bytes go to a new uniquely named .pdf in
            // the temp folder, which is then passed to WydrukujPDFzPliku.
            if (b != null)
            {
                string file;

                //Unikalna nazwa pliku w celu uniknięcia redrukowania poprzednieg pliku
                do
                {
                    // GetTempPath ends with a directory separator, so plain concatenation gives a
                    // valid path; the loop repeats only if a file with that GUID name already
                    // exists.
                    file = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + @".pdf";
                } while (System.IO.File.Exists(file));

                // OpenWrite creates the file and the bytes are written one at a time; Close
                // releases the handle before the shell handler has to open the file.
                FileStream fs = System.IO.File.OpenWrite(file);

                for (int i = 0; i < b.Length; i++)
                {
                    fs.WriteByte(b[i]);
                }
                fs.Flush();
                fs.Close();

                WydrukujPDFzPliku(file);
            }
        }


        public static void PokazPDF(byte[] b)
        {
            // Same temp-file steps as WydrukujPDF, but the file is opened for viewing through
            // OtworzPDFzPliku, which returns at once.
            if (b != null)
            {
                string file;

                //Unikalna nazwa pliku w celu uniknięcia redrukowania poprzednieg pliku
                do
                {
                    file = System.IO.Path.GetTempPath() + Guid.NewGuid().ToString() + @".pdf";
                } while (System.IO.File.Exists(file));

                FileStream fs = System.IO.File.OpenWrite(file);

                for (int i = 0; i < b.Length; i++)
                {
                    fs.WriteByte(b[i]);
                }
                fs.Flush();
                fs.Close();

                OtworzPDFzPliku(file);
            }
        }
        /// <summary>
        /// Uruchamia SQL
        /// </summary>        
        public static bool RunSQL(SqlConnection connection, string sSQL, bool bWyswietlError = true)
        {
            // Runs a non-query on the caller's connection, which must already be open. Returns
            // true only when ExecuteNonQuery completes. With bWyswietlError the message is shown
            // and false returned; otherwise the exception goes to the caller.
            bool bOK = false;
            try
            {
                using (var cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = connection;
                    cmd.CommandText = sSQL;
                    cmd.ExecuteNonQuery();
                    bOK = true;
                }
            }
            catch (SqlException e)
            {
                // Both catch blocks behave the same: show and swallow when bWyswietlError is true,
                // rethrow when it is false.
                if (bWyswietlError)
                {
                    MessageBox.Show(e.Message);
                }
                else
                {
                    throw e;
                }
            }
            catch (Exception e)
            {
                if (bWyswietlError)
                {
                    MessageBox.Show(e.Message);
                }
                else
                {
                    throw e;
                }
            }
            return bOK;

        }

        /// <summary>
        /// Uruchamia SQL zwracając odczytane pole
        /// </summary>        
        public static int RunSQL(SqlConnection connection, string sSQL, string sPoleWynik, bool bWyswietlError = true)
        {
            // -2 remains the result both when the query yields no rows and when an error is shown
            // instead of thrown.
            int iWynik = -2;
            try
            {
                using (var cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = connection;
                    cmd.CommandText = sSQL;

                    using (var sqlReader1 = cmd.ExecuteReader())
                    {
                        if (sqlReader1.HasRows)
                        {
                            // Only the first row is read. The named column goes through ToString
                            // and int.Parse, so a stored 42 gives 42. A DBNull gives an empty
                            // string whose parse fails and is handled like any other error, and an
                            // unknown column name throws in the indexer.
                            if (sqlReader1.Read())
                            {
                                iWynik = int.Parse(sqlReader1[sPoleWynik].ToString());
                            }
                        }
                    }

                }
            }
            catch (SqlException e)
            {
                if (bWyswietlError)
                {
                    MessageBox.Show(e.Message);
                }
                else
                {
                    throw e;
                }
            }
            catch (Exception e)
            {
                if (bWyswietlError)
                {
                    MessageBox.Show(e.Message);
                }
                else
                {
                    throw e;
                }
            }

            return iWynik;
        }

        /// <summary>
        /// Uruchamia SQL zwracając odczytane pole
        /// </summary>        
        public static string RunSQLRetString(SqlConnection connection, string sSQL, string sPoleWynik, bool bWyswietlError = true)
        {
            // Returns the named column of the first row as text, or an empty string when there are
            // no rows; a DBNull value also yields an empty string through ToString.
            string sWynik = "";
            try
            {
                using (var cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = connection;
                    cmd.CommandText = sSQL;

                    using (var sqlReader1 = cmd.ExecuteReader())
                    {
                        if (sqlReader1.HasRows)
                        {
                            if (sqlReader1.Read())
                            {
                                sWynik = sqlReader1[sPoleWynik].ToString();
                            }
                        }
                    }

                }
            }
            catch (SqlException e)
            {
                if (bWyswietlError)
                {
                    MessageBox.Show(e.Message);
                }
                else
                {
                    throw e;
                }
                // After a shown error the result is reset to empty even if a value was read before
                // the failure, for example while the reader was being closed.
                sWynik = "";
            }
            catch (Exception e)
            {
                if (bWyswietlError)
                {
                    MessageBox.Show(e.Message);
                }
                else
                {
                    throw e;
                }
                sWynik = "";
            }

            return sWynik;
        }

        /// <summary>
        /// Zwraca tablicę danych z podanej komendy SQL
        /// </summary>
        public static DataTable GetData(SqlCommand command)
        {
            // Fill opens the command's connection if it is closed and closes it again afterwards,
            // while an already open connection stays open; only the first result set fills the
            // table.
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = command;

            DataTable data = new DataTable();
            adapter.Fill(data);

            return data;
        }

        /// <summary>
        /// Runs a text query on a caller-owned connection, opening it if needed and leaving it open
        /// afterwards, and loads the result set into a new DataTable.
        /// </summary>
        public static DataTable Result(
            string query,
            SqlParameter[] parameters,
            SqlConnection connection)
        {
            var result = new DataTable();

            try
            {
                using (var command = connection.CreateCommand())
                {
                    // A CommandTimeout of 0 means no time limit, so a long query blocks the
                    // calling thread until it ends.
                    command.CommandTimeout = 0;
                    command.CommandText = query;
                    command.CommandType = CommandType.Text;
                    if (null != parameters)
                    {
                        // ADO.NET lets a SqlParameter belong to only one command's collection, so
                        // passing the same parameter objects to a second call throws; null means
                        // no parameters.
                        command.Parameters.AddRange(parameters);
                    }

                    if (command.Connection.State != ConnectionState.Open)
                    {
                        command.Connection.Open();
                    }
                    using (var reader = command.ExecuteReader())
                    {
                        result.Load(reader);
                    }
                }
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// Opens its own connection from the string and disposes it after loading, so nothing stays
        /// open. A three-argument call binds here, not to the overload with the optional bCzySP,
        /// because C# prefers the candidate needing no default values.
        /// </summary>
        public static DataTable Result(
        string query,
        SqlParameter[] parameters,
        string connectionString)
        {
            var result = new DataTable();

            try
            {
                using (var connection = new SqlConnection(connectionString))
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {
                        command.CommandTimeout = 0;
                        command.CommandText = query;
                        command.CommandType = CommandType.Text;
                        if (null != parameters)
                        {
                            command.Parameters.AddRange(parameters);
                        }
                        using (var reader = command.ExecuteReader())
                        {
                            result.Load(reader);
                        }
                    }
                }
            }
            finally
            {
            }
            return result;
        }

        /// <summary>
        /// With bCzySP true, query is sent as a stored procedure name and the parameters bind by
        /// name; otherwise it matches the three-argument overload, so it is reached only by passing
        /// bCzySP explicitly.
        /// </summary>
        public static DataTable Result(
    string query,
    SqlParameter[] parameters,
    string connectionString,
    bool bCzySP=false)
        {
            var result = new DataTable();

            try
            {
                using (var connection = new SqlConnection(connectionString))
                {
                    connection.Open();

                    using (var command = connection.CreateCommand())
                    {
                        command.CommandTimeout = 0;
                        command.CommandText = query;
                        command.CommandType = bCzySP ? CommandType.StoredProcedure : CommandType.Text;
                        if (null != parameters)
                        {
                            command.Parameters.AddRange(parameters);
                        }
                        using (var reader = command.ExecuteReader())
                        {
                            result.Load(reader);
                        }
                    }
                }
            }
            finally
            {
            }
            return result;
        }

        
        /// <summary>
        /// Asks sp_CzyUserMaPrawo about the permission on a connection that must already be open;
        /// the answer is true exactly when the procedure returns at least one row, whatever that
        /// row holds.
        /// </summary>
        public static bool UserMaPrawoDo(
        SqlConnection connection,
        int idUsera,
        string sUprawnienie,
        string sModul)
        {
            bool bRetValue = false;
            try
            {
                using (var cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = connection;
                    cmd.CommandText = "EXEC sp_CzyUserMaPrawo @idUsera, @sUprawnienie, @sModul";
                    cmd.Parameters.AddWithValue("@idUsera", idUsera);
                    // Null strings become empty strings because a parameter whose value is null is
                    // not sent, and the call would then fail for a missing argument.
                    cmd.Parameters.AddWithValue("@sUprawnienie", (object)sUprawnienie ?? string.Empty);
                    cmd.Parameters.AddWithValue("@sModul", (object)sModul ?? string.Empty);

                    using (var sqlReader1 = cmd.ExecuteReader())
                    {
                        if (sqlReader1.HasRows)
                        {
                            bRetValue = true;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
            }
            // Any exception, including a closed connection or a missing procedure, is swallowed
            // and reported as no permission.
            return bRetValue;
        }

        /// <summary>
        /// Same check with idMagazynu passed as a fourth procedure argument; errors and empty
        /// results likewise give false.
        /// </summary>
        public static bool UserMaPrawoDo(
      SqlConnection connection,
      int idUsera,
      string sUprawnienie,
      string sModul,
      int idMagazynu)
        {
            bool bRetValue = false;
            try
            {
                using (var cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = connection;
                    cmd.CommandText = "EXEC sp_CzyUserMaPrawo @idUsera, @sUprawnienie, @sModul, @idMagazynu";
                    cmd.Parameters.AddWithValue("@idUsera", idUsera);
                    cmd.Parameters.AddWithValue("@sUprawnienie", (object)sUprawnienie ?? string.Empty);
                    cmd.Parameters.AddWithValue("@sModul", (object)sModul ?? string.Empty);
                    cmd.Parameters.AddWithValue("@idMagazynu", idMagazynu);

                    using (var sqlReader1 = cmd.ExecuteReader())
                    {
                        if (sqlReader1.HasRows)
                        {
                            bRetValue = true;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            finally
            {
            }
            return bRetValue;
        }
    }
}
