/*
 * Stand-in for the ERP's SDK, which can't be had here (see README.md): the entities that part 003
 * reads and writes, with the members it calls plus what a test needs to fill them. Each entity
 * keeps the values of its advanced custom fields, and Sprawdz lists what stops it from being
 * saved: a product needs a symbol and a name, a feature or group a name, and a document at least
 * one line, each with a quantity above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InsERT.Moria.Dokumenty.Logistyka;
using InsERT.Zaslepka;

namespace InsERT.Moria.ModelDanych
{
    public abstract class Encja
    {
        public int Id { get; set; }
        // The database the entity is stored in, null until it is added or saved.
        internal BazaDanych Baza;
        internal readonly Dictionary<string, object> WartosciPolWlasnych = new Dictionary<string, object>();

        internal virtual IEnumerable<string> Sprawdz()
        {
            return Enumerable.Empty<string>();
        }

        internal static IEnumerable<string> Wymagane(string wartosc, string komunikat)
        {
            return string.IsNullOrEmpty(wartosc) ? new[] { komunikat } : Enumerable.Empty<string>();
        }
    }

    /// <summary>
    /// Reads and writes the advanced custom fields of one stored entity by name.
    /// </summary>
    public class PolaWlasneEncji
    {
        private readonly Encja encja;

        internal PolaWlasneEncji(Encja encja)
        {
            this.encja = encja;
        }

        public object PobierzWartoscPola(string nazwa)
        {
            object wartosc;
            Pole(nazwa);
            encja.WartosciPolWlasnych.TryGetValue(nazwa, out wartosc);
            return wartosc;
        }

        public void UstawWartoscPola(string nazwa, object wartosc)
        {
            Pole(nazwa);
            encja.WartosciPolWlasnych[nazwa] = wartosc;
        }

        private void Pole(string nazwa)
        {
            if (encja.Baza == null)
                throw new InvalidOperationException("Encja nie jest zapisana w bazie.");
            encja.Baza.PoleWlasne(encja.GetType(), nazwa);
        }
    }

    public class Asortyment : Encja
    {
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
        public PolaWlasneAsortymentu PolaWlasne { get; } = new PolaWlasneAsortymentu();
        public JednostkaMiaryAsortymentu PodstawowaJednostkaMiaryAsortymentu { get; set; } = new JednostkaMiaryAsortymentu();
        public JednostkaMiaryAsortymentu JednostkaSprzedazy { get; set; }
        public DaneAsortymentuDostawcy DaneAsortymentuDostawcyPodstawowego { get; } = new DaneAsortymentuDostawcy();
        public RodzajAsortymentu Rodzaj { get; } = new RodzajAsortymentu();
        public ICollection<StanMagazynowy> StanyMagazynowe { get; } = new List<StanMagazynowy>();
        public StawkaVat StawkaVatSprzedaz { get; set; }
        public StawkaVat StawkaVatKupno { get; set; }
        public ICollection<CechaAsortymentu> Cechy { get; } = new List<CechaAsortymentu>();
        public GrupaAsortymentu Grupa { get; set; }

        internal override IEnumerable<string> Sprawdz()
        {
            return Wymagane(Symbol, "Symbol asortymentu jest wymagany.").Concat(Wymagane(Nazwa, "Nazwa asortymentu jest wymagana."));
        }
    }

    public class PolaWlasneAsortymentu
    {
        public string PoleWlasne1 { get; set; }
        public string PoleWlasne2 { get; set; }
        public string PoleWlasne3 { get; set; }
        public string PoleWlasne4 { get; set; }
        public string PoleWlasne5 { get; set; }
        public string PoleWlasne6 { get; set; }
        public string PoleWlasne7 { get; set; }
        public string PoleWlasne8 { get; set; }
    }

    public class JednostkaMiaryAsortymentu
    {
        public JednostkaMiary JednostkaMiary { get; set; }
        public KodKreskowy PodstawowyKodKreskowy { get; } = new KodKreskowy();
    }

    public class KodKreskowy
    {
        public string Kod { get; set; }
    }

    public class DaneAsortymentuDostawcy
    {
        public string Symbol { get; set; }
    }

    public class RodzajAsortymentu
    {
        public bool Usluga { get; set; }

        public bool CzyUsluga()
        {
            return Usluga;
        }
    }

    public class StanMagazynowy
    {
        public Magazyn Magazyn { get; set; }
        public decimal IloscDostepna { get; set; }
    }

    public class CechaAsortymentu : Encja
    {
        public string Nazwa { get; set; }

        public IEnumerable<Asortyment> Asortymenty
        {
            get { return Baza == null ? Enumerable.Empty<Asortyment>() : Baza.Wszystkie<Asortyment>().Where(a => a.Cechy.Contains(this)).ToList(); }
        }

        internal override IEnumerable<string> Sprawdz()
        {
            return Wymagane(Nazwa, "Nazwa cechy jest wymagana.");
        }
    }

    public class GrupaAsortymentu : Encja
    {
        public string Nazwa { get; set; }

        public IEnumerable<Asortyment> Asortymenty
        {
            get { return Baza == null ? Enumerable.Empty<Asortyment>() : Baza.Wszystkie<Asortyment>().Where(a => a.Grupa == this).ToList(); }
        }

        internal override IEnumerable<string> Sprawdz()
        {
            return Wymagane(Nazwa, "Nazwa grupy jest wymagana.");
        }
    }

    public class JednostkaMiary : Encja
    {
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
        public int Precyzja { get; set; }

        internal override IEnumerable<string> Sprawdz()
        {
            return Wymagane(Symbol, "Symbol jednostki jest wymagany.");
        }
    }

    public class StawkaVat : Encja
    {
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
        public decimal Stawka { get; set; }

        internal override IEnumerable<string> Sprawdz()
        {
            return Wymagane(Symbol, "Symbol stawki jest wymagany.");
        }
    }

    public class Cennik : Encja
    {
        public bool Bazowy { get; set; }
        public string Tytul { get; set; }
    }

    public class Magazyn : Encja
    {
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
    }

    public class FlagaWlasna : Encja
    {
        public string Opis { get; set; }
    }

    public class KategoriaDokumentu : Encja
    {
        public string Nazwa { get; set; }
    }

    public class StatusDokumentu : Encja
    {
        public string Nazwa { get; set; }
    }

    public class Kontrahent { }

    public class FormaPlatnosci { }

    public class Podmiot : Encja
    {
        public string Symbol { get; set; }
        public string NIP { get; set; }
        public string NIPUE { get; set; }
        public string NazwaSkrocona { get; set; }
        public Firma Firma { get; set; }
        public Osoba Osoba { get; set; }
        public Adres AdresPodstawowy { get; } = new Adres();
        public bool MojaFirma { get; set; }
        public PolaWlasneEncji PolaWlasneAdv2 => new PolaWlasneEncji(this);

        public bool JestMojaFirma()
        {
            return MojaFirma;
        }
    }

    public class Firma
    {
        public string REGON { get; set; }
    }

    public class Osoba
    {
        public string Imie { get; set; }
        public string Nazwisko { get; set; }
    }

    public class Adres
    {
        public string LiniaCalosc { get; set; }
    }

    /// <summary>
    /// Every document kind; Symbol tells which form a follow-up document was created as (FS, PA,
    /// PZv and so on).
    /// </summary>
    public abstract class Dokument : Encja
    {
        public string Symbol { get; set; }
        public ICollection<PozycjaDokumentu> Pozycje { get; } = new List<PozycjaDokumentu>();
        public FlagaWlasna FlagaWlasna { get; set; }
        public KategoriaDokumentu KategoriaDokumentu { get; set; }
        public StatusDokumentu StatusDokumentu { get; set; }

        internal override IEnumerable<string> Sprawdz()
        {
            if (Pozycje.Count == 0)
                yield return "Dokument nie ma pozycji.";
            foreach (var pozycja in Pozycje.Where(p => p.Ilosc <= 0))
                yield return "Pozycja " + pozycja.LP + " nie ma ilości.";
        }
    }

    public class PozycjaDokumentu : Encja, IPozycjaDokumentu
    {
        public int LP { get; set; }
        public Asortyment Asortyment { get; set; }
        public decimal Ilosc { get; set; }
        public string KodDostawy { get; set; }
        public CenaPozycji Cena { get; } = new CenaPozycji();
    }

    public class CenaPozycji
    {
        public decimal BruttoPoRabacie { get; set; }
    }

    public class DokumentDS : Dokument
    {
        public PolaWlasneEncji PobierzEncjeZaawansowanychPolWlasnych()
        {
            return new PolaWlasneEncji(this);
        }
    }

    public class DokumentWZ : Dokument { }
    public class DokumentPZ : Dokument { }
    public class DokumentDZ : Dokument { }
    public class DokumentZK : Dokument { }
    public class DokumentZD : Dokument { }
    public class DokumentPW : Dokument { }
    public class DokumentRW : Dokument { }
    public class DokumentKWZ : Dokument { }
    public class DokumentKRW : Dokument { }
    public class DokumentKPW : Dokument { }
    public class DokumentKPZ : Dokument { }
    public class DokumentMMW : Dokument { }
    public class DokumentMMP : Dokument { }
}
