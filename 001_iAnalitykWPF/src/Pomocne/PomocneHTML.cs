/*
 * Escapes text for XHTML, turning &, <, >, double quotes and single quotes into entities while
 * leaving an existing &amp; as it is.
 */
using System;

namespace Pomocne
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class PomocneHTML
    {
        public static string ConvertXHTMLEntities(string input)
        {
            string ret = input;
            // Example: "a &amp; b & c" becomes "a &amp; b &amp; c".
            ret = System.Text.RegularExpressions.Regex.Replace(ret, "&(?!amp;)", "&amp;");
            ret = ret.Replace("<", "&lt;");
            ret = ret.Replace(">", "&gt;");
            ret = ret.Replace("\"", "&quot;");
            ret = ret.Replace("'", "&apos;");
            return ret;

        }
    }
}
