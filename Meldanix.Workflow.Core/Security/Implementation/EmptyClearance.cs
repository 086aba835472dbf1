/*
 * Acts as a clearance that grants nothing. It never validates, re-evaluates to no privileges, and
 * holds properties of the Empty type built from the work item's ID and type, whose identifier list
 * is empty.
 */
using System;
using Meldanix.Core;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Security.Implementation
{
    internal class EmptyClearance : IWorkflowSecurityClearance, IDisposable
    {
        #region Fields

        private const string EMPTY_ID = "00000000-0000-0000-0000-000000000000";

        private readonly EmptyClearanceProperties _properties;

        #endregion

        #region Construction

        public EmptyClearance(ISession session, IWorkItem item, IWorkflowSecurityClearanceBroker broker)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(item);
            Guard.DoNotVerify(broker);

            Session = session;
            Broker = broker;
            _properties = new EmptyClearanceProperties(item.ID, item.WorkItemType);
        }

        #endregion

        #region IWorkflowSecurityClearance

        public IDisposable SecurityMapKey { get; }

        public IWorkflowSecurityClearanceBroker Broker { get; }

        public DocumentPrivilege DocumentPrivilege { get; }

        public ISession Session { get; }

        /// <summary>
        /// Uses the broker's ID, falling back to the constant only when Broker is null.
        /// </summary>
        public string ID => Broker?.ID ?? EMPTY_ID;

        public IWorkflowSecurityClearanceProperties Properties => _properties;

        /// <summary>
        /// Returns the same broker object that was passed to the constructor rather than building a
        /// new one.
        /// </summary>
        public IWorkflowSecurityClearanceBroker AsSerializable()
        {
            return Broker;
        }

        /// <summary>
        /// The body is empty, so disposing has no effect.
        /// </summary>
        public void Dispose()
        {
        }

        public DocumentPrivilege ReEvaluate()
        {
            return Document.Privileges.None;
        }

        /// <summary>
        /// Reports the clearance as invalid no matter which session or item it was built for.
        /// </summary>
        public bool Validate()
        {
            return false;
        }

        #endregion
    }
}
