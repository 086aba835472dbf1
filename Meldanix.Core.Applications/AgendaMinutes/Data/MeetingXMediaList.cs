/*
 * Typed list of MeetingXMedia links with no members beyond the base list.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class MeetingXMediaList : DataObjectList<MeetingXMedia>
    {
        #region ~ Constructors ~

        public MeetingXMediaList()
        {
        }
        #endregion
    }
}
