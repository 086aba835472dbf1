/*
 * Holds the transition-container action's settings: the destination lifecycle ID and whether the
 * persistent property bag is copied. ReadOverride sets each property only when its key exists.
 * WriteOverride always writes both, with the lifecycle tagged as IDType.Lifecycle. The nested
 * constants give the stored keys, which ConfigurationReportService also reads through a static
 * using.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.TransitionContainerItem {
    public class Configuration : TaskConfigurationBase
    {
        private long _destinationLifecycleID;
        private bool _copyPersistentPropertyBag;
        
        public Configuration()
        {
        }

        public long DestinationLifeCycleID
        {
            get { return _destinationLifecycleID; }
            set { base.SetField( ref _destinationLifecycleID, value ); }
        }

        public bool CopyPersistentPropertyBag
        {
            get { return _copyPersistentPropertyBag; }
            set { base.SetField( ref _copyPersistentPropertyBag, value ); }
        }
        
        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull( reader, "reader", null );

            IItemID eisLifeCycle;
            // An absent key leaves DestinationLifeCycleID as it was, which is 0 on a new instance;
            // only the ID part of the item ID is kept.
            if( reader.TryGetValue( TaskConfigurationConstants.DestinationLifecycleID, out eisLifeCycle ) ) {
                DestinationLifeCycleID = eisLifeCycle.ID;
            }

            bool copyPropBag;
            if ( reader.TryGetValue( TaskConfigurationConstants.CopyPersistentProperties, out copyPropBag ) )
            {
                CopyPersistentPropertyBag = copyPropBag;
            }
        }

        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( writer, "writer", null );
            writer.Set( TaskConfigurationConstants.DestinationLifecycleID, IDType.Lifecycle, DestinationLifeCycleID );
            writer.Set( TaskConfigurationConstants.CopyPersistentProperties, CopyPersistentPropertyBag );
        }

        /// <summary>
        /// The stored key names differ from the property names. Changing a string stops existing
        /// configurations from being read, both here and by the report service.
        /// </summary>
        public static class TaskConfigurationConstants
        {
            public const string DestinationLifecycleID = "eistransitionlifecyclenum";
            public const string CopyPersistentProperties = "copypersistentproperties";
        }
    }
}
