/*
 * Edits one stored document through the Sfera business-object layer and reports only success or
 * failure. The enum argument picks one of seven branches, and each branch runs the same sequence.
 * It finds the entity by Id, opens its editable object with Znajdz inside a using block, and
 * optionally sets a status. It then starts a split on the line whose LP matches, changes the split
 * rows, ends the split, recalculates if flagged, and saves. Nothing is kept between calls, and any
 * exception is swallowed so that the caller only sees false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using InsERT.Mox.ObiektyBiznesowe;
using InsERT.Moria.Eksport;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Dokumenty.Logistyka;
using InsERT.Moria.ModelDanychEx;
using InsERT.Moria.Narzedzia.Prywatne;



namespace NexoHelperClass.Core
{
    /// <summary>
    /// Has no fields of its own, so every call gets fresh objects from Sfera.PodajObiektTypu and
    /// shares no state with other calls.
    /// </summary>
    public static partial class NexoHelperClass
	{  
      
		/// <summary>
		/// Returns true only when Zapisz succeeds in the branch chosen by typDokumentu; an enum
		/// value not handled here falls through and returns false. For example, on a WZ with
		/// kodyDostawy ["A","B"], rows A and B each end at quantity 1 and every other batch row
		/// ends at 0, so the line totals 2 units.
		/// </summary>
		public static bool RozbiciePozycji_LP(int id_dokumentu, int iLP, List<string> kodyDostawy, bool zmien_status, TypDokumentuNexo typDokumentu)
		{
			// Set to true only in the else branch after a successful save; every other path leaves
			// it false.
			bool wynik = false;
			// Any exception from the lookup, the casts, First() on an empty split or a code with
			// no matching row ends in the empty catch, so nothing is saved and the method returns
			// false.
			try
			{

				// Issue-side branch: the split offers existing batch rows, which are zeroed and
				// then picked by code.
				if (typDokumentu == TypDokumentuNexo.DokumentWZ)
				{
					// ToList pulls every WZ entity into memory before filtering by Id;
					// FirstOrDefault yields null when no Id matches.
					DokumentWZ dok = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().Dane.Wszystkie().ToList()
						.Where(x => x.Id == id_dokumentu).FirstOrDefault();

					// When no document has this Id, the branch is skipped and wynik stays false.
					if (dok != null)
					{
						List<PozycjaDokumentu> lstPozycji = dok.Pozycje.ToList();
						// A document with no lines is never opened or saved.
						if (lstPozycji != null && lstPozycji.Count > 0)
						{
							// The using block disposes the editable object on every path,
							// including after a failed save or an exception.
							using (IWydanieZewnetrzne dokument = Sfera.PodajObiektTypu<IWydaniaZewnetrzne>().Znajdz(dok))
							{
								// The line is taken from the opened object's own data rather than
								// from dok, so the split works on the instance that will be saved.
								var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.LP == iLP).FirstOrDefault();

								//Ustalamy status dokumentu
								if (zmien_status )
								{
									// The status is set before the split and the save, so the same
									// Zapisz persists it together with the new batch rows.
									var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
									dokument.Dane.StatusDokumentu = statusyDokumentow.Rozchod_WydanyTowar;
								}

								IDokumentZRozbiciem dokumentZRozbiciem = (IDokumentZRozbiciem)dokument;
								var rozbiciePozycji = dokumentZRozbiciem.RozpocznijRozbicie(pozycja) as IRozbiciePozycjiRozchodowe;
								var pozycjeRozbic = rozbiciePozycji.Pozycje.ToList();

								// Zeroes every offered row first so that only the listed codes
								// carry quantity; for example, rows A=3, B=2, C=0 all become 0
								// before the codes are applied.
								for (int a = 0; a < pozycjeRozbic.Count;a++ )
								{
									// The list holds the same row objects as the split, so setting
									// Ilosc here changes the split itself.
									rozbiciePozycji.Pozycje.ToList()[a].Ilosc = 0;
								}
								
								int row=0;

								// Each code sets its matching row to exactly 1, so a repeated code
								// does not add up: ["A","B","A"] gives A=1 and B=1, total 2. A
								// code with no row makes FirstOrDefault null, which throws and
								// ends with false.
								while (row < kodyDostawy.Count)
								{
									rozbiciePozycji.Pozycje.Where(p => p.KodDostawy == kodyDostawy[row]).FirstOrDefault().Ilosc = 1;
									row = row + 1;
								}

								// Must run before Przelicz and Zapisz so that the changed rows are
								// applied to the document line that gets recalculated and saved.
								rozbiciePozycji.ZakonczRozbicie();

								// Recalculation runs only when the object reports it is needed.
								if (dokument.WymagaPrzeliczenia) { dokument.Przelicz(); }
								
								// On failure, WypiszBledy is called and wynik stays false; the
								// caller receives no error text.
								if (!dokument.Zapisz())
								{
									dokument.WypiszBledy();
								}
								else { wynik = true; }
							}
						}
					}	
				}
				else if (typDokumentu == TypDokumentuNexo.DokumentPZ)
				{
					// Receipt-side branch: instead of picking existing rows, new split rows are
					// built from the delivery codes via DodajPozycje.
					DokumentPZ dok = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().Dane.Wszystkie().ToList()
						.Where(x => x.Id == id_dokumentu).FirstOrDefault();

					if (dok != null)
					{
						List <PozycjaDokumentu> lstPozycji = dok.Pozycje.ToList();
						if (lstPozycji != null && lstPozycji.Count > 0)
						{
							using (IPrzyjecieZewnetrzne dokument = Sfera.PodajObiektTypu<IPrzyjeciaZewnetrzne>().Znajdz(dok))
							{
								var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.LP == iLP).FirstOrDefault();

								//Ustalamy status dokumentu
								if (zmien_status)
								{
									var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
									// Receipt documents get the received-goods status from the
									// default status set.
									dokument.Dane.StatusDokumentu = statusyDokumentow.Przychod_PrzyjetyTowar;
								}

								IRozbiciePozycjiPrzyjeciowe rozbiciePozycji =
									(IRozbiciePozycjiPrzyjeciowe)((IDokumentZRozbiciem)dokument).RozpocznijRozbicie(pozycja);
								// First() throws when the split has no rows, which leads to false;
								// the initial row is removed with UsunPozycje before any new rows
								// are added.
								IPozycjaRozbiciaPrzyjeciowa pozycjaRozbicia = rozbiciePozycji.Pozycje.First();
								rozbiciePozycji.UsunPozycje(pozycjaRozbicia);

								for (int a = 0; a < kodyDostawy.Count; a++)
								{
									// Each code, duplicates included, is passed to DodajPozycje,
									// and the row it returns is handed to Pozycje.Add2 and gets quantity 1.
									rozbiciePozycji.Pozycje.Add2(pozycjaRozbicia = rozbiciePozycji.DodajPozycje(kodyDostawy[a]));
									pozycjaRozbicia.Ilosc = 1;
									pozycjaRozbicia.SpecyfikacjaZrodlowa.Ilosc = 1;
								}

								// Closes the split before recalculation and save, as in the
								// issue-side branch.
								rozbiciePozycji.ZakonczRozbicie();

								if (dokument.WymagaPrzeliczenia) { dokument.Przelicz(); }

								if (!dokument.Zapisz())
								{
									dokument.WypiszBledy();
								}
								else { wynik = true; }
							}
						}
					}
				}
				else if (typDokumentu == TypDokumentuNexo.DokumentPW)
				{
					// Follows the same receipt-side steps and status as the PZ branch.
					DokumentPW dok = Sfera.PodajObiektTypu<IPrzychodyWewnetrzne>().Dane.Wszystkie().ToList()
						.Where(x => x.Id == id_dokumentu).FirstOrDefault();

					if (dok != null)
					{
						List<PozycjaDokumentu> lstPozycji = dok.Pozycje.ToList();
						if (lstPozycji != null && lstPozycji.Count > 0)
						{
							using (IPrzychodWewnetrzny dokument = Sfera.PodajObiektTypu<IPrzychodyWewnetrzne>().Znajdz(dok))
							{
								var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.LP == iLP).FirstOrDefault();

								//Ustalamy status dokumentu
								if (zmien_status)
								{
									var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
									dokument.Dane.StatusDokumentu = statusyDokumentow.Przychod_PrzyjetyTowar;
								}

								IRozbiciePozycjiPrzyjeciowe rozbiciePozycji =
									(IRozbiciePozycjiPrzyjeciowe)((IDokumentZRozbiciem)dokument).RozpocznijRozbicie(pozycja);
								IPozycjaRozbiciaPrzyjeciowa pozycjaRozbicia = rozbiciePozycji.Pozycje.First();
								rozbiciePozycji.UsunPozycje(pozycjaRozbicia);

								for (int a = 0; a < kodyDostawy.Count; a++)
								{
									rozbiciePozycji.Pozycje.Add2(pozycjaRozbicia = rozbiciePozycji.DodajPozycje(kodyDostawy[a]));
									pozycjaRozbicia.Ilosc = 1;
									pozycjaRozbicia.SpecyfikacjaZrodlowa.Ilosc = 1;
								}

								rozbiciePozycji.ZakonczRozbicie();

								if (dokument.WymagaPrzeliczenia) { dokument.Przelicz(); }

								if (!dokument.Zapisz())
								{
									dokument.WypiszBledy();
								}
								else { wynik = true; }
							}
						}
					}
				}
				else if (typDokumentu == TypDokumentuNexo.DokumentDS)
				{
					// Follows the WZ issue-side steps, but sets the sales status
					// Sprzedaz_WydanoWykonano.
					DokumentDS dok = Sfera.PodajObiektTypu<IDokumentySprzedazy>().Dane.Wszystkie().ToList()
						.Where(x => x.Id == id_dokumentu).FirstOrDefault();

					if (dok != null)
					{
						List<PozycjaDokumentu> lstPozycji = dok.Pozycje.ToList();
						if (lstPozycji != null && lstPozycji.Count > 0)
						{
							using (IDokumentSprzedazy dokument = Sfera.PodajObiektTypu<IDokumentySprzedazy>().Znajdz(dok))
							{
								var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.LP == iLP).FirstOrDefault();

								//Ustalamy status dokumentu
								if (zmien_status)
								{
									var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
									dokument.Dane.StatusDokumentu = statusyDokumentow.Sprzedaz_WydanoWykonano;
								}

								IDokumentZRozbiciem dokumentZRozbiciem = (IDokumentZRozbiciem)dokument;
								var rozbiciePozycji = dokumentZRozbiciem.RozpocznijRozbicie(pozycja) as IRozbiciePozycjiRozchodowe;
								var pozycjeRozbic = rozbiciePozycji.Pozycje.ToList();

								for (int a = 0; a < pozycjeRozbic.Count; a++)
								{
									// As in the WZ branch, every offered row is zeroed before the
									// listed codes are set to 1.
									rozbiciePozycji.Pozycje.ToList()[a].Ilosc = 0;
								}

								int row = 0;

								while (row < kodyDostawy.Count)
								{
									// A code missing from the offered rows throws here, and the
									// method returns false without saving.
									rozbiciePozycji.Pozycje.Where(p => p.KodDostawy == kodyDostawy[row]).FirstOrDefault().Ilosc = 1;
									row = row + 1;
								}

								rozbiciePozycji.ZakonczRozbicie();

								if (dokument.WymagaPrzeliczenia) { dokument.Przelicz(); }

								if (!dokument.Zapisz())
								{
									dokument.WypiszBledy();
								}
								else { wynik = true; }
							}
						}
					}
				}
				else if (typDokumentu == TypDokumentuNexo.DokumentDZ)
				{
					// Follows the PZ receipt-side steps with the purchase status.
					DokumentDZ dok = Sfera.PodajObiektTypu<IDokumentyZakupu>().Dane.Wszystkie().ToList()
						.Where(x => x.Id == id_dokumentu).FirstOrDefault();

					if (dok != null)
					{
						List<PozycjaDokumentu> lstPozycji = dok.Pozycje.ToList();
						if (lstPozycji != null && lstPozycji.Count > 0)
						{
							using (IDokumentZakupu dokument = Sfera.PodajObiektTypu<IDokumentyZakupu>().Znajdz(dok))
							{
								var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.LP == iLP).FirstOrDefault();

								//Ustalamy status dokumentu
								if (zmien_status)
								{
									var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
									dokument.Dane.StatusDokumentu = statusyDokumentow.Zakup_PrzyjetoOdebrano;
								}

								IRozbiciePozycjiPrzyjeciowe rozbiciePozycji =
									(IRozbiciePozycjiPrzyjeciowe)((IDokumentZRozbiciem)dokument).RozpocznijRozbicie(pozycja);
								IPozycjaRozbiciaPrzyjeciowa pozycjaRozbicia = rozbiciePozycji.Pozycje.First();
								rozbiciePozycji.UsunPozycje(pozycjaRozbicia);

								for (int a = 0; a < kodyDostawy.Count; a++)
								{
									rozbiciePozycji.Pozycje.Add2(pozycjaRozbicia = rozbiciePozycji.DodajPozycje(kodyDostawy[a]));
									pozycjaRozbicia.Ilosc = 1;
									pozycjaRozbicia.SpecyfikacjaZrodlowa.Ilosc = 1;
								}

								rozbiciePozycji.ZakonczRozbicie();

								if (dokument.WymagaPrzeliczenia) { dokument.Przelicz(); }

								if (!dokument.Zapisz())
								{
									dokument.WypiszBledy();
								}
								else { wynik = true; }
							}
						}
					}
				}
				else if (typDokumentu == TypDokumentuNexo.DokumentZK)
				{
					// This branch casts the split to the issue-side interface directly, so a
					// non-matching split throws InvalidCastException and ends with false.
					DokumentZK dok = Sfera.PodajObiektTypu<IZamowieniaOdKlientow>().Dane.Wszystkie().ToList()
						.Where(x => x.Id == id_dokumentu).FirstOrDefault();

					if (dok != null)
					{
						List<PozycjaDokumentu> lstPozycji = dok.Pozycje.ToList();
						if (lstPozycji != null && lstPozycji.Count > 0)
						{
							using (IZamowienieOdKlienta dokument = Sfera.PodajObiektTypu<IZamowieniaOdKlientow>().Znajdz(dok))
							{
								var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.LP == iLP).FirstOrDefault();

								//Ustalamy status dokumentu
								if (zmien_status)
								{
									var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
									dokument.Dane.StatusDokumentu = statusyDokumentow.Rozchod_RezerwowaneDostawy;
								}

								IRozbiciePozycjiRozchodowe rozbiciePozycji =
									(IRozbiciePozycjiRozchodowe)((IDokumentZRozbiciem)dokument).RozpocznijRozbicie(pozycja);
								// As in the WZ branch, every row is zeroed and each code sets its
								// row to 1; a code with no row throws and gives false.
								foreach (IPozycjaRozbiciaRozchodowa pozycjaRozbicia in rozbiciePozycji.Pozycje)
								{
									pozycjaRozbicia.Ilosc = 0;
								}

								for (int a = 0; a < kodyDostawy.Count; a++)
								{
									rozbiciePozycji.Pozycje.Where(p => p.KodDostawy == kodyDostawy[a]).FirstOrDefault().Ilosc = 1;
								}

								rozbiciePozycji.ZakonczRozbicie();

								if (dokument.WymagaPrzeliczenia) { dokument.Przelicz(); }

								if (dokument.WymagaPrzeliczenia) { dokument.Przelicz(); }

								if (!dokument.Zapisz())
								{
									dokument.WypiszBledy();
								}
								else { wynik = true; }
							}
						}
					}
				}
				else if (typDokumentu == TypDokumentuNexo.DokumentZD)
				{
					// Follows the PZ receipt-side steps with the received-goods status.
					DokumentZD dok = Sfera.PodajObiektTypu<IZamowieniaDoDostawcow>().Dane.Wszystkie().ToList()
						.Where(x => x.Id == id_dokumentu).FirstOrDefault();

					if (dok != null)
					{
						List<PozycjaDokumentu> lstPozycji = dok.Pozycje.ToList();
						if (lstPozycji != null && lstPozycji.Count > 0)
						{
							using (IZamowienieDoDostawcy dokument = Sfera.PodajObiektTypu<IZamowieniaDoDostawcow>().Znajdz(dok))
							{
								var pozycja = dokument.Dane.Pozycje.ToList().Where(x => x.LP == iLP).FirstOrDefault();

								//Ustalamy status dokumentu
								if (zmien_status)
								{
									var statusyDokumentow = Sfera.PodajObiektTypu<IStatusyDokumentow>().DaneDomyslne;
									dokument.Dane.StatusDokumentu = statusyDokumentow.Przychod_PrzyjetyTowar;
								}

								IRozbiciePozycjiPrzyjeciowe rozbiciePozycji =
									(IRozbiciePozycjiPrzyjeciowe)((IDokumentZRozbiciem)dokument).RozpocznijRozbicie(pozycja);
								IPozycjaRozbiciaPrzyjeciowa pozycjaRozbicia = rozbiciePozycji.Pozycje.First();
								rozbiciePozycji.UsunPozycje(pozycjaRozbicia);

								for (int a = 0; a < kodyDostawy.Count; a++)
								{
									rozbiciePozycji.Pozycje.Add2(pozycjaRozbicia = rozbiciePozycji.DodajPozycje(kodyDostawy[a]));
									pozycjaRozbicia.Ilosc = 1;
									pozycjaRozbicia.SpecyfikacjaZrodlowa.Ilosc = 1;
								}

								rozbiciePozycji.ZakonczRozbicie();

								if (dokument.WymagaPrzeliczenia) { dokument.Przelicz(); }

								if (!dokument.Zapisz())
								{
									dokument.WypiszBledy();
								}
								else { wynik = true; }
							}
						}
					}
				}

			}
			catch
			{
			}
			// Reaches here for an unhandled type, a missing or empty document, a failed save, or a
			// caught exception, all of which give false.
			return wynik;
		}
	
	
    }
}
