/*
 * Holds the action's two settings, a lifecycle ID and a message item type ID, and maps them to and
 * from the task configuration store under the keys in Common. Reading copies each stored item ID
 * only when its key exists. Writing stores a value only when it passes a check, so an unset value
 * leaves no key behind.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateMessageItemFromDocumentContent
{
	public class Configuration : TaskConfigurationBase
	{
		private long _lifeCycleID;
		private long _eisMessageItemTypeID;

		public long LifeCycleID
		{
			get { return _lifeCycleID; }
			set { SetField( ref _lifeCycleID, value ); }
		}

		public long EISMessageItemTypeID
		{
			get { return _eisMessageItemTypeID; }
			set { SetField( ref _eisMessageItemTypeID, value ); }
		}

		protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
		{
			Guard.VerifyArgumentNotNull( reader, "reader" );
			IItemID id;
			if( reader.TryGetValue( Common.LifeCycleID, out id ) )
				LifeCycleID = id.ID;

			IItemID eismsgitemtypenum;
			if( reader.TryGetValue( Common.MessageItemTypeNum, out eismsgitemtypenum ) )
				EISMessageItemTypeID = eismsgitemtypenum.ID;
		}

		protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
		{
			Guard.VerifyArgumentNotNull( writer, "writer" );
			// The type ID is written when it is positive or equal to the Any marker's database ID;
			// zero and any other value are left out.
			if( EISMessageItemTypeID > 0 || EISMessageItemTypeID == ItemID.Any.DatabaseID )
			{
				writer.Set( Common.MessageItemTypeNum, IDType.MessagingItemTypeID, EISMessageItemTypeID );
			}

			if( LifeCycleID > 0 )
			{
				writer.Set( Common.LifeCycleID, IDType.LifeCycleID, LifeCycleID );
			}
		}
	}
}
