/*
 * Builds a TaskList that holds only the ID and Name of one service response element, and
 * CreateItemList returns a new, empty TaskListList. QueueServiceAccess uses it for the ad hoc user
 * tasks of a queue.
 */
using Meldanix.Types;
using Meldanix.Unity.Services;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices.Formatters.Deserializers
{
	internal class TaskListDeserializer : FullDeserializer<TaskList, TaskListList>
	{
		public TaskListDeserializer( Application application )
			: base( application ) { }

		public override TaskListList CreateItemList()
		{
			return new TaskListList();
		}

		public override TaskList Deserialize( Element element )
		{
			return new TaskList( this.Application )
			{
				ID = element.GetID( "ID" ),
				Name = element.GetName( "Name" ),
			};
		}
	}
}
