/*
 * Stand-in for the ERP's SDK, which can't be had here (see README.md): the collections of
 * products, features, groups, units, VAT rates, subjects, warehouses, price lists and flags. Each
 * lists its records from the in-memory database, finds them, and opens or creates business objects
 * whose Zapisz stores them there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InsERT.Moria.ModelDanych;
using InsERT.Mox.ObiektyBiznesowe;
using InsERT.Zaslepka;

namespace InsERT.Moria.Asortymenty
{
    public interface IAsortymenty
    {
        Zbior<Asortyment> Dane { get; }
        IAsortyment Znajdz(Asortyment asortyment);
    }

    public interface IAsortyment : IObiektBiznesowy
    {
        Asortyment Dane { get; }
        JednostkiAsortymentu JednostkiMiary { get; }
    }

    public class JednostkiAsortymentu
    {
        private readonly Asortyment asortyment;

        internal JednostkiAsortymentu(Asortyment asortyment)
        {
            this.asortyment = asortyment;
        }

        /// <summary>
        /// Null while the product has no base unit.
        /// </summary>
        public JednostkaMiaryAsortymentu PobierzPodstawowaJednostkaMiary()
        {
            var podstawowa = asortyment.PodstawowaJednostkaMiaryAsortymentu;
            return podstawowa == null || podstawowa.JednostkaMiary == null ? null : podstawowa;
        }

        public void DodajPodstawowaJednostkeMiary(JednostkaMiary jednostka)
        {
            asortyment.PodstawowaJednostkaMiaryAsortymentu = new JednostkaMiaryAsortymentu { JednostkaMiary = jednostka };
        }
    }

    public interface ICechyAsortymentu
    {
        Zbior<CechaAsortymentu> Dane { get; }
        ICechaAsortymentu Znajdz(string nazwa);
        ICechaAsortymentu Utworz();
    }

    public interface ICechaAsortymentu : IObiektBiznesowy
    {
        CechaAsortymentu Dane { get; }
    }

    public interface IGrupyAsortymentu
    {
        Zbior<GrupaAsortymentu> Dane { get; }
        IGrupaAsortymentu Znajdz(string nazwa);
        IGrupaAsortymentu Utworz();
    }

    public interface IGrupaAsortymentu : IObiektBiznesowy
    {
        GrupaAsortymentu Dane { get; }
    }

    internal class Asortymenty : Kolekcja<Asortyment>, IAsortymenty
    {
        internal Asortymenty(BazaDanych baza) : base(baza) { }

        public IAsortyment Znajdz(Asortyment asortyment)
        {
            return new AsortymentBO(baza, asortyment);
        }
    }

    internal class AsortymentBO : ObiektBiznesowy<Asortyment>, IAsortyment
    {
        internal AsortymentBO(BazaDanych baza, Asortyment dane) : base(baza, dane) { }

        public JednostkiAsortymentu JednostkiMiary => new JednostkiAsortymentu(Dane);
    }

    internal class CechyAsortymentu : Kolekcja<CechaAsortymentu>, ICechyAsortymentu
    {
        internal CechyAsortymentu(BazaDanych baza) : base(baza) { }

        public ICechaAsortymentu Znajdz(string nazwa)
        {
            var cecha = Dane.Wszystkie().FirstOrDefault(c => c.Nazwa == nazwa);
            return cecha == null ? null : new CechaBO(baza, cecha);
        }

        public ICechaAsortymentu Utworz()
        {
            return new CechaBO(baza, new CechaAsortymentu());
        }
    }

    internal class CechaBO : ObiektBiznesowy<CechaAsortymentu>, ICechaAsortymentu
    {
        internal CechaBO(BazaDanych baza, CechaAsortymentu dane) : base(baza, dane) { }
    }

    internal class GrupyAsortymentu : Kolekcja<GrupaAsortymentu>, IGrupyAsortymentu
    {
        internal GrupyAsortymentu(BazaDanych baza) : base(baza) { }

        public IGrupaAsortymentu Znajdz(string nazwa)
        {
            var grupa = Dane.Wszystkie().FirstOrDefault(g => g.Nazwa == nazwa);
            return grupa == null ? null : new GrupaBO(baza, grupa);
        }

        public IGrupaAsortymentu Utworz()
        {
            return new GrupaBO(baza, new GrupaAsortymentu());
        }
    }

    internal class GrupaBO : ObiektBiznesowy<GrupaAsortymentu>, IGrupaAsortymentu
    {
        internal GrupaBO(BazaDanych baza, GrupaAsortymentu dane) : base(baza, dane) { }
    }
}

namespace InsERT.Moria.Slowniki
{
    public interface IJednostkiMiar
    {
        IJednostkaMiary Znajdz(string symbol);
        IJednostkaMiary Utworz();
        DomyslneJednostkiMiar DaneDomyslne { get; }
    }

    public interface IJednostkaMiary : IObiektBiznesowy
    {
        JednostkaMiary Dane { get; }
    }

    public class DomyslneJednostkiMiar
    {
        public JednostkaMiary Sztuka { get; internal set; }
    }

    public interface IStawkiVat
    {
        IStawkaVat Znajdz(string symbol);
        IStawkaVat Utworz();
        DomyslneStawkiVat DaneDomyslne { get; }
    }

    public interface IStawkaVat : IObiektBiznesowy
    {
        StawkaVat Dane { get; }
    }

    public class DomyslneStawkiVat
    {
        public StawkaVat Stawka23 { get; internal set; }
    }

    internal class JednostkiMiar : IJednostkiMiar
    {
        private readonly BazaDanych baza;

        internal JednostkiMiar(BazaDanych baza)
        {
            this.baza = baza;
        }

        public DomyslneJednostkiMiar DaneDomyslne => new DomyslneJednostkiMiar { Sztuka = baza.Sztuka };

        public IJednostkaMiary Znajdz(string symbol)
        {
            var jednostka = baza.Wszystkie<JednostkaMiary>().FirstOrDefault(j => j.Symbol == symbol);
            return jednostka == null ? null : new JednostkaMiaryBO(baza, jednostka);
        }

        public IJednostkaMiary Utworz()
        {
            return new JednostkaMiaryBO(baza, new JednostkaMiary());
        }
    }

    internal class JednostkaMiaryBO : ObiektBiznesowy<JednostkaMiary>, IJednostkaMiary
    {
        internal JednostkaMiaryBO(BazaDanych baza, JednostkaMiary dane) : base(baza, dane) { }
    }

    internal class StawkiVat : IStawkiVat
    {
        private readonly BazaDanych baza;

        internal StawkiVat(BazaDanych baza)
        {
            this.baza = baza;
        }

        public DomyslneStawkiVat DaneDomyslne => new DomyslneStawkiVat { Stawka23 = baza.Stawka23 };

        public IStawkaVat Znajdz(string symbol)
        {
            var stawka = baza.Wszystkie<StawkaVat>().FirstOrDefault(s => s.Symbol == symbol);
            return stawka == null ? null : new StawkaVatBO(baza, stawka);
        }

        public IStawkaVat Utworz()
        {
            return new StawkaVatBO(baza, new StawkaVat());
        }
    }

    internal class StawkaVatBO : ObiektBiznesowy<StawkaVat>, IStawkaVat
    {
        internal StawkaVatBO(BazaDanych baza, StawkaVat dane) : base(baza, dane) { }
    }
}

namespace InsERT.Moria.Klienci
{
    public interface IPodmioty
    {
        DanePodmiotow Dane { get; }
        /// <summary>
        /// Null when no subject has this symbol.
        /// </summary>
        IPodmiot Znajdz(string symbol);
    }

    public interface IPodmiot : IObiektBiznesowy
    {
        Podmiot Dane { get; }
    }

    public class DanePodmiotow : Zbior<Podmiot>
    {
        internal DanePodmiotow(BazaDanych baza) : base(baza) { }

        public IQueryable<Podmiot> WszystkieOsoby()
        {
            return Wszystkie(p => p.Osoba != null);
        }

        /// <summary>
        /// Subjects whose short name equals nazwa, ignoring case.
        /// </summary>
        public IQueryable<Podmiot> WyszukajWgNazwy(string nazwa)
        {
            return Wszystkie(p => string.Equals(p.NazwaSkrocona, nazwa, StringComparison.CurrentCultureIgnoreCase));
        }

        public IQueryable<Podmiot> WyszukajWgNIP(string nip)
        {
            return Wszystkie(p => p.NIP == nip);
        }
    }

    internal class Podmioty : IPodmioty
    {
        private readonly BazaDanych baza;

        internal Podmioty(BazaDanych baza)
        {
            this.baza = baza;
        }

        public DanePodmiotow Dane => new DanePodmiotow(baza);

        public IPodmiot Znajdz(string symbol)
        {
            var podmiot = Dane.Wszystkie().FirstOrDefault(p => p.Symbol == symbol);
            return podmiot == null ? null : new PodmiotBO(baza, podmiot);
        }
    }

    internal class PodmiotBO : ObiektBiznesowy<Podmiot>, IPodmiot
    {
        internal PodmiotBO(BazaDanych baza, Podmiot dane) : base(baza, dane) { }
    }
}

namespace InsERT.Moria.ModelOrganizacyjny
{
    public interface IMagazyny
    {
        Zbior<Magazyn> Dane { get; }
    }

    internal class ListaMagazynow : Kolekcja<Magazyn>, IMagazyny { internal ListaMagazynow(BazaDanych baza) : base(baza) { } }
}

namespace InsERT.Moria.CennikiICeny
{
    public interface ICenniki
    {
        Zbior<Cennik> Dane { get; }
    }

    internal class Cenniki : Kolekcja<Cennik>, ICenniki { internal Cenniki(BazaDanych baza) : base(baza) { } }
}

namespace InsERT.Moria.Flagi
{
    public interface IFlagiWlasne
    {
        Zbior<FlagaWlasna> Dane { get; }
    }

    internal class FlagiWlasne : Kolekcja<FlagaWlasna>, IFlagiWlasne { internal FlagiWlasne(BazaDanych baza) : base(baza) { } }
}
