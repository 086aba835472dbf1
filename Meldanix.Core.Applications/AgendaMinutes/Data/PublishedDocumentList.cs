/*
 * Typed DataObjectList of PublishedDocument items with no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class PublishedDocumentList : DataObjectList<PublishedDocument>
    {
    }
}
