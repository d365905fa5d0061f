/*
 * Converts an existing document, found by id, into a follow-up document picked by a ZrealizujJako
 * value. Each method first looks the id up among all documents, then reloads it through the typed
 * service for the source kind it expects (ZK, ZD, WZ or PZ), and creates nothing if either lookup
 * misses. The chosen branch asks Sfera for a new business object, fills it from the source's
 * positions and saves it inside a using block. The bool methods report whether the save succeeded,
 * the _RetID methods return the new id or -1, and all of them set the out error text only when
 * Zapisz fails or an exception is thrown.
 */
using System.Collections.Generic;
using System.Linq;
using InsERT;
using InsERT.Mox;
using InsERT.Mox.ObiektyBiznesowe;
using InsERT.Moria.Sfera;
using InsERT.Moria.Magazyny;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Klienci;
using InsERT.Moria.Sfera.RejestrySystemowe;
using InsERT.Moria.ParametryUzytkowe;
using Kontrahent = InsERT.Moria.ModelDanych.Kontrahent;
using InsERT.Moria.Asortymenty;
using System.Data;
using InsERT.Moria.Dokumenty.Logistyka;
using System.Data.SqlClient;
using InsERT.Moria.Synchronizacja;
using InsERT.Moria.API;
using InsERT.Moria.DaneDomyslne;
using InsERT.Mox.DatabaseAccess;
using InsERT.Mox.LoggingUtility;
using InsERT.Mox.Security;
using InsERT.Moria.Konfiguracja.Wartosci;
using InsERT.Mox.Logowanie;
using InsERT.Moria.Handel;

using NexoHelperClass.Core;
using InsERT.Moria.Dokumenty;
using InsERT.Moria.Narzedzia;
using InsERT.Mox.BusinessObjects;
using static InsERT.Moria.Konfiguracja.Wartosci.ParametrDziedzinowy;

