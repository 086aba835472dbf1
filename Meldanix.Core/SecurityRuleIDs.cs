namespace Meldanix.Core
{
    /// <summary>
    /// The IDs of the internal code analysis security rules that suppressions name.
    /// </summary>
    internal static class SecurityRuleIDs
    {
        /// <summary>Replace calls to Object.GetHashCode with calls to GetFixedHashCode.</summary>
        public const string CA1909_ReplaceCallsToObjectGetHashcodeWithCallsToGetFixedHashCode = "CA1909";
    }
}
