using Meldanix.Types;

namespace Meldanix.Unity.Healthcare
{
    /// <summary>
    /// Class that represents a chart field metadata
    /// </summary>
    public sealed class ChartDataField : UnityObject
    {
        /// <summary>
        /// Indexed list type for holding several fields together.
        /// </summary>
        internal sealed class ChartDataFieldList : IndexedList<ChartDataField>
        {
            public ChartDataFieldList()
            {
            }
        }

        /// <summary>
        /// Created only inside the library; callers receive instances from service lookups.
        /// </summary>
        internal ChartDataField(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Returns true if specified keyword is an assigning authority
        /// </summary>
        public bool RequiresAssigningAuthority { get; internal set; }

        /// <summary>
        /// Gets the chart keyword type
        /// </summary>
        public KeywordType KeywordType { get; internal set; }

        /// <summary>
        /// Gets the assigning authority keyword type
        /// </summary>
        public KeywordType AssigningAuthorityKeywordType { get; internal set; }

        /// <summary>
        /// Global ID of chart data field.
        /// </summary>
        public long ID { get; internal set; }
    }
}
