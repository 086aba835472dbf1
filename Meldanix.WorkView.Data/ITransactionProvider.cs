/*
 * Hands out a transaction scope per data source; the scope can be disposed and committed, and it
 * exposes its scoped DataOperation.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

namespace Meldanix.WorkView.Data
{
    public interface ITransactionProvider
    {
        ITransactionScope ObtainTransactionScope(string dataSourceName);
    }

    public interface ITransactionScope : System.IDisposable
    {
        void Commit();
        DataOperation GetScopedDataOperation();
    }
}
