/*
 * Builds a PortfolioRelation from one service response element, reading its ID, name, ContentType
 * and RelatedContentType. CreateItemList returns a new, empty PortfolioRelationList.
 * QueueServiceAccess.GetPortfolioRelations uses it to convert a queue's relations.
 */
using Meldanix.Types;
using Meldanix.Unity.Services;
using Meldanix.Unity.Services.MeldanixServices;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Workflow.Services.MeldanixServices.Formatters.Deserializers
{
	internal class PortfolioRelationDeserializer : FullDeserializer<PortfolioRelation, PortfolioRelationList>
	{
		private const WFContentType DefaultContentType = WFContentType.UnKnown;
        /// <summary>
        /// The related type has its own default constant. Both defaults are UnKnown.
        /// </summary>
        private const WFContentType DefaultRelatedContentType = WFContentType.UnKnown;
		public PortfolioRelationDeserializer( Application application )
			: base( application ) { }

		public override PortfolioRelationList CreateItemList()
		{
			return new PortfolioRelationList();
		}

		public override PortfolioRelation Deserialize( Element element )
		{
			return new PortfolioRelation( this.Application )
			{
				ID = element.GetID( "ID" ),
				Name = element.GetName( "Name" ),
				InternalContentType = element.GetEnum<WFContentType>( "ContentType", DefaultContentType ),
				InternalRelatedContentType = element.GetEnum<WFContentType>( "RelatedContentType", DefaultRelatedContentType )
			};
		}
	}
}
