namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Enumeration of possible outcomes for an file type rule.
    /// </summary>
    public enum FileTypeRuleResult
    {
        /// <summary>
        /// Fail is 0, so an unset value means Fail.
        /// </summary>
        Fail,
        Pass
    }
}
