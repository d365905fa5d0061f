/*
 * Stand-in for Telerik UI for WPF: the chart classes hold what is set on them and draw nothing.
 * The series provider keeps its source and descriptors; RefreshAttachedCharts has no series to
 * rebuild. The series hold their combine mode. The legend holds the items it is bound to.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Telerik.Charting;
using Telerik.Windows.Controls.ChartView;

namespace Telerik.Charting
{
    /// <summary>
    /// In Telerik UI for WPF each of these modes arranges the series of one chart differently, for
    /// example stacking bars or lining them up side by side; here the value is only stored, because
    /// nothing is drawn.
    /// </summary>
    public enum ChartSeriesCombineMode
    {
        None,
        Cluster,
        Stack,
        Stack100
    }
}

namespace Telerik.Windows.Controls.ChartView
{
    public abstract class CategoricalSeries : Control
    {
        public static readonly DependencyProperty CombineModeProperty =
            DependencyProperty.Register("CombineMode", typeof(ChartSeriesCombineMode), typeof(CategoricalSeries));

        public ChartSeriesCombineMode CombineMode
        {
            get { return (ChartSeriesCombineMode)GetValue(CombineModeProperty); }
            set { SetValue(CombineModeProperty, value); }
        }
    }
}

namespace Telerik.Windows.Controls
{
    public class RadCartesianChart : Control
    {
        public static readonly DependencyProperty SeriesProviderProperty =
            DependencyProperty.Register("SeriesProvider", typeof(ChartSeriesProvider), typeof(RadCartesianChart));

        public CartesianAxis HorizontalAxis { get; set; }

        public CartesianAxis VerticalAxis { get; set; }

        public ChartSeriesProvider SeriesProvider
        {
            get { return (ChartSeriesProvider)GetValue(SeriesProviderProperty); }
            set { SetValue(SeriesProviderProperty, value); }
        }

        /// <summary>
        /// Nothing here adds to this collection, so a legend bound to it stays empty; Telerik's
        /// chart fills its LegendItems from the legend settings of its series.
        /// </summary>
        public ObservableCollection<object> LegendItems { get; } = new ObservableCollection<object>();
    }

    public abstract class CartesianAxis : Control
    {
    }

    public class CategoricalAxis : CartesianAxis
    {
    }

    public class LinearAxis : CartesianAxis
    {
    }

    public class ChartSeriesProvider : Freezable
    {
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(object), typeof(ChartSeriesProvider));

        public object Source
        {
            get { return GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Collection<ChartSeriesDescriptor> SeriesDescriptors { get; } = new Collection<ChartSeriesDescriptor>();

        public void RefreshAttachedCharts()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return new ChartSeriesProvider();
        }
    }

    public class ChartSeriesDescriptor : DependencyObject
    {
        public Style Style { get; set; }
    }

    public class CategoricalSeriesDescriptor : ChartSeriesDescriptor
    {
    }

    public class BarSeries : CategoricalSeries
    {
    }

    public class AreaSeries : CategoricalSeries
    {
    }

    public class LineSeries : CategoricalSeries
    {
    }

    public class RadLegend : Control
    {
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(IEnumerable), typeof(RadLegend));

        public IEnumerable Items
        {
            get { return (IEnumerable)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
    }
}
