/*
 * Holds Member objects and finds one by ID.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class MeetingMemberList : DataObjectList<Member>
    {
        #region ~ Methods ~

        public Member FindMember(long id)
        {
            Member foundMember = null;
            // The loop never breaks, so duplicate IDs yield the last match; no match yields null.
            foreach (Member member in this)
            {
                if (member.ID == id)
                    foundMember = member;
            }

            return foundMember;
        }
        #endregion
    }
}
