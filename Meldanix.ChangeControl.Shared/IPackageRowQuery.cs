/*
 * Finds generic data objects in a package by table, column and column value, alongside a
 * CanQueryPackage flag.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared {
    public interface IPackageRowQuery {
        bool CanQueryPackage { get; }

        IEnumerable<IEGenericDataObject> FindRows(string table, string column, string columnValue);
    }
}
