/*
 * Converts an existing customer order or supplier order, found by document id, into one chosen
 * follow-up document and returns the new document's id. Both public methods follow the same path:
 * find the id among all documents, fetch it again as the specific order type, pick a creation call
 * from the ZrealizujJako value, fill the new document from the order, then save it. Every object
 * is obtained through the shared Sfera member of the partial class. A failed save calls
 * WypiszBledy and then Rozszerzenia.getBledy for the message, a caught exception gives its own
 * message, and every failure is signalled with -1.
 */
using InsERT;
using InsERT.Moria.API;
using InsERT.Moria.Dokumenty.Logistyka;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Narzedzia;
using InsERT.Moria.Sfera;
using InsERT.Mox.DatabaseAccess;
using InsERT.Mox.EntityFrameworkSupport;
using InsERT.Mox.ObiektyBiznesowe;
using System.Data.SqlTypes;
using System.Linq;

namespace NexoHelperClass.Core
{
    public static partial class NexoHelperClass
    {
        /// <summary>
        /// Returns the saved document's id, or -1. Callers tell the cases apart by error: -1 with
        /// text means Zapisz returned false or an exception was caught, whose message is the text;
        /// -1 with an empty string means the id matched no customer order or the ZrealizujJako
        /// value has no branch here.
        /// For example, FZ on an existing customer order runs no branch and yields -1 and "".
        /// </summary>
        public static int ZrealizujZKJako_RetID(int id_dokumentu, ZrealizujJako zrealizuj, out string error)
        {
            // Stays -1 on every path except a successful save, so a single check on the result
            // detects failure.
            int ret = -1;
            // Assigned before the try so the out parameter always has a value, even when an
            // exception is caught below.
            error = "";
            try
            {
                // The id is first matched against the general document list, and the Where filter
                // runs after ToList over every document already read. No match leaves ret at -1.
                var dokument= Sfera.PodajObiektTypu<IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();
                if (dokument != null)
                {
                    // The same id is looked up again as a customer order. A document of another
                    // kind gives null here, and the method falls through with -1.
                    var ZK = Sfera.PodajObiektTypu<IZamowieniaOdKlientow>().Dane.Wszystkie(z => z.Id == dokument.Id).FirstOrDefault();
                    if (ZK != null)
                    {
                        // Only one branch runs per call: FS, PA and PAi create sale documents, WZ
                        // and WZv goods issues, and RW an internal issue.
                        if (zrealizuj == ZrealizujJako.FS)
                        {
                            // The using block disposes the new document after its id has been
                            // read, on success and on failure alike.
                            using (IDokumentSprzedazy fv = Sfera.PodajObiektTypu<IDokumentySprzedazy>().UtworzFaktureSprzedazy())
                            {
                                // All of the order's positions are passed with BezKonsolidacji
                                // grouping, together with the order itself.
                                fv.WypelnijNaPodstawieZK(ZK.Pozycje, ZK, ParametryGrupowaniaDS.BezKonsolidacji);
                                if (!fv.Zapisz())
                                {
                                    // WypiszBledy is called before Rozszerzenia.getBledy, whose
                                    // text is appended to the fixed prefix. ret keeps -1, so the
                                    // caller sees both the failure and its message.
                                    fv.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    // Dane.Id is read inside the using block, before disposal, and
                                    // only once Zapisz has returned true.
                                    ret = fv.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.PA)
                        {
                            // Same fill-and-save sequence as the FS branch; only the creation call
                            // differs, UtworzParagon.
                            using (IDokumentSprzedazy pa = Sfera.PodajObiektTypu<IDokumentySprzedazy>().UtworzParagon())
                            {
                                pa.WypelnijNaPodstawieZK(ZK.Pozycje, ZK, ParametryGrupowaniaDS.BezKonsolidacji);
                                if (!pa.Zapisz())
                                {
                                    pa.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    ret = pa.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.PAi)
                        {
                            // Same sequence again, with the document from UtworzParagonImienny.
                            using (IDokumentSprzedazy pai = Sfera.PodajObiektTypu<IDokumentySprzedazy>().UtworzParagonImienny())
                            {
                                pai.WypelnijNaPodstawieZK(ZK.Pozycje, ZK, ParametryGrupowaniaDS.BezKonsolidacji);
                                if (!pai.Zapisz())
                                {
                                    pai.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    ret = pai.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.WZ)
                        {
                            using (IWydanieZewnetrzne dok = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().UtworzWydanieZewnetrzne())
                            {
                                // Unlike the sale branches, the issue documents take the positions
                                // and the order without a grouping parameter.
                                dok.WypelnijNaPodstawieZK(ZK.Pozycje, ZK);
                                if (!dok.Zapisz())
                                {
                                    dok.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    ret = dok.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.WZv)
                        {
                            // As the WZ branch, with the document created by
                            // UtworzWydanieZewnetrzneVAT.
                            using (IWydanieZewnetrzne dok = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().UtworzWydanieZewnetrzneVAT())
                            {
                                dok.WypelnijNaPodstawieZK(ZK.Pozycje, ZK);
                                if (!dok.Zapisz())
                                {
                                    dok.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    ret = dok.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.RW)
                        {
                            // The internal issue comes from the generic Utworz of
                            // IRozchodyWewnetrzne. It is filled with the same grouping value as
                            // the sale documents.
                            using (IRozchodWewnetrzny rw = Sfera.PodajObiektTypu<IRozchodyWewnetrzne>().Utworz())
                            {
                                rw.WypelnijNaPodstawieZK(ZK.Pozycje, ZK, ParametryGrupowaniaDS.BezKonsolidacji);
                                if (!rw.Zapisz())
                                {
                                    rw.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    ret = rw.Dane.Id;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                error = ex.Message;
            }

            // Reached both after the try and after a caught exception. Either way ret keeps the
            // value it held at that point; a caught exception's message is in error.
            return ret;
        }

        /// <summary>
        /// Mirrors the customer-order method for supplier orders, with the same return and error
        /// rules. FZ and RR create purchase invoices, PZ and PZv goods receipts, PW an internal
        /// receipt and RW an internal issue. A value with no branch here, such as FS, yields -1 and
        /// an empty error.
        /// </summary>
        public static int ZrealizujZDJako_RetID(int id_dokumentu, ZrealizujJako zrealizuj, out string error)
        {
            int ret = -1;
            error = "";
            try
            {
                // Same general lookup as in the customer-order method. A missing id ends with -1
                // and no error text.
                var dokument = Sfera.PodajObiektTypu<IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();
                if (dokument != null)
                {
                    // Null when the document is not a supplier order, which skips every branch.
                    var ZD = Sfera.PodajObiektTypu<IZamowieniaDoDostawcow>().Dane.Wszystkie(z => z.Id == dokument.Id).FirstOrDefault();
                    // Runs the same query as the line above but keeps the whole result list. The
                    // FZ and RR branches pass this list, not ZD.Pozycje, as the first fill
                    // argument.
                    var listaZD = Sfera.PodajObiektTypu<IZamowieniaDoDostawcow>().Dane.Wszystkie(z => z.Id == dokument.Id).ToList();
                    if (ZD != null)
                    {
                        // Each supported value is checked in turn, and only the first match runs.
                        if (zrealizuj == ZrealizujJako.FZ)
                        {
                            using (IDokumentZakupu fv = Sfera.PodajObiektTypu<IDokumentyZakupu>().UtworzFaktureZakupu())
                            {
                                // Purchase invoices use the purchase grouping type
                                // ParametryGrupowaniaDZ with BezKonsolidacji.
                                fv.WypelnijNaPodstawieZD(listaZD, ZD, ParametryGrupowaniaDZ.BezKonsolidacji);
                                if (!fv.Zapisz())
                                {
                                    fv.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    ret = fv.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.RR)
                        {
                            // Same sequence as the FZ branch, with the document from
                            // UtworzFaktureZakupuRR.
                            using (IDokumentZakupu fv = Sfera.PodajObiektTypu<IDokumentyZakupu>().UtworzFaktureZakupuRR())
                            {
                                fv.WypelnijNaPodstawieZD(listaZD, ZD, ParametryGrupowaniaDZ.BezKonsolidacji);
                                if (!fv.Zapisz())
                                {
                                    fv.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    ret = fv.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.PZ)
                        {
                            using (IPrzyjecieZewnetrzne dok = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().UtworzPrzyjecieZewnetrzne())
                            {
                                // Receipts take the order's own positions and a
                                // ParametryGrupowaniaPrzyjec value.
                                dok.WypelnijNaPodstawieZD(ZD.Pozycje, ZD, ParametryGrupowaniaPrzyjec.BezKonsolidacji);
                                if (!dok.Zapisz())
                                {
                                    dok.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    ret = dok.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.PW)
                        {
                            // The internal receipt is built with the same fill arguments as the PZ
                            // branch.
                            using (IPrzychodWewnetrzny dok = Sfera.PodajObiektTypu<IPrzychodyWewnetrzne>().Utworz())
                            {
                                dok.WypelnijNaPodstawieZD(ZD.Pozycje, ZD, ParametryGrupowaniaPrzyjec.BezKonsolidacji);
                                if (!dok.Zapisz())
                                {
                                    dok.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    ret = dok.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.PZv)
                        {
                            // As the PZ branch, but the document is created by
                            // UtworzPrzyjecieZewnetrzneVAT.
                            using (IPrzyjecieZewnetrzne dok = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().UtworzPrzyjecieZewnetrzneVAT())
                            {
                                dok.WypelnijNaPodstawieZD(ZD.Pozycje, ZD, ParametryGrupowaniaPrzyjec.BezKonsolidacji);
                                if (!dok.Zapisz())
                                {
                                    dok.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    ret = dok.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.RW)
                        {
                            // Built like the RW branch of the customer-order method, but filled
                            // by WypelnijNaPodstawieZD from ZD and its positions.
                            using (IRozchodWewnetrzny rw = Sfera.PodajObiektTypu<IRozchodyWewnetrzne>().Utworz())
                            {
                                rw.WypelnijNaPodstawieZD(ZD.Pozycje, ZD, ParametryGrupowaniaDS.BezKonsolidacji);
                                if (!rw.Zapisz())
                                {
                                    rw.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    ret = rw.Dane.Id;
                                }
                            }
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                error = ex.Message;
            }

            // Any caught exception also ends here, returning -1 with its message in error.
            return ret;
        }
    }
}
