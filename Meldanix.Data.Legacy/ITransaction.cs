using System;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// The ITransaction interface is used externally for clients to use
    /// to commit a transaction or rollback a transaction.
    /// It is also responsible for disposing the transaction from memory.
    /// </summary>
	public interface ITransaction : IDisposable
    {
        /// <summary>
        /// Calls commit on this transaction.
        /// </summary>
		void Commit();

        /// <summary>
        /// Calls rollback on this transaction.
        /// </summary>
		void Rollback();
    }
}
