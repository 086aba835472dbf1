namespace Meldanix.Common.Core
{
    /// <summary>
    /// The values of one keyset row, in keyword type order of the row.
    /// </summary>
    public class KeysetValueSkeletonList : System.Collections.Generic.List<Meldanix.Common.Core.KeysetValueSkeleton>
    {
        /// <summary>The row's value of the keyword type; null when the row holds none.</summary>
        public Meldanix.Common.Core.KeysetValueSkeleton Find(long keywordTypeID)
        {
            return Find(value => value.KeywordType != null && value.KeywordType.ID == keywordTypeID);
        }
    }
}
