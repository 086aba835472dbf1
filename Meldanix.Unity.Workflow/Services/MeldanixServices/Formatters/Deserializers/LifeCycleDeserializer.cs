/*
 * Builds a LifeCycle from one service response element by reading its ID, name, icon and bitmap
 * IDs, IsUnityLifeCycle flag and content type. CreateItemList returns a new, empty LifeCycleList.
 * WorkflowServiceAccess uses this deserializer for each life cycle list it returns.
 */
using Meldanix.Types;
using Meldanix.Unity.Services;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices.Formatters.Deserializers
{
	internal class LifeCycleDeserializer : FullDeserializer<LifeCycle, LifeCycleList>
	{
		/// <summary>
		/// This is the default passed to GetEnum for the ContentType field.
		/// </summary>
		private const WFContentType DefaultContentType = WFContentType.UnKnown;
		public LifeCycleDeserializer( Application application )
			: base( application ) { }

		public override LifeCycleList CreateItemList()
		{
			return new LifeCycleList();
		}

		public override LifeCycle Deserialize( Element element )
		{
			return new LifeCycle( this.Application )
			{
				ID = element.GetID( "ID" ),
				Name = element.GetName( "Name" ),
				IconID = element.GetID( "IconID" ),
				BitmapID = element.GetID( "BitmapID" ),
				IsUnityLifeCycle = element.GetBool( "IsUnityLifeCycle" ),
				InternalContentType = element.GetEnum<WFContentType>( "ContentType", DefaultContentType )
			};
		}
	}
}
