/*
 * Typed list of AgendaItemTypeKeywordMap objects, marked through ElementClassAttribute with
 * ElementSerialization.Both.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    [Meldanix.Types.Emit.ElementClassAttribute(Meldanix.Types.Emit.ElementSerialization.Both)]
    public class AgendaItemTypeKeywordMapList : Meldanix.Data.Legacy.DataObjectList<AgendaItemTypeKeywordMap>
    {
        public AgendaItemTypeKeywordMapList()
        {
        }
    }
}
