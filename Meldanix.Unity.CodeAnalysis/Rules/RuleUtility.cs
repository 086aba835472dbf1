/*
 * Maps a rule's diagnostic identifier, from OB2001 to OB2008, to its RuleNames value; the
 * identifier is matched by exact, case-sensitive string comparison.
 */
namespace Meldanix.Unity.CodeAnalysis.Rules
{
    public static class RuleUtility
    {
        /// <summary>
        /// Resolves diagnostic Id to RuleName
        /// </summary>
        public static bool TryGetRuleName(string issueCode, out RuleNames ruleName)
        {
            switch (issueCode)
            {
                case "OB2001":
                    ruleName = RuleNames.LoadVariableDataOnlyOnRequiredRecords;
                    return true;
                case "OB2002":
                    ruleName = RuleNames.ConsumeActionResultAndHandleExceptions;
                    return true;
                case "OB2003":
                    ruleName = RuleNames.ReleaseObjectBeforeLosingScope;
                    return true;
                case "OB2004":
                    ruleName = RuleNames.CommitObjectBeforeLosingScope;
                    return true;
                case "OB2005":
                    ruleName = RuleNames.GetValueQueryResultCorrectly;
                    return true;
                case "OB2006":
                    ruleName = RuleNames.UsingTransactionObjectWhenCrud;
                    return true;
                case "OB2007":
                    ruleName = RuleNames.ManageNavigationWhenUsingFilterList;
                    return true;
                case "OB2008":
                    ruleName = RuleNames.RollbackOnlyModifiedObjects;
                    return true;
                // Any other code, including null or a differently cased identifier, gives
                // RuleNames.None and false, so callers must check the return value before using
                // ruleName.
                default:
                    ruleName = RuleNames.None;
                    return false;
            }
        }
    }
}
