/*
 * Tests the helper's conversion of a source document into follow-up documents, and its splitting
 * of one document line by delivery codes. Each test starts Sfera on a fresh database through
 * Sfera003.Uruchom and builds one-line documents holding 2 units. Conversions go through Realizuj,
 * which runs both the bool form and the id-returning form of one conversion method for every
 * target form. The failure tests check that false or -1 comes with either a save message or empty
 * text, and that a refused split leaves the original line in place.
 */
using System.Collections.Generic;
using System.Linq;
using InsERT.Moria.Dokumenty.Logistyka;
using InsERT.Moria.ModelDanych;
using NexoHelperClass.Core;
using Xunit;
using H = NexoHelperClass.Core.NexoHelperClass;

namespace iAnalityk.Tests.Part003
{
    /// <summary>
    /// Classes in the same xUnit collection never run in parallel, so these tests do not overlap on
    /// the helper's static Sfera handle.
    /// </summary>
    [Collection("Sfera")]
    public class RealizacjaTests
    {
        /// <summary>
        /// Func cannot declare out parameters, so custom delegates are needed to pass the helper's
        /// bool conversion methods.
        /// </summary>
        private delegate bool Zrealizuj(int id, ZrealizujJako jako, out string blad);
        /// <summary>
        /// Matches the id-returning conversion methods, which also report their message through the
        /// out parameter.
        /// </summary>
        private delegate int ZrealizujRetID(int id, ZrealizujJako jako, out string blad);

        /// <summary>
        /// Each form, run once as bool and once for the Id, makes two documents of the form's
        /// symbol, each taking the source's line.
        /// </summary>
        private static void Realizuj(Dokument zrodlo, Zrealizuj zrealizuj, ZrealizujRetID zrealizujRetID, params ZrealizujJako[] formy)
        {
            foreach (var jako in formy)
            {
                string blad;
                // Both calls convert the same source, so each form adds two documents, and the
                // count check below depends on that.
                Assert.True(zrealizuj(zrodlo.Id, jako, out blad));
                int id = zrealizujRetID(zrodlo.Id, jako, out blad);
                // Single throws if the returned id matches no document, for example -1, which
                // makes the test fail at this line.
                var nowy = Sfera003.Dokumenty().Single(d => d.Id == id);
                // The new symbol is the enum member's name; ZrealizujJako.PAi gives "PAi".
                Assert.Equal(jako.ToString(), nowy.Symbol);
                // The source has exactly one line, so the follow-up must hold exactly one line for
                // the same product.
                Assert.Equal(new[] { zrodlo.Pozycje.Single().Asortyment }, nowy.Pozycje.Select(p => p.Asortyment));
                // Two documents means the bool call and the id call each saved one document; forms
                // with the same symbol would break this count.
                Assert.Equal(2, Sfera003.Dokumenty().Count(d => d.Symbol == nowy.Symbol));
                // Only the message from the id call is checked, since the id call's out value
                // overwrites the bool call's message.
                Assert.Equal("", blad);
            }
        }

        [Fact]
        public void IssuesAndReceiptsBecomeSalesAndPurchaseDocuments()
        {
            var baza = Sfera003.Uruchom();
            // Issues and receipts use separate products, but every document ends up in the same
            // database, so distinct form symbols keep the counts apart.
            Realizuj(baza.Dokument<DokumentWZ>(baza.Towar("T1")), H.ZrealizujWZJako, H.ZrealizujWZJako_RetID, ZrealizujJako.FS, ZrealizujJako.PA, ZrealizujJako.PAi);
            Realizuj(baza.Dokument<DokumentPZ>(baza.Towar("T2")), H.ZrealizujPZJako, H.ZrealizujPZJako_RetID, ZrealizujJako.FZ, ZrealizujJako.RR);
        }

        [Fact]
        public void CustomerOrdersBecomeIssuesSalesOrInternalIssues()
        {
            var baza = Sfera003.Uruchom();
            Realizuj(baza.Dokument<DokumentZK>(baza.Towar("T")), H.ZrealizujZKJako, H.ZrealizujZKJako_RetID,
                ZrealizujJako.WZ, ZrealizujJako.WZv, ZrealizujJako.FS, ZrealizujJako.PA, ZrealizujJako.PAi, ZrealizujJako.RW);
        }

        [Fact]
        public void SupplierOrdersBecomePurchasesReceiptsOrInternalDocuments()
        {
            var baza = Sfera003.Uruchom();
            Realizuj(baza.Dokument<DokumentZD>(baza.Towar("T")), H.ZrealizujZDJako, H.ZrealizujZDJako_RetID,
                ZrealizujJako.FZ, ZrealizujJako.RR, ZrealizujJako.PZ, ZrealizujJako.PW, ZrealizujJako.PZv, ZrealizujJako.RW);
        }

