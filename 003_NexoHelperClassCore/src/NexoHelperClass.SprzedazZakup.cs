/*
 * Updates the category or status of sales, purchase and warehouse documents, and turns goods-issue
 * (WZ) and goods-receipt (PZ) notes into new sales or purchase documents, all through
 * Sfera.PodajObiektTypu. Each method follows the same path: it looks up the record in the general
 * IDokumenty list by id, then looks up the record with the same Id through the typed object
 * (sales, purchase, issue or receipt). It then either opens that record with Znajdz or creates a
 * new document, changes it, calls Zapisz and returns its result. Any exception ends in a false
 * return. On a failed save, the errors are gathered through Rozszerzenia.WypiszBledy and read back
 * as text with Rozszerzenia.getBledy.
 */
using System.Linq;
using InsERT.Mox.ObiektyBiznesowe;
using System.Data;
using InsERT.Moria.Sfera;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Dokumenty.Logistyka;
namespace NexoHelperClass.Core
{
    public static partial class NexoHelperClass
    {
        /// <summary>
        /// Returns true only when both ids exist and Zapisz succeeds. A missing document or
        /// category, or any exception, gives false.
        /// </summary>
        public static bool UstawKategorieDoDokumentuSprzedazy(int id_dokumentu, int id_kategorii)
        {
            // Every path that never reaches Zapisz returns this initial false.
            bool zapis = false;
            try
            {
                // ToList loads every document before the in-memory filter runs. For example, an
                // id_dokumentu of 999 with no match gives null, and the method returns false
                // without touching any category.
                var dokument_bezpodstawowy = Sfera.PodajObiektTypu<IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();
                if (dokument_bezpodstawowy != null)
                {
                    // Same existence check for the category. The found entity itself, not its id,
                    // is what gets assigned later.
                    var katedoc = Sfera.PodajObiektTypu<IKategorieDokumentow>().Dane.Wszystkie().ToList().Where(x => x.Id == id_kategorii).FirstOrDefault();

                    if (katedoc != null)
                    {
                        // Narrows the lookup to sales documents with the same Id. Here the filter
                        // is passed to Wszystkie, not applied after ToList.
                        var dokument = Sfera.PodajObiektTypu<IDokumentySprzedazy>().Dane.Wszystkie(x => x.Id == dokument_bezpodstawowy.Id).FirstOrDefault();

                        // Znajdz opens the record for editing. The using block disposes the
                        // editable object after the save result is returned.
                        using (var zmien = Sfera.PodajObiektTypu<IDokumentySprzedazy>().Znajdz(dokument))
                        {
                            zmien.Dane.KategoriaDokumentu = katedoc;
                            // The save result is returned from inside the using block, so the
                            // final return is reached only when a lookup fails or something
                            // throws.
                            zapis = zmien.Zapisz();
                            return zapis;
                        }
                    }
                }
            }
            catch
            { }
            return zapis;
        }
        /// <summary>
        /// Purchase-document counterpart of the sales method above, with the same steps and return
        /// rules, using IDokumentyZakupu.
        /// </summary>
        public static bool UstawKategorieDoDokumentuZakupu(int id_dokumentu, int id_kategorii)
        {
            bool zapis = false;
            try
            {
                var dokument_bezpodstawowy = Sfera.PodajObiektTypu<IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();
                if (dokument_bezpodstawowy != null)
                {
                    var katedoc = Sfera.PodajObiektTypu<IKategorieDokumentow>().Dane.Wszystkie().ToList().Where(x => x.Id == id_kategorii).FirstOrDefault();

                    if (katedoc != null)
                    {
                        // Looks up the purchase record with the same Id as the general record
                        // found above.
                        var dokument = Sfera.PodajObiektTypu<IDokumentyZakupu>().Dane.Wszystkie(x => x.Id == dokument_bezpodstawowy.Id).FirstOrDefault();

                        using (var zmien = Sfera.PodajObiektTypu<IDokumentyZakupu>().Znajdz(dokument))
                        {
                            zmien.Dane.KategoriaDokumentu = katedoc;
                            zapis = zmien.Zapisz();
                            return zapis;
                        }
                    }
                }
            }
            catch
            { }
            return zapis;
        }


