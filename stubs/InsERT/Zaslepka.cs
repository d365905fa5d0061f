/*
 * Stand-in for the ERP's SDK, which can't be had here (see README.md). This file holds what only
 * the stand-in has: the in-memory database that a Uchwyt works on, and the records that tests and
 * examples put into it (operators, custom-field definitions). A database is found by its server
 * and name, as MenedzerPolaczen.Polacz asks for it. Every entity gets an Id from one sequence when
 * it is added or first saved, and a business object's Zapisz checks its entity before storing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using InsERT.Moria.Dokumenty.Logistyka;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.PolaWlasne2;
using InsERT.Mox.ObiektyBiznesowe;

namespace InsERT.Zaslepka
{
    /// <summary>
    /// One in-memory database. Utworz registers an empty one under a server and a name; Dodaj puts
    /// records into it.
    /// </summary>
    public class BazaDanych
    {
        private static readonly List<BazaDanych> bazy = new List<BazaDanych>();
        private readonly List<object> rekordy = new List<object>();
        private int ostatnieId;

        private BazaDanych(string serwer, string nazwa)
        {
            Serwer = serwer;
            Nazwa = nazwa;
            // What a new database holds from the start: the default statuses, unit and VAT rate.
            StatusyDomyslne = new StatusyDomyslne
            {
                Rozchod_RezerwowaneDostawy = Dodaj(new StatusDokumentu { Nazwa = "Rezerwowane dostawy" }),
                Rozchod_WydanyTowar = Dodaj(new StatusDokumentu { Nazwa = "Wydany towar" }),
                Przychod_PrzyjetyTowar = Dodaj(new StatusDokumentu { Nazwa = "Przyjęty towar" }),
                Sprzedaz_WydanoWykonano = Dodaj(new StatusDokumentu { Nazwa = "Wydano/wykonano" }),
                Zakup_PrzyjetoOdebrano = Dodaj(new StatusDokumentu { Nazwa = "Przyjęto/odebrano" })
            };
            Sztuka = Dodaj(new JednostkaMiary { Symbol = "szt", Nazwa = "sztuka" });
            Stawka23 = Dodaj(new StawkaVat { Symbol = "23", Nazwa = "Stawka VAT 23%", Stawka = 0.23m });
        }

        public string Serwer { get; }
        public string Nazwa { get; }
        internal StatusyDomyslne StatusyDomyslne { get; }
        internal JednostkaMiary Sztuka { get; }
        internal StawkaVat Stawka23 { get; }

        /// <summary>
        /// Creates an empty database under this server and name, replacing one registered before.
        /// </summary>
        public static BazaDanych Utworz(string serwer, string nazwa)
        {
            lock (bazy)
            {
                bazy.RemoveAll(b => b.Pasuje(serwer, nazwa));
                var baza = new BazaDanych(serwer, nazwa);
                bazy.Add(baza);
                return baza;
            }
        }

        internal static BazaDanych Znajdz(string serwer, string nazwa)
        {
            lock (bazy)
                return bazy.FirstOrDefault(b => b.Pasuje(serwer, nazwa));
        }

        private bool Pasuje(string serwer, string nazwa)
        {
            return string.Equals(Serwer, serwer, StringComparison.OrdinalIgnoreCase)
                && string.Equals(Nazwa, nazwa, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Puts a record into the database. An entity with Id 0 gets the next Id, and so do the
        /// lines of a document.
        /// </summary>
        public T Dodaj<T>(T rekord) where T : class
        {
            var encja = rekord as Encja;
            if (encja == null || encja.Baza != this)
            {
                if (encja != null)
                {
                    NadajId(encja);
                    encja.Baza = this;
                }
                rekordy.Add(rekord);
            }
            var dokument = rekord as Dokument;
            if (dokument != null)
            {
                foreach (var pozycja in dokument.Pozycje)
                    NadajId(pozycja);
            }
            return rekord;
        }

        private void NadajId(Encja encja)
        {
            if (encja.Id == 0)
                encja.Id = ++ostatnieId;
            else
                ostatnieId = Math.Max(ostatnieId, encja.Id);
        }

        internal IQueryable<T> Wszystkie<T>()
        {
            return rekordy.OfType<T>().ToList().AsQueryable();
        }

        internal ZaawansowanePoleWlasne PoleWlasne(Type typEncji, string nazwa)
        {
            var pole = Wszystkie<ZaawansowanePoleWlasne>().FirstOrDefault(p => p.TypEncji == typEncji && p.Nazwa == nazwa);
            if (pole == null)
                throw new ArgumentException("Brak zaawansowanego pola własnego " + nazwa + " dla " + typEncji.Name + ".");
            return pole;
        }
    }

    /// <summary>
    /// An operator who may log in, by Login or by Id, with Haslo.
    /// </summary>
    public class Operator
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Login { get; set; }
        public string Haslo { get; set; }
    }

    /// <summary>
    /// The definition of an advanced custom field of one entity type. Slownik holds the entries of
    /// a field's own or SQL dictionary, keyed by int or by Guid.
    /// </summary>
    public class ZaawansowanePoleWlasne : IZaawansowanePoleWlasne
    {
        public Type TypEncji { get; set; }
        public string Nazwa { get; set; }
        public bool JestReferencjaDoSlownika { get; set; }
        public RodzajSlownikowegoZrodlaDanych RodzajSlownika { get; set; }
        public TypSkalarnyZaawansowanegoPolaWlasnego Typ { get; set; }
        public Dictionary<object, string> Slownik { get; } = new Dictionary<object, string>();
    }

    /// <summary>
    /// The name of a simple custom field of one entity type.
    /// </summary>
    public class ProstePoleWlasne
    {
        public Type TypEncji { get; set; }
        public string NazwaPola { get; set; }
    }

    /// <summary>
    /// The records of one type, as the Dane of a collection hands them out.
    /// </summary>
    public class Zbior<E>
    {
        protected readonly BazaDanych baza;

        internal Zbior(BazaDanych baza)
        {
            this.baza = baza;
        }

        public IQueryable<E> Wszystkie()
        {
            return baza.Wszystkie<E>();
        }

        public IQueryable<E> Wszystkie(Expression<Func<E, bool>> warunek)
        {
            return Wszystkie().Where(warunek);
        }
    }

    /// <summary>
    /// The base of a collection object: its Dane lists the records of one type.
    /// </summary>
    internal class Kolekcja<E> where E : class
    {
        protected readonly BazaDanych baza;

        internal Kolekcja(BazaDanych baza)
        {
            this.baza = baza;
        }

        public Zbior<E> Dane => new Zbior<E>(baza);
    }

    /// <summary>
    /// A business object over one entity: Zapisz stores the entity when its checks pass, and
    /// otherwise keeps their messages in Bledy.
    /// </summary>
    internal class ObiektBiznesowy<E> : IObiektBiznesowy where E : Encja
    {
        internal readonly BazaDanych baza;
        private readonly List<string> bledy = new List<string>();

        internal ObiektBiznesowy(BazaDanych baza, E dane)
        {
            this.baza = baza;
            Dane = dane ?? throw new ArgumentNullException(nameof(dane));
        }

        public E Dane { get; }
        public IEnumerable<string> Bledy => bledy;

        public bool Zapisz()
        {
            bledy.Clear();
            bledy.AddRange(Sprawdz());
            if (bledy.Count == 0)
                baza.Dodaj(Dane);
            return bledy.Count == 0;
        }

        protected virtual IEnumerable<string> Sprawdz()
        {
            return Dane.Sprawdz();
        }

        public void Dispose()
        {
        }
    }
}
