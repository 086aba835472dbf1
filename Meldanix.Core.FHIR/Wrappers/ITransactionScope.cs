/*
 * Disposable scope with an explicit Commit, for work grouped into one transaction.
 */
namespace Meldanix.Core.FHIR.Wrappers
{
    public interface ITransactionScope : System.IDisposable
    {
        void Commit();
    }
}