        /// <summary>
        /// Sets a fixed default status chosen by rodzaj_dokumentu: WZ gets
        /// Rozchod_RezerwowaneDostawy, PZ gets Przychod_PrzyjetyTowar, DS gets
        /// Sprzedaz_WydanoWykonano, and DZ gets Zakup_PrzyjetoOdebrano. Any other value matches no
        /// branch and returns false.
        /// </summary>
        public static bool WywolajSkutekMagazynowyDokumentu(int id_dokumentu, TypDokumentuNexo rodzaj_dokumentu)
        {
            bool zapis = false;
            try
            {
                // The general lookup only confirms that the id exists. Each branch below reopens
                // the record through its own typed object.
                var dokument_bezpodstawowy = Sfera.PodajObiektTypu<IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();
                if (dokument_bezpodstawowy != null)
                {
                    if (rodzaj_dokumentu == TypDokumentuNexo.DokumentWZ)
                    {
                        // aktualizacja statusu wz
                        var dokument = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().Dane.Wszystkie(x => x.Id == dokument_bezpodstawowy.Id).FirstOrDefault();
                        using (var zmien = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().Znajdz(dokument))
                        {
                            // DaneDomyslne provides the default status set, and the branch picks
                            // one named status from it.
                            var def = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
                            zmien.Dane.StatusDokumentu = def.Rozchod_RezerwowaneDostawy;
                            zapis = zmien.Zapisz();

                            // When the save fails, WypiszBledy gathers the errors from the edited
                            // object into Rozszerzenia.bledy.
                            if (!zapis) { Rozszerzenia.WypiszBledy(zmien); }
                            return zapis;
                        }
                    }
                    // The branches are separate if statements, but each enum value matches only
                    // one of them, and each of the first three returns at once.
                    if (rodzaj_dokumentu == TypDokumentuNexo.DokumentPZ)
                    {
                        // aktualizacja statusu pz
                        var dokument = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().Dane.Wszystkie(x => x.Id == dokument_bezpodstawowy.Id).FirstOrDefault();
                        using (var zmien = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().Znajdz(dokument))
                        {
                            var def = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
                            // Receipt notes get the status for goods received.
                            zmien.Dane.StatusDokumentu = def.Przychod_PrzyjetyTowar;
                            zapis = zmien.Zapisz();

                            if (!zapis) { Rozszerzenia.WypiszBledy(zmien); }
                            return zapis;
                        }
                    }
                    if (rodzaj_dokumentu == TypDokumentuNexo.DokumentDS)
                    {
                        // aktualizacja statusu ds
                        var dokument = Sfera.PodajObiektTypu<IDokumentySprzedazy>().Dane.Wszystkie(x => x.Id == dokument_bezpodstawowy.Id).FirstOrDefault();
                        using (var zmien = Sfera.PodajObiektTypu<IDokumentySprzedazy>().Znajdz(dokument))
                        {
                            var def = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
                            // Sales documents get the status for goods issued or done.
                            zmien.Dane.StatusDokumentu = def.Sprzedaz_WydanoWykonano;
                            zapis = zmien.Zapisz();

                            if (!zapis) { Rozszerzenia.WypiszBledy(zmien); }
                            return zapis;
                        }
                    }
                    // Unlike the other branches, this one has no return inside. Control passes on
                    // to the final return with the same zapis value.
                    if (rodzaj_dokumentu == TypDokumentuNexo.DokumentDZ)
                    {
                        // aktualizacja statusu dz
                        var dokument = Sfera.PodajObiektTypu<IDokumentyZakupu>().Dane.Wszystkie(x => x.Id == dokument_bezpodstawowy.Id).FirstOrDefault();
                        using (var zmien = Sfera.PodajObiektTypu<IDokumentyZakupu>().Znajdz(dokument))
                        {
                            var def = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
                            zmien.Dane.StatusDokumentu = def.Zakup_PrzyjetoOdebrano;
                            zapis = zmien.Zapisz();

                            if (!zapis) { Rozszerzenia.WypiszBledy(zmien); }
                        }
                    }
                }
            }
            catch
            { }
            return zapis;
        }

