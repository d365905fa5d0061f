/*
 * Stand-in for Telerik UI for WPF: the pivot types hold what is set on them and compute nothing.
 * A LocalDataSourceProvider keeps its items and its settings (the aggregate, filter, row and
 * column description lists, the aggregates level and position); the pivot grid, field list and
 * chart view model keep the provider and the settings they are given and draw nothing. The two
 * description types name a field and are what PivotSerializationHelper.KnownTypes lists for saved
 * layouts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using Telerik.Pivot.Core;

namespace Telerik.Pivot.Core
{
    public enum PivotAxis
    {
        Rows,
        Columns
    }

    public enum PivotChartTotalsPosition
    {
        Left,
        Right,
        None
    }

    public interface IPivotSettings
    {
        IList AggregateDescriptions { get; }
        IList FilterDescriptions { get; }
        IList RowGroupDescriptions { get; }
        IList ColumnGroupDescriptions { get; }
        int AggregatesLevel { get; set; }
        PivotAxis AggregatesPosition { get; set; }
    }

    public interface IDataProvider
    {
        IPivotSettings Settings { get; }
        bool DeferUpdates { get; set; }
    }

    public class LocalDataSourceProvider : Freezable, IDataProvider
    {
        private readonly ProviderSettings settings = new ProviderSettings();

        public object ItemsSource { get; set; }

        public IPivotSettings Settings
        {
            get { return settings; }
        }

        /// <summary>
        /// Here this value is only stored. In Telerik, while DeferUpdates is true the provider does
        /// not recompute its results as its descriptions change, and it catches up once the value
        /// is set back to false.
        /// </summary>
        public bool DeferUpdates { get; set; }

        protected override Freezable CreateInstanceCore()
        {
            return new LocalDataSourceProvider();
        }

        private sealed class ProviderSettings : IPivotSettings
        {
            public IList AggregateDescriptions { get; } = new List<object>();
            public IList FilterDescriptions { get; } = new List<object>();
            public IList RowGroupDescriptions { get; } = new List<object>();
            public IList ColumnGroupDescriptions { get; } = new List<object>();
            public int AggregatesLevel { get; set; }
            public PivotAxis AggregatesPosition { get; set; }
        }
    }

    public sealed class PivotChartViewModel : Freezable
    {
        public static readonly DependencyProperty DataProviderProperty =
            DependencyProperty.Register("DataProvider", typeof(IDataProvider), typeof(PivotChartViewModel));

        public static readonly DependencyProperty SeriesSourceProperty =
            DependencyProperty.Register("SeriesSource", typeof(object), typeof(PivotChartViewModel));

        public IDataProvider DataProvider
        {
            get { return (IDataProvider)GetValue(DataProviderProperty); }
            set { SetValue(DataProviderProperty, value); }
        }

        public object SeriesSource
        {
            get { return GetValue(SeriesSourceProperty); }
            set { SetValue(SeriesSourceProperty, value); }
        }

        public PivotAxis SelectedAxis { get; set; } = PivotAxis.Columns;
        public PivotChartTotalsPosition RowGrandTotalsPosition { get; set; } = PivotChartTotalsPosition.None;
        public PivotChartTotalsPosition RowsSubTotalsPosition { get; set; } = PivotChartTotalsPosition.None;
        public PivotChartTotalsPosition ColumnGrandTotalsPosition { get; set; } = PivotChartTotalsPosition.None;
        public PivotChartTotalsPosition ColumnsSubTotalsPosition { get; set; } = PivotChartTotalsPosition.None;

        protected override Freezable CreateInstanceCore()
        {
            return new PivotChartViewModel();
        }
    }

    [DataContract]
    public class PropertyGroupDescription
    {
        [DataMember]
        public string PropertyName { get; set; }
    }

    [DataContract]
    public class PropertyAggregateDescription
    {
        [DataMember]
        public string PropertyName { get; set; }
    }

    public static class PivotSerializationHelper
    {
        public static IEnumerable<Type> KnownTypes
        {
            // Only these two types are listed. Telerik's helper also lists its many other
            // description, aggregate function and filter types, so a DataContractSerializer given
            // this list knows no type but these two.
            get { return new[] { typeof(PropertyGroupDescription), typeof(PropertyAggregateDescription) }; }
        }
    }
}

namespace Telerik.Windows.Controls
{
    public enum PivotLayoutType
    {
        Compact,
        Outline,
        Tabular
    }

    public enum RowTotalsPosition
    {
        Bottom,
        Top,
        None
    }

    public enum ColumnTotalsPosition
    {
        Right,
        Left,
        None
    }

    public class RadPivotGrid : Control
    {
        public IDataProvider DataProvider { get; set; }
        public PivotLayoutType HorizontalLayout { get; set; }
        public PivotLayoutType VerticalLayout { get; set; }
        public RowTotalsPosition RowGrandTotalsPosition { get; set; }
        public RowTotalsPosition RowSubTotalsPosition { get; set; }
        public ColumnTotalsPosition ColumnGrandTotalsPosition { get; set; }
        public ColumnTotalsPosition ColumnSubTotalsPosition { get; set; }
        public bool CanUserResizeColumns { get; set; }
    }

    public class RadPivotFieldList : Control
    {
        public IDataProvider DataProvider { get; set; }
    }
}
