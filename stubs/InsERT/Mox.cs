/*
 * Stand-in for the ERP's SDK, which can't be had here (see README.md): the framework types that
 * part 003 calls, and the namespaces that it only imports (each holds one empty type so that it
 * exists).
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using InsERT.Moria.Sfera;

namespace InsERT.Mox.Product
{
    public enum ProductId { Subiekt }
}

namespace InsERT.Mox.DatabaseAccess
{
    [Flags]
    public enum DbConnectionFlags { SkipEnsuringDatabaseExists = 1, SkipEnsuringDatabaseIsUpToDate = 2 }

    public interface IDbConnectionFactory
    {
        DbConnection CreateConnection(DbConnectionFlags flags);
    }

    /// <summary>
    /// Hands out a new, closed connection to the server and database of the handle.
    /// </summary>
    internal class FabrykaPolaczen : IDbConnectionFactory
    {
        private readonly DanePolaczenia dane;

        internal FabrykaPolaczen(DanePolaczenia dane)
        {
            this.dane = dane;
        }

        public DbConnection CreateConnection(DbConnectionFlags flags)
        {
            return new SqlConnection(dane.ConnectionString);
        }
    }
}

namespace InsERT.Mox.ObiektyBiznesowe
{
    /// <summary>
    /// A business object: Zapisz stores it when its checks pass, and Bledy then lists why it did
    /// not.
    /// </summary>
    public interface IObiektBiznesowy : IDisposable
    {
        bool Zapisz();
        IEnumerable<string> Bledy { get; }
    }
}

namespace InsERT.Mox.Core { internal static class Pusta { } }
namespace InsERT.Mox.BusinessObjects { internal static class Pusta { } }
namespace InsERT.Mox.LoggingUtility { internal static class Pusta { } }
namespace InsERT.Mox.Security { internal static class Pusta { } }
namespace InsERT.Mox.Logowanie { internal static class Pusta { } }
namespace InsERT.Mox.EntityFrameworkSupport { internal static class Pusta { } }
namespace InsERT.Mox.DataAccess.EntityFramework { internal static class Pusta { } }
namespace InsERT.Moria.API { internal static class Pusta { } }
namespace InsERT.Moria.DaneDomyslne { internal static class Pusta { } }
namespace InsERT.Moria.Handel { internal static class Pusta { } }
namespace InsERT.Moria.ParametryUzytkowe { internal static class Pusta { } }
namespace InsERT.Moria.Sfera.RejestrySystemowe { internal static class Pusta { } }
namespace InsERT.Moria.Synchronizacja { internal static class Pusta { } }
namespace InsERT.Moria.Magazyny { internal static class Pusta { } }
namespace InsERT.Moria.Eksport { internal static class Pusta { } }
namespace InsERT.Moria.ModelDanychEx { internal static class Pusta { } }

namespace InsERT.Moria.Konfiguracja.Wartosci
{
    public static class ParametrDziedzinowy { }
}
