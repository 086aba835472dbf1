/*
 * Wraps an amorganization row, mapping ID, name, type and description directly to its columns. The
 * static lookup builds a MinutesDataAccess on the given session and returns whatever organization
 * that class finds for a meeting ID.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
    public class Organization : CoreDataObjectContainerSessionBased<amorganization>
    {
        public long ID
        {
            get { return dataObject.amorgannum; }
            set { dataObject.amorgannum = value; }
        }

        public string Name
        {
            get { return dataObject.amorganname; }
            set { dataObject.amorganname = value; }
        }

        public string Type
        {
            get { return dataObject.amorgantype; }
            set { dataObject.amorgantype = value; }
        }

        public string Description
        {
            get { return dataObject.organdescription; }
            set { dataObject.organdescription = value; }
        }

        public Organization()
            : base()
        {
        }

        public Organization(amorganization Organization)
            : base()
        {
            // The given row is assigned as the wrapped data object, and every property reads and
            // writes through it.
            this.dataObject = Organization;
        }

        public static Organization GetOrganizationFromMeetingID(Session session, long meetingID)
        {
            var dataAccess = new MinutesDataAccess(session);
            return dataAccess.GetOrganizationFromMeetingID(meetingID);
        }

    }
}
