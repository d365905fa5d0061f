/*
 * Reads and updates product (assortment) records through the Sfera object factory for the nexo
 * business model. Custom-field methods map a field number from 1 to 8 onto the matching PoleWlasne
 * property, either to write one product's value, to list the values in use, or to find products
 * holding a value. Feature, group and base price list methods turn the business entities into
 * simple id and name pairs for callers. The two modification-date methods bypass the business
 * objects and run raw SQL over a connection from the same Sfera instance, so Sfera must be started
 * before any call.
 */
using InsERT.Moria.Magazyny;
using InsERT.Moria.Narzedzia;
using InsERT.Moria.Sfera;
using InsERT.Mox.DatabaseAccess;
using InsERT.Mox.EntityFrameworkSupport;
using InsERT.Mox.ObiektyBiznesowe;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;

namespace NexoHelperClass.Core {
    public static partial class NexoHelperClass {
        #region Towary

        #region Dane PW
        /// <summary>
        /// Returns the field number on success and -1 when the product id is not found or saving
        /// fails; a number outside 1 to 8 matches no case, so nothing is changed but the product is
        /// still saved and that number is returned.
        /// </summary>
        public static int Towary_DodajWartoscPwTowaru(int idAsortymentu, int numerPW, string wartosc)
        {
            var asortymenty = Sfera.PodajObiektTypu<InsERT.Moria.Asortymenty.IAsortymenty>();
            // The product is looked up through the data query only to check that it exists; the
            // editable business object is obtained separately below.
            var towar = asortymenty.Dane.Wszystkie().Where(a => a.Id == idAsortymentu).FirstOrDefault();
            if (towar == null)
            {
                return -1;
            }
            else
            {
                // Znajdz opens the business object wrapping this entity, and changes made through
                // its Dane are what Zapisz persists.
                var asortyment = asortymenty.Znajdz(towar);
                switch (numerPW)
                {
                    case 1:
                        asortyment.Dane.PolaWlasne.PoleWlasne1 = wartosc;
                        break;
                    case 2:
                        asortyment.Dane.PolaWlasne.PoleWlasne2 = wartosc;
                        break;
                    case 3:
                        asortyment.Dane.PolaWlasne.PoleWlasne3 = wartosc;
                        break;
                    case 4:
                        asortyment.Dane.PolaWlasne.PoleWlasne4 = wartosc;
                        break;
                    case 5:
                        asortyment.Dane.PolaWlasne.PoleWlasne5 = wartosc;
                        break;
                    case 6:
                        asortyment.Dane.PolaWlasne.PoleWlasne6 = wartosc;
                        break;
                    case 7:
                        asortyment.Dane.PolaWlasne.PoleWlasne7 = wartosc;
                        break;
                    case 8:
                        asortyment.Dane.PolaWlasne.PoleWlasne8 = wartosc;
                        break;
                }
                // On a failed save the error text is gathered before the object is disposed,
                // because WypiszBledy works on the still-open object.
                if (!asortyment.Zapisz())
                {
                    asortyment.WypiszBledy();
                    // Errors accumulate in a shared static string across calls, one block per
                    // failed save separated by a newline, so callers read and reset it themselves.
                    errory_DodawaniaProduktow = errory_DodawaniaProduktow + Rozszerzenia.getBledy() + "\n";
                    asortyment.Dispose();
                    return -1;
                }
                // The business object is disposed on both the success and the failure path.
                asortyment.Dispose();
                return numerPW;
            }
        }
        #endregion
        #region Cechy, grupy
        /// <summary>
        /// Each feature is copied into a subCecha built from its Id and Nazwa, so the result stays
        /// usable after the query ends.
        /// </summary>
        public static List<subCecha> Towary_PobierzNazwyCech()
        {
            List<subCecha> listaCech = new List<subCecha>();
            // Unlike the custom-field and price methods, this one checks for a running Sfera and
            // throws instead of failing on a null reference.
            if (Sfera != null)
            {
                var cechy = Sfera.PodajObiektTypu<InsERT.Moria.Asortymenty.ICechyAsortymentu>().Dane.Wszystkie();
                foreach (var item in cechy)
                {
                    listaCech.Add(new subCecha(item.Id, item.Nazwa));
                }
                return listaCech;
            }
            else
            {
                throw new Exception("Nie można pobrać Cech, ponieważ Sfera nie jest uruchomiona");
            }
        }
        /// <summary>
        /// Mirrors Towary_PobierzNazwyCech for product groups and throws the same message when
        /// Sfera is not running.
        /// </summary>
        public static List<subGrupa> Towary_PobierzNazwyGrup() {
            List<subGrupa> listaGrup = new List<subGrupa>();
            if (Sfera != null) {
                var grupy = Sfera.PodajObiektTypu<InsERT.Moria.Asortymenty.IGrupyAsortymentu>().Dane.Wszystkie();
                foreach (var item in grupy) {
                    listaGrup.Add(new subGrupa(item.Id, item.Nazwa));
                }
                return listaGrup;
            }
            else {
                throw new Exception("Nie można pobrać Cech, ponieważ Sfera nie jest uruchomiona");
            }
        }
        #endregion
        #region Pola Własne
        /// <summary>
        /// Returns only the names of the simple custom fields defined for Asortyment, in the order
        /// PobierzProstePolaWlasne yields them; the list index is not checked against the field
        /// numbers used elsewhere.
        /// </summary>
        public static List<string> Towary_PobierzNazwyPW() => Sfera.PodajObiektTypu<InsERT.Moria.PolaWlasne.IPolaWlasne>().PobierzProstePolaWlasne<InsERT.Moria.ModelDanych.Asortyment>().Select(pw=> pw.NazwaPola).ToList();
        
