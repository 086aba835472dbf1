/*
 * Builds a Queue from one service response element. It reads the IDs of the queue, its icon,
 * bitmap, life cycle and default filter, the Hidden, ExclusiveView and AutoFeed flags, and the
 * help text. CreateItemList returns a new, empty QueueList. WorkflowServiceAccess uses it for each
 * queue list it fetches.
 */
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Unity.Services;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices.Formatters.Deserializers
{
	internal class QueueDeserializer : FullDeserializer<Queue, QueueList>
	{
		public QueueDeserializer( Application application )
			: base( application ) { }

		public override QueueList CreateItemList()
		{
			return new QueueList();
		}

		public override Queue Deserialize( Element element )
		{
			return new Queue( this.Application )
			{
				ID = element.GetID( "ID" ),
				Name = element.GetName( "Name" ),
				IconID = element.GetID( "IconID" ),
				BitmapID = element.GetID( "BitmapID" ),
				LifeCycleID = element.GetID( "LifeCycleID" ),
				DefaultFilterID = element.GetID( "DefaultFilterID" ),
				Hidden = element.GetBool( "Hidden" ),
				ExclusiveView = element.GetBool( "ExclusiveView" ),
                AutoFeed = element.GetBool( "AutoFeed" ),
                HelpText = element.GetString( "HelpText", null )
			};
		}
	}
}
