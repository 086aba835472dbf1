using Meldanix.Core;
using Meldanix.Core.Audit;
using System;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    /// <summary>
    /// Carries how a message item came to be created, so the matching audit entry can be written
    /// once its ID is known.
    /// </summary>
    public class CreateMessageItemLoggingContext
    {
        public enum Source
        {
           /// <summary>
            /// No Xml used
            /// </summary>
            NonXml,

            /// <summary>
            /// Source is an Onramp message item
            /// </summary>
            OnRamp,
            /// <summary>
            /// Created through a transformation
            /// </summary>
            TransFormation,

            /// <summary>
            /// Child items are created as a result of a split
            /// </summary>
            SplitChildItems,

            /// <summary>
            /// Created as a response from the Message Broker
            /// </summary>
            MessageBrokerResponse,

            /// <summary>
            /// Transition. Created as a result of transition. 
            /// </summary>
            Transition,

            // Names the callers use; no caller or data shows their numbers, so they take unused ones.
            Rule = 6,
            SplitContainerItemTask = 7,
        }
        /// <summary>
        /// Holds the ID passed to the logger: the parent item for most sources, the transition for
        /// TransFormation, and unused for NonXml.
        /// </summary>
        public object SourceInfo { get; private set; }
        public Source ItemSource { get; private set; }

        /// <summary>
        /// sourceInfo must be convertible to Int64 for every source except NonXml, or logging
        /// throws.
        /// </summary>
        public CreateMessageItemLoggingContext(Source itemSource, object sourceInfo)
        {
            this.ItemSource = itemSource;
            this.SourceInfo = sourceInfo;
        }
        public void LogCreateMessageItem(Session session, long msgItemID, long msgItemTypeID)
        {
            switch (this.ItemSource)
            {
                case Source.NonXml:
                    EISWorkflowMessagingLogger.LogMessageItemCreated(session, msgItemID, msgItemTypeID);
                    break;
                case Source.MessageBrokerResponse:
                    // Convert.ToInt64 turns a null SourceInfo into 0, so a missing parent is
                    // logged as parent 0 rather than failing.
                    var parentMsgItemID2 = Convert.ToInt64(this.SourceInfo);
                    EISWorkflowMessagingLogger.LogMessageItemCreatedAsMessageBrokerResponse(session, msgItemID, parentMsgItemID2);
                    break;
                case Source.OnRamp:
                    var parentMsgItemID1 = Convert.ToInt64(this.SourceInfo);
                    EISWorkflowMessagingLogger.LogMessageItemReceivedThroughOnRamp(session, msgItemID, msgItemTypeID, parentMsgItemID1);
                    break;
                case Source.SplitChildItems:
                    var parentMsgItemID3 = Convert.ToInt64(this.SourceInfo);
                    EISWorkflowMessagingLogger.LogMessageItemSplit(session, msgItemID, parentMsgItemID3);
                    break;
                case Source.TransFormation:
                    var transitionID = Convert.ToInt64(this.SourceInfo);
                    EISWorkflowMessagingLogger.LogMessageItemCreatedThroughTransformation(session, msgItemID, transitionID);
                    break;
                case Source.Transition:
                    var parentMsgItemID4 = Convert.ToInt64(this.SourceInfo);
                    EISWorkflowMessagingLogger.LogMessageItemCreatedThroughTransition(session, msgItemID, msgItemTypeID, parentMsgItemID4);
                    break;
                // An unknown source writes no audit entry.
                default:
                    break;
            }
        }
    }
}
