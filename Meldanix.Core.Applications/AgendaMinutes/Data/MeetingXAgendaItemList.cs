/*
 * Typed list of MeetingXAgendaItem links, marked with ElementClass and adding no members of its
 * own.
 */
using Meldanix.Data.Legacy;
using Meldanix.Types.Emit;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    [ElementClass]
    public class MeetingXAgendaItemList : DataObjectList<MeetingXAgendaItem>
    {
        #region ~ Contructors ~

        public MeetingXAgendaItemList()
        {
        }
        #endregion
    }
}
