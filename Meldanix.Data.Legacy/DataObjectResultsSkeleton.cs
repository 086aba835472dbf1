/*
 * Declares the abstract base whose two internal Initialize overloads take the same access object,
 * tag and column list with either an IDataReader or an IDisposableResults as the row source.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// This class is deprecated.
    /// </summary>
    [Obsolete("This class is deprecated.")]
    public abstract class DataObjectResultsSkeleton
    {
        #region abstract methods
        internal abstract void Initialize(AccessBase dab, IDataReader reader, object tag, List<DatabaseColumn> includeColumns);
        internal abstract void Initialize(AccessBase dab, IDisposableResults reader, object tag, List<DatabaseColumn> includeColumns);
        #endregion
    }
}
