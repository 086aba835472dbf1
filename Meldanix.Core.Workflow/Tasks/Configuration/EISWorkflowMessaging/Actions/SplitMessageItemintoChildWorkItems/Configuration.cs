/*
 * Holds the settings of the action that splits a message item into child work items: two message
 * item IDs, a queue for the parent transition, a lifecycle and queue for the children, and two
 * flags. Every property setter goes through the base class SetField. ReadOverride copies each key
 * the reader has into its property and leaves the others untouched, so on a new instance an absent
 * key stays 0 or false. WriteOverride writes the same keys back and tags ID values with their
 * IDType. The nested constants supply the stored key names for both directions.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SplitMessageItemintoChildWorkItems {

    public class Configuration : TaskConfigurationBase, IChildWorkItemConfiguration
    {
        private long _transitionParentToQueueID;
        private long _childLifeCycleID;
        /// <summary>
        /// A value of 0 means no child queue. WriteOverride then omits the key, and a new instance
        /// that reads such a configuration keeps 0.
        /// </summary>
        private long _childQueueID;
        private bool _deleteExistingChildWorkItems;
        private bool _copyPersistPropBagToChildWorkItems;

        /// <summary>
        /// Both fields hold only the ID part of the item IDs stored under the "MsgItemTypeID" and
        /// "MsgItemTypeXPathID" keys.
        /// </summary>
        private long _msgitemtypenum;
        private long _msgitemxpathnum;

        public Configuration()
        {
        }

        public long TransitionParentToQueueID
        {
            get { return _transitionParentToQueueID; }
            set { base.SetField( ref _transitionParentToQueueID, value ); }
        }

        public long ChildLifeCycleID
        {
            get { return _childLifeCycleID; }
            set { base.SetField( ref _childLifeCycleID, value ); }
        }


        public long ChildQueueID
        {
            get { return _childQueueID; }
            set { base.SetField( ref _childQueueID, value ); }
        }

        public bool DeleteExistingChildWorkItems
        {
            get { return _deleteExistingChildWorkItems; }
            set { base.SetField( ref _deleteExistingChildWorkItems, value ); }
        }

        public bool CopyPersistPropBagToChildWorkItems
        {
            get { return _copyPersistPropBagToChildWorkItems; }
            set { base.SetField( ref _copyPersistPropBagToChildWorkItems, value ); }
        }

        public long MessageItemTypeNum
        {
            get { return _msgitemtypenum; }
            set { base.SetField( ref _msgitemtypenum, value ); }
        }

        public long MessageItemXPathNum
        {
            get { return _msgitemxpathnum; }
            set { base.SetField( ref _msgitemxpathnum, value ); }
        }
       
        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {

            Guard.VerifyArgumentNotNull( reader, "reader", null );

            // One IItemID local serves all five ID lookups, and only its ID value is copied to the
            // property.
            IItemID configItemID;
            // Each key is optional; when TryGetValue finds nothing, the property keeps its current
            // value.
            if( reader.TryGetValue( TaskConfigurationConstants.MessageItemTypeNum, out configItemID ) ) {

                MessageItemTypeNum = configItemID.ID;
            }

            if( reader.TryGetValue( TaskConfigurationConstants.MessageItemTypeXPathNum, out configItemID ) ) {
                MessageItemXPathNum = configItemID.ID;
            }

            if( reader.TryGetValue( TaskConfigurationConstants.TransitionParentToQueueID, out configItemID ) ) {

                TransitionParentToQueueID = configItemID.ID;
            }

            if( reader.TryGetValue( TaskConfigurationConstants.ChildLifeCycleID, out configItemID ) ) {

                ChildLifeCycleID = configItemID.ID;
            }

            if( reader.TryGetValue( TaskConfigurationConstants.ChildQueueID, out configItemID ) ) {
                ChildQueueID = configItemID.ID;
            }

            // Flags are read as plain bools rather than item IDs, which matches how WriteOverride
            // stores them.
            bool value;
            if( reader.TryGetValue( TaskConfigurationConstants.DeleteExistingChildWorkItems, out value ) ) {
                DeleteExistingChildWorkItems = value;
            }

            if( reader.TryGetValue( TaskConfigurationConstants.CopyPersistPropBagToChildWorkItems, out value ) ) {
                CopyPersistPropBagToChildWorkItems = value;
            }
        }

        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( writer, "writer", null );

            // Both message item IDs are written even when they are 0, each tagged with its own
            // IDType.
            writer.Set( TaskConfigurationConstants.MessageItemTypeNum, IDType.EISMessageItemType, MessageItemTypeNum );
            writer.Set( TaskConfigurationConstants.MessageItemTypeXPathNum, IDType.EISMessageItemXPath, MessageItemXPathNum );
            
            // Transition task configuration data
            writer.Set( TaskConfigurationConstants.TransitionParentToQueueID, IDType.Queue, TransitionParentToQueueID );
            writer.Set( TaskConfigurationConstants.ChildLifeCycleID, IDType.Lifecycle, ChildLifeCycleID );
            // Skipping a zero queue still round-trips. Writing with ChildQueueID 0 stores no key,
            // and reading that configuration back leaves a new instance at 0.
            if( ChildQueueID != 0 ) {
                writer.Set( TaskConfigurationConstants.ChildQueueID, IDType.Queue, ChildQueueID );
            }
            writer.Set( TaskConfigurationConstants.DeleteExistingChildWorkItems, DeleteExistingChildWorkItems );
            writer.Set( TaskConfigurationConstants.CopyPersistPropBagToChildWorkItems, CopyPersistPropBagToChildWorkItems );
        }       

        /// <summary>
        /// For the two message item values the stored key strings differ from the property names;
        /// MessageItemTypeNum, for example, is kept as "MsgItemTypeID". Changing any string means
        /// configurations saved under the old key are no longer read.
        /// </summary>
        public static class TaskConfigurationConstants
        {
            public const string TransitionParentToQueueID       = "TransitionParentToQueueID";
            public const string ChildLifeCycleID                = "ChildLifeCycleID";
            public const string ChildQueueID                    = "ChildQueueID";
            public const string DeleteExistingChildWorkItems    = "DeleteExistingChildWorkItems";
            public const string CopyPersistPropBagToChildWorkItems = "CopyPersistPropBagToChildWorkItems";

            public const string MessageItemTypeNum = "MsgItemTypeID";
            public const string MessageItemTypeXPathNum = "MsgItemTypeXPathID";
        }
    }
}
