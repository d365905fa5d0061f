/*
 * Static helpers for storing analysis settings. Zapisz_PivotGridSettings hands everything to
 * UstawieniaAnalityka.ZapiszUstawienie. The other Zapisz and Pobierz methods ignore their
 * arguments and return false or an empty string.
 */
namespace i_Analityk_WPF
{
    class PomocneAnalityka
	{
		/// <summary>
		/// Returns true only when sNazwa is non-null and the store call does not throw. Null pivot,
		/// field and chart strings are turned into empty strings first, while JsonUstawienia is
		/// passed as given. A thrown exception shows its message in a box and yields false.
		/// </summary>
		public static bool Zapisz_PivotGridSettings(string sConStr, int id_analityki, string sNazwa, string sTyp, string sZapytanie, string sWarunek, bool sCzyPubliczne, int sIdWlascicela,
			string JsonUstawienia = "", string sUstawieniaPivot = "", string sWybranePola = "", string sUstawieniaWykresu = "")
		{
			bool bl = false;
			try
			{
				if (sNazwa != null)
				{
					i_Analityk_WPF.Helpers.UstawieniaAnalityka.ZapiszUstawienie(sConStr, id_analityki, sNazwa, sTyp, sZapytanie, sWarunek, sCzyPubliczne, sIdWlascicela,
						JsonUstawienia, sUstawieniaPivot != null ? sUstawieniaPivot : string.Empty, sWybranePola != null ? sWybranePola : string.Empty, sUstawieniaWykresu != null ? sUstawieniaWykresu : string.Empty);
					bl = true;
				}
			}
			catch (System.Exception ex)
			{
				System.Windows.MessageBox.Show(ex.Message);
			}

			return bl;
		}

		public static string Pobierz_PivotGridSettings(string sConStr, int id_profilu)
		{
			string strVal = "";

			return strVal;
		}


		public static bool Zapisz_UstawieniaPivotGrid(string sConStr, int id_profilu, string sUstawienia)
		{
			bool bl = false;

			return bl;
		}
		public static string Pobierz_UstawieniaPivotGrid(string sConStr, int id_profilu)
		{
			string strVal = "";

			return strVal;
		}

		public static bool Zapisz_UstawieniaWykresu(string sConStr, int id_profilu, string sUstawienia)
		{
			bool bl = false;

			return bl;
		}
		public static string Pobierz_UstawieniaWykresu(string sConStr, int id_profilu)
		{
			string strVal = "";

			return strVal;
		}
	}
}
