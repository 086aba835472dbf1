/*
 * Lets export code find package rows whose named column in a table holds a given value.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.Export
{
    public interface IExportPackageView
    {
        IEnumerable<IReadOnlyRow> GetMatchingPackageRows(string table, string column, string value);
    }
}
