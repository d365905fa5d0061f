/*
 * Supplies PivotSerializationHelper.KnownTypes to the base serializer, so the settings of a
 * LocalDataSourceProvider can be written and read back.
 */
using System;
using System.Collections.Generic;
using Telerik.Pivot.Core;

namespace i_Analityk_WPF.DataProviderSerializers
{
/// <summary>
    /// The data provider serializer for the <see cref="LocalDataSourceProvider"/> is used for saving and restoring the control state.
    /// </summary>
    public class LocalDataSourceSerializer : DataProviderSerializer
    {
        public override IEnumerable<Type> KnownTypes
        {
            get
            {
                return PivotSerializationHelper.KnownTypes;
            }
        }
        
    }
}
