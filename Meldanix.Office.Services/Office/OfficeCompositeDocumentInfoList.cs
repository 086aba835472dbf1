/*
 * Holds a composite document's children or parents, serialized by DataContractSerializer as a
 * plain collection.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Meldanix.Office.Services.Office
{
    [CollectionDataContract]
    public class OfficeCompositeDocumentInfoList : List<OfficeCompositeDocumentInfo>
    {
    }
}
