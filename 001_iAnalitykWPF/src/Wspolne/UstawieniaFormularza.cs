/*
 * Holds one form's settings as plain auto-properties with no validation: a caption with widths, an
 * SQL query, selected filters, sale-channel flags, a date range, and database field and table
 * names. They are meant to be saved and restored through data-contract serialization.
 */
using System;

namespace i_Analityk_WPF.Wspolne
{
    /// <summary>
    /// Serialization is opt-in, so only members marked DataMember are written. Each member is
    /// stored under its property name, so renaming one stops previously saved values from loading
    /// into it.
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class UstawieniaFormularza
    {
        [System.Runtime.Serialization.DataMember()]
        public string Napis { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public bool WynikTest { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public double SzerokoscNapisu { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public double szerokoscAutocompleteBox { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string ZapytanieSql { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string SNazwa { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string SId { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string WybraneFiltry { get; set; }

        /// <summary>
        /// And and Or are independent flags, and nothing in this class keeps them mutually
        /// exclusive.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public bool And { get; set; }
        [System.Runtime.Serialization.DataMember()]
        public bool Or { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public bool PozycjaDoSprzedazyInternetowej { get; set; }
        [System.Runtime.Serialization.DataMember()]
        public bool PozycjaDoSprzedazyMobilnej { get; set; }
        [System.Runtime.Serialization.DataMember()]
        public bool PozycjaDoSprzedazyAukcyjnej { get; set; }

        /// <summary>
        /// Nothing here checks that DataOd falls on or before DataDo.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public DateTime DataOd { get; set; }
        [System.Runtime.Serialization.DataMember()]
        public DateTime DataDo { get; set; }
        [System.Runtime.Serialization.DataMember()]
        public int DataItem { get; set; }

        [System.Runtime.Serialization.DataMember()]
        public string PoleDB { get; set; }
        [System.Runtime.Serialization.DataMember()]
        public string TabelaDB { get; set; }
    }
}