        /// <summary>
        /// Creates a new sales document from a WZ note: a sales invoice for FS, a receipt for PA,
        /// or a named receipt for PAi. Any other ZrealizujJako value creates nothing and returns
        /// false.
        /// </summary>
        public static bool ZrealizujWZJako(int id_dokumentu, ZrealizujJako zrealizuj, out string error)
        {
            bool zapis = false;
            // The out parameter must be set on every path. It stays empty unless a save fails or an
            // exception is thrown, which gives false with the exception's message.
            error = "";
            try
            {
                var dokument_bezpodstawowy = Sfera.PodajObiektTypu<IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();
                if (dokument_bezpodstawowy != null)
                {
                    // A null result means the id belongs to a document that is not an issue note,
                    // and nothing is created.
                    var dokument = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().Dane.Wszystkie(x => x.Id == dokument_bezpodstawowy.Id).FirstOrDefault();
                    if (dokument != null)
                    {
                        // realizacja jako dokumentu sprzedaży
                        if (zrealizuj == ZrealizujJako.FS)
                        {
                            // UtworzFaktureSprzedazy returns a new, unsaved invoice, and the using
                            // block disposes it once saving ends.
                            using (var dok = Sfera.PodajObiektTypu<IDokumentySprzedazy>().UtworzFaktureSprzedazy())
                            {
                                // Fills the new document from all positions of the WZ note with
                                // BezKonsolidacji grouping, passing the note itself as the source.
                                dok.WypelnijNaPodstawieWZ(dokument.Pozycje, dokument, ParametryGrupowaniaDS.BezKonsolidacji);
                                zapis = dok.Zapisz();

                                // Only a failed save sets error, using the text gathered from the
                                // new document.
                                if (!zapis) { Rozszerzenia.WypiszBledy(dok); error = $"Błąd zapisu ststusu:\n\n{Rozszerzenia.getBledy()}"; }
                            }
                        }
                        //realizacja jako paragon
                        if (zrealizuj == ZrealizujJako.PA)
                        {
                            // Same steps as the invoice branch, but the new document is a receipt.
                            using (var dok = Sfera.PodajObiektTypu<IDokumentySprzedazy>().UtworzParagon())
                            {
                                dok.WypelnijNaPodstawieWZ(dokument.Pozycje, dokument, ParametryGrupowaniaDS.BezKonsolidacji);
                                zapis = dok.Zapisz();

                                if (!zapis) { Rozszerzenia.WypiszBledy(dok); error = $"Błąd zapisu ststusu:\n\n{Rozszerzenia.getBledy()}"; }
                            }
                        }
                        //realizacja jako paragon imienny
                        if (zrealizuj == ZrealizujJako.PAi)
                        {
                            // Same steps again, but the new document is a named receipt.
                            using (var dok = Sfera.PodajObiektTypu<IDokumentySprzedazy>().UtworzParagonImienny())
                            {
                                dok.WypelnijNaPodstawieWZ(dokument.Pozycje, dokument, ParametryGrupowaniaDS.BezKonsolidacji);
                                zapis = dok.Zapisz();

                                if (!zapis) { Rozszerzenia.WypiszBledy(dok); error = $"Błąd zapisu ststusu:\n\n{Rozszerzenia.getBledy()}"; }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            { error = ex.Message; }
            return zapis;
        }
        /// <summary>
        /// Creates a new purchase document from a PZ note: a purchase invoice for FZ or an RR
        /// invoice for RR. Any other value returns false with an empty error.
        /// </summary>
        public static bool ZrealizujPZJako(int id_dokumentu, ZrealizujJako zrealizuj, out string error)
        {
            bool zapis = false;
            error = "";
            try
            {
                var dokument_bezpodstawowy = Sfera.PodajObiektTypu<IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();
                if (dokument_bezpodstawowy != null)
                {
                    // Only external receipt records pass this lookup. Other documents with the
                    // same id give null and create nothing.
                    var dokument = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().Dane.Wszystkie(x => x.Id == dokument_bezpodstawowy.Id).FirstOrDefault();
                    if (dokument != null)
                    {
                        // realizacja jako faktura zakupu
                        if (zrealizuj == ZrealizujJako.FZ)
                        {
                            using (var dok = Sfera.PodajObiektTypu<IDokumentyZakupu>().UtworzFaktureZakupu())
                            {
                                // Copies every PZ position into the new purchase invoice with
                                // BezKonsolidacji grouping.
                                dok.WypelnijNaPodstawiePZ(dokument.Pozycje, dokument, ParametryGrupowaniaDZ.BezKonsolidacji);
                                zapis = dok.Zapisz();

                                if (!zapis) { Rozszerzenia.WypiszBledy(dok); error = $"Błąd zapisu ststusu:\n\n{Rozszerzenia.getBledy()}"; }
                            }
                        }
                        //realizacja jako faktrua RR
                        if (zrealizuj == ZrealizujJako.RR)
                        {
                            // UtworzFaktureZakupuRR creates the RR invoice, which is then filled
                            // and saved just like the purchase invoice above.
                            using (var dok = Sfera.PodajObiektTypu<IDokumentyZakupu>().UtworzFaktureZakupuRR())
                            {
                                dok.WypelnijNaPodstawiePZ(dokument.Pozycje, dokument, ParametryGrupowaniaDZ.BezKonsolidacji);
                                zapis = dok.Zapisz();

                                if (!zapis) { Rozszerzenia.WypiszBledy(dok); error = $"Błąd zapisu ststusu:\n\n{Rozszerzenia.getBledy()}"; }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            { error = ex.Message; }
            // This returns true only when the one matching branch saved its new document.
            return zapis;
        }

    }
}
