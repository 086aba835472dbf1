/*
 * Typed list of AgendaManagerLayout objects that adds nothing beyond DataObjectList.
 */
namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class AgendaManagerLayoutList : Meldanix.Data.Legacy.DataObjectList<AgendaManagerLayout>
    {
        public AgendaManagerLayoutList()
        {
        }
    }
}