        [Fact]
        public void AFollowUpThatCantBeSavedReportsWhyAndOtherMissesReportNothing()
        {
            var baza = Sfera003.Uruchom();
            // The issue has no lines, so saving its follow-up fails.
            var pustaWz = baza.Dodaj(new DokumentWZ());
            var zk = baza.Dokument<DokumentZK>(baza.Towar("T"));
            string blad;
            Assert.False(H.ZrealizujWZJako(pustaWz.Id, ZrealizujJako.FS, out blad));
            // The bool form and the id form prefix the same save message differently, and the test
            // pins both texts exactly.
            Assert.Equal("Błąd zapisu ststusu:\n\nDokument nie ma pozycji.", blad);
            Assert.Equal(-1, H.ZrealizujWZJako_RetID(pustaWz.Id, ZrealizujJako.PA, out blad));
            Assert.Equal("Błąd zapisu :\n\nDokument nie ma pozycji.", blad);
            // A customer order id passed to the issue method gives false with no message, which is
            // different from a failed save.
            Assert.False(H.ZrealizujWZJako(zk.Id, ZrealizujJako.FS, out blad));
            Assert.Equal("", blad);
            // FZ is not among the forms tested for customer orders, and here it gives -1 with
            // empty text.
            Assert.Equal(-1, H.ZrealizujZKJako_RetID(zk.Id, ZrealizujJako.FZ, out blad));
            Assert.Equal("", blad);
            Assert.Equal(-1, H.ZrealizujZDJako_RetID(999, ZrealizujJako.FZ, out blad));
            // Seeded documents have no symbol, so any non-null symbol would mean a follow-up was
            // saved despite the failures.
            Assert.Empty(Sfera003.Dokumenty().Where(d => d.Symbol != null));
        }

        [Fact]
        public void SplitsAReceiptLineByDeliveryCodesAndAnIssueLineByItsDeliveries()
        {
            var baza = Sfera003.Uruchom();
            var towar = baza.Towar("T");
            var pz = baza.Dokument<DokumentPZ>(towar);
            // Two codes turn the 2-unit receipt line into two lines of 1, numbered LP 1 and 2 in
            // code order.
            Assert.True(H.RozbiciePozycji(pz.Id, pz.Pozycje.Single().Id, new List<string> { "D1", "D2" }, true, TypDokumentuNexo.DokumentPZ));
            Assert.Equal(new[] { "D1", "D2" }, pz.Pozycje.Select(p => p.KodDostawy));
            Assert.Equal(new[] { 1m, 1m }, pz.Pozycje.Select(p => p.Ilosc));
            Assert.Equal(new[] { 1, 2 }, pz.Pozycje.Select(p => p.LP));
            // Assert.Same requires the default received-goods status object itself, not just an
            // equal value.
            Assert.Same(H.Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne.Przychod_PrzyjetyTowar, pz.StatusDokumentu);

            var wz = baza.Dokument<DokumentWZ>(towar);
            // The receipt split above left delivery D2 with 1 unit, and the 2-unit issue line is
            // expected to become one line of 1 under D2.
            Assert.True(H.RozbiciePozycji(wz.Id, wz.Pozycje.Single().Id, new List<string> { "D2" }, false, TypDokumentuNexo.DokumentWZ));
            Assert.Equal("D2", wz.Pozycje.Single().KodDostawy);
            Assert.Equal(1, wz.Pozycje.Single().Ilosc);

            var zk = baza.Dokument<DokumentZK>(towar);
            Assert.True(H.RozbiciePozycji(zk.Id, zk.Pozycje.Single().Id, new List<string> { "D2" }, false, TypDokumentuNexo.DokumentZK));
            Assert.Equal("D2", zk.Pozycje.Single().KodDostawy);
        }

        [Fact]
        public void SplitsTheLineWithTheGivenNumber()
        {
            var baza = Sfera003.Uruchom();
            var towar = baza.Towar("T");
            var pw = baza.Dokument<DokumentPW>(towar);
            // This overload finds the line by its number (LP 1) instead of its id.
            Assert.True(H.RozbiciePozycji_LP(pw.Id, 1, new List<string> { "D1", "D2", "D3" }, false, TypDokumentuNexo.DokumentPW));
            Assert.Equal(new[] { "D1", "D2", "D3" }, pw.Pozycje.Select(p => p.KodDostawy));
            // Three codes give three lines of 1 each, although the source line held 2.
            Assert.All(pw.Pozycje, p => Assert.Equal(1, p.Ilosc));

            var ds = baza.Dokument<DokumentDS>(towar);
            Assert.True(H.RozbiciePozycji_LP(ds.Id, 1, new List<string> { "D1", "D3" }, true, TypDokumentuNexo.DokumentDS));
            Assert.Equal(new[] { "D1", "D3" }, ds.Pozycje.Select(p => p.KodDostawy));

            var zk = baza.Dokument<DokumentZK>(towar);
            Assert.True(H.RozbiciePozycji_LP(zk.Id, 1, new List<string> { "D2", "D3" }, false, TypDokumentuNexo.DokumentZK));
            Assert.Equal(new[] { "D2", "D3" }, zk.Pozycje.Select(p => p.KodDostawy));
        }

