using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Meldanix.Common.Core.PlatterManagement {
    /// <summary>
    /// The selection a disk group migration job was queued for, kept as JSON in the job's
    /// description column.
    /// </summary>
    public class DGMigratorJobDescription {
        /// <summary>Length of the dgmigratorjob description column.</summary>
        private const int MaxLength = 255;

        public DGMigratorJobDescription(List<long> diskGroups, List<long> documentTypes, List<DateRange> dateRanges) {
            DiskGroups = diskGroups;
            DocumentTypes = documentTypes;
            DateRanges = dateRanges;
        }
        public List<long> DiskGroups { get; }
        public List<long> DocumentTypes { get; }
        public List<DateRange> DateRanges { get; }

        /// <summary>
        /// The JSON of the selection, cut to the length the description column holds.
        /// </summary>
        public string ToJSONTruncated() {
            string json = JsonConvert.SerializeObject(this);
            return json.Length > MaxLength ? json.Substring(0, MaxLength) : json;
        }
    }
}
