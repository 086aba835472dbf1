/*
 * Yields one ApprovalRolePage location per approval role that uses the script, labelled with the
 * role's number and name, in the order the data layer returns them.
 */
using System.Collections.Generic;
using FenteLor;
using Meldanix.Unity.Common.ScriptLookup;

namespace Meldanix.Core.Unity.Configuration.ScriptLookup.Strategies
{
    internal class ApprovalRoleScriptStrategy : ScriptLookupStrategy
    {
        public ApprovalRoleScriptStrategy(Session session) : base(session) 
        {}

        public override IEnumerable<ScriptLocation> GetScriptLocations(long scriptID)
        {
            IEnumerable<FenteLor.approvalrole> roles = GetApprovalRoles(scriptID);
            foreach(FenteLor.approvalrole role in roles)
            {
                yield return new ScriptLocation(LocationType.ApprovalRolePage, role.approvalrolenum, role.approvalrolename);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply roles without a database; this version opens a new
        /// data-access object on the session's data source for each call.
        /// </summary>
        protected virtual IEnumerable<FenteLor.approvalrole> GetApprovalRoles(long scriptID)
        {
            var dataAccess = new Meldanix.Core.Unity.Data.ScriptLookupDataAccess(Session.DataSourceName);
            return dataAccess.GetApprovalRolesUsingScript(scriptID);
        }
    }
}
