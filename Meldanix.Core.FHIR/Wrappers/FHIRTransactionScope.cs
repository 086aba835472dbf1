/*
 * Adapts a DatabaseTransaction to ITransactionScope: Commit forwards to the transaction, and
 * Dispose disposes it at most once.
 */
using Meldanix.Common;
using Meldanix.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.Wrappers
{
    /// <summary>
    /// Scope which wraps transaction
    /// </summary>
    internal sealed class FHIRTransactionScope : ITransactionScope
    {
        private readonly DatabaseTransaction _scope;
        private bool _isDisposed;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="scope">Transaction scope</param>
        internal FHIRTransactionScope(DatabaseTransaction scope)
        {
            Guard.VerifyArgumentNotNull(scope, nameof(scope));
            _scope = scope;
        }

        /// <summary>
        /// Commit operation
        /// </summary>
        public void Commit()
        {
            _scope.Commit();
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _scope.Dispose();
            }
            catch
            {
                // Exceptions from disposing the transaction are discarded, so Dispose never
                // throws.
                return;
            }
            finally
            {
                // Marked disposed even after a failure, so the transaction is never disposed
                // twice.
                _isDisposed = true;
            }
        }
    }
}
