using System.Collections.Generic;

namespace i_Analityk_WPF.Helpers
{
    /// <summary>
    /// A chart type offered in the chart settings lists, in the order their saved index follows.
    /// </summary>
    public class ChartType
    {
        public string Name { get; set; }
        public ChartSeriesType ChartSeriesType { get; set; }

        public static List<ChartType> Lista { get; } = new List<ChartType>
        {
            new ChartType() { Name = "Słupkowy", ChartSeriesType = ChartSeriesType.Bar },
            new ChartType() { Name = "Warstwowy", ChartSeriesType = ChartSeriesType.Area },
            new ChartType() { Name = "Liniowy", ChartSeriesType = ChartSeriesType.Line }
        };
    }
}
