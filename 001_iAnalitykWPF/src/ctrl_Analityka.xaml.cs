/*
 * The content of one analysis tab, which the program creates with the analysis's saved values.
 * Wyswietl, run the first time the tab is shown, reads the analysis's rows and shows them in the
 * pivot grid with its field list and in the chart, then restores the saved layout (the default
 * one when the saved one can't be read) and the pivot and chart settings. The settings buttons
 * open PanelUstawien; when this user may edit the analysis, the settings chosen there and the
 * layout saved with "Zapisz układ" are stored with the analysis.
 */
using i_Analityk_WPF.DataProviderSerializers;
using Newtonsoft.Json;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using Telerik.Pivot.Core;
using Telerik.Windows.Controls;

namespace i_Analityk_WPF
{
	public partial class ctrl_Analityka : UserControl
	{
		public int ID { get; set; }
		public int IdUsera { get; set; }
		public string PolaczenieSQL { get; set; }
		public string ZapytanieSQL { get; set; }
		public string Nazwa { get; set; }
		public string Typ { get; set; }
		public string Warunek { get; set; }
		public bool CzyPrywatne { get; set; }
		public bool CzyMozeEdytowac { get; set; }
		public string JsonUstawienia { get; set; }
		public string PivotGridSettings { get; set; }
		public string PivotGridDefaultSettings { get; set; }
		public string UstawieniaPivotGrid { get; set; }
		public string UstawieniaWykresu { get; set; }
		public bool CzyWyswietlona { get; private set; }

		private LocalDataSourceProvider dostawcaDanych;

		public ctrl_Analityka()
		{
			InitializeComponent();
		}

		public void Wyswietl()
		{
			DataTable dane;
			using (SqlConnection polaczenie = new SqlConnection(PolaczenieSQL))
			{
				dane = Pomocne.Pomocne.GetData(new SqlCommand(ZapytanieSQL, polaczenie) { CommandTimeout = 0 });
			}
			dostawcaDanych = new LocalDataSourceProvider() { ItemsSource = dane.DefaultView };

			// A layout that can't be read throws before it changes the provider, so the default is
			// tried next; without either, the fields are laid out by hand in the field list.
			LocalDataSourceSerializer serializer = new LocalDataSourceSerializer();
			try
			{
				serializer.Deserialize(dostawcaDanych, PivotGridSettings);
			}
			catch
			{
				try
				{
					serializer.Deserialize(dostawcaDanych, PivotGridDefaultSettings);
				}
				catch { }
			}

			pivotGrid.DataProvider = dostawcaDanych;
			pivotFieldList.DataProvider = dostawcaDanych;
			wykres.SetChart(dostawcaDanych);
			// The settings panel, not shown, reads the saved pivot settings into its lists.
			ZastosujUstawieniaPivot(new PanelUstawien(ref wykres, "pivot", UstawieniaWykresu, UstawieniaPivotGrid));
			ZastosujUstawieniaWykresu();
			btnZapisz.IsEnabled = CzyMozeEdytowac;
			CzyWyswietlona = true;
		}

		/// <summary>
		/// Gives the pivot grid what the settings panel's lists hold; a list with nothing selected
		/// leaves the grid's own value. The column resizing checkbox switches the grid's resizing.
		/// </summary>
		private void ZastosujUstawieniaPivot(PanelUstawien panel)
		{
			if (panel.VerticalLayout.SelectedItem is PivotLayoutType ukladPionowy)
				pivotGrid.VerticalLayout = ukladPionowy;
			if (panel.HorizontalLayout.SelectedItem is PivotLayoutType ukladPoziomy)
				pivotGrid.HorizontalLayout = ukladPoziomy;
			if (panel.RowGrandTotalsPosition.SelectedItem is RowTotalsPosition sumaWierszy)
				pivotGrid.RowGrandTotalsPosition = sumaWierszy;
			if (panel.RowSubTotalsPosition.SelectedItem is RowTotalsPosition sumaCzesciowaWierszy)
				pivotGrid.RowSubTotalsPosition = sumaCzesciowaWierszy;
			if (panel.ColumnGrandTotalsPosition.SelectedItem is ColumnTotalsPosition sumaKolumn)
				pivotGrid.ColumnGrandTotalsPosition = sumaKolumn;
			if (panel.ColumnSubTotalsPosition.SelectedItem is ColumnTotalsPosition sumaCzesciowaKolumn)
				pivotGrid.ColumnSubTotalsPosition = sumaCzesciowaKolumn;
			pivotGrid.CanUserResizeColumns = panel.EnableColumnResizing.IsChecked == true;
		}

