/*
 * Stand-in for the ERP's SDK, which can't be had here (see README.md): custom fields. Simple
 * fields are only named (ProstePoleWlasne records); advanced fields are defined per entity type by
 * ZaawansowanePoleWlasne records, and their values are kept on each entity. The accessor writes a
 * value only through the setter that fits the field's type or dictionary, and a dictionary value
 * only when its key is in that dictionary; anything else throws. A field of the Magazyny kind
 * refers to a system dictionary: warehouses, currencies or bank accounts, as part 003 tries them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Narzedzia.PolaWlasne2;
using InsERT.Moria.Sfera;
using InsERT.Zaslepka;

namespace InsERT.Moria.PolaWlasne
{
    public interface IPolaWlasne
    {
        IEnumerable<ProstePoleWlasne> PobierzProstePolaWlasne<T>();
    }

    internal class ProstePolaWlasne : IPolaWlasne
    {
        private readonly BazaDanych baza;

        internal ProstePolaWlasne(BazaDanych baza)
        {
            this.baza = baza;
        }

        public IEnumerable<ProstePoleWlasne> PobierzProstePolaWlasne<T>()
        {
            return baza.Wszystkie<ProstePoleWlasne>().Where(p => p.TypEncji == typeof(T)).ToList();
        }
    }
}

namespace InsERT.Moria.PolaWlasne2
{
    public enum RodzajSlownikowegoZrodlaDanych { Magazyny, SlownikWlasny, SlownikZSql }

    public enum TypSkalarnyZaawansowanegoPolaWlasnego { Napis, Notatka, Hiperlacze, Liczba, LiczbaCalkowita, Data, Logiczny }

    public interface IZaawansowanePoleWlasne
    {
        string Nazwa { get; }
        bool JestReferencjaDoSlownika { get; }
        RodzajSlownikowegoZrodlaDanych RodzajSlownika { get; }
        TypSkalarnyZaawansowanegoPolaWlasnego Typ { get; }
    }

    public interface IZaawansowanePolaWlasne
    {
        bool SprobujPobracZaawansowanePoleWlasne<T>(string nazwa, out IZaawansowanePoleWlasne pole);
        bool ObslugujeZaawansowanePolaWlasne(Type typ);
        bool PosiadaZaawansowanePolaWlasne(Type typ);
        IEnumerable<IZaawansowanePoleWlasne> PobierzZaawansowanePolaWlasne(Type typ);
    }

    public static class RozszerzeniaPolWlasnych
    {
        public static IPolaWlasneAdv2Accessor UtworzPolaWlasneAdv2Accessor(this object encja, Uchwyt sfera, bool zapisywalny)
        {
            return sfera.UtworzPolaWlasneAdv2Accessor(encja, zapisywalny);
        }
    }

    internal class ZaawansowanePolaWlasne : IZaawansowanePolaWlasne
    {
        private readonly BazaDanych baza;

        internal ZaawansowanePolaWlasne(BazaDanych baza)
        {
            this.baza = baza;
        }

        public bool SprobujPobracZaawansowanePoleWlasne<T>(string nazwa, out IZaawansowanePoleWlasne pole)
        {
            pole = PobierzZaawansowanePolaWlasne(typeof(T)).FirstOrDefault(p => p.Nazwa == nazwa);
            return pole != null;
        }

        /// <summary>
        /// Products, subjects and documents carry advanced custom fields.
        /// </summary>
        public bool ObslugujeZaawansowanePolaWlasne(Type typ)
        {
            return typeof(Asortyment).IsAssignableFrom(typ) || typeof(Podmiot).IsAssignableFrom(typ) || typeof(Dokument).IsAssignableFrom(typ);
        }

        public bool PosiadaZaawansowanePolaWlasne(Type typ)
        {
            return PobierzZaawansowanePolaWlasne(typ).Any();
        }

        public IEnumerable<IZaawansowanePoleWlasne> PobierzZaawansowanePolaWlasne(Type typ)
        {
            return baza.Wszystkie<ZaawansowanePoleWlasne>().Where(p => p.TypEncji == typ).ToList();
        }
    }
}

namespace InsERT.Moria.Narzedzia.PolaWlasne2
{
    using InsERT.Moria.PolaWlasne2;

    public class PozycjaSlownikaMagazynow
    {
        public int Id { get; set; }
        public string Nazwa { get; set; }
        public string Symbol { get; set; }
    }

    public class PozycjaSlownikaWalut
    {
        public Guid Id { get; set; }
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
    }

    public class PozycjaSlownikaRachunkow
    {
        public int Id { get; set; }
        public string Opis { get; set; }
        public string Nazwa { get; set; }
    }

    public class PozycjaSlownika<TKlucz>
    {
        public TKlucz Klucz { get; set; }
        public string Wartosc { get; set; }
    }

    public interface IPolaWlasneAdv2Accessor
    {
        string PobierzWartoscTypuTekst(string nazwa);
        void UstawWartoscTypuTekst(string nazwa, string wartosc);
        void UstawWartoscTypuLiczbaRzeczywista(string nazwa, decimal wartosc);
        void UstawWartoscTypuLiczbaCalkowita(string nazwa, int wartosc);
        void UstawWartoscTypuData(string nazwa, DateTime wartosc);
        void UstawWartoscTypuLogicznego(string nazwa, bool wartosc);
        IEnumerable<PozycjaSlownikaMagazynow> PobierzWartosciTypuSlownikSystemowyMagazynow(string nazwa);
        void UstawWartoscTypuSlownikSystemowyMagazynow(string nazwa, int id);
        IEnumerable<PozycjaSlownikaWalut> PobierzWartosciTypuSlownikSystemowyWalut(string nazwa);
        void UstawWartoscTypuSlownikSystemowyWalut(string nazwa, Guid id);
        IEnumerable<PozycjaSlownikaRachunkow> PobierzWartosciTypuSlownikSystemowyRachunkowBankowych(string nazwa);
        void UstawWartoscTypuSlownikSystemowyRachunkowBankowych(string nazwa, int id);
        IEnumerable<PozycjaSlownika<int>> PobierzWartosciTypuSlownikWlasny(string nazwa, bool tylkoAktywne);
        void UstawWartoscTypuSlownikWlasny(string nazwa, int klucz);
        IEnumerable<PozycjaSlownika<Guid>> PobierzWartosciTypuSlownikWlasnySqlByGuid(string nazwa, bool tylkoAktywne);
        void UstawWartoscTypuSlownikWlasnySqlByGuid(string nazwa, Guid klucz);
        IEnumerable<PozycjaSlownika<int>> PobierzWartosciTypuSlownikWlasnySqlByInt(string nazwa, bool tylkoAktywne);
        void UstawWartoscTypuSlownikWlasnySqlByInt(string nazwa, int klucz);
    }

    /// <summary>
    /// The accessor of one entity; tylkoAktywne is not used, as every entry is active.
    /// </summary>
    internal class AccessorPolWlasnych : IPolaWlasneAdv2Accessor
    {
        private static readonly TypSkalarnyZaawansowanegoPolaWlasnego[] tekstowe =
        {
            TypSkalarnyZaawansowanegoPolaWlasnego.Napis, TypSkalarnyZaawansowanegoPolaWlasnego.Notatka, TypSkalarnyZaawansowanegoPolaWlasnego.Hiperlacze
        };
        private readonly BazaDanych baza;
        private readonly Encja encja;

        internal AccessorPolWlasnych(BazaDanych baza, object encja)
        {
            this.baza = baza;
            this.encja = encja as Encja ?? throw new ArgumentException("Obiekt nie ma pól własnych.", nameof(encja));
        }

        public string PobierzWartoscTypuTekst(string nazwa)
        {
            Skalar(nazwa, tekstowe);
            object wartosc;
            encja.WartosciPolWlasnych.TryGetValue(nazwa, out wartosc);
            return (string)wartosc;
        }

        public void UstawWartoscTypuTekst(string nazwa, string wartosc)
        {
            Ustaw(Skalar(nazwa, tekstowe), wartosc);
        }

        public void UstawWartoscTypuLiczbaRzeczywista(string nazwa, decimal wartosc)
        {
            Ustaw(Skalar(nazwa, TypSkalarnyZaawansowanegoPolaWlasnego.Liczba), wartosc);
        }

        public void UstawWartoscTypuLiczbaCalkowita(string nazwa, int wartosc)
        {
            Ustaw(Skalar(nazwa, TypSkalarnyZaawansowanegoPolaWlasnego.LiczbaCalkowita), wartosc);
        }

        public void UstawWartoscTypuData(string nazwa, DateTime wartosc)
        {
            Ustaw(Skalar(nazwa, TypSkalarnyZaawansowanegoPolaWlasnego.Data), wartosc);
        }

        public void UstawWartoscTypuLogicznego(string nazwa, bool wartosc)
        {
            Ustaw(Skalar(nazwa, TypSkalarnyZaawansowanegoPolaWlasnego.Logiczny), wartosc);
        }

        public IEnumerable<PozycjaSlownikaMagazynow> PobierzWartosciTypuSlownikSystemowyMagazynow(string nazwa)
        {
            Slownikowe(nazwa, RodzajSlownikowegoZrodlaDanych.Magazyny);
            return baza.Wszystkie<Magazyn>().Select(m => new PozycjaSlownikaMagazynow { Id = m.Id, Nazwa = m.Nazwa, Symbol = m.Symbol }).ToList();
        }

        public void UstawWartoscTypuSlownikSystemowyMagazynow(string nazwa, int id)
        {
            UstawKlucz(nazwa, PobierzWartosciTypuSlownikSystemowyMagazynow(nazwa).Select(m => m.Id), id);
        }

        public IEnumerable<PozycjaSlownikaWalut> PobierzWartosciTypuSlownikSystemowyWalut(string nazwa)
        {
            Slownikowe(nazwa, RodzajSlownikowegoZrodlaDanych.Magazyny);
            return baza.Wszystkie<Waluta>().Select(w => new PozycjaSlownikaWalut { Id = w.Id, Symbol = w.Symbol, Nazwa = w.Nazwa }).ToList();
        }

        public void UstawWartoscTypuSlownikSystemowyWalut(string nazwa, Guid id)
        {
            UstawKlucz(nazwa, PobierzWartosciTypuSlownikSystemowyWalut(nazwa).Select(w => w.Id), id);
        }

        public IEnumerable<PozycjaSlownikaRachunkow> PobierzWartosciTypuSlownikSystemowyRachunkowBankowych(string nazwa)
        {
            Slownikowe(nazwa, RodzajSlownikowegoZrodlaDanych.Magazyny);
            return baza.Wszystkie<RachunekBankowy>().Select(r => new PozycjaSlownikaRachunkow { Id = r.Id, Opis = r.Opis, Nazwa = r.Nazwa }).ToList();
        }

        public void UstawWartoscTypuSlownikSystemowyRachunkowBankowych(string nazwa, int id)
        {
            UstawKlucz(nazwa, PobierzWartosciTypuSlownikSystemowyRachunkowBankowych(nazwa).Select(r => r.Id), id);
        }

        public IEnumerable<PozycjaSlownika<int>> PobierzWartosciTypuSlownikWlasny(string nazwa, bool tylkoAktywne)
        {
            return Slownik<int>(nazwa, RodzajSlownikowegoZrodlaDanych.SlownikWlasny);
        }

        public void UstawWartoscTypuSlownikWlasny(string nazwa, int klucz)
        {
            UstawZeSlownika(nazwa, RodzajSlownikowegoZrodlaDanych.SlownikWlasny, klucz);
        }

        public IEnumerable<PozycjaSlownika<Guid>> PobierzWartosciTypuSlownikWlasnySqlByGuid(string nazwa, bool tylkoAktywne)
        {
            return Slownik<Guid>(nazwa, RodzajSlownikowegoZrodlaDanych.SlownikZSql);
        }

        public void UstawWartoscTypuSlownikWlasnySqlByGuid(string nazwa, Guid klucz)
        {
            UstawZeSlownika(nazwa, RodzajSlownikowegoZrodlaDanych.SlownikZSql, klucz);
        }

        public IEnumerable<PozycjaSlownika<int>> PobierzWartosciTypuSlownikWlasnySqlByInt(string nazwa, bool tylkoAktywne)
        {
            return Slownik<int>(nazwa, RodzajSlownikowegoZrodlaDanych.SlownikZSql);
        }

        public void UstawWartoscTypuSlownikWlasnySqlByInt(string nazwa, int klucz)
        {
            UstawZeSlownika(nazwa, RodzajSlownikowegoZrodlaDanych.SlownikZSql, klucz);
        }

        private string Skalar(string nazwa, params TypSkalarnyZaawansowanegoPolaWlasnego[] typy)
        {
            var pole = baza.PoleWlasne(encja.GetType(), nazwa);
            if (pole.JestReferencjaDoSlownika || !typy.Contains(pole.Typ))
                throw new InvalidOperationException("Pole " + nazwa + " nie jest typu " + typy[0] + ".");
            return nazwa;
        }

        private ZaawansowanePoleWlasne Slownikowe(string nazwa, RodzajSlownikowegoZrodlaDanych rodzaj)
        {
            var pole = baza.PoleWlasne(encja.GetType(), nazwa);
            if (!pole.JestReferencjaDoSlownika || pole.RodzajSlownika != rodzaj)
                throw new InvalidOperationException("Pole " + nazwa + " nie jest słownikiem " + rodzaj + ".");
            return pole;
        }

        private List<PozycjaSlownika<T>> Slownik<T>(string nazwa, RodzajSlownikowegoZrodlaDanych rodzaj)
        {
            var slownik = Slownikowe(nazwa, rodzaj).Slownik;
            if (!slownik.Keys.All(k => k is T))
                throw new InvalidOperationException("Klucze słownika pola " + nazwa + " nie są typu " + typeof(T).Name + ".");
            return slownik.Select(p => new PozycjaSlownika<T> { Klucz = (T)p.Key, Wartosc = p.Value }).ToList();
        }

        private void UstawZeSlownika<T>(string nazwa, RodzajSlownikowegoZrodlaDanych rodzaj, T klucz)
        {
            UstawKlucz(nazwa, Slownik<T>(nazwa, rodzaj).Select(p => p.Klucz), klucz);
        }

        private void UstawKlucz<T>(string nazwa, IEnumerable<T> klucze, T klucz)
        {
            if (!klucze.Contains(klucz))
                throw new ArgumentException("Brak klucza " + klucz + " w słowniku pola " + nazwa + ".");
            Ustaw(nazwa, klucz);
        }

        private void Ustaw(string nazwa, object wartosc)
        {
            encja.WartosciPolWlasnych[nazwa] = wartosc;
        }
    }
}
