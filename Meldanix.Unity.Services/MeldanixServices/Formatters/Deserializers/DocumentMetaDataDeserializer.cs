/*
 * Copies a document's date, stored date, status, creator ID and revision IDs from an element into
 * a new DocumentMetaData, without any Application dependency. The revision IDs come from
 * LatestAllowedRevID and MaxRevID, and Status is read with DocumentStatus.Active passed to
 * GetEnum.
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers
{
    internal class DocumentMetaDataDeserializer : IElementDeserializer<DocumentMetaData>
    {
        public DocumentMetaData Deserialize(Element element)
        {
            var retVal = new DocumentMetaData()
            {
                DocDate = element.GetDateTime("DocumentDate"),
                DateStored = element.GetDateTime("DateStored"),
                Status = element.GetEnum("Status", DocumentStatus.Active),
                CreatedByUserID = element.GetID("CreatedBy"),
                LatestAllowedRevisionId = element.GetID("LatestAllowedRevID"),
                MaximumRevisionId = element.GetID("MaxRevID")
            };

            return retVal;
        }
    }
}
