/*
 * Turns one service response element into an ApiTask that holds only its ID and Name.
 * CreateItemList returns a new, empty ApiTaskList.
 */
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices.Formatters.Deserializers
{
	internal class ApiTaskDeserializer : FullDeserializer<ApiTask, ApiTaskList>
	{
		public ApiTaskDeserializer( Application application )
			: base( application ) { }

		public override ApiTaskList CreateItemList()
		{
			return new ApiTaskList();
		}

		public override ApiTask Deserialize( Element element )
		{
			// Every other field in the element is ignored, so a caller gets no more than ID and
			// Name for an API task.
			return new ApiTask( this.Application )
			{
				ID = element.GetID( "ID" ),
				Name = element.GetName( "Name" ),
			};
		}
	}
}
