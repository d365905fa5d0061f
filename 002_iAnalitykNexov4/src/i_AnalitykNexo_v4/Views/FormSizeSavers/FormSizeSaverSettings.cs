/*
 * Holds a window's size, position and maximized flag, and round-trips them through one string:
 * Newtonsoft.Json serializes the object, the text is UTF-8 encoded, then Base64 encoded, and
 * FromString undoes those steps in reverse order.
 */
using Newtonsoft.Json;
using System;
using System.Text;
namespace i_AnalitykNexo_v4.Views.FormSizeSavers
{
    [Serializable]
    internal class FormSizeSaverSettings
    {
        /// <summary>
        /// All fields start at zero or false, which is also what FromString returns on any failure.
        /// </summary>
        public double Height = 0d;

        public double Width = 0d;

        public double YLoc = 0d;

        public double XLoc = 0d;

        public bool Maximized = false;

        /// <summary>
        /// Creates a base64 string containing these settings. This string can be passed to FromString to get a new copy of these settings.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string json = JsonConvert.SerializeObject(this);
            byte[] buffer = Encoding.UTF8.GetBytes(json);

            // Base64 output uses only letters, digits, '+', '/' and '=', so the result can be
            // stored as plain text.
            return Convert.ToBase64String(buffer);
        }

        /// <summary>
        /// Tries to create a new copy of FormSizeSaverSettings based on a string created by ToString(). If this operation fails, a blank copy of settings is created instead.
        /// </summary>
        /// <param name="value"></param>
        internal static FormSizeSaverSettings FromString(string value)
        {
            try
            {
                string json = Encoding.UTF8.GetString(Convert.FromBase64String(value));
                // The ?? covers input that decodes to the JSON literal null. Malformed Base64 or
                // JSON throws and lands in the catch.
                return JsonConvert.DeserializeObject<FormSizeSaverSettings>(json) ?? new FormSizeSaverSettings();
            }
            catch
            {
                // Any failure, including a null or empty input, yields zeroed settings instead of
                // an exception.
                return new FormSizeSaverSettings();
            }
        }
    }
}
