/*
 * Wraps an amorganrole row with ID, name and flags, and reads two OrgRoleFlags bits from the flags
 * as voting-rights and roll-call switches. GetRoleList builds a MinutesDataAccess on the session
 * and returns its role list.
 */
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class Role : DataObjectContainer<amorganrole>
    {
        public long ID
        {
            get { return dataObject.amrolenum; }
            set { dataObject.amrolenum = value; }
        }

        public string Name
        {
            get { return dataObject.amrolename; }
            set { dataObject.amrolename = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        public bool HasVotingRights
        {
            // True only when every bit of the HasVotingRights value is set in Flags, and other
            // bits in Flags don't affect the result; InRollCall tests its bit the same way.
            get { return (this.Flags & (long)OrgRoleFlags.HasVotingRights) == (long)OrgRoleFlags.HasVotingRights; }
        }

        public bool InRollCall
        {
            get { return (this.Flags & (long)OrgRoleFlags.InRollCall) == (long)OrgRoleFlags.InRollCall; }
        }

        public Role()
            : base()
        {
        }

        public Role(amorganrole role)
            : base()
        {
            this.dataObject = role;
        }

        public static RoleList GetRoleList(Session session)
        {
            var dataAccess = new MinutesDataAccess(session);
            return dataAccess.GetRoleList();
        }
    }
}
