/*
 * Lists the three chart series kinds: bar, area and line.
 */
namespace i_Analityk_WPF.Helpers
{
    public enum ChartSeriesType
    {
        Bar,
        Area,
        Line
    }
}
