/*
 * Typed list of AgendaItemFormInstance objects that adds nothing beyond DataObjectList.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaItemFormInstanceList : Meldanix.Data.Legacy.DataObjectList<AgendaItemFormInstance>
    {
        public AgendaItemFormInstanceList()
        {
        }
    }
}
