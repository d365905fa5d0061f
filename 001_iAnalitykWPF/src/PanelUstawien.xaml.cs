using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Newtonsoft.Json;

namespace i_Analityk_WPF
{
	public partial class PanelUstawien : Telerik.Windows.Controls.RadWindow
	{
		public string UstawieniaWykresu { get; set; }
		public string UstawieniaPivotGrid { get; set; }
		private ctrl_Wykres ChartView { get; set; } 

		public PanelUstawien(ref ctrl_Wykres chartView, string rodzaj, string ustawieniaWykresu, string ustawieniaPivotGrid)
		{
			try
			{
				this.UstawieniaPivotGrid = ustawieniaPivotGrid;
				this.UstawieniaWykresu = ustawieniaWykresu;
				InitializeComponent();

				if (rodzaj == "wykres")
				{
					this.Header = "Panel ustawień wykresu";
					this.PanelUstawienPivot.Visibility = System.Windows.Visibility.Hidden;
					this.PanelUstawienWykresu.Visibility = System.Windows.Visibility.Visible;
					this.MinHeight = 550.0;

					try
					{
						if (!string.IsNullOrEmpty(this.UstawieniaWykresu))
						{
							UstawieniaKontrolekWykres pomocWykres = JsonConvert.DeserializeObject<UstawieniaKontrolekWykres>(this.UstawieniaWykresu);

							this.PivotAxis.SelectedIndex = pomocWykres.PivotAxisSelectedIndex;
							this.ChartType.SelectedIndex = pomocWykres.ChartTypeSelectedIndex;
							this.CombineMode.SelectedIndex = pomocWykres.CombineModeSelectedIndex;
							this.RowSubTotalsPositionChart.SelectedIndex = pomocWykres.RowSubTotalsPositionChartSelectedIndex;
							this.RowGrandTotalsPositionChart.SelectedIndex = pomocWykres.RowGrandTotalsPositionChartSelectedIndex;
							this.ColumnGrandTotalsPositionWykres.SelectedIndex = pomocWykres.ColumnGrandTotalsPositionWykresSelectedIndex;
							this.ColumnSubTotalsPositionWykres.SelectedIndex = pomocWykres.ColumnSubTotalsPositionWykresSelectedIndex;
						}
					}
					catch { }
				}
				else if(rodzaj == "pivot")
				{
					this.Header = "Ustawienia tabeli przestawnej";
					this.PanelUstawienPivot.Visibility = System.Windows.Visibility.Visible;
					this.PanelUstawienWykresu.Visibility = System.Windows.Visibility.Hidden;

					try
					{
						if (!string.IsNullOrEmpty(this.UstawieniaPivotGrid))
						{
							UstawieniaKontrolekPivot pomocPivot = JsonConvert.DeserializeObject<UstawieniaKontrolekPivot>(this.UstawieniaPivotGrid);

							this.VerticalLayout.SelectedIndex = pomocPivot.VerticalLayoutSelectedItem;
							this.HorizontalLayout.SelectedIndex = pomocPivot.HorizontalLayoutSelectedItem;
							this.RowGrandTotalsPosition.SelectedIndex = pomocPivot.RowGrandTotalsPositionSelectedItem;
							this.ColumnGrandTotalsPosition.SelectedIndex = pomocPivot.ColumnGrandTotalsPositionSelectedItem;
							this.RowSubTotalsPosition.SelectedIndex = pomocPivot.RowSubTotalsPositionSelectedItem;
							this.ColumnSubTotalsPosition.SelectedIndex = pomocPivot.ColumnSubTotalsPositionSelectedItem;
							this.EnableColumnResizing.IsChecked = pomocPivot.EnableColumnResizingIsChecked;
							this.ShowAggregateValuesInline.IsChecked = pomocPivot.ShowAggregateValuesInlineIsChecked;
						}
					}
					catch { }
				}

				this.ChartView = chartView;

			}
			catch
			{ }
		}

		#region WYKRES
		private void ColumnGrandTotalsPositionWykres_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		private void ColumnSubTotalsPositionWykres_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		private void RowGrandTotalsPositionChart_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		private void RowSubTotalsPositionChart_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		private void CombineMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		private void PivotAxis_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{

		}

		private void ChartType_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if(this.ChartView != null)
			{
				this.ChartView.ChartType.SelectedIndex = this.ChartType.SelectedIndex;
			}
		}
		#endregion


