/*
 * A dialog for editing either chart settings or pivot-table settings, which keeps both as JSON
 * strings in public properties. The constructor takes the previously saved JSON for both kinds and
 * the kind to edit. It shows only the matching panel and restores the lists and check boxes from
 * that JSON. A save serializes the current selections back into the matching property, sets
 * DialogResult to true and closes, so the caller reads the property after the dialog ends.
 * ZapiszWykres and ZapiszPivotGrid run the same save from code. Of all the selection handlers,
 * only the chart type one acts at once, by copying its index into the referenced chart control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Newtonsoft.Json;

namespace i_Analityk_WPF
{
	public partial class PanelUstawien : Telerik.Windows.Controls.RadWindow
	{
		/// <summary>
		/// JSON form of UstawieniaKontrolekWykres; it is set from the constructor argument and
		/// replaced by each chart save.
		/// </summary>
		public string UstawieniaWykresu { get; set; }
		/// <summary>
		/// JSON form of UstawieniaKontrolekPivot; it is set from the constructor argument and
		/// replaced by each pivot save.
		/// </summary>
		public string UstawieniaPivotGrid { get; set; }
		/// <summary>
		/// The chart control whose chart type list follows this dialog's list; it stays null until
		/// the end of the constructor.
		/// </summary>
		private ctrl_Wykres ChartView { get; set; } 

		/// <summary>
		/// rodzaj picks the panel: "wykres" shows the chart panel and "pivot" shows the pivot
		/// panel. Any other value leaves both panels as the XAML sets them and only stores the
		/// chart reference.
		/// </summary>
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
					// The taller minimum size applies only in chart mode, because the pivot branch
					// sets none.
					this.MinHeight = 550.0;

					try
					{
						// Null or empty JSON keeps the XAML defaults. JSON that fails to parse, or
						// parses to null, throws inside this try and is dropped. In that case any
						// indexes applied before the failure stay set.
						if (!string.IsNullOrEmpty(this.UstawieniaWykresu))
						{
							UstawieniaKontrolekWykres zapisane = JsonConvert.DeserializeObject<UstawieniaKontrolekWykres>(this.UstawieniaWykresu);

							// The indexes are list positions, so they match the right items only
							// while the XAML lists keep the same item order as when they were
							// saved.
							this.PivotAxis.SelectedIndex = zapisane.PivotAxisSelectedIndex;
							this.ChartType.SelectedIndex = zapisane.ChartTypeSelectedIndex;
							this.CombineMode.SelectedIndex = zapisane.CombineModeSelectedIndex;
							this.RowSubTotalsPositionChart.SelectedIndex = zapisane.RowSubTotalsPositionChartSelectedIndex;
							this.RowGrandTotalsPositionChart.SelectedIndex = zapisane.RowGrandTotalsPositionChartSelectedIndex;
							this.ColumnGrandTotalsPositionWykres.SelectedIndex = zapisane.ColumnGrandTotalsPositionWykresSelectedIndex;
							this.ColumnSubTotalsPositionWykres.SelectedIndex = zapisane.ColumnSubTotalsPositionWykresSelectedIndex;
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
							UstawieniaKontrolekPivot zapisane = JsonConvert.DeserializeObject<UstawieniaKontrolekPivot>(this.UstawieniaPivotGrid);

							// Despite the SelectedItem suffix, these properties hold list indexes,
							// not items.
							this.VerticalLayout.SelectedIndex = zapisane.VerticalLayoutSelectedItem;
							this.HorizontalLayout.SelectedIndex = zapisane.HorizontalLayoutSelectedItem;
							this.RowGrandTotalsPosition.SelectedIndex = zapisane.RowGrandTotalsPositionSelectedItem;
							this.ColumnGrandTotalsPosition.SelectedIndex = zapisane.ColumnGrandTotalsPositionSelectedItem;
							this.RowSubTotalsPosition.SelectedIndex = zapisane.RowSubTotalsPositionSelectedItem;
							this.ColumnSubTotalsPosition.SelectedIndex = zapisane.ColumnSubTotalsPositionSelectedItem;
							// The stored bools become non-null IsChecked values, so a restored box
							// is never left in the indeterminate state.
							this.EnableColumnResizing.IsChecked = zapisane.EnableColumnResizingIsChecked;
							this.ShowAggregateValuesInline.IsChecked = zapisane.ShowAggregateValuesInlineIsChecked;
						}
					}
					catch { }
				}

				// The chart reference is stored only after the saved indexes are applied. Any
				// ChartType SelectionChanged raised while restoring finds ChartView null and does
				// not change the chart.
				this.ChartView = chartView;

			}
			catch
			{ }
		}

		#region WYKRES
		/// <summary>
		/// These chart selection handlers have empty bodies, so changes to these lists reach
		/// nothing until they are saved into the JSON.
		/// </summary>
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
			// The check covers the time before the constructor stores the chart, and a
			// construction that failed before that point.
			if(this.ChartView != null)
			{
				// The index is copied, not the item, so index 2 here selects index 2 in the chart
				// control's list. Both lists must keep the same order.
				this.ChartView.ChartType.SelectedIndex = this.ChartType.SelectedIndex;
			}
		}
		#endregion


		private void VerticalLayout_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}


		/// <summary>
		/// The seven chart indexes are packed into one object, serialized over UstawieniaWykresu,
		/// and then the dialog closes with a true result.
		/// </summary>
		private void btnSaveWykres_Click(object sender, RoutedEventArgs e)
		{
			UstawieniaKontrolekWykres ustawienia = new UstawieniaKontrolekWykres();

			ustawienia.PivotAxisSelectedIndex = this.PivotAxis.SelectedIndex;
			ustawienia.ChartTypeSelectedIndex = this.ChartType.SelectedIndex;
			ustawienia.CombineModeSelectedIndex = this.CombineMode.SelectedIndex;
			ustawienia.RowSubTotalsPositionChartSelectedIndex = this.RowSubTotalsPositionChart.SelectedIndex;
			ustawienia.RowGrandTotalsPositionChartSelectedIndex = this.RowGrandTotalsPositionChart.SelectedIndex;
			ustawienia.ColumnGrandTotalsPositionWykresSelectedIndex = this.ColumnGrandTotalsPositionWykres.SelectedIndex;
			ustawienia.ColumnSubTotalsPositionWykresSelectedIndex = this.ColumnSubTotalsPositionWykres.SelectedIndex;

			this.UstawieniaWykresu = JsonConvert.SerializeObject(ustawienia);
			this.DialogResult = true;
			this.Close();
		}

		/// <summary>
		/// Saves as if the button were clicked; the null sender and arguments are not read. The
		/// window closes as a side effect.
		/// </summary>
		public void ZapiszWykres()
		{

			btnSaveWykres_Click(null, null);

		}

		/// <summary>
		/// The pivot counterpart of ZapiszWykres; it also closes the window.
		/// </summary>
		public void ZapiszPivotGrid()
		{			
			btnSave_Click(null, null);
		}

		/// <summary>
		/// Restores from whatever UstawieniaWykresu holds now, which is the constructor's JSON or
		/// the last save. Unlike the constructor, this has no try, so bad JSON throws to the
		/// caller.
		/// </summary>
		private void btnLoadWykres_Click(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrEmpty(this.UstawieniaWykresu))
				return;
			UstawieniaKontrolekWykres ustawienia = JsonConvert.DeserializeObject<UstawieniaKontrolekWykres>(this.UstawieniaWykresu);

			this.PivotAxis.SelectedIndex = ustawienia.PivotAxisSelectedIndex;
			this.ChartType.SelectedIndex = ustawienia.ChartTypeSelectedIndex;
			this.CombineMode.SelectedIndex = ustawienia.CombineModeSelectedIndex;
			this.RowSubTotalsPositionChart.SelectedIndex = ustawienia.RowSubTotalsPositionChartSelectedIndex;
			this.RowGrandTotalsPositionChart.SelectedIndex = ustawienia.RowGrandTotalsPositionChartSelectedIndex;
			this.ColumnGrandTotalsPositionWykres.SelectedIndex = ustawienia.ColumnGrandTotalsPositionWykresSelectedIndex;
			this.ColumnSubTotalsPositionWykres.SelectedIndex = ustawienia.ColumnSubTotalsPositionWykresSelectedIndex;
		}

		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			UstawieniaKontrolekPivot ustawienia = new UstawieniaKontrolekPivot();

			ustawienia.VerticalLayoutSelectedItem = this.VerticalLayout.SelectedIndex;
			ustawienia.HorizontalLayoutSelectedItem = this.HorizontalLayout.SelectedIndex;
			ustawienia.RowGrandTotalsPositionSelectedItem = this.RowGrandTotalsPosition.SelectedIndex;
			ustawienia.ColumnGrandTotalsPositionSelectedItem = this.ColumnGrandTotalsPosition.SelectedIndex;
			ustawienia.RowSubTotalsPositionSelectedItem = this.RowSubTotalsPosition.SelectedIndex;
			ustawienia.ColumnSubTotalsPositionSelectedItem = this.ColumnSubTotalsPosition.SelectedIndex;
			// Convert.ToBoolean on the boxed bool? turns a null, indeterminate state into false.
			ustawienia.EnableColumnResizingIsChecked = Convert.ToBoolean(this.EnableColumnResizing.IsChecked);
			ustawienia.ShowAggregateValuesInlineIsChecked = Convert.ToBoolean(this.ShowAggregateValuesInline.IsChecked);

			this.UstawieniaPivotGrid = JsonConvert.SerializeObject(ustawienia);
			this.DialogResult = true;
			this.Close();
		}

		/// <summary>
		/// The pivot counterpart of btnLoadWykres_Click: empty JSON does nothing and bad JSON
		/// throws.
		/// </summary>
		private void btnLoad_Click(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrEmpty(this.UstawieniaPivotGrid))
				return;
			UstawieniaKontrolekPivot ustawienia = JsonConvert.DeserializeObject<UstawieniaKontrolekPivot>(this.UstawieniaPivotGrid);

			this.VerticalLayout.SelectedIndex = ustawienia.VerticalLayoutSelectedItem;
			this.HorizontalLayout.SelectedIndex = ustawienia.HorizontalLayoutSelectedItem;
			this.RowGrandTotalsPosition.SelectedIndex = ustawienia.RowGrandTotalsPositionSelectedItem;
			this.ColumnGrandTotalsPosition.SelectedIndex = ustawienia.ColumnGrandTotalsPositionSelectedItem;
			this.RowSubTotalsPosition.SelectedIndex = ustawienia.RowSubTotalsPositionSelectedItem;
			this.ColumnSubTotalsPosition.SelectedIndex = ustawienia.ColumnSubTotalsPositionSelectedItem;
			this.EnableColumnResizing.IsChecked = ustawienia.EnableColumnResizingIsChecked;
			this.ShowAggregateValuesInline.IsChecked = ustawienia.ShowAggregateValuesInlineIsChecked;
		}
	}

	/// <summary>
	/// This type is serialized by property name with Newtonsoft.Json. A renamed property reads back
	/// from older JSON as 0 or false, since missing keys keep their defaults.
	/// </summary>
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

	/// <summary>
	/// Keys are matched by name, so the property order here does not need to match the order in
	/// which they are assigned.
	/// </summary>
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
