/*
 * Encrypts the data the program passes between its parts and keeps: the connection string, the
 * signed-in user ("<Osoba_Id>|<name>|<password>") and the licence. AES-256 in CBC mode with a key
 * derived in code (PBKDF2); each result is Base64 of a fresh random IV followed by the cipher
 * text, so Deszyfrujv2 reverses only what Szyfrujv2 made, gives "" for null or empty input and
 * throws on anything else.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Pomocne
{
    public static class Szyfrowanie
    {
        private static readonly byte[] klucz = new Rfc2898DeriveBytes("i-Analityk v2",
            Encoding.UTF8.GetBytes("Pomocne.Szyfrowanie"), 10000).GetBytes(32);

        public static string Szyfrujv2(string tekst)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = klucz;
                aes.GenerateIV();
                using (MemoryStream wynik = new MemoryStream())
                {
                    wynik.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream szyfr = new CryptoStream(wynik, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] dane = Encoding.UTF8.GetBytes(tekst);
                        szyfr.Write(dane, 0, dane.Length);
                    }
                    return Convert.ToBase64String(wynik.ToArray());
                }
            }
        }

        public static string Deszyfrujv2(string tekst)
        {
            if (string.IsNullOrEmpty(tekst)) return "";
            byte[] dane = Convert.FromBase64String(tekst);
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(dane, iv, iv.Length);
                using (ICryptoTransform deszyfrator = aes.CreateDecryptor(klucz, iv))
                {
                    byte[] jawne = deszyfrator.TransformFinalBlock(dane, iv.Length, dane.Length - iv.Length);
                    return Encoding.UTF8.GetString(jawne);
                }
            }
        }
    }
}