		/// <summary>
		/// Gives the chart's lists the positions that the chart settings panel saved under the
		/// same names.
		/// </summary>
		private void ZastosujUstawieniaWykresu()
		{
			if (string.IsNullOrEmpty(UstawieniaWykresu))
				return;

			UstawieniaKontrolekWykres ustawienia = JsonConvert.DeserializeObject<UstawieniaKontrolekWykres>(UstawieniaWykresu);
			wykres.PivotAxis.SelectedIndex = ustawienia.PivotAxisSelectedIndex;
			// The chart redraws on each chart type chosen, and needs one.
			if (ustawienia.ChartTypeSelectedIndex >= 0)
				wykres.ChartType.SelectedIndex = ustawienia.ChartTypeSelectedIndex;
			wykres.CombineMode.SelectedIndex = ustawienia.CombineModeSelectedIndex;
			wykres.RowSubTotalsPositionChart.SelectedIndex = ustawienia.RowSubTotalsPositionChartSelectedIndex;
			wykres.RowGrandTotalsPositionChart.SelectedIndex = ustawienia.RowGrandTotalsPositionChartSelectedIndex;
			wykres.ColumnSubTotalsPositionWykres.SelectedIndex = ustawienia.ColumnSubTotalsPositionWykresSelectedIndex;
			wykres.ColumnGrandTotalsPositionWykres.SelectedIndex = ustawienia.ColumnGrandTotalsPositionWykresSelectedIndex;
		}

		private void btnUstawieniaPivot_Click(object sender, RoutedEventArgs e)
		{
			PokazUstawienia("pivot");
		}

		private void btnUstawieniaWykresu_Click(object sender, RoutedEventArgs e)
		{
			PokazUstawienia("wykres");
		}

		/// <summary>
		/// Opens the pivot or chart settings panel; what it saves is applied and kept. The panel
		/// hands back the other kind's settings as it got them.
		/// </summary>
		private void PokazUstawienia(string rodzaj)
		{
			PanelUstawien panel = new PanelUstawien(ref wykres, rodzaj, UstawieniaWykresu, UstawieniaPivotGrid);
			panel.Owner = Application.Current.MainWindow;
			panel.ShowDialog();
			if (panel.DialogResult == true)
			{
				UstawieniaPivotGrid = panel.UstawieniaPivotGrid;
				UstawieniaWykresu = panel.UstawieniaWykresu;
				ZastosujUstawieniaPivot(panel);
				ZastosujUstawieniaWykresu();
				ZapiszAnalityke();
			}
		}

		private void btnZapisz_Click(object sender, RoutedEventArgs e)
		{
			PivotGridSettings = new LocalDataSourceSerializer().Serialize(dostawcaDanych);
			ZapiszAnalityke();
		}

		/// <summary>
		/// Stores the layout and settings with the analysis, when this user may edit it.
		/// </summary>
		private void ZapiszAnalityke()
		{
			if (CzyMozeEdytowac)
			{
				PomocneAnalityka.Zapisz_PivotGridSettings(PolaczenieSQL, ID, Nazwa, Typ, ZapytanieSQL, Warunek, !CzyPrywatne, IdUsera,
					JsonUstawienia, UstawieniaPivotGrid, PivotGridSettings, UstawieniaWykresu);
			}
		}
	}
}
