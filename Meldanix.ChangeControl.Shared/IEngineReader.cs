/*
 * Returns DatabaseRow sequences for a whole table, a set of identifiers or one identifier;
 * TableGraph reads column values through GetRows.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared {
    public interface IEngineReader {
        IEnumerable<DatabaseRow> GetAllRows(string tableName);

        IEnumerable<DatabaseRow> GetAllRows(IEnumerable<ObjectIdentifier> ids);

        IEnumerable<DatabaseRow> GetRows(ObjectIdentifier id);
    }
}
