/*
 * Criteria for selecting notes: an optional date range, note text, owner and note types.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.IDOL {
    public class NoteConstraint {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string NoteText { get; set; }
        public long? OwnerID { get; set; }
        /// <summary>
        /// The list is created with the object and has no setter, so callers add IDs to it.
        /// </summary>
        public List<long> NoteTypeIDs { get; } = new List<long>();
    }
}
