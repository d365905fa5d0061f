/*
 * Tests the two forms in which an analysis is saved. The first is the pivot layout, which
 * LocalDataSourceSerializer writes to XML and reads back into an existing LocalDataSourceProvider.
 * The second is the filter settings, a dictionary from a setting name to UstawieniaFormularza,
 * which goes through JSON with Newtonsoft.Json. The pivot tests check that a round trip rebuilds
 * every setting. They also check that reading replaces what the target held before, and that a
 * save that cannot be read leaves the target as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using i_Analityk_WPF.DataProviderSerializers;
using i_Analityk_WPF.Wspolne;
using Newtonsoft.Json;
using Telerik.Pivot.Core;
using Xunit;

namespace iAnalityk.Tests.Part001
{
    /// <summary>What an analysis stores: its pivot layout (XML) and its filters (JSON).</summary>
    public class SerializacjaUstawienTests
    {
        [Fact]
        public void UkladPivot_OdtwarzanyZZapisu()
        {
            // The source holds one row group and one aggregate, plus non-default values for
            // AggregatesLevel, AggregatesPosition and DeferUpdates, so that each kind of setting
            // must survive the round trip.
            var zrodlo = new LocalDataSourceProvider();
            zrodlo.Settings.RowGroupDescriptions.Add(new PropertyGroupDescription { PropertyName = "Kontrahent" });
            zrodlo.Settings.AggregateDescriptions.Add(new PropertyAggregateDescription { PropertyName = "Wartosc" });
            zrodlo.Settings.AggregatesLevel = 1;
            zrodlo.Settings.AggregatesPosition = PivotAxis.Rows;
            zrodlo.DeferUpdates = true;
            var serializer = new LocalDataSourceSerializer();

            string zapis = serializer.Serialize(zrodlo);
            var cel = new LocalDataSourceProvider();
            // The target already holds a filter. The empty filter list asserted below shows that
            // Deserialize replaces each list and does not add to it.
            cel.Settings.FilterDescriptions.Add(new PropertyGroupDescription { PropertyName = "Stary" });
            serializer.Deserialize(cel, zapis);

            // Stored layouts name the settings class by this data contract namespace.
            Assert.Contains("i_Analityk_WPF.DataProviderSerializers", zapis);
            Assert.Equal("Kontrahent", cel.Settings.RowGroupDescriptions.OfType<PropertyGroupDescription>().Single().PropertyName);
            Assert.Equal("Wartosc", cel.Settings.AggregateDescriptions.OfType<PropertyAggregateDescription>().Single().PropertyName);
            Assert.Empty(cel.Settings.FilterDescriptions);
            // Column groups were never set, so they must come back empty as well.
            Assert.Empty(cel.Settings.ColumnGroupDescriptions);
            Assert.Equal(1, cel.Settings.AggregatesLevel);
            Assert.Equal(PivotAxis.Rows, cel.Settings.AggregatesPosition);
            Assert.True(cel.DeferUpdates);
        }

        [Fact]
        public void UkladPivot_NieczytelnyZapisNieZmieniaUkladu()
        {
            // The analysis tab falls back to the default layout on this exception.
            var serializer = new LocalDataSourceSerializer();
            var cel = new LocalDataSourceProvider();
            cel.Settings.RowGroupDescriptions.Add(new PropertyGroupDescription { PropertyName = "Kontrahent" });

            // An empty save cannot be parsed, so Deserialize throws. The assertion after it shows
            // that the throw happens before the target's lists are touched.
            Assert.ThrowsAny<Exception>(() => serializer.Deserialize(cel, string.Empty));
            Assert.Single(cel.Settings.RowGroupDescriptions);
            // A value that is not a data provider gives an empty string instead of an exception.
            Assert.Equal(string.Empty, serializer.Serialize("nie dostawca danych"));
        }

        [Fact]
        public void UstawieniaFiltrow_OdczytywaneZJson()
        {
            // The window writes the filters' settings as JSON, and the program reads them back for
            // editing.
            var zapisane = new Dictionary<string, UstawieniaFormularza>
            {
                ["UstawieniaGrupyNab"] = new UstawieniaFormularza { Napis = "Grupy", SId = "Id", SNazwa = "Nazwa", WynikTest = true, WybraneFiltry = "1,2,", PoleDB = "Nab.GrupaId", Or = true },
                ["UstawieniaDatySprzedazy"] = new UstawieniaFormularza { DataItem = 13, And = true, DataOd = new DateTime(2024, 1, 31) }
            };

            // The round trip goes through the dictionary, so each setting is found again by its
            // key.
            var odczytane = JsonConvert.DeserializeObject<Dictionary<string, UstawieniaFormularza>>(JsonConvert.SerializeObject(zapisane));

            UstawieniaFormularza grupy = odczytane["UstawieniaGrupyNab"];
            // The values are compared as one array, so any field that is lost fails the assertion
            // in one place.
            Assert.Equal(new object[] { "Grupy", "Id", "Nazwa", true, "1,2,", "Nab.GrupaId", true },
                new object[] { grupy.Napis, grupy.SId, grupy.SNazwa, grupy.WynikTest, grupy.WybraneFiltry, grupy.PoleDB, grupy.Or });
            Assert.Equal(13, odczytane["UstawieniaDatySprzedazy"].DataItem);
            // The date goes through JSON and must come back as the same date.
            Assert.Equal(new DateTime(2024, 1, 31), odczytane["UstawieniaDatySprzedazy"].DataOd);
        }
    }
}
