using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>The user's import decisions, one for each package item (by its GUID).</summary>
    public class ImportDecisions {
        private readonly Dictionary<Guid, ImportResolution> _resolutions = new Dictionary<Guid, ImportResolution>();

        /// <summary>Two decisions for one item are refused.</summary>
        public ImportDecisions(IEnumerable<ImportResolution> resolutions) {
            foreach (ImportResolution resolution in resolutions) {
                _resolutions.Add(resolution.SourceItemID, resolution);
            }
        }

        public bool TryGetResolution(Guid itemId, out ImportResolution resolution) {
            return _resolutions.TryGetValue(itemId, out resolution);
        }
    }
}
