using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// The outcome of backing up or restoring an import's tables: the tables that failed and the
    /// overall result (successful until a caller records an error).
    /// </summary>
    public class BackupResults {
        private readonly List<string> _failedTables = new List<string>();

        public BackupResults() {
            FailedTables = _failedTables.AsReadOnly();
        }

        public BackupResultsReturnValue Result { get; set; } = BackupResultsReturnValue.Successful;

        public ReadOnlyCollection<string> FailedTables { get; }

        public void AddFailedTable(string tableName) {
            _failedTables.Add(tableName);
        }

        /// <summary>Forgets the failed tables and starts again from a successful result.</summary>
        public void Clear() {
            _failedTables.Clear();
            Result = BackupResultsReturnValue.Successful;
        }
    }
}
