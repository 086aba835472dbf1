/*
 * Wraps an eplanorg row as a plan-review organization that acts as an IPlanParty. Each static
 * method builds a PlanOrganizationDataAccess on the given session and forwards one operation to
 * it. The instance and interface members call those statics with the object's own Session and ID,
 * so Session must be set through a constructor or the property before they run. CreateOrUpdate and
 * CreateOrUpdateAddress choose between insert and update based on whether an ID or an existing
 * address is present.
 */
using Meldanix.Core;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Applications.PlanReview.Data
{
    [ElementClass( Meldanix.Types.Emit.ElementSerialization.Implicit )]
    public class PlanOrganization : CoreDataObjectContainerSessionBased<eplanorg>, IPlanParty
    {
        #region Constructors
        public PlanOrganization() { }

        public PlanOrganization ( Session session )
        {
            Session = session;
        }

        public PlanOrganization( eplanorg eplanorganization )
        {
            dataObject = eplanorganization;
        }

        public PlanOrganization( Session session, eplanorg eplanorganization )
        {
            Session = session;
            dataObject = eplanorganization;
        }

        /// <summary>
        /// Only the role's org ID and name are copied onto the object.
        /// </summary>
        public PlanOrganization( PlanAssignedRole role )
        {
            ID = role.OrgID;
            Name = role.OrgName;
        }

        public PlanOrganization( Session session, PlanAssignedRole role )
        {
            Session = session;
            ID = role.OrgID;
            Name = role.OrgName;
        }
        #endregion

        #region Serializer
        public static ElementSerializer<PlanOrganization> Serializer
        {
            get { return _OrganizationsSerializer; }
        }

        /// <summary>
        /// Built once when the type initializes and names only ID and Name, so Role is not written
        /// by this serializer.
        /// </summary>
        private static ElementSerializer<PlanOrganization> _OrganizationsSerializer =
            ElementSerializerFactory.BuildSerializer<PlanOrganization>()
                .AddProperty( "ID" )
                .AddProperty( "Name" )
                .CreateSerializer();
        #endregion

        #region Properties

        /// <summary>
        /// An auto-property held on the wrapper itself, not in the eplanorg row that ID and Name
        /// read and write.
        /// </summary>
        [ElementField]
        public long Role { get; set; }

        [ElementField]
        public long ID
        {
            get { return dataObject.eporgnum; }
            set { dataObject.eporgnum = value; }
        }

        [ElementField]
        public string Name
        {
            get { return dataObject.eporgname; }
            set { dataObject.eporgname = value; }
        }
        #endregion ~ Properties


        #region Static Methods
        public static long Add( Session session, string name )
        {
            PlanOrganizationDataAccess dataAccess = new PlanOrganizationDataAccess( session );
            return dataAccess.Add( name );
        }

        /// <summary>
        /// A groupID of 0 creates the organization without a group link; any other value also
        /// inserts a group relation.
        /// </summary>
        public static long Add( Session session, string name, long groupID )
        {
            PlanOrganizationDataAccess dataAccess = new PlanOrganizationDataAccess( session );
            return dataAccess.Add( name, groupID );
        }

        public static void Insert( Session session, PlanOrganizationList organizations )
        {
            PlanOrganizationDataAccess dataAccess = new PlanOrganizationDataAccess( session );
            dataAccess.Insert( organizations );
        }

        public static void Update( Session session, PlanOrganization organization )
        {
            PlanOrganizationDataAccess dataAccess = new PlanOrganizationDataAccess( session );
            dataAccess.Update(organization);
        }

        public static void AddContacts(Session session, long organizationID, PlanContactList contacts)
        {
            PlanOrganizationDataAccess dataAccess = new PlanOrganizationDataAccess( session );
            dataAccess.AddContacts(organizationID, contacts);
        }

        public static PlanContactList GetContacts(Session session, long organizationID)
        {
            PlanOrganizationDataAccess dataAccess = new PlanOrganizationDataAccess( session );
            return dataAccess.GetContacts(organizationID);
        }

        public static void AddAddresses(Session session, long organizationID, PlanAddressList addresses)
        {
            PlanOrganizationDataAccess dataAccess = new PlanOrganizationDataAccess( session );
            dataAccess.AddAddresses(organizationID, addresses);
        }

        public static PlanAddressList GetAddresses(Session session, long organizationID)
        {
            PlanOrganizationDataAccess dataAccess = new PlanOrganizationDataAccess( session );
            return dataAccess.GetAddresses(organizationID);
        }

        /// <summary>
        /// Only persons linked through the organization-person join are returned; no other party
        /// kinds are gathered here.
        /// </summary>
        public static List<IPlanParty> GetRelatedParties(Session session, long organizationID)
        {
            PlanOrganizationDataAccess dataAccess = new PlanOrganizationDataAccess(session);
            var relatedParties = new List<IPlanParty>();
            PlanPersonList relatedPersons = dataAccess.GetRelatedPersons(organizationID);
            relatedParties.AddRange(relatedPersons);
            return relatedParties;
        }

        public static PlanOrganization GetOrganizationForPortalUser(Session session, long portalUserId, long organizationID)
        {
            var dataAccess = new PlanOrganizationDataAccess(session);
            return dataAccess.GetOrganizationForPortalUser(portalUserId, organizationID);
        }
        #endregion
        #region Instance Methods

        /// <summary>
        /// An ID of 0 marks an organization that has not been stored yet. It is inserted, linked to
        /// groupID unless that is 0, given the new ID and then related to person, so person.ID must
        /// already be valid. A non-zero ID only updates the row and leaves group and person links
        /// as they are.
        /// </summary>
        public static void CreateOrUpdate(Session session, PlanOrganization organization, long groupID, PlanPerson person)
        {
            // if the organization doesn't have an id
            if (organization.ID == 0)
            {
                // create the organization
                organization.ID = Add(session, organization.Name, groupID);
                // relate to person
                PlanPerson.RelateToOrganization(session, person.ID, organization.ID);
            }
            else
            {
                // update organization
                Update(session, organization);
            }
        }
        public void CreateOrUpdate(long groupID, PlanPerson person)
        {
            CreateOrUpdate(Session, this, groupID, person);
        }

        /// <summary>
        /// Only the first address linked to the organization is considered. With none,
        /// companyAddress is inserted and linked. Otherwise it takes that address's ID and
        /// overwrites it, so any other linked addresses stay unchanged. organization.ID must
        /// already be set.
        /// </summary>
        public static void CreateOrUpdateAddress(Session session, PlanOrganization organization, PlanAddress companyAddress)
        {
            PlanAddress currentCompany = GetAddresses(session, organization.ID).FirstOrDefault();

            // add/update company address
            if (currentCompany == null)
            {
                var addresses = new PlanAddressList();
                addresses.Add(companyAddress);
                AddAddresses(session, organization.ID, addresses);
            }
            else
            {
                // if exists, update address
                companyAddress.ID = currentCompany.ID;
                PlanAddress.Update(session, companyAddress);
            }
        }

        public void CreateOrUpdateAddress(PlanAddress companyAddress)
        {
            CreateOrUpdateAddress(Session, this, companyAddress);
        }

        #endregion



        #region IPlanParty Methods
        /// <summary>
        /// Always Organization, so IPlanParty callers can branch on the kind of party.
        /// </summary>
        public PartyType Type
        {
            get { return PartyType.Organization; }
        }

        public PlanContactList GetContacts()
        {
            // Uses this object's current ID, so calling this before an ID is assigned queries
            // organization 0.
            return GetContacts(Session, ID);
        }

        public PlanAddressList GetAddresses()
        {
            return GetAddresses(Session, ID);
        }

        public List<IPlanParty> GetRelatedParties()
        {
            return GetRelatedParties(Session, ID);
        }

        /// <summary>
        /// Inserts the contacts, then links each one to this organization's ID.
        /// </summary>
        public void AddContacts(PlanContactList contacts)
        {
            AddContacts(Session, ID, contacts);
        }

        public void AddAddresses(PlanAddressList addresses)
        {
            AddAddresses(Session, ID, addresses);
        }

        /// <summary>
        /// Writes the row back, using its current ID as the key.
        /// </summary>
        public void Update()
        {
            Update(Session, this);
        }

        /// <summary>
        /// Organizations do not take project relations through IPlanParty; this method and
        /// UnrelateFromProject always throw NotSupportedException.
        /// </summary>
        public void RelateToProject(long projectID, long roleID)
        {
            throw new System.NotSupportedException();
        }

        public void UnrelateFromProject(long projectID)
        {
            throw new System.NotSupportedException();
        }
        #endregion
    }
    [ElementClass( Meldanix.Types.Emit.ElementSerialization.Implicit )]
    public class PlanOrganizationList : DataObjectList< PlanOrganization >
    {
    }
}
