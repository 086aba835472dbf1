/*
 * A typed list of document-type-to-container mapping rows, cached as one unit.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    public class DocumentTypeXContainerList : DataObjectList<DocumentTypeXContainer>
    {
    }
}
