/*
 * Abstract base that takes ownership of a non-null DbConnection, exposes it to derived types and
 * this assembly, and disposes it through the standard Dispose pattern; derived types decide how
 * transactions are created.
 */
using System;
using System.Data.Common;

namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    public abstract class DatabaseConnection : IDisposable
    {
        public abstract DatabaseTransaction CreateTransaction(bool ownConnection = true);

        protected DatabaseConnection(DbConnection connection)
        {
            Guard.VerifyArgumentNotNull(connection, nameof (connection));
            Connection = connection;
        }

        protected internal DbConnection Connection { get; private set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            Connection?.Dispose();
            // Clearing the reference makes a second Dispose do nothing, because the
            // null-conditional call above then skips it.
            Connection = (DbConnection) null;
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize((object) this);
        }
    }
}
