/*
 * Assigns a document category to one stored document, picked by its numeric id, and reports
 * success as a bool. Every routine follows the same path: find the id in the general document set,
 * find the category by id, find the same id in a typed document set, open an editor on it, set the
 * category and save. A missing document, a missing category or any thrown exception leaves the
 * result false, and nothing is rethrown. One routine chooses the typed set from an enum value,
 * while each of the others is fixed to a single typed set.
 */
using System.Linq;
using InsERT.Moria.Sfera;
using Dokumenty = InsERT.Moria.Dokumenty;

namespace NexoHelperClass.Core
{
    public static partial class NexoHelperClass
    {

        /// <summary>
        /// Returns true only when both lookups succeed, the kind matches a handled enum value and
        /// the save reports success. For example, id 42 that belongs to a purchase document but is
        /// passed with DokumentWZ passes the general lookup, finds nothing among goods issues, and
        /// returns false without saving.
        /// </summary>
        public static bool UstawKategorieDoDokumentu(int id_dokumentu, TypDokumentuNexo rodzaj_dokumentu, int id_kategorii)
        {
            // Stays false on every early exit, including the catch below, so callers cannot tell
            // which step failed.
            var result = false;

            try
            {
                // ToList enumerates the whole general set before Where filters it by id in memory,
                // and FirstOrDefault gives null when the id is absent.
                var dokument = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu)?.FirstOrDefault();

                if (dokument != null)
                {
                    // The category is fetched the same way, and the category object itself, not
                    // its id, is assigned to the document later.
                    var kat_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IKategorieDokumentow>().Dane.Wszystkie().ToList().Where(x => x.Id == id_kategorii)?.FirstOrDefault();

                    if (kat_doc != null)
                    {
                        // Each branch repeats the same typed lookup, edit and save for one
                        // document kind; a kind that matches none of these branches reaches no
                        // save and returns false.
                        if (rodzaj_dokumentu == TypDokumentuNexo.DokumentWZ)
                        {
                            // Here the id filter is passed to Wszystkie as a predicate, matching
                            // the id confirmed by the general lookup, and the result is null when
                            // that id belongs to another document kind.
                            var doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IWydaniaZewnetrzne>().Dane.Wszystkie(x => x.Id == dokument.Id)?.FirstOrDefault();

                            if (doc != null)
                            {
                                // The using block disposes the editor returned by Znajdz even when
                                // Zapisz throws.
                                using (var editor_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IWydaniaZewnetrzne>().Znajdz(doc))
                                {
                                    editor_doc.Dane.KategoriaDokumentu = kat_doc;
                                    // The value Zapisz returns becomes the result directly, so a
                                    // save that reports false returns false without any exception.
                                    result = editor_doc.Zapisz();
                                }
                            }                            
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentPZ)
                        {
                            var doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IPrzyjeciaZewnetrzne>().Dane.Wszystkie(x => x.Id == dokument.Id)?.FirstOrDefault();

                            if (doc != null)
                            {
                                using (var editor_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IPrzyjeciaZewnetrzne>().Znajdz(doc))
                                {
                                    editor_doc.Dane.KategoriaDokumentu = kat_doc;
                                    result = editor_doc.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentDS)
                        {
                            var doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IDokumentySprzedazy>().Dane.Wszystkie(x => x.Id == dokument.Id)?.FirstOrDefault();

                            if (doc != null)
                            {
                                using (var editor_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IDokumentySprzedazy>().Znajdz(doc))
                                {
                                    editor_doc.Dane.KategoriaDokumentu = kat_doc;
                                    result = editor_doc.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentDZ)
                        {
                            var doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IDokumentyZakupu>().Dane.Wszystkie(x => x.Id == dokument.Id)?.FirstOrDefault();

                            if (doc != null)
                            {
                                using (var editor_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IDokumentyZakupu>().Znajdz(doc))
                                {
                                    editor_doc.Dane.KategoriaDokumentu = kat_doc;
                                    result = editor_doc.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentZK)
                        {
                            var doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IZamowieniaOdKlientow>().Dane.Wszystkie(x => x.Id == dokument.Id)?.FirstOrDefault();

                            if (doc != null)
                            {
                                using (var editor_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IZamowieniaOdKlientow>().Znajdz(doc))
                                {
                                    editor_doc.Dane.KategoriaDokumentu = kat_doc;
                                    result = editor_doc.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentZD)
                        {
                            var doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IZamowieniaDoDostawcow>().Dane.Wszystkie(x => x.Id == dokument.Id)?.FirstOrDefault();

                            if (doc != null)
                            {
                                using (var editor_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IZamowieniaDoDostawcow>().Znajdz(doc))
                                {
                                    editor_doc.Dane.KategoriaDokumentu = kat_doc;
                                    result = editor_doc.Zapisz();
                                }
                            }
                        }
                        
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Takes the same steps as the enum-driven routine, but the typed set is always external
        /// receipts, so an id found in the general set is looked up only among receipts.
        /// </summary>
        public static bool UstawKategorieDoDokumentuPrzyjecia(int id_dokumentu,int id_kategorii)
        {
            var result = false;

            try
            {
                var doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu)?.FirstOrDefault();

                if (doc != null)
                {
                    var kat_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IKategorieDokumentow>().Dane.Wszystkie().ToList().Where(x => x.Id == id_kategorii)?.FirstOrDefault();

                    if (kat_doc != null)
                    {
                        
                        // The typed lookup result goes straight to Znajdz without a null check; if
                        // the id is of another kind, any exception that follows ends in the catch
                        // and returns false.
                        var edit_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IPrzyjeciaZewnetrzne>().Dane.Wszystkie(x => x.Id == doc.Id)?.FirstOrDefault();

                        using (var editor_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IPrzyjeciaZewnetrzne>().Znajdz(edit_doc))
                        {
                            editor_doc.Dane.KategoriaDokumentu = kat_doc;
                            result = editor_doc.Zapisz();
                        }
                        
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Same steps as the receipts routine, but the typed set is always IZamowieniaOdKlientow.
        /// </summary>
        public static bool UstawKategorieDoDokumentuZamowienia(int id_dokumentu, int id_kategorii)
        {
            var result = false;

            try
            {
                var doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu)?.FirstOrDefault();

                if (doc != null)
                {
                    var kat_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IKategorieDokumentow>().Dane.Wszystkie().ToList().Where(x => x.Id == id_kategorii)?.FirstOrDefault();

                    if (kat_doc != null)
                    {

                        var edit_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IZamowieniaOdKlientow>().Dane.Wszystkie(x => x.Id == doc.Id)?.FirstOrDefault();

                        using (var editor_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IZamowieniaOdKlientow>().Znajdz(edit_doc))
                        {
                            editor_doc.Dane.KategoriaDokumentu = kat_doc;
                            result = editor_doc.Zapisz();
                        }

                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Same steps as the receipts routine, but the typed set is always IZamowieniaDoDostawcow.
        /// </summary>
        public static bool UstawKategorieDoDokumentuZlecenia(int id_dokumentu, int id_kategorii)
        {
            var result = false;

            try
            {
                var doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu)?.FirstOrDefault();

                if (doc != null)
                {
                    var kat_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IKategorieDokumentow>().Dane.Wszystkie().ToList().Where(x => x.Id == id_kategorii)?.FirstOrDefault();

                    if (kat_doc != null)
                    {

                        // Matches the id from the general lookup against supplier orders only, so
                        // an id that belongs to a customer order is not found here.
                        var edit_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IZamowieniaDoDostawcow>().Dane.Wszystkie(x => x.Id == doc.Id)?.FirstOrDefault();

                        using (var editor_doc = Sfera.PodajObiektTypu<Dokumenty.Logistyka.IZamowieniaDoDostawcow>().Znajdz(edit_doc))
                        {
                            editor_doc.Dane.KategoriaDokumentu = kat_doc;
                            result = editor_doc.Zapisz();
                        }

                    }
                }
            }
            catch
            {

            }

            // The caught exception is neither logged nor rethrown, so false here covers a missing
            // document, a missing category, a document of another kind and a failed save alike.
            return result;
        }

    }
}