        /// <summary>
        /// For a field number from 1 to 8 returns the non-null values stored in that field across
        /// all products; any other number returns an empty list.
        /// </summary>
        public static List<subPW> Towary_PobierzWszystkieWartosciDlaPW(int numerPW)
        {
            var asortymentDane = Sfera.PodajObiektTypu<InsERT.Moria.Asortymenty.IAsortymenty>().Dane;
            List<subPW> listaPW= new List<subPW>();
            // In each result item ID holds the field number rather than a product id, so every
            // item in one call has the same ID, for example 3 for every value of PoleWlasne3.
            switch (numerPW)
            {
                case 1:
                    listaPW = asortymentDane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne1 != null).Select(tw => new subPW { ID=1, Nazwa = tw.PolaWlasne.PoleWlasne1 }).Distinct().ToList();
                    break;
                case 2:
                    listaPW = asortymentDane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne2 != null).Select(tw => new subPW { ID = 2, Nazwa = tw.PolaWlasne.PoleWlasne2 }).Distinct().ToList();
                    break;
                case 3:
                    listaPW = asortymentDane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne3 != null).Select(tw => new subPW { ID = 3, Nazwa = tw.PolaWlasne.PoleWlasne3 }).Distinct().ToList();
                    break;
                case 4:
                    listaPW = asortymentDane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne4 != null).Select(tw => new subPW { ID = 4, Nazwa = tw.PolaWlasne.PoleWlasne4 }).Distinct().ToList();
                    break;
                case 5:
                    listaPW = asortymentDane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne5 != null).Select(tw => new subPW { ID = 5, Nazwa = tw.PolaWlasne.PoleWlasne5 }).Distinct().ToList();
                    break;
                case 6:
                    listaPW = asortymentDane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne6 != null).Select(tw => new subPW { ID = 6, Nazwa = tw.PolaWlasne.PoleWlasne6 }).Distinct().ToList();
                    break;
                case 7:
                    listaPW = asortymentDane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne7 != null).Select(tw => new subPW { ID = 7, Nazwa = tw.PolaWlasne.PoleWlasne7 }).Distinct().ToList();
                    break;
                case 8:
                    listaPW = asortymentDane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne8 != null).Select(tw => new subPW { ID = 8, Nazwa = tw.PolaWlasne.PoleWlasne8 }).Distinct().ToList();
                    break;

            }
            return listaPW;
        }
        /// <summary>
        /// Returns the ids of products whose chosen field equals wartoscPW; a field number outside
        /// 1 to 8 leaves the list empty, and so the filtered result is empty too.
        /// </summary>
        public static List<int> Towary_PobierzTowaryZPW(int nrPW, string wartoscPW, List<int> listaPrzeslana = null) {
            var asortymenty = Sfera.PodajObiektTypu<InsERT.Moria.Asortymenty.IAsortymenty>();
            List<int> listaTw = new List<int>();
            switch (nrPW)
            {
                case 1:
                    listaTw = asortymenty.Dane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne1 == wartoscPW).Select(tw => tw.Id).ToList();
                    break;
                case 2:
                    listaTw = asortymenty.Dane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne2 == wartoscPW).Select(tw => tw.Id).ToList();
                    break;
                case 3:
                    listaTw = asortymenty.Dane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne3 == wartoscPW).Select(tw => tw.Id).ToList();
                    break;
                case 4:
                    listaTw = asortymenty.Dane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne4 == wartoscPW).Select(tw => tw.Id).ToList();
                    break;
                case 5:
                    listaTw = asortymenty.Dane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne5== wartoscPW).Select(tw => tw.Id).ToList();
                    break;
                case 6:
                    listaTw = asortymenty.Dane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne6 == wartoscPW).Select(tw => tw.Id).ToList();
                    break;
                case 7:
                    listaTw = asortymenty.Dane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne7 == wartoscPW).Select(tw => tw.Id).ToList();
                    break;
                case 8:
                    listaTw = asortymenty.Dane.Wszystkie().Where(tw => tw.PolaWlasne.PoleWlasne8 == wartoscPW).Select(tw => tw.Id).ToList();
                    break;

            }
            // When the caller passes an earlier result, the matches are narrowed to ids present in
            // both lists, which lets calls be chained to combine several field conditions.
            if (listaPrzeslana != null)
            {
                // The intersection keeps the order and any duplicates of listaPrzeslana; for
                // example passing [5, 2, 5] when the query found [2, 5] gives [5, 2, 5].
                listaTw = listaPrzeslana.Where(lp => listaTw.Contains(lp)).ToList();
            }
            return listaTw;
        }
        #endregion
        #region Ceny
        /// <summary>
        /// Lists only price lists flagged as Bazowy, each as its Id and Tytul.
        /// </summary>
        public static List<subNexoPoziomCenowy> Towary_PobierzNazwyCen() {
            var cenniki = Sfera.PodajObiektTypu<InsERT.Moria.CennikiICeny.ICenniki>().Dane;
            var lista = cenniki.Wszystkie()
                .Where(c => c.Bazowy == true)
                .Select(c => new subNexoPoziomCenowy() { ID= c.Id, Nazwa= c.Tytul })
                .ToList();
            // A fixed entry with ID 999 is appended after the database rows, so callers can tell
            // it from real price lists only by that ID.
            lista.Add(new subNexoPoziomCenowy { ID = 999, Nazwa="Ewidencyjna"});
            return lista;
        }
        /// <summary>
        /// Zwraca datę ostatniej modyfikacji podanych towarów
        /// </summary>
        /// <param name="idiki">lista identyfikatorów asortymentów</param>
        public static DateTime Towary_NajstarszaDataModyfikacji(List<int> idiki)
        {
            // This value is returned unchanged if the query throws, so an error gives the current
            // time rather than an exception, and its message goes to errory_DodawaniaProduktow.
            DateTime najstarsza = DateTime.Now;
            // The flags skip the database existence and version checks that the connection factory
            // would otherwise perform before connecting.
            using (var connection = Sfera.PodajObiektTypu<IDbConnectionFactory>().CreateConnection(DbConnectionFlags.SkipEnsuringDatabaseExists | DbConnectionFlags.SkipEnsuringDatabaseIsUpToDate))
            {
                
                // The ids are joined into the IN list, so [3, 7] gives "WHERE ID IN (3,7)"; an
                // empty list yields "IN ()", which the server rejects, and the catch below then
                // leaves the current time as the result.
                string sql = $"SELECT Naglowek_Zmieniono FROM ModelDanychContainer.Asortymenty WHERE ID IN ({string.Join(",", idiki)}) ORDER BY Naglowek_Zmieniono DESC;";
                try
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = sql;

                        connection.Open();
                        using (var reader = command.ExecuteReader())
                        {
                            // Sorting descending means the first row read holds the latest
                            // Naglowek_Zmieniono among the requested products.
                            if (reader.HasRows)
                            {
                                if (reader.Read())
                                {
                                    // The column value is cast directly, so a null date in that
                                    // row raises an exception that the catch handles.
                                    najstarsza = (DateTime)reader[0];
                                }

                            }
                            else
                            {
                                // When none of the ids exist, the fallback value NajstarszaData is
                                // returned instead of the current time.
                                najstarsza = NajstarszaData;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are written to the console and to the product error text, never
                    // rethrown, so callers tell a failed query from a real date by that text.
                    Console.WriteLine("Wystapił błąd:\n" + "{0}", ex.Message);
                    errory_DodawaniaProduktow += ex.Message + "\n";
                }
            }
            return najstarsza;
        }
        /// <summary>
        /// Same query and fallbacks as the list overload, restricted to one product id, so at most
        /// one row is expected.
        /// </summary>
        public static DateTime Towary_NajstarszaDataModyfikacji(int idAsortymentu)
        {
            // Kept as the result when the query throws, as in the list overload.
            DateTime najstarsza = DateTime.Now;
            using (var connection = Sfera.PodajObiektTypu<IDbConnectionFactory>().CreateConnection(DbConnectionFlags.SkipEnsuringDatabaseExists | DbConnectionFlags.SkipEnsuringDatabaseIsUpToDate))
            {
                
                string sql = $"SELECT Naglowek_Zmieniono FROM ModelDanychContainer.Asortymenty WHERE ID = {idAsortymentu} ORDER BY Naglowek_Zmieniono DESC;";
                try
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = sql;

                        connection.Open();
                        using (var reader = command.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                if (reader.Read())
                                {
                                    // Unlike the list overload, the value goes through its string
                                    // form and DateTime.Parse, which relies on the current culture
                                    // reading back what ToString produced.
                                    najstarsza = DateTime.Parse(reader[0].ToString());
                                }

                            }
                            else
                            {
                                // No matching row gives NajstarszaData, the same fallback as the
                                // list overload.
                                najstarsza = NajstarszaData;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // As in the list overload, the message is printed and added to the product
                    // error text, and the current time is returned.
                    Console.WriteLine("Wystąpił błąd:\n" + "{0}", ex.Message);
                    errory_DodawaniaProduktow += ex.Message + "\n";
                }
            }
            return najstarsza;
        }
        #endregion

        #endregion
    }
}
