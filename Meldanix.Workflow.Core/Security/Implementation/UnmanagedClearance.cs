/*
 * Wraps the base clearance with properties of the Unmanaged type. Validation always succeeds
 * without consulting any data, and re-evaluation always returns no privileges.
 */
using Meldanix.Core;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Security.Implementation
{
    internal class UnmanagedClearance : WorkflowSecurityClearance
    {
        #region Fields

        private readonly UnmanagedClearanceProperties _properties;

        #endregion

        #region Construction

        internal UnmanagedClearance(
            ISession session,
            DocumentPrivilege documentPrivilege,
            UnmanagedClearanceProperties properties,
            IWorkflowSecurityClearanceBroker broker)
            : base(session, documentPrivilege, broker)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(properties);
            Guard.DoNotVerify(broker);

            _properties = properties;
        }

        #endregion

        #region WorkflowSecurityClearanceImpl

        public override IWorkflowSecurityClearanceProperties Properties => _properties;

        /// <summary>
        /// Succeeds without any queue or relation lookup, unlike the related-item clearance.
        /// </summary>
        protected override bool ValidateImpl()
        {
            return true;
        }

        /// <summary>
        /// Ignores the documentPrivilege given to the constructor and reports none.
        /// </summary>
        protected override DocumentPrivilege ReEvaluateImpl()
        {
            return Document.Privileges.None;
        }

        #endregion
    }
}
