/*
 * Static helpers used across the add-on: XML entity escaping, Polish month names, working-day date
 * arithmetic, Base64 and XmlSerializer string conversion, file reading, opening and printing files
 * through the Windows shell, and ADO.NET query wrappers. Working days skip weekends, a fixed
 * list of day-and-month holidays, Easter Monday and Corpus Christi. The SQL helpers share one
 * pattern: build a command, run it, and
 * by default absorb any exception and return a fallback value (false, -2, an empty string or an
 * empty table), so callers must check the result rather than catch. Methods taking a SqlConnection
 * need it already open, except GetData and the first Result overload, which open it themselves.
 * The PDF helpers write bytes to a uniquely named temp file and pass that path to the shell
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

namespace Pomocne
{
    [ComVisible(false)]
    public class PomocneHTML
    {
        /// <summary>
        /// Replaces &amp;, &lt;, &gt;, double and single quotes with their XML entities. Existing
        /// "&amp;amp;" sequences are first swapped for a token, so the general &amp; replacement
        /// does not turn them into "&amp;amp;amp;". The &amp; step runs before the others because
        /// their replacements themselves contain &amp;. Example: "a &amp; b &amp;amp; &lt;c&gt;"
        /// becomes "a &amp;amp; b &amp;amp; &amp;lt;c&amp;gt;". Other entities already in the text,
        /// such as "&amp;lt;", are escaped again to "&amp;amp;lt;". A null input throws on the
        /// first Replace.
        /// </summary>
        public static string ConvertXHTMLEntities(string input)
        {
            string output;


            output = input;
            output = output.Replace("&amp;", "amp_token");
            output = output.Replace("&", "&amp;");
            output = output.Replace("amp_token", "&amp;");
            output = output.Replace("<", "&lt;");
            output = output.Replace(">", "&gt;");
            output = output.Replace("\"", "&quot;");
            output = output.Replace("'", "&apos;");

            return output;
        }
            
    }

    [ComVisible(false)]
    public class Pomocne
    {
        /// <summary>
        /// Maps 1–12 to month names. Any other value returns a fixed message string instead of
        /// throwing, so the caller gets text back for bad input too.
        /// </summary>
        public static string NazwaMiesiaca(int i)
        {
            switch (i)
            {
                case 1:
                    return "Styczeń";
                case 2:
                    return "Luty";
                case 3:
                    return "Marzec";
                case 4:
                    return "Kwiecień";
                case 5:
                    return "Maj";
                case 6:
                    return "Czerwiec";
                case 7:
                    return "Lipiec";
                case 8:
                    return "Sierpień";
                case 9:
                    return "Wrzesień";
                case 10:
                    return "Październik";
                case 11:
                    return "Listopad";
                case 12:
                    return "Grudzień";
                default:
                    return "Brak takiego miesiąca";

            }
        }

        /// <summary>
        /// Dodawanie do zadanej daty wymaganej liczby dni roboczych
        /// </summary>
        public static DateTime DodajDniRoboczych(DateTime startDate, int iIleDni)
        {
            DateTime result = startDate;
            // Each step moves one calendar day forward, then keeps moving while CzyDzienWolny
            // reports a day off, so every counted day lands on a working day. The start date
            // itself is never checked. Example: Thursday 5 Jan 2023 plus 1 reaches 6 Jan (a listed
            // holiday), then 7 and 8 (weekend), and returns Monday 9 Jan. A zero or negative
            // iIleDni skips the loop and returns startDate unchanged, time of day included.
            for (int i = 1; i <= iIleDni; i++)
            {
                result = result.AddDays(1);
                while (CzyDzienWolny(result))
                {
                    result = result.AddDays(1);
                }
            }
            return result;
        }

        /// <summary>
        /// Odejmijwanie od zadanej daty wymaganej liczby dni roboczych
        /// </summary>
        public static DateTime OdejmijDniRoboczych(DateTime startDate, int iIleDni)
        {
            DateTime result = startDate;
            // Mirrors DodajDniRoboczych, stepping backwards. Example: Monday 9 Jan 2023 minus 1
            // skips Sunday 8, Saturday 7 and holiday Friday 6, returning Thursday 5 Jan. Zero or
            // negative counts return startDate.
            for (int i = 1; i <= iIleDni; i++)
            {
                result = result.AddDays(-1);
                while (CzyDzienWolny(result))
                {
                    result = result.AddDays(-1);
                }
            }
            return result;
        }

        /// <summary>
        /// Sprawdzanie czy dany dzień jest dniem wolnym:
        /// soboty, niedziele, święta
        /// </summary>
        static bool CzyDzienWolny(DateTime currentDate)
        {
            bool bResult = false;
            switch (currentDate.DayOfWeek)
            {
                case DayOfWeek.Saturday:
                    bResult = true;
                    break;
                case DayOfWeek.Sunday:
                    bResult = true;
                    break;
                default:
                    // Nine holidays are matched on day and month, and the two movable ones that fall
                    // on a weekday through CzySwietoRuchome. A holiday falling on a weekend is
                    // already caught by the cases above. The trailing "|| false" does not change
                    // the result.
                    if (currentDate.Day == 1 && currentDate.Month == 1 ||
                        currentDate.Day == 6 && currentDate.Month == 1 ||
                        currentDate.Day == 1 && currentDate.Month == 5 ||
                        currentDate.Day == 3 && currentDate.Month == 5 ||
                        currentDate.Day == 15 && currentDate.Month == 8 ||
                        currentDate.Day == 1 && currentDate.Month == 11 ||
                        currentDate.Day == 11 && currentDate.Month == 11 ||
                        currentDate.Day == 25 && currentDate.Month == 12 ||
                        currentDate.Day == 26 && currentDate.Month == 12 ||
                        CzySwietoRuchome(currentDate) ||
                        false)
                        bResult = true;
                    break;
            }

            return bResult;

        }

        /// <summary>
        /// Poniedziałek Wielkanocny i Boże Ciało: 1 i 60 dni po Wielkanocy, liczonej z daty
        /// gregoriańskiej (algorytm Meeusa/Jonesa/Butchera).
        /// </summary>
        static bool CzySwietoRuchome(DateTime data)
        {
            int a = data.Year % 19, b = data.Year / 100, c = data.Year % 100;
            int h = (19 * a + b - b / 4 - (b - (b + 8) / 25 + 1) / 3 + 15) % 30;
            int l = (32 + 2 * (b % 4) + 2 * (c / 4) - h - c % 4) % 7;
            int m = (a + 11 * h + 22 * l) / 451;
            DateTime wielkanoc = new DateTime(data.Year, (h + l - 7 * m + 114) / 31, (h + l - 7 * m + 114) % 31 + 1);
            return data.Date == wielkanoc.AddDays(1) || data.Date == wielkanoc.AddDays(60);
        }

        /// <summary>
        /// Obliczanie liczby dni roboczych między wskazanymi datami
        /// </summary>
        public static int IleDniRoboczych(DateTime startDate, DateTime endDate)
        {
            int iNumberOfWorkingDays = 0;

            // ts.Days counts whole days and drops any time-of-day remainder. Start at 10:00 and
            // end the next day at 09:00 gives 0, so only the start day is examined.
            TimeSpan ts = endDate.Subtract(startDate);
            // Both ends are included. Example: 2 Jan 2023 (Monday) to 6 Jan 2023 (Friday) checks
            // five days; 6 Jan is a listed holiday, so the result is 4. If endDate is before
            // startDate, ts.Days is negative, the loop never runs, and the method returns 0.
            for (int i = 0; i <= ts.Days; i++)
            {
                DateTime curentDay = startDate.AddDays(i);
                // Saturday and Sunday have no case, so they are never counted. Each weekday case
                // repeats the holiday list from CzyDzienWolny and leaves the switch without
                // counting when the date matches, so the two lists must be edited together to give
                // matching answers.
                switch (curentDay.DayOfWeek)
                {
                    case DayOfWeek.Monday:
                        if (curentDay.Day == 1 && curentDay.Month == 1 ||
                        curentDay.Day == 6 && curentDay.Month == 1 ||
                        curentDay.Day == 1 && curentDay.Month == 5 ||
                        curentDay.Day == 3 && curentDay.Month == 5 ||
                        curentDay.Day == 15 && curentDay.Month == 8 ||
                        curentDay.Day == 1 && curentDay.Month == 11 ||
                        curentDay.Day == 11 && curentDay.Month == 11 ||
                        curentDay.Day == 25 && curentDay.Month == 12 ||
                        curentDay.Day == 26 && curentDay.Month == 12 ||
                        CzySwietoRuchome(curentDay) ||
                        false)
                            break;
                        iNumberOfWorkingDays++;
                        break;
                    case DayOfWeek.Tuesday:
                        if (curentDay.Day == 1 && curentDay.Month == 1 ||
                        curentDay.Day == 6 && curentDay.Month == 1 ||
                        curentDay.Day == 1 && curentDay.Month == 5 ||
                        curentDay.Day == 3 && curentDay.Month == 5 ||
                        curentDay.Day == 15 && curentDay.Month == 8 ||
                        curentDay.Day == 1 && curentDay.Month == 11 ||
                        curentDay.Day == 11 && curentDay.Month == 11 ||
                        curentDay.Day == 25 && curentDay.Month == 12 ||
                        curentDay.Day == 26 && curentDay.Month == 12 ||
                        CzySwietoRuchome(curentDay) ||
                        false)
                            break;
                        iNumberOfWorkingDays++;
                        break;
                    case DayOfWeek.Wednesday:
                        if (curentDay.Day == 1 && curentDay.Month == 1 ||
                        curentDay.Day == 6 && curentDay.Month == 1 ||
                        curentDay.Day == 1 && curentDay.Month == 5 ||
                        curentDay.Day == 3 && curentDay.Month == 5 ||
                        curentDay.Day == 15 && curentDay.Month == 8 ||
                        curentDay.Day == 1 && curentDay.Month == 11 ||
                        curentDay.Day == 11 && curentDay.Month == 11 ||
                        curentDay.Day == 25 && curentDay.Month == 12 ||
                        curentDay.Day == 26 && curentDay.Month == 12 ||
                        CzySwietoRuchome(curentDay) ||
                        false)
                            break;
                        iNumberOfWorkingDays++;
                        break;
                    case DayOfWeek.Thursday:
                        if (curentDay.Day == 1 && curentDay.Month == 1 ||
                        curentDay.Day == 6 && curentDay.Month == 1 ||
                        curentDay.Day == 1 && curentDay.Month == 5 ||
                        curentDay.Day == 3 && curentDay.Month == 5 ||
                        curentDay.Day == 15 && curentDay.Month == 8 ||
                        curentDay.Day == 1 && curentDay.Month == 11 ||
                        curentDay.Day == 11 && curentDay.Month == 11 ||
                        curentDay.Day == 25 && curentDay.Month == 12 ||
                        curentDay.Day == 26 && curentDay.Month == 12 ||
                        CzySwietoRuchome(curentDay) ||
                        false)
                            break;
                        iNumberOfWorkingDays++;
                        break;
                    case DayOfWeek.Friday:
                        if (curentDay.Day == 1 && curentDay.Month == 1 ||
                        curentDay.Day == 6 && curentDay.Month == 1 ||
                        curentDay.Day == 1 && curentDay.Month == 5 ||
                        curentDay.Day == 3 && curentDay.Month == 5 ||
                        curentDay.Day == 15 && curentDay.Month == 8 ||
                        curentDay.Day == 1 && curentDay.Month == 11 ||
                        curentDay.Day == 11 && curentDay.Month == 11 ||
                        curentDay.Day == 25 && curentDay.Month == 12 ||
                        curentDay.Day == 26 && curentDay.Month == 12 ||
                        CzySwietoRuchome(curentDay) ||
                        false)
                            break;
                        iNumberOfWorkingDays++;
                        break;
                }
            }
            return iNumberOfWorkingDays;
        }




        /// <summary>
        /// Kodowanie do 64
        /// </summary>
        public static string EncodeTo64(string toEncode)
        {
            // UTF-8, the encoding DecodeFrom64 reads back. Example: "AB" becomes the Base64 string
            // "QUI=". A null input throws ArgumentNullException.
            byte[] toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(toEncode);
            return System.Convert.ToBase64String(toEncodeAsBytes);
        }

        /// <summary>
        /// Dekodowanie z 64
        /// </summary>
        public static string DecodeFrom64(string encodedData)
        {
            // Text that is not valid Base64 throws FormatException, and null throws
            // ArgumentNullException.
            byte[] encodedDataAsBytes = System.Convert.FromBase64String(encodedData);
            return System.Text.Encoding.UTF8.GetString(encodedDataAsBytes);
        }

        /// <summary>
        ///  Serialize an object into an XML string
        /// </summary>
        public static string XmlSerializeToString(object objectInstance)
        {
            // Uses the instance's runtime type, so a derived object is written with its own
            // members and root element. XmlSerializer needs a public type with a public
            // parameterless constructor, and a null instance throws at GetType.
            var serializer = new XmlSerializer(objectInstance.GetType());
            var sb = new StringBuilder();

            // StringWriter reports UTF-16, so the XML declaration inside the returned string names
            // utf-16.
            using (TextWriter writer = new StringWriter(sb))
            {
                serializer.Serialize(writer, objectInstance);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Reconstruct an object from an XML string
        /// </summary>
        public static T XmlDeserializeFromString<T>(string objectData)
        {
            // Deserializes with typeof(T), so the cast cannot fail once Deserialize succeeds.
            return (T)(XmlDeserializeFromString(objectData,
typeof(T)));
        }

        public static object XmlDeserializeFromString(string objectData,
Type type)
        {
            // Malformed XML, or a root element that does not match type, surfaces as
            // InvalidOperationException from Deserialize; nothing here catches it.
            var serializer = new XmlSerializer(type);
            object result;

            using (TextReader reader = new StringReader(objectData))
            {
                result = serializer.Deserialize(reader);
            }

            return result;
        }

        /// <summary>
        /// Wczytanie pliku
        /// </summary>
        public static byte[] WczytajPlik(string sPlik)
        {
            byte[] buffer;

            // Opens the file read-only; a missing path throws FileNotFoundException. The buffer is
            // sized from Length and filled by one Read call. The explicit Close is repeated by the
            // using block's Dispose.
            using (FileStream fileStream = new FileStream(sPlik, FileMode.Open, FileAccess.Read))
            {
                //odczyt do tablicy bajtów
                
                    buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, (int)fileStream.Length);
                fileStream.Close();

            }
            return buffer;
        }


        /// <summary>
        /// Otwieranie pliku domyślną aplikacją (bCzekaj - czy czekamy na zamknięcie aplikacji).
        /// </summary>
        public static void OtworzPlik(string file, bool bCzekaj = false)
        {
            // ProcessStartInfo in .NET Framework defaults UseShellExecute to true, so FileName
            // goes to the Windows shell. The "Open" verb then starts whatever application is
            // registered for the file's extension.
            Process p = new Process();

            p.StartInfo.FileName = @file;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            p.StartInfo.Verb = "Open";
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            p.Dispose();

            // With bCzekaj, the method waits 2 s for the application to take the file, then polls
            // CzyZajety until no other process holds the file open. Each poll on an existing file
            // already sleeps at least 500 ms, which is why the loop body is empty. The calling
            // thread is blocked the whole time; the method returns once the file is released or
            // deleted.
            if(bCzekaj)
            {
                Thread.Sleep(2000);
                while (CzyZajety(file))
                {
                   
                }

            }

        }

        /// <summary>
        /// Sprawdzanie czy plik jest otwarty
        /// </summary>
        public static bool CzyZajety(string sPlik)
        {
            // Starts as busy, so any exception — for example a sharing violation while another
            // process holds the file — is caught and reported as busy.
            bool bResult = true;
            try
            {
                // A file that does not exist counts as not busy.
                if (File.Exists(sPlik))
                {
                    // Sleeps 500 ms before the open and again after a successful one, so one check
                    // takes at least 500 ms, and about 1 s when the file is free. Opening with
                    // FileShare.None fails while another process holds the file open; reading
                    // lets a read-only file count as free.
                    Thread.Sleep(500);
                    using (FileStream fileStream = File.Open(sPlik, FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        bResult = false;
                        fileStream.Close();
                        Thread.Sleep(500);
                    }
                }
                else
                {
                    bResult = false;

                }
            }
            catch
            {
            }
            return bResult;
        }


        /// <summary>
        /// Drukowanie pliku PDF
        /// </summary>
        public static void WydrukujPDFzPliku(string file)
        {

            // Same shell launch as OtworzPlik, but with the "PrintTo" verb and a hidden window.
            Process p = new Process();

            p.StartInfo.FileName = @file;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo.Verb = "PrintTo";
            p.StartInfo.CreateNoWindow = true;
            p.Start();

            // Waits at most 4 s for the launched process, then returns whether or not it has
            // exited; the process is not stopped.
            p.WaitForExit(4000);
            p.Dispose();

        }

            
        /// <summary>
        /// Opens the file in its registered viewer through the shell and returns at once, without
        /// waiting.
        /// </summary>
        public static void OtworzPDFzPliku(string file)
        {

            Process p = new Process();

            p.StartInfo.FileName = @file;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            p.StartInfo.Verb = "Open";
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            p.Dispose();


        }

        


        /// <summary>
        /// Wydrukowanie PDF przekazanego jako bajty
        /// </summary>
        public static void WydrukujPDF(byte[] b)
        {
            // A null array is ignored and nothing is written.
            if (b != null)
            {
                string path;
                // Generates GUID-named paths in the temp folder until one is found that does not
                // exist yet.
                do
                {
                    path = Path.GetTempPath() + Guid.NewGuid().ToString() + ".pdf";
                } while (File.Exists(path));

                FileStream stream = File.OpenWrite(path);
                for (int i = 0; i < b.Length; i++)
                {
                    stream.WriteByte(b[i]);
                }
                // The stream is flushed and closed before the path is handed on, so the printing
                // application opens the complete file.
                stream.Flush();
                stream.Close();

                WydrukujPDFzPliku(path);
            }
        }

        /// <summary>
        /// Same temp-file steps as WydrukujPDF, but the file is opened for viewing instead of
        /// printed.
        /// </summary>
        public static void PokazPDF(byte[] b)
        {
            if (b != null)
            {
                string path;
                do
                {
                    path = Path.GetTempPath() + Guid.NewGuid().ToString() + ".pdf";
                } while (File.Exists(path));

                FileStream stream = File.OpenWrite(path);
                for (int i = 0; i < b.Length; i++)
                {
                    stream.WriteByte(b[i]);
                }
                stream.Flush();
                stream.Close();

                OtworzPDFzPliku(path);
            }
        }



        /// <summary>
        /// Runs a statement that returns no rows on a connection the caller has already opened.
        /// Returns true once ExecuteNonQuery completes.
        /// </summary>
        public static bool RunSQL(SqlConnection connection, string sSQL, bool bWyswietlError = true )
        {
            bool bResult = false;
            try
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = connection;
                    cmd.CommandText = sSQL;
                    cmd.ExecuteNonQuery(); 
                    bResult = true;
                }
            }
            catch (SqlException sqlexc)
            {
                // With bWyswietlError true (the default), the exception is swallowed and the
                // method returns false. With false, it is rethrown to the caller. The SqlException
                // branch and the general branch behave the same way.
                if(bWyswietlError)
                {
                }
                else
                {
                    throw sqlexc;
                }
            }
            catch (Exception ex)
            {
                if (bWyswietlError)
                {
                }
                else
                {
                    throw ex;
                }
            }


            return bResult;
        }


        /// <summary>
        /// Returns the named column of the first row as an int. Returns -2 when there are no rows,
        /// or when an error is swallowed. The value goes through ToString and Int32.Parse, so
        /// DBNull becomes "" and a decimal value keeps its fraction digits; both fail to parse and,
        /// with bWyswietlError true, end as -2. A column name missing from the result is handled
        /// the same way. Example: "SELECT COUNT(*) AS Ile FROM T" with sPoleWynik "Ile" over 7 rows
        /// returns 7.
        /// </summary>
        public static int RunSQL(SqlConnection connection, string sSQL, string sPoleWynik, bool bWyswietlError = true)
        {
            int iWynik = -2;
            try
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = connection;
                    cmd.CommandText = sSQL;

                    using (SqlDataReader cmdReader = cmd.ExecuteReader())
                    {
                        if (cmdReader.HasRows)
                        {
                            if (cmdReader.Read())
                            {
                                iWynik = Int32.Parse(cmdReader[sPoleWynik].ToString());
                            }
                        }
                    }
                }
            }
            catch (SqlException sqlexc)
            {
                if (bWyswietlError)
                {
                }
                else
                {
                    throw sqlexc;
                }
            }
            catch (Exception ex)
            {
                if (bWyswietlError)
                {
                }
                else
                {
                    throw ex;
                }
            }

            return iWynik;
        }

        /// <summary>
        /// Same as the int overload, but returns the column text without parsing it. No rows, a
        /// DBNull value or a swallowed error all give "".
        /// </summary>
        public static string RunSQLRetString(SqlConnection connection, string sSQL, string sPoleWynik, bool bWyswietlError = true)
        {
            string sWynik = "";
            try
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = connection;
                    cmd.CommandText = sSQL;

                    using (SqlDataReader cmdReader = cmd.ExecuteReader())
                    {
                        if (cmdReader.HasRows)
                        {
                            if (cmdReader.Read())
                            {
                                sWynik = cmdReader[sPoleWynik].ToString();
                            }
                        }
                    }
                }
            }
            catch (SqlException sqlexc)
            {
                if (bWyswietlError)
                {
                }
                else
                {
                    throw sqlexc;
                }
                sWynik = "";
            }
            catch (Exception ex)
            {
                if (bWyswietlError)
                {
                }
                else
                {
                    throw ex;
                }
                sWynik = "";
            }

            return sWynik;
        }

        /// <summary>
        /// The adapter opens a closed connection for the fill and closes it again afterwards; a
        /// connection that was already open stays open. Exceptions are not caught here.
        /// </summary>
        public static DataTable GetData(SqlCommand command)
        {
            SqlDataAdapter dataAdapter = new SqlDataAdapter();
            dataAdapter.SelectCommand = command;

            DataTable table = new DataTable();
            dataAdapter.Fill(table);
            return table;
        }

        /// <summary>
        /// Loads a query result into a DataTable over a caller-owned connection. Opens the
        /// connection if needed and leaves it open afterwards. Any failure is swallowed, and the
        /// table is returned as it stood at that point, so an error and an empty result look alike
        /// to the caller.
        /// </summary>
        public static DataTable Result(string query, SqlParameter[] parameters, SqlConnection connection)
        {
            DataTable dtSource = new DataTable();
            try
            {
                using (SqlCommand cmd = connection.CreateCommand())
                {
                    // A timeout of 0 means no limit, so a slow query blocks the caller until the
                    // server finishes.
                    cmd.CommandTimeout = 0; // nieograniczony czas
                    cmd.CommandText = query;
                    cmd.CommandType = CommandType.Text;
                    // Null means the query runs with no parameters.
                    if (parameters != null)
                    {
                        cmd.Parameters.AddRange(parameters);
                    }
                    if (cmd.Connection.State != ConnectionState.Open)
                        cmd.Connection.Open();
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        dtSource.Load(dr);
                    }
                }
            }
            catch
            {

            }
            return dtSource;
        }

        /// <summary>
        /// Same as the overload above, but creates, opens and disposes its own connection on every
        /// call.
        /// </summary>
        public static DataTable Result(string query, SqlParameter[] parameters, string connectionString)
        {
            DataTable dtSource = new DataTable();
            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                    using (SqlCommand cmd = connection.CreateCommand())
                    {
                        cmd.CommandTimeout = 0; // nieograniczony czas
                        cmd.CommandText = query;
                        cmd.CommandType = CommandType.Text;
                        if (parameters != null)
                        {
                            cmd.Parameters.AddRange(parameters);
                        }
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            dtSource.Load(dr);
                        }

                    }

                }
            }

            catch (Exception)
            {

            }
            return dtSource;
        }

        /// <summary>
        /// With bCzySP true, query is taken as a stored procedure name. A call with only three
        /// arguments binds to the overload above, because C# prefers the candidate that needs no
        /// default arguments. So this overload runs only when bCzySP is passed explicitly.
        /// </summary>
        public static DataTable Result(string query, SqlParameter[] parameters, string connectionString, bool bCzySP = false)
        {
            DataTable dtSource = new DataTable();
            try
            {
                using (SqlConnection connection = new SqlConnection(connectionString))
                {
                    connection.Open();
                    using (SqlCommand cmd = connection.CreateCommand())
                    {
                        cmd.CommandTimeout = 0; // nieograniczony czas
                        cmd.CommandText = query;
                        if (bCzySP)
                            cmd.CommandType = CommandType.StoredProcedure;
                        else
                            cmd.CommandType = CommandType.Text;
                        if (parameters != null)
                        {
                            cmd.Parameters.AddRange(parameters);
                        }
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            dtSource.Load(dr);
                        }

                    }

                }
            }

            catch (Exception)
            {

            }
            return dtSource;
        }





        #region User.Praiwa.Uprawnienia

        /// <summary>
        /// Asks sp_CzyUserMaPrawo whether idUsera holds sUprawnienie in sModul. Access counts as
        /// granted when the procedure returns any row at all, whatever the row contains. Null names
        /// are sent as "". Any failure, including a closed connection, returns false, so an error
        /// means no access.
        /// </summary>
        public static bool UserMaPrawoDo(SqlConnection connection, int idUsera, string sUprawnienie, string sModul)
        {
            bool bResult = false;
            try
            {

                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = connection;

                    // In a text command, a batch that starts with a procedure name runs that
                    // procedure, so no EXEC keyword is needed.
                    cmd.CommandText = "sp_CzyUserMaPrawo @idUsera, @sUprawnienie, @sModul";
                    cmd.Parameters.AddWithValue("@idUsera", idUsera);
                    cmd.Parameters.AddWithValue("@sUprawnienie", sUprawnienie ?? "");
                    cmd.Parameters.AddWithValue("@sModul", sModul ?? "");

                    using (SqlDataReader cmdReader = cmd.ExecuteReader())
                    {

                        if (cmdReader.HasRows)
                        {
                            bResult = true;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return bResult;
        }

        /// <summary>
        /// Same check, with idMagazynu passed to the procedure as a fourth argument. The same rules
        /// apply: any returned row grants access, and any error returns false.
        /// </summary>
        public static bool UserMaPrawoDo(SqlConnection connection, int idUsera, string sUprawnienie, string sModul, int idMagazynu)
        {
            bool bResult = false;
            try
            {

                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = connection;

                    cmd.CommandText = "sp_CzyUserMaPrawo @idUsera, @sUprawnienie, @sModul, @idMagazynu";
                    cmd.Parameters.AddWithValue("@idUsera", idUsera);
                    cmd.Parameters.AddWithValue("@sUprawnienie", sUprawnienie ?? "");
                    cmd.Parameters.AddWithValue("@sModul", sModul ?? "");
                    cmd.Parameters.AddWithValue("@idMagazynu", idMagazynu);

                    using (SqlDataReader cmdReader = cmd.ExecuteReader())
                    {

                        if (cmdReader.HasRows)
                        {
                            bResult = true;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return bResult;
        }


        #endregion


    }

}
