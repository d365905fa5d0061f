/*
 * Stand-in for the ERP's SDK, which can't be had here (see README.md): the connection handle.
 * MenedzerPolaczen.Polacz finds the in-memory database registered under the server and database
 * given to DanePolaczenia and hands out a Uchwyt over it. The Uchwyt logs operators in against the
 * operators stored there and hands out the collection objects that work on that database. Its SQL
 * connection only names the server and database; SQL Server is not here, so it is never opened.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using InsERT.Moria.Asortymenty;
using InsERT.Moria.CennikiICeny;
using InsERT.Moria.Dokumenty.Logistyka;
using InsERT.Moria.Flagi;
using InsERT.Moria.Klienci;
using InsERT.Moria.ModelOrganizacyjny;
using InsERT.Moria.Narzedzia.PolaWlasne2;
using InsERT.Moria.PolaWlasne;
using InsERT.Moria.PolaWlasne2;
using InsERT.Moria.Slowniki;
using InsERT.Mox.DatabaseAccess;
using InsERT.Mox.Product;
using InsERT.Zaslepka;

namespace InsERT.Moria.Sfera
{
    /// <summary>
    /// Server, database and login of a connection.
    /// </summary>
    public class DanePolaczenia
    {
        // The data of the last connection made, which Odbierz hands out as the host program would.
        internal static DanePolaczenia Ostatnie;

        public string Serwer { get; private set; }
        public string Baza { get; private set; }
        internal string ConnectionString { get; private set; }

        /// <summary>
        /// Integrated (Windows) login when zintegrowane is true.
        /// </summary>
        public static DanePolaczenia Jawne(string serwer, string baza, bool zintegrowane)
        {
            return Jawne(serwer, baza, zintegrowane, null, null);
        }

        public static DanePolaczenia Jawne(string serwer, string baza, bool zintegrowane, string login, string haslo)
        {
            var cs = new SqlConnectionStringBuilder { DataSource = serwer, InitialCatalog = baza, IntegratedSecurity = zintegrowane };
            if (!zintegrowane)
            {
                cs.UserID = login ?? "";
                cs.Password = haslo ?? "";
            }
            return new DanePolaczenia { Serwer = serwer, Baza = baza, ConnectionString = cs.ConnectionString };
        }

        public static DanePolaczenia Odbierz()
        {
            return Ostatnie ?? throw new InvalidOperationException("Brak danych połączenia do odebrania.");
        }
    }

    public class MenedzerPolaczen
    {
        /// <summary>
        /// Kept only: the stand-in shows no user interface.
        /// </summary>
        public bool DostepDoUI { get; set; }

        public Uchwyt Polacz(DanePolaczenia dane, ProductId produkt)
        {
            var baza = BazaDanych.Znajdz(dane.Serwer, dane.Baza);
            if (baza == null)
                throw new InvalidOperationException("Nie można połączyć się z bazą " + dane.Baza + " na serwerze " + dane.Serwer + ".");
            DanePolaczenia.Ostatnie = dane;
            return new Uchwyt(baza, dane);
        }
    }

    public class Uchwyt : IDisposable
    {
        private readonly BazaDanych baza;
        private readonly DanePolaczenia dane;
        private readonly Dictionary<Type, Func<object>> obiekty;
        private SqlConnection polaczenie;
        private bool zamkniety;

        internal Uchwyt(BazaDanych baza, DanePolaczenia dane)
        {
            this.baza = baza;
            this.dane = dane;
            obiekty = new Dictionary<Type, Func<object>>
            {
                { typeof(IAsortymenty), () => new Asortymenty.Asortymenty(baza) },
                { typeof(ICechyAsortymentu), () => new CechyAsortymentu(baza) },
                { typeof(IGrupyAsortymentu), () => new GrupyAsortymentu(baza) },
                { typeof(IJednostkiMiar), () => new JednostkiMiar(baza) },
                { typeof(IStawkiVat), () => new StawkiVat(baza) },
                { typeof(IPolaWlasne), () => new ProstePolaWlasne(baza) },
                { typeof(IZaawansowanePolaWlasne), () => new ZaawansowanePolaWlasne(baza) },
                { typeof(ICenniki), () => new Cenniki(baza) },
                { typeof(IFlagiWlasne), () => new FlagiWlasne(baza) },
                { typeof(IPodmioty), () => new Podmioty(baza) },
                { typeof(IMagazyny), () => new ListaMagazynow(baza) },
                { typeof(IDbConnectionFactory), () => new FabrykaPolaczen(dane) },
                { typeof(IDokumenty), () => new Dokumenty.Logistyka.Dokumenty(baza) },
                { typeof(IKategorieDokumentow), () => new KategorieDokumentow(baza) },
                { typeof(IStatusyDokumentow), () => new StatusyDokumentow(baza) },
                { typeof(IKonfiguracje), () => new Konfiguracje() },
                { typeof(IDokumentySprzedazy), () => new DokumentySprzedazy(baza) },
                { typeof(IDokumentyZakupu), () => new DokumentyZakupu(baza) },
                { typeof(IWydaniaZewnetrzne), () => new WydaniaZewnetrzne(baza) },
                { typeof(IPrzyjeciaZewnetrzne), () => new PrzyjeciaZewnetrzne(baza) },
                { typeof(IZamowieniaOdKlientow), () => new ZamowieniaOdKlientow(baza) },
                { typeof(IZamowieniaDoDostawcow), () => new ZamowieniaDoDostawcow(baza) },
                { typeof(IRozchodyWewnetrzne), () => new RozchodyWewnetrzne(baza) },
                { typeof(IPrzychodyWewnetrzne), () => new PrzychodyWewnetrzne(baza) },
                { typeof(IKorektyWydanZewnetrznych), () => new KorektyWydanZewnetrznych(baza) },
                { typeof(IKorektyRozchodowWewnetrznych), () => new KorektyRozchodowWewnetrznych(baza) },
                { typeof(IKorektyPrzychodowWewnetrznych), () => new KorektyPrzychodowWewnetrznych(baza) },
                { typeof(IKorektyPrzyjecZewnetrznych), () => new KorektyPrzyjecZewnetrznych(baza) },
                { typeof(IWydaniaMiedzymagazynowe), () => new WydaniaMiedzymagazynowe(baza) },
                { typeof(IPrzyjeciaMiedzymagazynowe), () => new PrzyjeciaMiedzymagazynowe(baza) },
            };
        }

        public T PodajObiektTypu<T>()
        {
            Func<object> utworz;
            if (zamkniety)
                throw new ObjectDisposedException(nameof(Uchwyt));
            if (!obiekty.TryGetValue(typeof(T), out utworz))
                throw new NotSupportedException("Zaślepka nie udostępnia " + typeof(T).Name + ".");
            return (T)utworz();
        }

        public SqlConnection PodajPolaczenie()
        {
            return polaczenie ?? (polaczenie = new SqlConnection(dane.ConnectionString));
        }

        public bool ZalogujOperatora(string login, string haslo)
        {
            return Zaloguj(o => o.Login == login, haslo);
        }

        public bool ZalogujOperatora(Guid id, string haslo)
        {
            return Zaloguj(o => o.Id == id, haslo);
        }

        private bool Zaloguj(Func<Operator, bool> ktory, string haslo)
        {
            if (zamkniety)
                throw new ObjectDisposedException(nameof(Uchwyt));
            var op = baza.Wszystkie<Operator>().FirstOrDefault(ktory);
            return op != null && op.Haslo == haslo;
        }

        /// <summary>
        /// An accessor of the advanced custom fields of one stored entity.
        /// </summary>
        public IPolaWlasneAdv2Accessor UtworzPolaWlasneAdv2Accessor(object encja, bool zapisywalny)
        {
            return new AccessorPolWlasnych(baza, encja);
        }

        public void Dispose()
        {
            if (polaczenie != null)
                polaczenie.Close();
            zamkniety = true;
        }
    }
}
