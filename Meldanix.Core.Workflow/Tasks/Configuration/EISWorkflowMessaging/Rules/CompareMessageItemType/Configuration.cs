/*
 * Holds the compare-message-item-type rule's single setting, the message item type ID, under the
 * key defined in Common. ReadOverride keeps only the ID part of the stored item ID and leaves the
 * value unchanged when the key is absent. WriteOverride always writes the value, tagged as
 * IDType.EISMessageItemType.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Rules.CompareMessageItemType {

    public class Configuration : TaskConfigurationBase
    {
        private long _msgItemTypeID;

        public Configuration()
        {
        }       

        public long MessageItemTypeID
        {
            get { return _msgItemTypeID; }
            set { base.SetField( ref _msgItemTypeID, value ); }
        }
       
        protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
        {
            Guard.VerifyArgumentNotNull( reader, "reader", null );

            IItemID configItemID;
            if( reader.TryGetValue( Common.MessageItemTypeNum, out configItemID ) ) {
                _msgItemTypeID = configItemID.ID;
            }
        }

        protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
        {
            Guard.VerifyArgumentNotNull( writer, "writer", null );
            // The value is written even when it is 0, so a saved configuration always contains the
            // key that ConfigurationService, the report and ValidationService read.
            writer.Set( Common.MessageItemTypeNum, IDType.EISMessageItemType, MessageItemTypeID );            
        }
    }
}
