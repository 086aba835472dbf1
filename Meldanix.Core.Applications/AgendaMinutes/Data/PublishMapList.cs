/*
 * Typed DataObjectList of PublishMap items with no members of its own.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class PublishMapList : DataObjectList<PublishMap>
    {
    }
}
