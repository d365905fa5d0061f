/*
 * A user control that shows a pivot chart. Its series style comes from the selected chart type
 * plus an optional combine mode. Both selection handlers go through RefreshChartType, which keeps
 * the type's base style in stylSerii, so a later combine-mode change rebuilds from that style.
 * SetChart binds a new PivotChartViewModel, carrying the given provider, to the chart and its
 * selector lists.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using i_Analityk_WPF.Helpers;
using Telerik.Pivot.Core;
using Telerik.Windows.Controls;

namespace i_Analityk_WPF
{
	/// <summary>
	/// Interaction logic for ctrl_Wykres.xaml
	/// </summary>
	public partial class ctrl_Wykres : UserControl
	{
		public Telerik.Pivot.Core.LocalDataSourceProvider LocalDataProvider { get; set; }

		// The style the chart type chose, before the combine mode chosen is added to it.
		private Style stylSerii;

		public ctrl_Wykres()
		{
			InitializeComponent();

			PivotChartViewModel chartViewModel = new PivotChartViewModel();
			this.DataContext = chartViewModel;
			// The control starts with the bar style until a chart type is chosen.
			this.RefreshChartType(this.Resources["barCategoricalSeriesDescriptorStyle"] as Style);
		}

		internal void SetChart(LocalDataSourceProvider localDataProvider)
		{
			// Each call makes a new view model, so the chart and the lists rebind to the provider
			// passed in.
			PivotChartViewModel chartViewModel = new PivotChartViewModel();
			chartViewModel.DataProvider = localDataProvider;

			this.DataContext = chartViewModel;
			this.chart.DataContext = chartViewModel;
			this.ColumnGrandTotalsPositionWykres.DataContext = chartViewModel;
			this.ColumnSubTotalsPositionWykres.DataContext = chartViewModel;
			this.RowGrandTotalsPositionChart.DataContext = chartViewModel;
			this.ColumnSubTotalsPositionWykres.DataContext = chartViewModel;
			this.ChartType.DataContext = chartViewModel;
			this.CombineMode.DataContext = chartViewModel;
			this.PivotAxis.DataContext = chartViewModel;
		}


		private void RefreshChartType(Style style)
		{
			// The check skips the work while the chart element does not exist yet.
			if (this.chart != null)
			{
				this.stylSerii = style;
				if (this.CombineMode.SelectedItem is Telerik.Charting.ChartSeriesCombineMode trybLaczenia)
				{
					// A derived style based on the chosen one gets the combine mode. The base
					// style in stylSerii stays free of any mode, so it can be reused.
					style = new Style(style.TargetType, style);
					style.Setters.Add(new Setter(Telerik.Windows.Controls.ChartView.CategoricalSeries.CombineModeProperty, trybLaczenia));
				}
				// Only the first series descriptor gets the style, and at least one must exist.
				this.chart.SeriesProvider.SeriesDescriptors.First().Style = style;
				this.chart.SeriesProvider.RefreshAttachedCharts();
			}
		}

		private void ChartType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var listBox = sender as ListBox;
			// The selected item is used as a ChartType. Bar and Area get their own styles, and
			// every other type uses the line style.
			var selectedChartType = (ChartType)listBox.SelectedItem;
			if (selectedChartType.ChartSeriesType == ChartSeriesType.Bar)
			{
				this.RefreshChartType(this.Resources["barCategoricalSeriesDescriptorStyle"] as Style);
			}
			else if (selectedChartType.ChartSeriesType == ChartSeriesType.Area)
			{
				this.RefreshChartType(this.Resources["areaCategoricalSeriesDescriptorStyle"] as Style);
			}
			else
			{
				this.RefreshChartType(this.Resources["lineCategoricalSeriesDescriptorStyle"] as Style);
			}
		}

		private void CombineMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Rebuilding from the stored base style means the new combine mode replaces the old
			// one instead of being stacked on it.
			this.RefreshChartType(this.stylSerii);
		}
	}
}
