/*
 * Turns a pivot data provider's settings into a DataContract XML string and back. Serialize copies
 * aggregate, filter, row and column descriptions, the aggregate level and position and the
 * deferred-update flag from an IDataProvider into DataProviderSettings and writes it; Deserialize
 * reads that XML and puts the same values back on a provider. Subclasses supply KnownTypes, and
 * saving and restoring must use the same set. A context that is not an IDataProvider gives an
 * empty string on save and no change on restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using Telerik.Pivot.Core;

namespace i_Analityk_WPF.DataProviderSerializers
{
    /// <summary>
 /// The data provider serializer is used for saving and restoring the control state.
 /// </summary>
 /// <seealso cref="LocalDataSourceSerializer"/>
 public abstract class DataProviderSerializer
 {
     /// <summary>
     /// Gets the known types used in the serialization.
     /// </summary>
     /// <value>The known types.</value>
     public abstract IEnumerable<Type> KnownTypes { get; }

     /// <summary>
     /// Creates a serializable string from the state of the context object instance passed to the method.
     /// </summary>
     /// <param name="context">The context of the saving operation.</param>
     /// <returns>The serialized object.</returns>
     /// <seealso cref="Deserialize"/>
     public string Serialize(object context)
     {
         string result = string.Empty;
         IDataProvider dataProvider = context as IDataProvider;
         if (dataProvider != null)
         {
             MemoryStream stream = new MemoryStream();
             // The description collections are copied into object arrays, so the concrete
             // description types can only be found through KnownTypes; a type missing from that
             // list makes WriteObject throw.
             DataProviderSettings settings = new DataProviderSettings()
             {
                 Aggregates = dataProvider.Settings.AggregateDescriptions.OfType<object>().ToArray(),
                 Filters = dataProvider.Settings.FilterDescriptions.OfType<object>().ToArray(),
                 Rows = dataProvider.Settings.RowGroupDescriptions.OfType<object>().ToArray(),
                 Columns = dataProvider.Settings.ColumnGroupDescriptions.OfType<object>().ToArray(),
                 AggregatesLevel = dataProvider.Settings.AggregatesLevel,
                 AggregatesPosition = dataProvider.Settings.AggregatesPosition,
                 DeferUpdate = dataProvider.DeferUpdates

             };
             DataContractSerializer ser = new DataContractSerializer(typeof(DataProviderSettings), this.KnownTypes);
             ser.WriteObject(stream, settings);
             // The stream is rewound after writing; without this, ReadToEnd would start at the end
             // and return "".
             stream.Position = 0;
             StreamReader reader = new StreamReader(stream);
             result += reader.ReadToEnd();
         }
         return result;
     }

     /// <summary>
     /// Try to restore the controls state with the data provided in the serialized object.
     /// </summary>
     /// <param name="context">The context of the restoring operation.</param>
     /// <param name="savedValue">The serialized value.</param>
     /// <seealso cref="Serialize"/>
     public void Deserialize(object context, string savedValue)
     {
         IDataProvider dataProvider = context as IDataProvider;
         if (dataProvider != null)
         {
             MemoryStream stream = new MemoryStream();
             StreamWriter writer = new StreamWriter(stream);
             writer.Write(savedValue);
             writer.Flush();
             // Flush pushes the buffered text into the stream, and rewinding lets ReadObject start
             // at the first byte.
             stream.Position = 0;
             DataContractSerializer ser = new DataContractSerializer(typeof(DataProviderSettings), this.KnownTypes);
             // Text that is not a DataProviderSettings document, such as an empty string, makes
             // ReadObject throw before any provider setting is touched.
             object obj = ser.ReadObject(stream);
             // Each collection is cleared before the saved items are added, so restoring replaces
             // the current layout instead of appending to it; a saved empty array leaves that
             // collection empty.
             dataProvider.Settings.AggregateDescriptions.Clear();
             foreach (object item in (obj as DataProviderSettings).Aggregates)
             {
                 dataProvider.Settings.AggregateDescriptions.Add(item);
             }

             dataProvider.Settings.FilterDescriptions.Clear();
             foreach (object item in (obj as DataProviderSettings).Filters)
             {
                 dataProvider.Settings.FilterDescriptions.Add(item);
             }

             dataProvider.Settings.RowGroupDescriptions.Clear();
             foreach (object item in (obj as DataProviderSettings).Rows)
             {
                 dataProvider.Settings.RowGroupDescriptions.Add(item);
             }

             dataProvider.Settings.ColumnGroupDescriptions.Clear();
             foreach (object item in (obj as DataProviderSettings).Columns)
             {
                 dataProvider.Settings.ColumnGroupDescriptions.Add(item);
             }
             dataProvider.Settings.AggregatesPosition = (obj as DataProviderSettings).AggregatesPosition;
             dataProvider.Settings.AggregatesLevel = (obj as DataProviderSettings).AggregatesLevel;
             dataProvider.DeferUpdates = (obj as DataProviderSettings).DeferUpdate;
         }           
     }
 }
}
