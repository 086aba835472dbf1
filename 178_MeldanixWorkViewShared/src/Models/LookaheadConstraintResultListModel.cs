using System.Collections.Generic;

namespace Meldanix.WorkView.Shared.Models
{
    public class LookaheadConstraintResultListModel
    {
        /// <summary>
        /// Starts as an empty list, so a response with no matches serializes as an empty list
        /// rather than null.
        /// </summary>
        public List<LookaheadConstraintResultModel> Results { get; set; } = new List<LookaheadConstraintResultModel>();

        /// <summary>
        /// True when matches were cut off at MaxResultsAllowed, so ResultCount may be less than the
        /// full match count.
        /// </summary>
        public bool HasExceededMaxResults { get; set; }
        public long MaxResultsAllowed { get; set; }
        public long ResultCount { get; set; }

        /// <summary>
        /// Actual Attribute Type ID of the DisplayName so that client does not need to parse it.
        /// If set to 0, that means they failed to specify one.
        /// </summary>
        public long DisplayValueAttributeType { get; set; }

        /// <summary>
        /// Dictionary of ColumnNames (k) and their corresponding AttributeTypeIds (v).
        /// </summary>
        public Dictionary<string, long> AttributeTypes { get; set; } = new Dictionary<string, long>();
    }
}
