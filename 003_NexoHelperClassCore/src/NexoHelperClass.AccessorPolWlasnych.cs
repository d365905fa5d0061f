/*
 * Looks up products (Asortyment) in the nexo database and hands out accessors for their advanced
 * custom fields. A product can be found by comparing a custom text field with a phrase, or by one
 * of four standard keys. Every accessor method follows the same two-step check: first whether the
 * entity type supports advanced custom fields, then whether any are defined, and only then does it
 * create an accessor through Sfera. The search methods and the document accessors return null on
 * failure rather than throwing, and the document accessors also report the exception message
 * through an out string.
 */
using InsERT.Mox.ObiektyBiznesowe;
using InsERT.Moria.Asortymenty;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Narzedzia.PolaWlasne2;
using InsERT.Moria.PolaWlasne2;
using InsERT.Moria.Sfera;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace NexoHelperClass.Core
{
    public static partial class NexoHelperClass
    {
        /// <summary>
        /// Finds the first product whose text custom field nazwaPolaWlasnego equals fraza exactly.
        /// It returns null when that field is not defined for Asortyment, when fraza is empty, or
        /// when any exception reaches the outer catch. The pole argument is not read.
        /// </summary>
        public static Asortyment Asortyment_Szukaj(string fraza, string nazwaPolaWlasnego, bool pole)
        {
            try
            {
                var polaWlasne = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>();

                // If no custom field with this name exists on Asortyment, the whole block is
                // skipped and control falls through to the final return null.
                if (polaWlasne.SprobujPobracZaawansowanePoleWlasne<Asortyment>(nazwaPolaWlasnego, out IZaawansowanePoleWlasne poleWlasne))
                {
                    // This exception is caught by the outer handler, so an empty phrase ends with
                    // a null result rather than an error reaching the caller.
                    if (fraza == "")
                        throw new SystemException("Puste pole własne; ");

                    int id = 0;

                    // Loads every product into a list, and each one then gets its own custom-field
                    // accessor. The cost grows linearly with the number of products.
                    List<Asortyment> lista = Sfera.PodajObiektTypu<IAsortymenty>().Dane.Wszystkie().ToList();

                    int i = 0;
                    for (i = 0; i < lista.Count; i++)
                    {
                        try
                        {
                            // Creating the accessor or reading the value can throw for a single
                            // product. The inner catch skips that product and the scan moves on to
                            // the next one.
                            if (Sfera.UtworzPolaWlasneAdv2Accessor(lista[i], true).PobierzWartoscTypuTekst(nazwaPolaWlasnego) == fraza)
                            {
                                // The loop only records the Id; the product object itself is
                                // fetched again below. The break means the first match in list
                                // order wins.
                                id = lista[i].Id;
                                break;
                            }
                        }
                        catch { }
                    }

                    // If nothing matched, id is still 0, so the result is whichever listed product
                    // has Id 0, or null if there is none.
                    Asortyment wynik = lista.Where(x => x.Id == id)
                        .FirstOrDefault();

                    return wynik;
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Finds a single product by the key chosen in parametry, which defaults to Symbol. It
        /// returns null when nothing matches, and also when any exception occurs.
        /// </summary>
        public static Asortyment Asortyment_Szukaj(string sKlucz, NexoRozpoznajTowarPo parametry = NexoRozpoznajTowarPo.Symbol)
        {
            Asortyment wynik = null;

            try
            {
                IAsortymenty asortymenty = Sfera.PodajObiektTypu<IAsortymenty>();

                switch (parametry)
                {
                    case NexoRozpoznajTowarPo.Symbol:
                        // SingleOrDefault throws when two or more products share the key. The
                        // catch below then leaves wynik null, so duplicates look the same as "not
                        // found".
                        wynik = asortymenty.Dane.Wszystkie().SingleOrDefault(x => x.Symbol == sKlucz);
                        break;

                    case NexoRozpoznajTowarPo.Nazwa:
                        wynik = asortymenty.Dane.Wszystkie().SingleOrDefault(x => x.Nazwa == sKlucz);
                        break;

                    case NexoRozpoznajTowarPo.KodKreskowy:
                        // Compares against the primary barcode of the product's base unit of
                        // measure only. Other units and additional barcodes are not checked.
                        wynik = asortymenty.Dane.Wszystkie()
                            .SingleOrDefault(x => x.PodstawowaJednostkaMiaryAsortymentu.PodstawowyKodKreskowy.Kod == sKlucz);
                        break;

                    case NexoRozpoznajTowarPo.SymbolDostawcy:
                        // Uses the product's symbol at its primary supplier, not the product's own
                        // Symbol.
                        wynik = asortymenty.Dane.Wszystkie()
                            .SingleOrDefault(x => x.DaneAsortymentuDostawcyPodstawowego.Symbol == sKlucz);
                        break;
                }
            }
            catch (Exception ex)
            {
            }

            return wynik;
        }

        /// <summary>
        /// Returns a custom-field accessor for an order (DokumentZK), or null. Error is empty
        /// unless an exception was caught, so a null result with an empty Error means the type has
        /// no usable custom fields.
        /// </summary>
        public static IPolaWlasneAdv2Accessor AccessorPolWlasnychDokumentZK(DokumentZK zamowienie, out string Error)
        {
            Error = "";
            try
            {
                var polaWlasne = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>();

                bool obslugujePWDokumentZK = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentZK));

                bool posiadaPWDokumentZK = false;
                // PosiadaZaawansowanePolaWlasne is asked only after support is confirmed, so it is
                // never called for a type that does not support advanced fields.
                if (obslugujePWDokumentZK)
                    posiadaPWDokumentZK = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentZK));

                // Both conditions must hold. Supported but undefined still yields null.
                if (obslugujePWDokumentZK && posiadaPWDokumentZK)
                    return Sfera.UtworzPolaWlasneAdv2Accessor(zamowienie, true);
            }
            catch (Exception ex)
            {
                // The method name is put in front of the message so the caller can tell which
                // accessor failed. Only the message text is kept.
                Error = "AccessorPolWlasnychDokumentZK: " + ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Same steps as the DokumentZK variant, applied to DokumentZD orders.
        /// </summary>
        public static IPolaWlasneAdv2Accessor AccessorPolWlasnychDokumentZD(DokumentZD zamowienie, out string Error)
        {
            Error = "";
            try
            {
                var polaWlasne = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>();

                bool obslugujePWDokumentZD = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentZD));

                bool posiadaPWDokumentZD = false;
                if (obslugujePWDokumentZD)
                    posiadaPWDokumentZD = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentZD));

                if (obslugujePWDokumentZD && posiadaPWDokumentZD)
                    return Sfera.UtworzPolaWlasneAdv2Accessor(zamowienie, true);
            }
            catch (Exception ex)
            {
                Error = "AccessorPolWlasnychDokumentZD: " + ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Same steps as the DokumentZK variant, applied to DokumentDS documents.
        /// </summary>
        public static IPolaWlasneAdv2Accessor AccessorPolWlasnychDokumentDS(DokumentDS dokument, out string Error)
        {
            Error = "";
            try
            {
                var polaWlasne = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>();

                bool obslugujePWDokument = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentDS));

                bool posiadaPWDokument = false;
                if (obslugujePWDokument)
                    posiadaPWDokument = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentDS));

                if (obslugujePWDokument && posiadaPWDokument)
                    return Sfera.UtworzPolaWlasneAdv2Accessor(dokument, true);
            }
            catch (Exception ex)
            {
                Error = "AccessorPolWlasnychDokumentDS: " + ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Same steps as the DokumentZK variant, applied to DokumentWZ documents.
        /// </summary>
        public static IPolaWlasneAdv2Accessor AccessorPolWlasnychDokumentWZ(DokumentWZ dokument, out string Error)
        {
            Error = "";
            try
            {
                var polaWlasne = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>();

                bool obslugujePWDokument = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentWZ));

                bool posiadaPWDokument = false;
                if (obslugujePWDokument)
                    posiadaPWDokument = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentWZ));

                if (obslugujePWDokument && posiadaPWDokument)
                    return Sfera.UtworzPolaWlasneAdv2Accessor(dokument, true);
            }
            catch (Exception ex)
            {
                Error = "AccessorPolWlasnychDokumentWZ: " + ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Same steps as the DokumentZK variant, applied to DokumentPZ documents.
        /// </summary>
        public static IPolaWlasneAdv2Accessor AccessorPolWlasnychDokumentPZ(DokumentPZ dokument, out string Error)
        {
            Error = "";
            try
            {
                var polaWlasne = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>();

                bool obslugujePWDokument = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentPZ));

                bool posiadaPWDokument = false;
                if (obslugujePWDokument)
                    posiadaPWDokument = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentPZ));

                if (obslugujePWDokument && posiadaPWDokument)
                    return Sfera.UtworzPolaWlasneAdv2Accessor(dokument, true);
            }
            catch (Exception ex)
            {
                Error = "AccessorPolWlasnychDokumentPZ: " + ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Same steps as the DokumentZK variant, applied to DokumentDZ documents.
        /// </summary>
        public static IPolaWlasneAdv2Accessor AccessorPolWlasnychDokumentDZ(DokumentDZ dokument, out string Error)
        {
            Error = "";
            try
            {
                var polaWlasne = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>();

                bool obslugujePWDokument = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(DokumentDZ));

                bool posiadaPWDokument = false;
                if (obslugujePWDokument)
                    posiadaPWDokument = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(DokumentDZ));

                if (obslugujePWDokument && posiadaPWDokument)
                    return Sfera.UtworzPolaWlasneAdv2Accessor(dokument, true);
            }
            catch (Exception ex)
            {
                Error = "AccessorPolWlasnychDokumentDZ: " + ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Same two-step check for contractors (Podmiot), but with no out Error parameter. Failures
        /// reach the caller as a thrown exception, while "not supported or not defined" still
        /// returns null.
        /// </summary>
        public static IPolaWlasneAdv2Accessor AccessorPolWlasnychPodmiot(Podmiot podmiot)
        {
            try
            {
                var polaWlasne = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>();

                bool obslugujePWDokument = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(Podmiot));

                bool posiadaPWDokument = false;
                if (obslugujePWDokument)
                    posiadaPWDokument = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(Podmiot));

                if (obslugujePWDokument && posiadaPWDokument)
                    return Sfera.UtworzPolaWlasneAdv2Accessor(podmiot, true);
            }
            catch (Exception ex)
            {
                // The new exception carries only the prefixed message text; the original exception
                // object is not attached.
                throw new Exception("AccessorPolWlasnychPodmiot: " + ex.Message);
            }
            return null;
        }
        /// <summary>
        /// Same pattern as AccessorPolWlasnychPodmiot, applied to products. It throws on failure
        /// and returns null when custom fields are unsupported or undefined.
        /// </summary>
        public static IPolaWlasneAdv2Accessor AccessorPolWlasnychAsortyment(Asortyment asortyment)
        {
            try
            {
                var polaWlasne = Sfera.PodajObiektTypu<IZaawansowanePolaWlasne>();

                bool obslugujePWDokument = polaWlasne.ObslugujeZaawansowanePolaWlasne(typeof(Asortyment));

                bool posiadaPWDokument = false;
                if (obslugujePWDokument)
                    posiadaPWDokument = polaWlasne.PosiadaZaawansowanePolaWlasne(typeof(Asortyment));

                if (obslugujePWDokument && posiadaPWDokument)
                    return Sfera.UtworzPolaWlasneAdv2Accessor(asortyment, true);
            }
            catch (Exception ex)
            {
                throw new Exception("AccessorPolWlasnychAsortyment: " + ex.Message);
            }
            return null;
        }
    }
}
