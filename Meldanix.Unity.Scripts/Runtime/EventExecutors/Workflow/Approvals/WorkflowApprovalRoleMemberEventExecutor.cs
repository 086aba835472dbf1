/*
 * Base for approval role member executors. SetParameters turns the session and scoped dictionaries
 * into property bags, BeforeExecuteEvent requires both, ExecuteEvent asks the script for role
 * members using the arguments each subclass builds, and GetResults hands back their IDs under
 * "MemberIDs". The role member subclasses call this BeforeExecuteEvent before building their own
 * arguments, so a missing bag fails before any item check.
 */
using System;
using System.Collections.Generic;
using Meldanix.Unity.Workflow;

namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
    internal abstract class WorkflowApprovalRoleMemberEventExecutor :
        EventExecutor<IWorkflowApprovalRoleMemberScript>
    {
        #region Properties

        public PropertyBag SessionPropertyBag { get; set; }

        public PropertyBag ScopedPropertyBag { get; set; }

        public List<long> MemberIDs { get; private set; }

        protected abstract WorkflowApprovalArgs WorkflowApprovalArgs { get; }

        #endregion

        #region Overridden Methods

        public override void SetParameters(ISetParametersCollection parameters)
        {
            base.SetParameters(parameters);

            var dspc = new DefaultSetParametersCollection(parameters);

            var sesIPB = dspc
                .GetParameter<System.Collections.Generic.IDictionary<string, object>>(
                    "SessionPropertyBag");
            // A missing dictionary leaves a null bag here, which BeforeExecuteEvent then rejects.
            SessionPropertyBag = sesIPB != null ? new PropertyBag(sesIPB) : null;

            var schIPB = dspc
                .GetParameter<System.Collections.Generic.IDictionary<string, object>>(
                    "ScopedPropertyBag");
            ScopedPropertyBag = schIPB != null ? new PropertyBag(schIPB) : null;
        }

        public override void GetResults(IGetResultsCollection results)
        {
            base.GetResults(results);

            // MemberIDs is null here if ExecuteEvent has not run or the script returned null.
            results.SetResult("MemberIDs", MemberIDs);
        }

        protected override void BeforeExecuteEvent()
        {
            base.BeforeExecuteEvent();

            if (SessionPropertyBag == null)
            {
                throw new InvalidParameterException(nameof(SessionPropertyBag));
            }
            if (ScopedPropertyBag == null)
            {
                throw new InvalidParameterException(nameof(ScopedPropertyBag));
            }
        }

        protected override void ExecuteEvent()
        {
            base.ExecuteEvent();

            var members = TypedEvent.GetApprovalRoleMembers(Application, WorkflowApprovalArgs);
            // A null answer from the script passes through as null MemberIDs; otherwise, for users
            // with IDs 4, 9 and 4, MemberIDs becomes [4, 9, 4], with order and duplicates kept.
            MemberIDs = members == null ? null : CreateSanitizedMemberIDList(members);
        }

        #endregion

        #region Private Methods

        private static List<long> CreateSanitizedMemberIDList(IEnumerable<User> members)
        {
            var memberIDs = new List<long>(8);
            foreach (var user in members)
            {
                // On a null entry the exception leaves MemberIDs as it was, since the assignment
                // in ExecuteEvent never happens.
                if (user == null)
                {
                    throw new InvalidOperationException(
                        "The returned User list cannot contain a null.");
                }
                memberIDs.Add(user.ID);
            }
            return memberIDs;
        }

        #endregion
    }
}
