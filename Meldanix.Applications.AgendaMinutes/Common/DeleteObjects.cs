/*
 * Collects the minutes objects queued for deletion in one list and sorts them by kind through
 * MinutesObjectType. Each kind has a pair of public methods, one asking whether any entry of that
 * kind is present and one returning those entries, and every pair hands its enum value to the two
 * private helpers at the end. Supporting another kind means one more pair passing its value.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Applications.Minutes.Common;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The objects of the minutes to delete, of each kind.</summary>
    public class DeleteObjects : List<DeleteObject> {
        public bool ContainsSectionDeletes() {
            return ContainsDeletes(MinutesObjectType.Section);
        }

        public List<DeleteObject> GetSectionDeletes() {
            return GetDeletes(MinutesObjectType.Section);
        }

        public bool ContainsItemDeletes() {
            return ContainsDeletes(MinutesObjectType.Item);
        }

        public List<DeleteObject> GetItemDeletes() {
            return GetDeletes(MinutesObjectType.Item);
        }

        public bool ContainsMotionDeletes() {
            return ContainsDeletes(MinutesObjectType.Motion);
        }

        public List<DeleteObject> GetMotionDeletes() {
            return GetDeletes(MinutesObjectType.Motion);
        }

        public bool ContainsMotionVoteDeletes() {
            return ContainsDeletes(MinutesObjectType.MotionVote);
        }

        public List<DeleteObject> GetMotionVoteDeletes() {
            return GetDeletes(MinutesObjectType.MotionVote);
        }

        public bool ContainsMinuteDeletes() {
            return ContainsDeletes(MinutesObjectType.Minute);
        }

        public List<DeleteObject> GetMinuteDeletes() {
            return GetDeletes(MinutesObjectType.Minute);
        }

        public bool ContainsRollCallDeletes() {
            return ContainsDeletes(MinutesObjectType.RollCall);
        }

        public List<DeleteObject> GetRollCallDeletes() {
            return GetDeletes(MinutesObjectType.RollCall);
        }

        /// <summary>
        /// Any stops at the first match, so this costs less than building the list in GetDeletes;
        /// it is false on an empty collection.
        /// </summary>
        private bool ContainsDeletes(MinutesObjectType objectType) {
            return this.Any(deleteObject => deleteObject.ObjectType == objectType);
        }

        /// <summary>
        /// Returns a new list on each call, in the order entries were added, and an empty list
        /// rather than null when none match; changing it leaves this collection as it is.
        /// </summary>
        private List<DeleteObject> GetDeletes(MinutesObjectType objectType) {
            return this.Where(deleteObject => deleteObject.ObjectType == objectType).ToList();
        }
    }
}