		private void VerticalLayout_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}


		private void btnSaveWykres_Click(object sender, RoutedEventArgs e)
		{
			UstawieniaKontrolekWykres pomocnicza = new UstawieniaKontrolekWykres();

			pomocnicza.PivotAxisSelectedIndex = this.PivotAxis.SelectedIndex;
			pomocnicza.ChartTypeSelectedIndex = this.ChartType.SelectedIndex;
			pomocnicza.CombineModeSelectedIndex = this.CombineMode.SelectedIndex;
			pomocnicza.RowSubTotalsPositionChartSelectedIndex = this.RowSubTotalsPositionChart.SelectedIndex;
			pomocnicza.RowGrandTotalsPositionChartSelectedIndex = this.RowGrandTotalsPositionChart.SelectedIndex;
			pomocnicza.ColumnGrandTotalsPositionWykresSelectedIndex = this.ColumnGrandTotalsPositionWykres.SelectedIndex;
			pomocnicza.ColumnSubTotalsPositionWykresSelectedIndex = this.ColumnSubTotalsPositionWykres.SelectedIndex;

			string pomoc = JsonConvert.SerializeObject(pomocnicza);

			this.UstawieniaWykresu = pomoc;
			this.DialogResult = true;
			this.Close();
		}

		public void ZapiszWykres()
		{

			btnSaveWykres_Click(null, null);

		}

		public void ZapiszPivotGrid()
		{			
			btnSave_Click(null, null);
		}

		private void btnLoadWykres_Click(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrEmpty(this.UstawieniaWykresu))
				return;
			UstawieniaKontrolekWykres pomocnicza = JsonConvert.DeserializeObject<UstawieniaKontrolekWykres>(this.UstawieniaWykresu);

			this.PivotAxis.SelectedIndex = pomocnicza.PivotAxisSelectedIndex;
			this.ChartType.SelectedIndex = pomocnicza.ChartTypeSelectedIndex;
			this.CombineMode.SelectedIndex = pomocnicza.CombineModeSelectedIndex;
			this.RowSubTotalsPositionChart.SelectedIndex = pomocnicza.RowSubTotalsPositionChartSelectedIndex;
			this.RowGrandTotalsPositionChart.SelectedIndex = pomocnicza.RowGrandTotalsPositionChartSelectedIndex;
			this.ColumnGrandTotalsPositionWykres.SelectedIndex = pomocnicza.ColumnGrandTotalsPositionWykresSelectedIndex;
			this.ColumnSubTotalsPositionWykres.SelectedIndex = pomocnicza.ColumnSubTotalsPositionWykresSelectedIndex;
		}

		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			UstawieniaKontrolekPivot pomocnicza = new UstawieniaKontrolekPivot();

			pomocnicza.VerticalLayoutSelectedItem = this.VerticalLayout.SelectedIndex;
			pomocnicza.HorizontalLayoutSelectedItem = this.HorizontalLayout.SelectedIndex;
			pomocnicza.RowGrandTotalsPositionSelectedItem = this.RowGrandTotalsPosition.SelectedIndex;
			pomocnicza.ColumnGrandTotalsPositionSelectedItem = this.ColumnGrandTotalsPosition.SelectedIndex;
			pomocnicza.RowSubTotalsPositionSelectedItem = this.RowSubTotalsPosition.SelectedIndex;
			pomocnicza.ColumnSubTotalsPositionSelectedItem = this.ColumnSubTotalsPosition.SelectedIndex;
			pomocnicza.EnableColumnResizingIsChecked = Convert.ToBoolean(this.EnableColumnResizing.IsChecked);
			pomocnicza.ShowAggregateValuesInlineIsChecked = Convert.ToBoolean(this.ShowAggregateValuesInline.IsChecked);

			string pomoc = JsonConvert.SerializeObject(pomocnicza);

			this.UstawieniaPivotGrid = pomoc;
			this.DialogResult = true;
			this.Close();
		}

		private void btnLoad_Click(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrEmpty(this.UstawieniaPivotGrid))
				return;
			UstawieniaKontrolekPivot pomocnicza = JsonConvert.DeserializeObject<UstawieniaKontrolekPivot>(this.UstawieniaPivotGrid);

			this.VerticalLayout.SelectedIndex = pomocnicza.VerticalLayoutSelectedItem;
			this.HorizontalLayout.SelectedIndex = pomocnicza.HorizontalLayoutSelectedItem;
			this.RowGrandTotalsPosition.SelectedIndex = pomocnicza.RowGrandTotalsPositionSelectedItem;
			this.ColumnGrandTotalsPosition.SelectedIndex = pomocnicza.ColumnGrandTotalsPositionSelectedItem;
			this.RowSubTotalsPosition.SelectedIndex = pomocnicza.RowSubTotalsPositionSelectedItem;
			this.ColumnSubTotalsPosition.SelectedIndex = pomocnicza.ColumnSubTotalsPositionSelectedItem;
			this.EnableColumnResizing.IsChecked = pomocnicza.EnableColumnResizingIsChecked;
			this.ShowAggregateValuesInline.IsChecked = pomocnicza.ShowAggregateValuesInlineIsChecked;
		}
	}

	public class UstawieniaKontrolekPivot
	{
		public int VerticalLayoutSelectedItem { get; set; }
		public int HorizontalLayoutSelectedItem { get; set; }
		public int RowGrandTotalsPositionSelectedItem { get; set; }
		public int ColumnGrandTotalsPositionSelectedItem { get; set; }
		public int RowSubTotalsPositionSelectedItem { get; set; }
		public int ColumnSubTotalsPositionSelectedItem { get; set; }
		public bool EnableColumnResizingIsChecked { get; set; }
		public bool ShowAggregateValuesInlineIsChecked { get; set; }
	}

	public class UstawieniaKontrolekWykres
	{
		public int PivotAxisSelectedIndex { get; set; }
		public int ChartTypeSelectedIndex { get; set; }
		public int CombineModeSelectedIndex { get; set; }
		public int RowSubTotalsPositionChartSelectedIndex { get; set; }
		public int RowGrandTotalsPositionChartSelectedIndex { get; set; }
		public int ColumnSubTotalsPositionWykresSelectedIndex { get; set; }
		public int ColumnGrandTotalsPositionWykresSelectedIndex { get; set; }
	}
}
