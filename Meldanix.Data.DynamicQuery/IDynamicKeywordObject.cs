namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having a keyword object dynamically
    /// </summary>
    public interface IDynamicKeywordObject : IDynamicDataObject {
        /// <summary>
        /// IsDualTable selects whether KeywordTable applies.
        /// </summary>
        long InstanceID { get; }
        bool IsDualTable { get; }
        bool CaseSensitiveSearchEnabled { get; }
        bool IsMixedCase { get; }
        DynamicDualTableObject KeywordTable { get; }
    }
}