namespace NexoHelperClass.Core
{
    static public partial class NexoHelperClass
    {
        /// <summary>
        /// Creates a WZ, VAT WZ, sales invoice, receipt, named receipt or RW from the ZK with the
        /// given id. It returns true only when the new document saves. If the id is missing, is not
        /// a ZK, or zrealizuj matches none of the branches, it returns false and error stays empty.
        /// For example, passing the id of a WZ finds the generic document, but the ZK query returns
        /// null, so the result is false with error "".
        /// </summary>
        public static bool ZrealizujZKJako(int id_dokumentu, ZrealizujJako zrealizuj, out string error)
        {
            // Stays false unless a branch reaches Zapisz and the save succeeds, so every path that
            // creates nothing ends up returning false.
            bool ok = false;
            // The out parameter must be assigned on every path, so it starts empty and changes only
            // when a save fails or an exception is thrown.
            error = "";

            // Any exception thrown during the lookup, fill or save is caught below, which puts its
            // message in error; ok is still false unless Zapisz had already returned true.
            try
            {
                // Generic lookup across every document type; it serves only to check that the id
                // exists before the typed query. ToList materializes the sequence, so the Where
                // filter runs over that in-memory list.
                Dokument dokument = Sfera.PodajObiektTypu<IDokumenty>()
                        .Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu)
                        .FirstOrDefault();


                // A null here skips all work and the method falls through to return false.
                if (dokument != null)
                {
                    // Reloads the same id through the ZK service. This yields null when the
                    // document exists but is some other kind, which is how a wrong source type is
                    // rejected.
                    DokumentZK zk = Sfera.PodajObiektTypu<IZamowieniaOdKlientow>().Dane.Wszystkie().Where(x => x.Id == dokument.Id).FirstOrDefault();
                    if (zk != null)
                    {
                        // The branches are exclusive and are tested in order. A ZrealizujJako
                        // value with no branch here, such as FZ or PZ, leaves ok false without any
                        // error text.
                        if (zrealizuj == ZrealizujJako.WZ)
                        {
                            using (IWydanieZewnetrzne wz = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().UtworzWydanieZewnetrzne())
                            {
                                // Fills the new document from all of the ZK's positions, with the
                                // ZK itself passed as the source order. This must happen before
                                // Zapisz, which saves whatever the object holds at that point.
                                wz.WypelnijNaPodstawieZK(zk.Pozycje, zk);

                                // The save result becomes the method's return value. The using
                                // block disposes the WZ object whether or not the save succeeds.
                                ok = wz.Zapisz();
                                // On failure WypiszBledy is called on the unsaved object first,
                                // and then the text from Rozszerzenia.getBledy is appended after
                                // the fixed prefix.
                                if (!ok)
                                {
                                    wz.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();
                                }
                            }
                        }
                        else
                        if (zrealizuj == ZrealizujJako.WZv)
                        {
                            // Same flow as the WZ branch, but the object comes from
                            // UtworzWydanieZewnetrzneVAT.
                            using (IWydanieZewnetrzne wz = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().UtworzWydanieZewnetrzneVAT())
                            {
                                wz.WypelnijNaPodstawieZK(zk.Pozycje, zk);

                                ok = wz.Zapisz();
                                if (!ok)
                                {
                                    wz.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();
                                }
                            }
                        }
                        else
                        if (zrealizuj == ZrealizujJako.FS)
                        {
                            // Sales documents come from the IDokumentySprzedazy service. Unlike
                            // the WZ branches, their fill call also takes a grouping argument.
                            using (IDokumentSprzedazy fs = Sfera.PodajObiektTypu<IDokumentySprzedazy>().UtworzFaktureSprzedazy())
                            {
                                // Uses BezKonsolidacji grouping, with the single ZK's positions as
                                // the only input.
                                fs.WypelnijNaPodstawieZK(zk.Pozycje, zk,
                                    ParametryGrupowaniaDS.BezKonsolidacji);

                                ok = fs.Zapisz();
                                if (!ok)
                                {
                                    fs.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();
                                }
                            }
                        }
                        else
                        if (zrealizuj == ZrealizujJako.PA)
                        {
                            // Same sales-document flow as the FS branch, with the object created
                            // by UtworzParagon.
                            using (IDokumentSprzedazy pa = Sfera.PodajObiektTypu<IDokumentySprzedazy>().
                                    UtworzParagon())
                            {
                                pa.WypelnijNaPodstawieZK(zk.Pozycje, zk,
                                     ParametryGrupowaniaDS.BezKonsolidacji);

                                ok = pa.Zapisz();
                                if (!ok)
                                {
                                    pa.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();
                                }
                            }
                        }
                        else

                        if (zrealizuj == ZrealizujJako.PAi)
                        {
                            // Same flow again, with the object created by UtworzParagonImienny.
                            using (IDokumentSprzedazy pai = Sfera.PodajObiektTypu<IDokumentySprzedazy>().
                                    UtworzParagonImienny())
                            {
                                pai.WypelnijNaPodstawieZK(zk.Pozycje, zk,
                                    ParametryGrupowaniaDS.BezKonsolidacji);

                                ok = pai.Zapisz();
                                if (!ok)
                                {
                                    pai.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();
                                }
                            }
                        }
                        else
                        if (zrealizuj == ZrealizujJako.RW)
                        {
                            // The RW is created through the generic Utworz on IRozchodyWewnetrzne
                            // and filled from the ZK with BezKonsolidacji grouping.
                            using (var rw = Sfera.PodajObiektTypu<IRozchodyWewnetrzne>().Utworz())
                            {
                                rw.WypelnijNaPodstawieZK(zk.Pozycje, zk,
                                    ParametryGrupowaniaDS.BezKonsolidacji);

                                ok = rw.Zapisz();
                                if (!ok)
                                {
                                    rw.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();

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
            // True only if a branch ran and its Zapisz returned true.
            return ok;
        }
        /// <summary>
        /// Creates an FZ, RR, PZ, PW, VAT PZ or RW from the ZD with the given id. The lookup, the
        /// error handling and the false-on-anything-else rules are the same as in ZrealizujZKJako.
        /// </summary>
        public static bool ZrealizujZDJako(int id_dokumentu, ZrealizujJako zrealizuj, out string error)
        {
            bool ok = false;
            error = "";

            // As above, an exception leaves ok as it stands and puts its message in error.
            try
            {
                Dokument dokument = Sfera.PodajObiektTypu<IDokumenty>()
                        .Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu)
                        .FirstOrDefault();


                if (dokument != null)
                {
                    // The ZD is reloaded by id, which rejects ids of other document kinds.
                    DokumentZD zd = Sfera.PodajObiektTypu<IZamowieniaDoDostawcow>().Dane.Wszystkie().Where(x => x.Id == dokument.Id).FirstOrDefault();

                    // The same ZD query, collected into a list. The purchase-invoice branches pass
                    // this list as their first fill argument, while the warehouse branches pass
                    // zd.Pozycje instead. When zd is null this list is empty and goes unused.
                    List<DokumentZD> listaZD = Sfera.PodajObiektTypu<IZamowieniaDoDostawcow>().Dane.Wszystkie().Where(x => x.Id == dokument.Id).ToList();
                    if (zd != null)
                    {
                        // Tested in order. A value from the sales set, such as FS or PA, matches
                        // no branch and yields false.
                        if (zrealizuj == ZrealizujJako.FZ)
                        {
                            using (IDokumentZakupu fz = Sfera.PodajObiektTypu<IDokumentyZakupu>().UtworzFaktureZakupu())
                            {
                                // Fills the purchase invoice from the list of matching ZD orders
                                // plus the single ZD, using BezKonsolidacji grouping.
                                fz.WypelnijNaPodstawieZD(listaZD, zd,  
                                    ParametryGrupowaniaDZ.BezKonsolidacji);

                                ok = fz.Zapisz();
                                if (!ok)
                                {
                                    fz.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();
                                }
                            }
                        }
                        else
                        if (zrealizuj == ZrealizujJako.RR)
                        {
                            // Same purchase flow as FZ, with the object created by
                            // UtworzFaktureZakupuRR.
                            using (IDokumentZakupu rr = Sfera.PodajObiektTypu<IDokumentyZakupu>().UtworzFaktureZakupuRR())
                            {
                                rr.WypelnijNaPodstawieZD(listaZD, zd
                                    ,ParametryGrupowaniaDZ.BezKonsolidacji);

                                ok = rr.Zapisz();
                                if (!ok)
                                {
                                    rr.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();
                                }
                            }
                        }
                        else
                        if (zrealizuj == ZrealizujJako.PZ)
                        {
                            // The PZ comes from the IPrzyjeciaZewnetrzne service. Its fill call
                            // takes the ZD's positions instead of the order list.
                            using (IPrzyjecieZewnetrzne pz = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().UtworzPrzyjecieZewnetrzne())
                            {
                                // Grouping here is given as a ParametryGrupowaniaPrzyjec value,
                                // not a ParametryGrupowaniaDZ value.
                                pz.WypelnijNaPodstawieZD(zd.Pozycje, zd
                                    , ParametryGrupowaniaPrzyjec.BezKonsolidacji);

                                ok = pz.Zapisz();
                                if (!ok)
                                {
                                    pz.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();
                                }
                            }
                        }
                        else
                        if (zrealizuj == ZrealizujJako.PW)
                        {
                            // The PW is created through the generic Utworz on IPrzychodyWewnetrzne
                            // and filled like the PZ.
                            using (var pw = Sfera.PodajObiektTypu<IPrzychodyWewnetrzne>().Utworz())
                            {
                                pw.WypelnijNaPodstawieZD(zd.Pozycje, zd
                                    , ParametryGrupowaniaPrzyjec.BezKonsolidacji);

                                ok = pw.Zapisz();
                                if (!ok)
                                {
                                    pw.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();
                                }
                            }
                        }
                        else
                        if (zrealizuj == ZrealizujJako.PZv)
                        {
                            // Same flow as the PZ branch, with the object from
                            // UtworzPrzyjecieZewnetrzneVAT. The grouping argument passed is
                            // ParametryGrupowaniaPrzyjec.BezKonsolidacji.
                            using (IPrzyjecieZewnetrzne pz = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().UtworzPrzyjecieZewnetrzneVAT())
                            {
                                pz.WypelnijNaPodstawieZD(zd.Pozycje, zd,
                                     ParametryGrupowaniaPrzyjec.BezKonsolidacji);

                                ok = pz.Zapisz();
                                if (!ok)
                                {
                                    pz.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();
                                }
                            }
                        }
                        else
                        if (zrealizuj == ZrealizujJako.RW)
                        {
                            // The RW is filled through WypelnijNaPodstawieZD, which receives the
                            // ZD's positions and the ZD itself.
                            using (var rw = Sfera.PodajObiektTypu<IRozchodyWewnetrzne>().Utworz())
                            {
                                rw.WypelnijNaPodstawieZD(zd.Pozycje, zd,
                                      ParametryGrupowaniaDS.BezKonsolidacji);

                                ok = rw.Zapisz();
                                if (!ok)
                                {
                                    rw.WypiszBledy();
                                    error = "Błąd zapisu ststusu:\n\n" + Rozszerzenia.getBledy();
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
            // True only when the selected branch saved successfully.
            return ok;
        }
        /// <summary>
        /// Creates a sales invoice, receipt or named receipt from the WZ with the given id and
        /// returns the new document's id. It returns -1 when the id is missing, is not a WZ,
        /// zrealizuj is not FS, PA or PAi, the save fails, or any exception is thrown.
        /// </summary>
        public static int ZrealizujWZJako_RetID(int id_dokumentu, ZrealizujJako zrealizuj, out string error)
        {
            error = "";
            // -1 is the failure marker the caller has to check. Only a successful save replaces
            // it.
            int id_nowy = -1;

            try
            {
                Dokument dokument = Sfera.PodajObiektTypu<IDokumenty>()
                        .Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu)
                        .FirstOrDefault();


                if (dokument != null)
                {
                    // Reloading by id through the WZ service rejects ids that belong to other
                    // document kinds.
                    DokumentWZ wz = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().Dane.Wszystkie().Where(x => x.Id == dokument.Id).FirstOrDefault();
                    if (wz != null)
                    {
                        // Only FS, PA and PAi are handled. Any other value returns -1 with error
                        // empty.
                        if (zrealizuj == ZrealizujJako.FS)
                        {
                            using (IDokumentSprzedazy fs = Sfera.PodajObiektTypu<IDokumentySprzedazy>().UtworzFaktureSprzedazy())
                            {
                                fs.WypelnijNaPodstawieWZ(wz.Pozycje, wz,
                                    ParametryGrupowaniaDS.BezKonsolidacji);

                                // Zapisz is checked directly here. When it fails, the error text
                                // is built from WypiszBledy and Rozszerzenia.getBledy and id_nowy
                                // stays -1.
                                if (!fs.Zapisz())
                                {
                                    fs.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    // The id is read from Dane only after Zapisz reports success,
                                    // and inside the using block, before the object is disposed.
                                    id_nowy = fs.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.PA)
                        {
                            using (IDokumentSprzedazy pa = Sfera.PodajObiektTypu<IDokumentySprzedazy>().UtworzParagon())
                            {
                                pa.WypelnijNaPodstawieWZ(wz.Pozycje, wz,
                                    ParametryGrupowaniaDS.BezKonsolidacji);

                                if (!pa.Zapisz())
                                {
                                    pa.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();

                                }
                                else
                                {
                                    // Same rule as the FS branch: the receipt's id is taken only
                                    // once the save has succeeded.
                                    id_nowy = pa.Dane.Id;
                                }

                            }
                        }
                        else if (zrealizuj == ZrealizujJako.PAi)
                        {
                            using (IDokumentSprzedazy pai = Sfera.PodajObiektTypu<IDokumentySprzedazy>().UtworzParagonImienny())
                            {
                                pai.WypelnijNaPodstawieWZ(wz.Pozycje, wz,
                                    ParametryGrupowaniaDS.BezKonsolidacji);

                                if (!pai.Zapisz())
                                {
                                    pai.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();

                                }
                                else
                                {
                                    // Same rule for the named receipt.
                                    id_nowy = pai.Dane.Id;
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
            // Either the id of the saved document or -1. On a failed save, error also carries the
            // text.
            return id_nowy;
            }

        /// <summary>
        /// Creates a purchase invoice or RR from the PZ with the given id and returns the new id,
        /// or -1 on any failure. The rules are the same as in ZrealizujWZJako_RetID.
        /// </summary>
        public static int ZrealizujPZJako_RetID(int id_dokumentu, ZrealizujJako zrealizuj, out string error)
        {
            error = "";
            // Remains -1 unless a branch both runs and saves.
            int id_nowy = -1;

            try
            {
                Dokument dokument = Sfera.PodajObiektTypu<IDokumenty>()
                        .Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu)
                        .FirstOrDefault();


                if (dokument != null)
                {
                    // Reloading through the PZ service makes a non-PZ id produce null, so the
                    // method returns -1.
                    DokumentPZ pz = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().Dane.Wszystkie().Where(x => x.Id == dokument.Id).FirstOrDefault();
                    if (pz != null)
                    {
                        // Only FZ and RR are handled. Every other value returns -1 with no error
                        // text.
                        if (zrealizuj == ZrealizujJako.FZ)
                        {
                            using (IDokumentZakupu fz = Sfera.PodajObiektTypu<IDokumentyZakupu>().UtworzFaktureZakupu())
                            {
                                // The purchase invoice is filled from all of the PZ's positions,
                                // with the PZ as the source and BezKonsolidacji grouping.
                                fz.WypelnijNaPodstawiePZ(pz.Pozycje, pz,
                                    ParametryGrupowaniaDZ.BezKonsolidacji);

                                if (!fz.Zapisz())
                                {
                                    fz.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();
                                }
                                else
                                {
                                    // The new id is read only after a successful Zapisz and while
                                    // the object is still inside its using block.
                                    id_nowy = fz.Dane.Id;
                                }
                            }
                        }
                        else if (zrealizuj == ZrealizujJako.RR)
                        {
                            using (IDokumentZakupu rr = Sfera.PodajObiektTypu<IDokumentyZakupu>().UtworzFaktureZakupuRR())
                            {
                                rr.WypelnijNaPodstawiePZ(pz.Pozycje, pz,
                                    ParametryGrupowaniaDZ.BezKonsolidacji);

                                if (!rr.Zapisz())
                                {
                                    rr.WypiszBledy();
                                    error = "Błąd zapisu :\n\n" + Rozszerzenia.getBledy();

                                }
                                else
                                {
                                    // Same rule for the RR document.
                                    id_nowy = rr.Dane.Id;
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
            // Returns the saved document's id, or -1 for a missing or wrong-kind source, an
            // unhandled zrealizuj, a failed save or an exception, whose message is then in error.
            return id_nowy;
        }
    }

}
