/*
 * Stand-in for the licence server's client (a web service the maker runs), which can't be had
 * here. It always refuses: PobierzLicencje confirms no key and returns null, and StartTransakcji
 * starts no purchase and throws. No key is ever made here.
 */
using System;

namespace DlaNexo_WPF.GenLicWS_v4
{
    public class LicGen_v4
    {
        /// <summary>
        /// Asks the server to confirm a pasted key for this program and client, with or without the
        /// licence areas (the modules). The server answers with the licence and its terms, or with
        /// null when it refuses; this stand-in refuses.
        /// </summary>
        public OdpowiedzLicencji PobierzLicencje(string guidProgramu, string nip, string nrLicencji, string klucz, bool czySaObszary)
        {
            return null;
        }

        /// <summary>Registers a purchase and returns its id; this stand-in registers none.</summary>
        public Guid StartTransakcji(string nrProgramu, string nip, string guidTransakcji, string email)
        {
            throw new InvalidOperationException("Serwer licencji jest niedostępny.");
        }
    }

    /// <summary>The licence the server issues: the encrypted licence and its terms.</summary>
    public class OdpowiedzLicencji
    {
        public string Licencja { get; set; }
        public bool CzyDemo { get; set; }
        public DateTime DataWaznosci { get; set; }
        public int IleStanowisk { get; set; }
        public string NrLicencji { get; set; }
        public string DaneDystrybutora { get; set; }
    }
}
