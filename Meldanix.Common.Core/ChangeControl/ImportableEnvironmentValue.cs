using System;
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// An environment value the user set for an import: which package row (by GUID), which kind of
    /// value, the new value, whether it may be imported, and whether the import has written it.
    /// </summary>
    public class ImportableEnvironmentValue {
        public ImportableEnvironmentValue(Guid rowId, EnvironmentValueType type, string updatedValue, bool isValidForImport) {
            RowId = rowId;
            Type = type;
            UpdatedValue = updatedValue;
            IsValidForImport = isValidForImport;
        }

        public Guid RowId { get; }

        public EnvironmentValueType Type { get; }

        public string UpdatedValue { get; }

        public bool IsValidForImport { get; }

        /// <summary>The import has written the value into its row.</summary>
        public bool IsHandledForImport { get; private set; }

        public void SetHandledForImport() {
            IsHandledForImport = true;
        }
    }
}
