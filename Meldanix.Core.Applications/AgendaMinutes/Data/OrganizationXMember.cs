/*
 * Wraps an amorganxmember row that pairs organization, member and role IDs with a sequence number,
 * all read and written directly on the row. Each of the four static methods creates a
 * MinutesDataAccess on the session and passes the whole object to one add, delete, update or
 * upsert call.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class OrganizationXMember : CoreDataObjectContainerSessionBased<amorganxmember>
    {
        public long OrganizationID
        {
            get { return dataObject.amorgannum; }
            set { dataObject.amorgannum = value; }
        }

        public long MemberID
        {
            get { return dataObject.ammembernum; }
            set { dataObject.ammembernum = value; }
        }

        public long RoleID
        {
            get { return dataObject.amrolenum; }
            set { dataObject.amrolenum = value; }
        }

        public long Sequence
        {
            get { return dataObject.seqnum; }
            set { dataObject.seqnum = value; }
        }

        public OrganizationXMember()
            : base()
        {
        }

        public OrganizationXMember(amorganxmember organizationXMember)
            : base()
        {
            this.dataObject = organizationXMember;
        }

        public static void Add(Session session, OrganizationXMember organizationXMember)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.AddMemberToOrganization(organizationXMember);
        }

        /// <summary>
        /// Delete receives the full object rather than IDs, so whichever fields the data access
        /// uses to find the row must already be set on it.
        /// </summary>
        public static void Delete(Session session, OrganizationXMember organizationXMember)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.DeleteMemberFromOrganization(organizationXMember);
        }

        public static void Update(Session session, OrganizationXMember organizationXMember)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.UpdateMemberInOrganization(organizationXMember);
        }

        /// <summary>
        /// The choice between inserting and updating is left to MinutesDataAccess, and nothing here
        /// checks whether the link already exists.
        /// </summary>
        public static void Upsert(Session session, OrganizationXMember organizationXMember)
        {
            var dataAccess = new MinutesDataAccess(session);
            dataAccess.UpsertMemberInOrganization(organizationXMember);
        }

    }
}
