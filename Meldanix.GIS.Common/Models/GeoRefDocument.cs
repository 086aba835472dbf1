using System;

namespace Meldanix.GIS.Common.Models
{
    /// <summary>
    /// A document statically linked to a map feature: the feature's layer, object and static link
    /// attribute value, and who linked it when.
    /// </summary>
    public class GeoRefDocument
    {
        public GeoRefDocument()
        {
        }

        public GeoRefDocument(long documentId, long layerId, long objectId, string staticLinkAttributeValue, string documentName, long userId, DateTime dateStored)
        {
            DocumentId = documentId;
            LayerId = layerId;
            ObjectId = objectId;
            StaticLinkAttributeValue = staticLinkAttributeValue;
            DocumentName = documentName;
            UserId = userId;
            DateStored = dateStored;
        }

        public long DocumentId { get; set; }

        public long LayerId { get; set; }

        public long ObjectId { get; set; }

        public string StaticLinkAttributeValue { get; set; }

        public string DocumentName { get; set; }

        public long UserId { get; set; }

        public DateTime DateStored { get; set; }
    }
}
