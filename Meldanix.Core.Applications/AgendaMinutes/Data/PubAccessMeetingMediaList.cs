/*
 * Typed list of MeetingMedia objects, the type returned by MeetingMedia.GetMeetingMediaList, with
 * no members of its own.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;
using System.Data.SqlClient;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class PubAccessMeetingMediaList : DataObjectList<MeetingMedia>
    {
        #region ~ Constructors ~

        public PubAccessMeetingMediaList()
        {
        }
        #endregion
    }
}