        [Fact]
        public void ASplitThatCantBeMadeChangesNothing()
        {
            var baza = Sfera003.Uruchom();
            var towar = baza.Towar("T");
            // This receipt creates delivery D1, so each refused call below differs from a valid
            // split in one argument: the code, the line id, or the document type.
            baza.Dokument<DokumentPZ>(towar, "D1");
            var wz = baza.Dokument<DokumentWZ>(towar);
            var linia = wz.Pozycje.Single();
            Assert.False(H.RozbiciePozycji(wz.Id, linia.Id, new List<string> { "BRAK" }, false, TypDokumentuNexo.DokumentWZ));
            Assert.False(H.RozbiciePozycji(wz.Id, 999, new List<string> { "D1" }, false, TypDokumentuNexo.DokumentWZ));
            // The type argument must match the document; a receipt type for an issue id is
            // refused.
            Assert.False(H.RozbiciePozycji(wz.Id, linia.Id, new List<string> { "D1" }, false, TypDokumentuNexo.DokumentPZ));
            Assert.False(H.RozbiciePozycji_LP(wz.Id, 1, new List<string> { "D1" }, false, TypDokumentuNexo.DokumentRW));
            // The very same line object is still the only line, so nothing was removed or added.
            Assert.Same(linia, wz.Pozycje.Single());
        }

        [Fact]
        public void AnOrderConversionThatThrowsGivesItsMessage()
        {
            var baza = Sfera003.Uruchom();
            var towar = baza.Towar("T");
            var zk = baza.Dokument<DokumentZK>(towar);
            var zd = baza.Dokument<DokumentZD>(towar);
            // Sfera is stopped after the orders exist, so the conversions throw internally and the
            // id form turns that into -1 with a non-empty message.
            H.ZakonczSfere();
            string blad;
            Assert.Equal(-1, H.ZrealizujZKJako_RetID(zk.Id, ZrealizujJako.FS, out blad));
            Assert.NotEqual("", blad);
            Assert.Equal(-1, H.ZrealizujZDJako_RetID(zd.Id, ZrealizujJako.FZ, out blad));
            Assert.NotEqual("", blad);
        }

        [Fact]
        public void SplittingACustomerOrderOrAPurchaseSetsTheStatusOfItsKind()
        {
            var baza = Sfera003.Uruchom();
            var towar = baza.Towar("T");
            // Delivery D1 of 2 units gives the orders and purchases below a code to split against.
            baza.Dokument<DokumentPZ>(towar, "D1");
            var domyslne = H.Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
            // Two documents of each kind let both overloads, by line id and by line number, be
            // checked once each.
            var zk = new[] { baza.Dokument<DokumentZK>(towar), baza.Dokument<DokumentZK>(towar) };
            var dz = new[] { baza.Dokument<DokumentDZ>(towar), baza.Dokument<DokumentDZ>(towar) };
            Assert.True(H.RozbiciePozycji(zk[0].Id, zk[0].Pozycje.Single().Id, new List<string> { "D1" }, true, TypDokumentuNexo.DokumentZK));
            Assert.True(H.RozbiciePozycji_LP(zk[1].Id, 1, new List<string> { "D1" }, true, TypDokumentuNexo.DokumentZK));
            Assert.True(H.RozbiciePozycji(dz[0].Id, dz[0].Pozycje.Single().Id, new List<string> { "D1" }, true, TypDokumentuNexo.DokumentDZ));
            Assert.True(H.RozbiciePozycji_LP(dz[1].Id, 1, new List<string> { "D1" }, true, TypDokumentuNexo.DokumentDZ));
            // Customer orders get the reserved-deliveries status, and purchases get their own
            // received status.
            Assert.All(zk, d => Assert.Same(domyslne.Rozchod_RezerwowaneDostawy, d.StatusDokumentu));
            Assert.All(dz, d => Assert.Same(domyslne.Zakup_PrzyjetoOdebrano, d.StatusDokumentu));
            // Every split leaves exactly one line of 1 unit under D1.
            Assert.All(zk.Concat<Dokument>(dz), d => Assert.Equal(1, d.Pozycje.Single().Ilosc));
        }
    }
}
