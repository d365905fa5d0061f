/*
 * Stand-in for the ERP's SDK, which can't be had here (see README.md): documents. Each kind has a
 * collection that lists its documents from the in-memory database, opens one with Znajdz and
 * creates new ones; Symbol records which form was created. Filling a new document copies the
 * given lines one to one (no consolidation is offered), and Zapisz gives the document and its
 * lines their Ids. A split of a line replaces it, when the split ends, by one line per split row
 * with a quantity; the document then needs Przelicz, which renumbers its lines, before it saves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Narzedzia.Prywatne;
using InsERT.Mox.ObiektyBiznesowe;
using InsERT.Zaslepka;

namespace InsERT.Moria.Dokumenty.Logistyka
{
    /// <summary>
    /// Each collection class sits on the shared in-memory database through Kolekcja, and its Znajdz
    /// wraps the given document in a new business object on every call rather than looking one up.
    /// All business objects share DokumentBO, whose RozpocznijRozbicie gives the issue-side split
    /// for WZ, DS and ZK documents and the receipt-side split for every other kind. Either split
    /// holds a callback into ZastapPozycje, so the document's lines change only when
    /// ZakonczRozbicie is called, and from then on Sprawdz reports an error until Przelicz runs.
    /// </summary>
    public enum ParametryGrupowaniaDS { BezKonsolidacji }
    public enum ParametryGrupowaniaDZ { BezKonsolidacji }
    public enum ParametryGrupowaniaPrzyjec { BezKonsolidacji }

    public interface IObiektDokumentu : IObiektBiznesowy, IDokumentZRozbiciem
    {
        bool WymagaPrzeliczenia { get; }
        void Przelicz();
    }

    public interface IDokumentSprzedazy : IObiektDokumentu
    {
        DokumentDS Dane { get; }
        void WypelnijNaPodstawieWZ(IEnumerable<PozycjaDokumentu> pozycje, DokumentWZ wz, ParametryGrupowaniaDS grupowanie);
        void WypelnijNaPodstawieZK(IEnumerable<PozycjaDokumentu> pozycje, DokumentZK zk, ParametryGrupowaniaDS grupowanie);
    }

    public interface IDokumentZakupu : IObiektDokumentu
    {
        DokumentDZ Dane { get; }
        void WypelnijNaPodstawiePZ(IEnumerable<PozycjaDokumentu> pozycje, DokumentPZ pz, ParametryGrupowaniaDZ grupowanie);
        void WypelnijNaPodstawieZD(IEnumerable<DokumentZD> zamowienia, DokumentZD zd, ParametryGrupowaniaDZ grupowanie);
    }

    public interface IWydanieZewnetrzne : IObiektDokumentu
    {
        DokumentWZ Dane { get; }
        void WypelnijNaPodstawieZK(IEnumerable<PozycjaDokumentu> pozycje, DokumentZK zk);
    }

    public interface IPrzyjecieZewnetrzne : IObiektDokumentu
    {
        DokumentPZ Dane { get; }
        void WypelnijNaPodstawieZD(IEnumerable<PozycjaDokumentu> pozycje, DokumentZD zd, ParametryGrupowaniaPrzyjec grupowanie);
        void WypelnijNaPodstawieZD(IEnumerable<PozycjaDokumentu> pozycje, DokumentZD zd, ParametryGrupowaniaDS grupowanie);
    }

    public interface IZamowienieOdKlienta : IObiektDokumentu
    {
        DokumentZK Dane { get; }
        PozycjeZamowienia Pozycje { get; }
    }

    public interface IZamowienieDoDostawcy : IObiektDokumentu
    {
        DokumentZD Dane { get; }
    }

    public interface IPrzychodWewnetrzny : IObiektDokumentu
    {
        DokumentPW Dane { get; }
        void WypelnijNaPodstawieZD(IEnumerable<PozycjaDokumentu> pozycje, DokumentZD zd, ParametryGrupowaniaPrzyjec grupowanie);
    }

    public interface IRozchodWewnetrzny : IObiektBiznesowy
    {
        DokumentRW Dane { get; }
        void WypelnijNaPodstawieZK(IEnumerable<PozycjaDokumentu> pozycje, DokumentZK zk, ParametryGrupowaniaDS grupowanie);
        void WypelnijNaPodstawieZD(IEnumerable<PozycjaDokumentu> pozycje, DokumentZD zd, ParametryGrupowaniaDS grupowanie);
    }

    public interface IKorektaWydaniaZewnetrznego : IObiektBiznesowy { DokumentKWZ Dane { get; } }
    public interface IKorektaRozchoduWewnetrznego : IObiektBiznesowy { DokumentKRW Dane { get; } }
    public interface IKorektaPrzychoduWewnetrznego : IObiektBiznesowy { DokumentKPW Dane { get; } }
    public interface IKorektaPrzyjeciaZewnetrznego : IObiektBiznesowy { DokumentKPZ Dane { get; } }
    public interface IWydanieMiedzymagazynowe : IObiektBiznesowy { DokumentMMW Dane { get; } }
    public interface IPrzyjecieMiedzymagazynowe : IObiektBiznesowy { DokumentMMP Dane { get; } }

    public interface IPozycjaDokumentu
    {
        CenaPozycji Cena { get; }
    }

    public class PozycjeZamowienia
    {
        private readonly Dokument dokument;

        internal PozycjeZamowienia(Dokument dokument)
        {
            this.dokument = dokument;
        }

        public IPozycjaDokumentu Dodaj(Asortyment asortyment, int ilosc, JednostkaMiaryAsortymentu jednostka)
        {
            var pozycja = new PozycjaDokumentu { LP = dokument.Pozycje.Count + 1, Asortyment = asortyment, Ilosc = ilosc };
            dokument.Pozycje.Add(pozycja);
            return pozycja;
        }
    }

    public interface IDokumenty { Zbior<Dokument> Dane { get; } }

    public interface IDokumentySprzedazy
    {
        Zbior<DokumentDS> Dane { get; }
        IDokumentSprzedazy Znajdz(DokumentDS dokument);
        IDokumentSprzedazy UtworzFaktureSprzedazy();
        IDokumentSprzedazy UtworzParagon();
        IDokumentSprzedazy UtworzParagonImienny();
    }

    public interface IDokumentyZakupu
    {
        Zbior<DokumentDZ> Dane { get; }
        IDokumentZakupu Znajdz(DokumentDZ dokument);
        IDokumentZakupu UtworzFaktureZakupu();
        IDokumentZakupu UtworzFaktureZakupuRR();
    }

    public interface IWydaniaZewnetrzne
    {
        Zbior<DokumentWZ> Dane { get; }
        IWydanieZewnetrzne Znajdz(DokumentWZ dokument);
        IWydanieZewnetrzne UtworzWydanieZewnetrzne();
        IWydanieZewnetrzne UtworzWydanieZewnetrzneVAT();
    }

    public interface IPrzyjeciaZewnetrzne
    {
        Zbior<DokumentPZ> Dane { get; }
        IPrzyjecieZewnetrzne Znajdz(DokumentPZ dokument);
        IPrzyjecieZewnetrzne UtworzPrzyjecieZewnetrzne();
        IPrzyjecieZewnetrzne UtworzPrzyjecieZewnetrzneVAT();
    }

    public interface IZamowieniaOdKlientow
    {
        Zbior<DokumentZK> Dane { get; }
        IZamowienieOdKlienta Znajdz(DokumentZK dokument);
    }

    public interface IZamowieniaDoDostawcow
    {
        Zbior<DokumentZD> Dane { get; }
        IZamowienieDoDostawcy Znajdz(DokumentZD dokument);
    }

    public interface IRozchodyWewnetrzne
    {
        Zbior<DokumentRW> Dane { get; }
        IRozchodWewnetrzny Znajdz(DokumentRW dokument);
        IRozchodWewnetrzny Utworz();
    }

    public interface IPrzychodyWewnetrzne
    {
        Zbior<DokumentPW> Dane { get; }
        IPrzychodWewnetrzny Znajdz(DokumentPW dokument);
        IPrzychodWewnetrzny Utworz();
    }

    public interface IKorektyWydanZewnetrznych { Zbior<DokumentKWZ> Dane { get; } IKorektaWydaniaZewnetrznego Znajdz(DokumentKWZ dokument); }
    public interface IKorektyRozchodowWewnetrznych { Zbior<DokumentKRW> Dane { get; } IKorektaRozchoduWewnetrznego Znajdz(DokumentKRW dokument); }
    public interface IKorektyPrzychodowWewnetrznych { Zbior<DokumentKPW> Dane { get; } IKorektaPrzychoduWewnetrznego Znajdz(DokumentKPW dokument); }
    public interface IKorektyPrzyjecZewnetrznych { Zbior<DokumentKPZ> Dane { get; } IKorektaPrzyjeciaZewnetrznego Znajdz(DokumentKPZ dokument); }
    public interface IWydaniaMiedzymagazynowe { Zbior<DokumentMMW> Dane { get; } IWydanieMiedzymagazynowe Znajdz(DokumentMMW dokument); }
    public interface IPrzyjeciaMiedzymagazynowe { Zbior<DokumentMMP> Dane { get; } IPrzyjecieMiedzymagazynowe Znajdz(DokumentMMP dokument); }

    public interface IKategorieDokumentow { Zbior<KategoriaDokumentu> Dane { get; } }

    public interface IStatusyDokumentow { StatusyDomyslne DaneDomyslne { get; } }

    public class StatusyDomyslne
    {
        public StatusDokumentu Rozchod_RezerwowaneDostawy { get; internal set; }
        public StatusDokumentu Rozchod_WydanyTowar { get; internal set; }
        public StatusDokumentu Przychod_PrzyjetyTowar { get; internal set; }
        public StatusDokumentu Sprzedaz_WydanoWykonano { get; internal set; }
        public StatusDokumentu Zakup_PrzyjetoOdebrano { get; internal set; }
    }

    /// <summary>
    /// Document configuration: the stand-in has none to offer.
    /// </summary>
    public interface IKonfiguracje { }

    internal class Konfiguracje : IKonfiguracje { }

    internal class Dokumenty : Kolekcja<Dokument>, IDokumenty { internal Dokumenty(BazaDanych baza) : base(baza) { } }

    internal class KategorieDokumentow : Kolekcja<KategoriaDokumentu>, IKategorieDokumentow { internal KategorieDokumentow(BazaDanych baza) : base(baza) { } }

    internal class StatusyDokumentow : IStatusyDokumentow
    {
        private readonly BazaDanych baza;

        internal StatusyDokumentow(BazaDanych baza)
        {
            this.baza = baza;
        }

        public StatusyDomyslne DaneDomyslne => baza.StatusyDomyslne;
    }

    /// <summary>
    /// The common work of every document object: filling, splitting, recalculating and the check
    /// that a split was recalculated before saving.
    /// </summary>
    internal class DokumentBO<D> : ObiektBiznesowy<D>, IDokumentZRozbiciem where D : Dokument
    {
        internal DokumentBO(BazaDanych baza, D dane) : base(baza, dane) { }

        public bool WymagaPrzeliczenia { get; private set; }

        public void Przelicz()
        {
            int lp = 0;
            foreach (var pozycja in Dane.Pozycje)
                pozycja.LP = ++lp;
            WymagaPrzeliczenia = false;
        }

        public IRozbiciePozycji RozpocznijRozbicie(PozycjaDokumentu pozycja)
        {
            if (pozycja == null || !Dane.Pozycje.Contains(pozycja))
                throw new ArgumentException("Pozycji nie ma na dokumencie.", nameof(pozycja));
            if (Dane is DokumentWZ || Dane is DokumentDS || Dane is DokumentZK)
                return new RozbicieRozchodowe(baza, pozycja, w => ZastapPozycje(pozycja, w));
            return new RozbiciePrzyjeciowe(pozycja, w => ZastapPozycje(pozycja, w));
        }

        internal void ZastapPozycje(PozycjaDokumentu pozycja, IEnumerable<PozycjaRozbicia> wiersze)
        {
            var nowe = wiersze.Where(w => w.Ilosc > 0)
                .Select(w => new PozycjaDokumentu { Asortyment = pozycja.Asortyment, Ilosc = w.Ilosc, KodDostawy = w.KodDostawy }).ToList();
            if (nowe.Count == 0)
                throw new InvalidOperationException("Rozbicie nie ma pozycji z ilością.");
            var pozycje = Dane.Pozycje.ToList();
            pozycje.InsertRange(pozycje.IndexOf(pozycja), nowe);
            pozycje.Remove(pozycja);
            Dane.Pozycje.Clear();
            foreach (var p in pozycje)
                Dane.Pozycje.Add(p);
            WymagaPrzeliczenia = true;
        }

        public void Wypelnij(IEnumerable<PozycjaDokumentu> pozycje)
        {
            foreach (var p in pozycje)
                Dane.Pozycje.Add(new PozycjaDokumentu { LP = Dane.Pozycje.Count + 1, Asortyment = p.Asortyment, Ilosc = p.Ilosc, KodDostawy = p.KodDostawy });
        }

        protected override IEnumerable<string> Sprawdz()
        {
            var bledy = base.Sprawdz();
            return WymagaPrzeliczenia ? bledy.Concat(new[] { "Dokument wymaga przeliczenia." }) : bledy;
        }
    }

    internal class DokumentSprzedazy : DokumentBO<DokumentDS>, IDokumentSprzedazy
    {
        internal DokumentSprzedazy(BazaDanych baza, DokumentDS dane) : base(baza, dane) { }
        public void WypelnijNaPodstawieWZ(IEnumerable<PozycjaDokumentu> pozycje, DokumentWZ wz, ParametryGrupowaniaDS grupowanie) { Wypelnij(pozycje); }
        public void WypelnijNaPodstawieZK(IEnumerable<PozycjaDokumentu> pozycje, DokumentZK zk, ParametryGrupowaniaDS grupowanie) { Wypelnij(pozycje); }
    }

    internal class DokumentZakupu : DokumentBO<DokumentDZ>, IDokumentZakupu
    {
        internal DokumentZakupu(BazaDanych baza, DokumentDZ dane) : base(baza, dane) { }
        public void WypelnijNaPodstawiePZ(IEnumerable<PozycjaDokumentu> pozycje, DokumentPZ pz, ParametryGrupowaniaDZ grupowanie) { Wypelnij(pozycje); }
        public void WypelnijNaPodstawieZD(IEnumerable<DokumentZD> zamowienia, DokumentZD zd, ParametryGrupowaniaDZ grupowanie) { Wypelnij(zamowienia.SelectMany(z => z.Pozycje)); }
    }

    internal class WydanieZewnetrzne : DokumentBO<DokumentWZ>, IWydanieZewnetrzne
    {
        internal WydanieZewnetrzne(BazaDanych baza, DokumentWZ dane) : base(baza, dane) { }
        public void WypelnijNaPodstawieZK(IEnumerable<PozycjaDokumentu> pozycje, DokumentZK zk) { Wypelnij(pozycje); }
    }

    internal class PrzyjecieZewnetrzne : DokumentBO<DokumentPZ>, IPrzyjecieZewnetrzne
    {
        internal PrzyjecieZewnetrzne(BazaDanych baza, DokumentPZ dane) : base(baza, dane) { }
        public void WypelnijNaPodstawieZD(IEnumerable<PozycjaDokumentu> pozycje, DokumentZD zd, ParametryGrupowaniaPrzyjec grupowanie) { Wypelnij(pozycje); }
        public void WypelnijNaPodstawieZD(IEnumerable<PozycjaDokumentu> pozycje, DokumentZD zd, ParametryGrupowaniaDS grupowanie) { Wypelnij(pozycje); }
    }

    internal class ZamowienieOdKlienta : DokumentBO<DokumentZK>, IZamowienieOdKlienta
    {
        internal ZamowienieOdKlienta(BazaDanych baza, DokumentZK dane) : base(baza, dane) { }
        public PozycjeZamowienia Pozycje => new PozycjeZamowienia(Dane);
    }

    internal class ZamowienieDoDostawcy : DokumentBO<DokumentZD>, IZamowienieDoDostawcy
    {
        internal ZamowienieDoDostawcy(BazaDanych baza, DokumentZD dane) : base(baza, dane) { }
    }

    internal class PrzychodWewnetrzny : DokumentBO<DokumentPW>, IPrzychodWewnetrzny
    {
        internal PrzychodWewnetrzny(BazaDanych baza, DokumentPW dane) : base(baza, dane) { }
        public void WypelnijNaPodstawieZD(IEnumerable<PozycjaDokumentu> pozycje, DokumentZD zd, ParametryGrupowaniaPrzyjec grupowanie) { Wypelnij(pozycje); }
    }

    internal class RozchodWewnetrzny : DokumentBO<DokumentRW>, IRozchodWewnetrzny
    {
        internal RozchodWewnetrzny(BazaDanych baza, DokumentRW dane) : base(baza, dane) { }
        public void WypelnijNaPodstawieZK(IEnumerable<PozycjaDokumentu> pozycje, DokumentZK zk, ParametryGrupowaniaDS grupowanie) { Wypelnij(pozycje); }
        public void WypelnijNaPodstawieZD(IEnumerable<PozycjaDokumentu> pozycje, DokumentZD zd, ParametryGrupowaniaDS grupowanie) { Wypelnij(pozycje); }
    }

    internal class KorektaWydaniaZewnetrznego : DokumentBO<DokumentKWZ>, IKorektaWydaniaZewnetrznego { internal KorektaWydaniaZewnetrznego(BazaDanych baza, DokumentKWZ dane) : base(baza, dane) { } }
    internal class KorektaRozchoduWewnetrznego : DokumentBO<DokumentKRW>, IKorektaRozchoduWewnetrznego { internal KorektaRozchoduWewnetrznego(BazaDanych baza, DokumentKRW dane) : base(baza, dane) { } }
    internal class KorektaPrzychoduWewnetrznego : DokumentBO<DokumentKPW>, IKorektaPrzychoduWewnetrznego { internal KorektaPrzychoduWewnetrznego(BazaDanych baza, DokumentKPW dane) : base(baza, dane) { } }
    internal class KorektaPrzyjeciaZewnetrznego : DokumentBO<DokumentKPZ>, IKorektaPrzyjeciaZewnetrznego { internal KorektaPrzyjeciaZewnetrznego(BazaDanych baza, DokumentKPZ dane) : base(baza, dane) { } }
    internal class WydanieMiedzymagazynowe : DokumentBO<DokumentMMW>, IWydanieMiedzymagazynowe { internal WydanieMiedzymagazynowe(BazaDanych baza, DokumentMMW dane) : base(baza, dane) { } }
    internal class PrzyjecieMiedzymagazynowe : DokumentBO<DokumentMMP>, IPrzyjecieMiedzymagazynowe { internal PrzyjecieMiedzymagazynowe(BazaDanych baza, DokumentMMP dane) : base(baza, dane) { } }

    internal class DokumentySprzedazy : Kolekcja<DokumentDS>, IDokumentySprzedazy
    {
        internal DokumentySprzedazy(BazaDanych baza) : base(baza) { }
        public IDokumentSprzedazy Znajdz(DokumentDS dokument) => new DokumentSprzedazy(baza, dokument);
        public IDokumentSprzedazy UtworzFaktureSprzedazy() => new DokumentSprzedazy(baza, new DokumentDS { Symbol = "FS" });
        public IDokumentSprzedazy UtworzParagon() => new DokumentSprzedazy(baza, new DokumentDS { Symbol = "PA" });
        public IDokumentSprzedazy UtworzParagonImienny() => new DokumentSprzedazy(baza, new DokumentDS { Symbol = "PAi" });
    }

    internal class DokumentyZakupu : Kolekcja<DokumentDZ>, IDokumentyZakupu
    {
        internal DokumentyZakupu(BazaDanych baza) : base(baza) { }
        public IDokumentZakupu Znajdz(DokumentDZ dokument) => new DokumentZakupu(baza, dokument);
        public IDokumentZakupu UtworzFaktureZakupu() => new DokumentZakupu(baza, new DokumentDZ { Symbol = "FZ" });
        public IDokumentZakupu UtworzFaktureZakupuRR() => new DokumentZakupu(baza, new DokumentDZ { Symbol = "RR" });
    }

    internal class WydaniaZewnetrzne : Kolekcja<DokumentWZ>, IWydaniaZewnetrzne
    {
        internal WydaniaZewnetrzne(BazaDanych baza) : base(baza) { }
        public IWydanieZewnetrzne Znajdz(DokumentWZ dokument) => new WydanieZewnetrzne(baza, dokument);
        public IWydanieZewnetrzne UtworzWydanieZewnetrzne() => new WydanieZewnetrzne(baza, new DokumentWZ { Symbol = "WZ" });
        public IWydanieZewnetrzne UtworzWydanieZewnetrzneVAT() => new WydanieZewnetrzne(baza, new DokumentWZ { Symbol = "WZv" });
    }

    internal class PrzyjeciaZewnetrzne : Kolekcja<DokumentPZ>, IPrzyjeciaZewnetrzne
    {
        internal PrzyjeciaZewnetrzne(BazaDanych baza) : base(baza) { }
        public IPrzyjecieZewnetrzne Znajdz(DokumentPZ dokument) => new PrzyjecieZewnetrzne(baza, dokument);
        public IPrzyjecieZewnetrzne UtworzPrzyjecieZewnetrzne() => new PrzyjecieZewnetrzne(baza, new DokumentPZ { Symbol = "PZ" });
        public IPrzyjecieZewnetrzne UtworzPrzyjecieZewnetrzneVAT() => new PrzyjecieZewnetrzne(baza, new DokumentPZ { Symbol = "PZv" });
    }

    internal class ZamowieniaOdKlientow : Kolekcja<DokumentZK>, IZamowieniaOdKlientow
    {
        internal ZamowieniaOdKlientow(BazaDanych baza) : base(baza) { }
        public IZamowienieOdKlienta Znajdz(DokumentZK dokument) => new ZamowienieOdKlienta(baza, dokument);
    }

    internal class ZamowieniaDoDostawcow : Kolekcja<DokumentZD>, IZamowieniaDoDostawcow
    {
        internal ZamowieniaDoDostawcow(BazaDanych baza) : base(baza) { }
        public IZamowienieDoDostawcy Znajdz(DokumentZD dokument) => new ZamowienieDoDostawcy(baza, dokument);
    }

    internal class RozchodyWewnetrzne : Kolekcja<DokumentRW>, IRozchodyWewnetrzne
    {
        internal RozchodyWewnetrzne(BazaDanych baza) : base(baza) { }
        public IRozchodWewnetrzny Znajdz(DokumentRW dokument) => new RozchodWewnetrzny(baza, dokument);
        public IRozchodWewnetrzny Utworz() => new RozchodWewnetrzny(baza, new DokumentRW { Symbol = "RW" });
    }

    internal class PrzychodyWewnetrzne : Kolekcja<DokumentPW>, IPrzychodyWewnetrzne
    {
        internal PrzychodyWewnetrzne(BazaDanych baza) : base(baza) { }
        public IPrzychodWewnetrzny Znajdz(DokumentPW dokument) => new PrzychodWewnetrzny(baza, dokument);
        public IPrzychodWewnetrzny Utworz() => new PrzychodWewnetrzny(baza, new DokumentPW { Symbol = "PW" });
    }

    internal class KorektyWydanZewnetrznych : Kolekcja<DokumentKWZ>, IKorektyWydanZewnetrznych
    {
        internal KorektyWydanZewnetrznych(BazaDanych baza) : base(baza) { }
        public IKorektaWydaniaZewnetrznego Znajdz(DokumentKWZ dokument) => new KorektaWydaniaZewnetrznego(baza, dokument);
    }

    internal class KorektyRozchodowWewnetrznych : Kolekcja<DokumentKRW>, IKorektyRozchodowWewnetrznych
    {
        internal KorektyRozchodowWewnetrznych(BazaDanych baza) : base(baza) { }
        public IKorektaRozchoduWewnetrznego Znajdz(DokumentKRW dokument) => new KorektaRozchoduWewnetrznego(baza, dokument);
    }

    internal class KorektyPrzychodowWewnetrznych : Kolekcja<DokumentKPW>, IKorektyPrzychodowWewnetrznych
    {
        internal KorektyPrzychodowWewnetrznych(BazaDanych baza) : base(baza) { }
        public IKorektaPrzychoduWewnetrznego Znajdz(DokumentKPW dokument) => new KorektaPrzychoduWewnetrznego(baza, dokument);
    }

    internal class KorektyPrzyjecZewnetrznych : Kolekcja<DokumentKPZ>, IKorektyPrzyjecZewnetrznych
    {
        internal KorektyPrzyjecZewnetrznych(BazaDanych baza) : base(baza) { }
        public IKorektaPrzyjeciaZewnetrznego Znajdz(DokumentKPZ dokument) => new KorektaPrzyjeciaZewnetrznego(baza, dokument);
    }

    internal class WydaniaMiedzymagazynowe : Kolekcja<DokumentMMW>, IWydaniaMiedzymagazynowe
    {
        internal WydaniaMiedzymagazynowe(BazaDanych baza) : base(baza) { }
        public IWydanieMiedzymagazynowe Znajdz(DokumentMMW dokument) => new WydanieMiedzymagazynowe(baza, dokument);
    }

    internal class PrzyjeciaMiedzymagazynowe : Kolekcja<DokumentMMP>, IPrzyjeciaMiedzymagazynowe
    {
        internal PrzyjeciaMiedzymagazynowe(BazaDanych baza) : base(baza) { }
        public IPrzyjecieMiedzymagazynowe Znajdz(DokumentMMP dokument) => new PrzyjecieMiedzymagazynowe(baza, dokument);
    }
}

namespace InsERT.Moria.Narzedzia.Prywatne
{
    using InsERT.Moria.Dokumenty.Logistyka;

    public interface IRozbiciePozycji { }

    public interface IDokumentZRozbiciem
    {
        IRozbiciePozycji RozpocznijRozbicie(PozycjaDokumentu pozycja);
    }

    public interface IPozycjaRozbiciaRozchodowa
    {
        decimal Ilosc { get; set; }
        string KodDostawy { get; }
    }

    public interface IPozycjaRozbiciaPrzyjeciowa
    {
        decimal Ilosc { get; set; }
        SpecyfikacjaZrodlowa SpecyfikacjaZrodlowa { get; }
    }

    public class SpecyfikacjaZrodlowa
    {
        public decimal Ilosc { get; set; }
    }

    /// <summary>
    /// Issue side: one row per delivery of the line's product, that is per delivery code on the
    /// lines of its receipts (PZ, PW), each with quantity 0 until set.
    /// </summary>
    public interface IRozbiciePozycjiRozchodowe : IRozbiciePozycji
    {
        IEnumerable<IPozycjaRozbiciaRozchodowa> Pozycje { get; }
        void ZakonczRozbicie();
    }

    /// <summary>
    /// Receipt side: starts with one row holding the whole line; rows made by DodajPozycje count
    /// once Add2 has put them into Pozycje.
    /// </summary>
    public interface IRozbiciePozycjiPrzyjeciowe : IRozbiciePozycji
    {
        PozycjeRozbicia Pozycje { get; }
        void UsunPozycje(IPozycjaRozbiciaPrzyjeciowa pozycja);
        IPozycjaRozbiciaPrzyjeciowa DodajPozycje(string kodDostawy);
        void ZakonczRozbicie();
    }

    public class PozycjeRozbicia : IEnumerable<IPozycjaRozbiciaPrzyjeciowa>
    {
        internal readonly List<IPozycjaRozbiciaPrzyjeciowa> Lista = new List<IPozycjaRozbiciaPrzyjeciowa>();

        public void Add2(IPozycjaRozbiciaPrzyjeciowa pozycja)
        {
            Lista.Add(pozycja);
        }

        public IEnumerator<IPozycjaRozbiciaPrzyjeciowa> GetEnumerator()
        {
            return Lista.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    internal class PozycjaRozbicia : IPozycjaRozbiciaRozchodowa, IPozycjaRozbiciaPrzyjeciowa
    {
        public decimal Ilosc { get; set; }
        public string KodDostawy { get; set; }
        public SpecyfikacjaZrodlowa SpecyfikacjaZrodlowa { get; } = new SpecyfikacjaZrodlowa();
    }

    internal class RozbicieRozchodowe : IRozbiciePozycjiRozchodowe
    {
        private readonly List<PozycjaRozbicia> wiersze;
        private readonly Action<IEnumerable<PozycjaRozbicia>> zakoncz;

        internal RozbicieRozchodowe(BazaDanych baza, PozycjaDokumentu pozycja, Action<IEnumerable<PozycjaRozbicia>> zakoncz)
        {
            this.zakoncz = zakoncz;
            wiersze = baza.Wszystkie<Dokument>()
                .Where(d => d is DokumentPZ || d is DokumentPW)
                .SelectMany(d => d.Pozycje)
                .Where(p => p.Asortyment == pozycja.Asortyment && !string.IsNullOrEmpty(p.KodDostawy))
                .Select(p => p.KodDostawy).Distinct()
                .Select(k => new PozycjaRozbicia { KodDostawy = k }).ToList();
        }

        public IEnumerable<IPozycjaRozbiciaRozchodowa> Pozycje => wiersze;

        public void ZakonczRozbicie()
        {
            zakoncz(wiersze);
        }
    }

    internal class RozbiciePrzyjeciowe : IRozbiciePozycjiPrzyjeciowe
    {
        private readonly Action<IEnumerable<PozycjaRozbicia>> zakoncz;

        internal RozbiciePrzyjeciowe(PozycjaDokumentu pozycja, Action<IEnumerable<PozycjaRozbicia>> zakoncz)
        {
            this.zakoncz = zakoncz;
            var calosc = new PozycjaRozbicia { KodDostawy = pozycja.KodDostawy, Ilosc = pozycja.Ilosc };
            calosc.SpecyfikacjaZrodlowa.Ilosc = pozycja.Ilosc;
            Pozycje.Add2(calosc);
        }

        public PozycjeRozbicia Pozycje { get; } = new PozycjeRozbicia();

        public void UsunPozycje(IPozycjaRozbiciaPrzyjeciowa pozycja)
        {
            Pozycje.Lista.Remove(pozycja);
        }

        public IPozycjaRozbiciaPrzyjeciowa DodajPozycje(string kodDostawy)
        {
            return new PozycjaRozbicia { KodDostawy = kodDostawy };
        }

        public void ZakonczRozbicie()
        {
            zakoncz(Pozycje.Cast<PozycjaRozbicia>());
        }
    }
}
