/*
 * Attaches a custom flag, looked up by id, to one document and saves it. The caller's document
 * kind decides how the document is opened. The method first confirms that the document id exists
 * in the general IDokumenty data and that the flag exists in IFlagiWlasne. It then runs exactly
 * one branch chosen by rodzaj_dokumentu. Each branch queries the kind-specific collection for the
 * same id, opens the document with Znajdz as a disposable object, optionally overwrites the flag's
 * Opis, assigns the flag and returns what Zapisz reports. A missing record, an unmatched kind or a
 * thrown exception ends in false.
 */
using InsERT.Mox.ObiektyBiznesowe;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Sfera;
using System.Linq;

namespace NexoHelperClass.Core
{
    public static partial class NexoHelperClass
    {
        /// <summary>
        /// Returns true only when a branch reached Zapisz and Zapisz returned true. opis is
        /// optional, and null or empty leaves the flag's current description as it is. Example:
        /// id_dokumentu 42 with rodzaj_dokumentu DokumentWZ can succeed only if id 42 is found both
        /// in the general document data and in IWydaniaZewnetrzne.
        /// </summary>
        public static bool UstawFlageDoDokumentu(int id_dokumentu, int id_flagi, TypDokumentuNexo rodzaj_dokumentu, string opis = null)
        {
            // Starts false, so every path that never reaches a save reports failure, including an
            // enum value with no branch below.
            bool ret = false;
            // The lookups, the open and the save all run inside this try, so callers always get a
            // bool and never an exception.
            try
            {
                // Checks the id against the general document set before any kind-specific work.
                // Wszystkie() is turned into a list first, so the Id filter runs in memory over
                // every returned row. If several rows matched, FirstOrDefault would take the
                // first; if none match, dokument stays null.
                Dokument dokument = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IDokumenty>().Dane.Wszystkie().ToList().Where(x => x.Id == id_dokumentu).FirstOrDefault();
                // A missing document ends the method here with false, and the flag is never looked
                // up.
                if (dokument != null)
                {
                    // Uses the same in-memory lookup for the flag. This one entity is what every
                    // branch assigns to the document, so a description change made below lands on
                    // this same object.
                    FlagaWlasna flagaWlasna = Sfera.PodajObiektTypu<InsERT.Moria.Flagi.IFlagiWlasne>().Dane.Wszystkie().ToList().Where(x => x.Id == id_flagi).FirstOrDefault();
                    // Without the flag, nothing is opened or saved and the result stays false.
                    if (flagaWlasna != null)
                    {
                        // The branches exclude each other, and each repeats the same query, open,
                        // assign and save steps for one kind. The kind passed by the caller
                        // decides which collection is searched; nothing read from dokument affects
                        // the choice.
                        if (rodzaj_dokumentu == TypDokumentuNexo.DokumentWZ)
                        {
                            // Filters the typed collection by dokument.Id. If the id belongs to a
                            // document of another kind, this gives null and the method returns
                            // false instead of throwing.
                            DokumentWZ dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IWydaniaZewnetrzne>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                // Znajdz turns the data row into an editable object. The using
                                // block disposes it after Zapisz, and also when an exception
                                // leaves the block early.
                                using (InsERT.Moria.Dokumenty.Logistyka.IWydanieZewnetrzne wydanieZewnetrzne = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IWydaniaZewnetrzne>().Znajdz(dok))
                                {
                                    // Only non-empty text replaces the description, so an empty
                                    // string cannot clear it. A string of spaces is not empty and
                                    // does replace it.
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        // The text is written to the flag entity, not to the
                                        // document; the document only receives a reference to that
                                        // flag.
                                        flagaWlasna.Opis = opis;
                                    }
                                    // Assigning to Dane.FlagaWlasna replaces whatever flag the
                                    // document carried before.
                                    wydanieZewnetrzne.Dane.FlagaWlasna = flagaWlasna;
                                    // Zapisz's own bool becomes the result, so a save the object
                                    // refuses returns false without an exception.
                                    ret = wydanieZewnetrzne.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentKWZ)
                        {
                            // Same steps against IKorektyWydanZewnetrznych. The id must be found
                            // in this collection as well, or the result stays false.
                            DokumentKWZ dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IKorektyWydanZewnetrznych>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                // The object comes from the same collection that was just queried,
                                // so Znajdz receives a row of the matching type.
                                using (InsERT.Moria.Dokumenty.Logistyka.IKorektaWydaniaZewnetrznego korektaWydaniaZewnetrznego = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IKorektyWydanZewnetrznych>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    korektaWydaniaZewnetrznego.Dane.FlagaWlasna = flagaWlasna;
                                    ret = korektaWydaniaZewnetrznego.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentRW)
                        {
                            // Same steps for IRozchodyWewnetrzne. An id that exists only under
                            // another kind makes dok null here.
                            DokumentRW dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IRozchodyWewnetrzne>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                // Disposal at the end of this block releases the opened object
                                // whether or not Zapisz succeeded.
                                using (InsERT.Moria.Dokumenty.Logistyka.IRozchodWewnetrzny rozchod = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IRozchodyWewnetrzne>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    rozchod.Dane.FlagaWlasna = flagaWlasna;
                                    ret = rozchod.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentKRW)
                        {
                            // Same steps for IKorektyRozchodowWewnetrznych. The typed query
                            // repeats the existence check, this time restricted to this kind.
                            DokumentKRW dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IKorektyRozchodowWewnetrznych>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                using (InsERT.Moria.Dokumenty.Logistyka.IKorektaRozchoduWewnetrznego korektaRozchoduWewnetrznego = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IKorektyRozchodowWewnetrznych>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    korektaRozchoduWewnetrznego.Dane.FlagaWlasna = flagaWlasna;
                                    ret = korektaRozchoduWewnetrznego.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentPW)
                        {
                            // Same steps for IPrzychodyWewnetrzne.
                            DokumentPW dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IPrzychodyWewnetrzne>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                using (InsERT.Moria.Dokumenty.Logistyka.IPrzychodWewnetrzny przychodWewnetrzny = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IPrzychodyWewnetrzne>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    przychodWewnetrzny.Dane.FlagaWlasna = flagaWlasna;
                                    ret = przychodWewnetrzny.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentKPW)
                        {
                            // Same steps for IKorektyPrzychodowWewnetrznych, with the result
                            // coming from this collection's Zapisz.
                            DokumentKPW dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IKorektyPrzychodowWewnetrznych>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                using (InsERT.Moria.Dokumenty.Logistyka.IKorektaPrzychoduWewnetrznego korektaPrzychoduWewnetrznego = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IKorektyPrzychodowWewnetrznych>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    korektaPrzychoduWewnetrznego.Dane.FlagaWlasna = flagaWlasna;
                                    ret = korektaPrzychoduWewnetrznego.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentPZ)
                        {
                            // Same steps for IPrzyjeciaZewnetrzne. A null row here skips the open
                            // entirely, so nothing is disposed or saved.
                            DokumentPZ dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IPrzyjeciaZewnetrzne>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                using (InsERT.Moria.Dokumenty.Logistyka.IPrzyjecieZewnetrzne przyjecieZewnetrzne = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IPrzyjeciaZewnetrzne>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    przyjecieZewnetrzne.Dane.FlagaWlasna = flagaWlasna;
                                    ret = przyjecieZewnetrzne.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentKPZ)
                        {
                            DokumentKPZ dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IKorektyPrzyjecZewnetrznych>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                using (InsERT.Moria.Dokumenty.Logistyka.IKorektaPrzyjeciaZewnetrznego korektaPrzyjeciaZewnetrznego = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IKorektyPrzyjecZewnetrznych>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    korektaPrzyjeciaZewnetrznego.Dane.FlagaWlasna = flagaWlasna;
                                    ret = korektaPrzyjeciaZewnetrznego.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentMMW)
                        {
                            // Same steps for IWydaniaMiedzymagazynowe. Only one branch ever runs
                            // per call, so at most one document is saved.
                            DokumentMMW dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IWydaniaMiedzymagazynowe>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                using (InsERT.Moria.Dokumenty.Logistyka.IWydanieMiedzymagazynowe wydanieMiedzymagazynowe = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IWydaniaMiedzymagazynowe>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    wydanieMiedzymagazynowe.Dane.FlagaWlasna = flagaWlasna;
                                    ret = wydanieMiedzymagazynowe.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentMMP)
                        {
                            // Same steps for IPrzyjeciaMiedzymagazynowe. The flag assigned is the
                            // entity found earlier, carrying any new Opis.
                            DokumentMMP dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IPrzyjeciaMiedzymagazynowe>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                using (InsERT.Moria.Dokumenty.Logistyka.IPrzyjecieMiedzymagazynowe przyjecieMiedzymagazynowe = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IPrzyjeciaMiedzymagazynowe>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    przyjecieMiedzymagazynowe.Dane.FlagaWlasna = flagaWlasna;
                                    ret = przyjecieMiedzymagazynowe.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentDS)
                        {
                            // Same steps for IDokumentySprzedazy. A mismatch between the given
                            // kind and the real document kind shows up only as a false result.
                            DokumentDS dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IDokumentySprzedazy>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                using (InsERT.Moria.Dokumenty.Logistyka.IDokumentSprzedazy dokumentSprzedazy = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IDokumentySprzedazy>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    dokumentSprzedazy.Dane.FlagaWlasna = flagaWlasna;
                                    ret = dokumentSprzedazy.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentDZ)
                        {
                            // Same steps for IDokumentyZakupu, opened and saved the same way as
                            // the other kinds.
                            DokumentDZ dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IDokumentyZakupu>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                using (InsERT.Moria.Dokumenty.Logistyka.IDokumentZakupu dokumentZakupu = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IDokumentyZakupu>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    dokumentZakupu.Dane.FlagaWlasna = flagaWlasna;
                                    ret = dokumentZakupu.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentZK)
                        {
                            // Same steps for IZamowieniaOdKlientow. Setting Opis happens before
                            // the assignment, exactly as in every other branch.
                            DokumentZK dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IZamowieniaOdKlientow>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                using (InsERT.Moria.Dokumenty.Logistyka.IZamowienieOdKlienta zamowienieOdKlienta = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IZamowieniaOdKlientow>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    zamowienieOdKlienta.Dane.FlagaWlasna = flagaWlasna;
                                    ret = zamowienieOdKlienta.Zapisz();
                                }
                            }
                        }
                        else if (rodzaj_dokumentu == TypDokumentuNexo.DokumentZD)
                        {
                            // The last handled kind, IZamowieniaDoDostawcow. Any enum value after
                            // this chain falls through with ret still false.
                            DokumentZD dok = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IZamowieniaDoDostawcow>().Dane.Wszystkie(x => x.Id == dokument.Id).FirstOrDefault();
                            if (dok != null)
                            {
                                using (InsERT.Moria.Dokumenty.Logistyka.IZamowienieDoDostawcy zamowienieDoDostawcy = Sfera.PodajObiektTypu<InsERT.Moria.Dokumenty.Logistyka.IZamowieniaDoDostawcow>().Znajdz(dok))
                                {
                                    if (!string.IsNullOrEmpty(opis))
                                    {
                                        flagaWlasna.Opis = opis;
                                    }
                                    zamowienieDoDostawcy.Dane.FlagaWlasna = flagaWlasna;
                                    ret = zamowienieDoDostawcy.Zapisz();
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            // Reached after a success, after any early miss and after a swallowed exception. If
            // something throws after Zapisz has already set ret, such as during disposal, the
            // saved result is still returned.
            return ret;
        }
    }
}
