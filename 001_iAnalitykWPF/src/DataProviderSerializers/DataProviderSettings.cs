/*
 * What DataProviderSerializer writes and reads: a pivot layout's description lists, aggregate
 * level and position and deferred-update flag. Its DataContract namespace comes from this CLR
 * namespace, so saved layouts depend on it staying where it is.
 */
using System.Runtime.Serialization;
using Telerik.Pivot.Core;

namespace i_Analityk_WPF.DataProviderSerializers
{
    [DataContract]
    public class DataProviderSettings
    {
        [DataMember]
        public object[] Aggregates { get; set; }

        [DataMember]
        public object[] Filters { get; set; }

        [DataMember]
        public object[] Rows { get; set; }

        [DataMember]
        public object[] Columns { get; set; }

        [DataMember]
        public int AggregatesLevel { get; set; }

        [DataMember]
        public PivotAxis AggregatesPosition { get; set; }

        [DataMember]
        public bool DeferUpdate { get; set; }
    }
}
