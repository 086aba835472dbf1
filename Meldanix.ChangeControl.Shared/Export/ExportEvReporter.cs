/*
 * Gathers environment-specific metadata records in the order they are added. It returns a
 * read-only view over the same list, so records added later also appear through a view that was
 * handed out earlier.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.ChangeControl.Engine;

namespace Meldanix.ChangeControl.Shared.Export {
    public class ExportEvReporter {
        private readonly List<EnvironmentSpecificMetadata> _allEsvData = new List<EnvironmentSpecificMetadata>();

        public void AddEnvironmentValue(EnvironmentSpecificMetadata esvData) {
            this._allEsvData.Add(esvData);
        }

        public IEnumerable<EnvironmentSpecificMetadata> GetAllEnvironmentValues() {
            return this._allEsvData.AsReadOnly();
        }
    }
}
