/*
 * Typed list of AgendaItem objects that adds nothing beyond DataObjectList.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaItemList : Meldanix.Data.Legacy.DataObjectList<AgendaItem>
    {
        public AgendaItemList()
        {
        }
    }
}
