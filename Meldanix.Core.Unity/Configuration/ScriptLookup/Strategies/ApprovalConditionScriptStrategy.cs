/*
 * Yields one ApprovalRulePage location per approval rule that uses the script, labelled with the
 * rule's number and name, in the order the data layer returns them.
 */
using System.Collections.Generic;
using FenteLor;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class ApprovalConditionScriptStrategy : ScriptLookupStrategy
    {
        public ApprovalConditionScriptStrategy(Session session) : base(session) 
        { }

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<approvalrule1> rules = GetApprovalRules(scriptID);
            foreach(approvalrule1 rule in rules)
            {
                yield return new ScriptLocation(LocationType.ApprovalRulePage, rule.approvalrulenum, rule.approvalrulename);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply rules without a database; this version opens a new
        /// data-access object on the session's data source for each call.
        /// </summary>
        protected virtual IEnumerable<FenteLor.approvalrule1> GetApprovalRules(long scriptID)
        {
            var dataAccess = new Meldanix.Core.Unity.Data.ScriptLookupDataAccess(Session.DataSourceName);
            return dataAccess.GetApprovalRulesUsingScript(scriptID);
        }
    }
}
