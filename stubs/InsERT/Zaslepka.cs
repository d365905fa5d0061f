/*
 * Stand-in for the ERP's SDK, which can't be had here (see README.md). This file holds what only
 * the stand-in has: the in-memory database that a Uchwyt works on, and the records that tests and
 * examples put into it (operators, custom-field definitions, currencies, bank accounts). A
 * database is found by its server and name, as MenedzerPolaczen.Polacz asks for it. Every entity
 * gets an Id from one sequence when it is added or first saved. A business object works on its own
 * copy of a stored entity, and its Zapisz checks the copy before writing it over the stored one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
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

        /// <summary>
        /// Writes every field of zrodlo over cel. Lines, lists, custom-field values and the parts
        /// of an entity (prices, units, stock) are copied; any other entity is referred to as it is
        /// stored, found by its Id.
        /// </summary>
        internal T Przepisz<T>(T zrodlo, T cel)
        {
            for (var typ = zrodlo.GetType(); typ != null; typ = typ.BaseType)
                foreach (var pole in typ.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    pole.SetValue(cel, Kopia(pole.GetValue(zrodlo)));
            return cel;
        }

        private object Kopia(object wartosc)
        {
            var encja = wartosc as Encja;
            if (wartosc is Dictionary<string, object>)
                return new Dictionary<string, object>((Dictionary<string, object>)wartosc);
            if (wartosc is IList)
            {
                var lista = (IList)Activator.CreateInstance(wartosc.GetType());
                foreach (var element in (IList)wartosc)
                    lista.Add(Kopia(element));
                return lista;
            }
            if (encja != null && !(encja is PozycjaDokumentu))
                return rekordy.OfType<Encja>().FirstOrDefault(r => r.Id == encja.Id && r.GetType() == encja.GetType()) ?? encja;
            if (wartosc != null && wartosc.GetType().Namespace == typeof(Encja).Namespace)
                return Przepisz(wartosc, Activator.CreateInstance(wartosc.GetType()));
            return wartosc;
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
    /// An entry of the currency dictionary.
    /// </summary>
    public class Waluta
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Symbol { get; set; }
        public string Nazwa { get; set; }
    }

    /// <summary>
    /// An entry of the bank-account dictionary.
    /// </summary>
    public class RachunekBankowy : Encja
    {
        public string Opis { get; set; }
        public string Nazwa { get; set; }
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
    /// A business object over one entity. Dane is a copy of a stored entity, or the new entity
    /// itself; Zapisz writes it over the stored one (or adds the new one) when its checks pass,
    /// and otherwise keeps their messages in Bledy.
    /// </summary>
    internal class ObiektBiznesowy<E> : IObiektBiznesowy where E : Encja
    {
        internal readonly BazaDanych baza;
        private readonly List<string> bledy = new List<string>();
        private readonly E zapisany;

        internal ObiektBiznesowy(BazaDanych baza, E dane)
        {
            this.baza = baza;
            if (dane == null)
                throw new ArgumentNullException(nameof(dane));
            zapisany = dane.Baza == baza ? dane : null;
            Dane = zapisany == null ? dane : baza.Przepisz(dane, (E)Activator.CreateInstance(dane.GetType()));
        }

        public E Dane { get; }
        public IEnumerable<string> Bledy => bledy;

        public bool Zapisz()
        {
            bledy.Clear();
            bledy.AddRange(Sprawdz());
            if (bledy.Count == 0)
            {
                baza.Dodaj(Dane);
                if (zapisany != null)
                    baza.Przepisz(Dane, zapisany);
            }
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
