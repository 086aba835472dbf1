namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// These are the results of evaluating a batch action rule.
    /// </summary>
    public enum BatchActionRuleResult
    {
        /// <summary>
        /// Fail is 0, so a default value reads as Fail.
        /// </summary>
        Fail,
        Pass
    }
}
