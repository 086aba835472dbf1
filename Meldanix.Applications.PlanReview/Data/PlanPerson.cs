using System.Collections.Generic;
using Meldanix.Core;
using FenteLor;
using Meldanix.Types.Emit;
using System.Linq;
using Meldanix.Data.Legacy;

namespace Meldanix.Applications.PlanReview.Data
{
	/// <summary>
	/// Wraps one eplanperson row and exposes it as an IPlanParty of type Person. Instance methods
	/// run against the Session held by this object, so a person built without a session must have
	/// one assigned before they are called.
	/// </summary>
	[ElementClass(ElementSerialization.Shared)]
	public class PlanPerson : CoreDataObjectContainerSessionBased<eplanperson>, IPlanParty
	{
		#region Constructors
		/// <summary>
		/// Leaves Session unset; the instance data-access methods need a Session assigned
		/// afterwards.
		/// </summary>
		public PlanPerson() : base() { }

		public PlanPerson(Session session)
		{
			this.Session = session;
		}

		/// <summary>
		/// Wraps an existing row without a session, so only the field properties are usable until
		/// Session is set.
		/// </summary>
		public PlanPerson(eplanperson eplanperson)
		{
			base.dataObject = eplanperson;
		}

		/// <summary>
		/// Copies only the ID and the name fields from the role; Role and Session stay unset.
		/// </summary>
		public PlanPerson(PlanAssignedRole role) : base()
		{
			ID = role.PersonID;

			FirstName = role.FirstName;
			MiddleName = role.MiddleName;
			LastName = role.LastName;
		}

		public PlanPerson(Session session, eplanperson eplanperson)
		{
			this.Session = session;
			base.dataObject = eplanperson;
		}

		/// <summary>
		/// Same copy as the role-only constructor, but with a session, so the instance methods can
		/// be used straight away.
		/// </summary>
		public PlanPerson(Session session, PlanAssignedRole role)
		{
			this.Session = session;

			ID = role.PersonID;

			FirstName = role.FirstName;
			MiddleName = role.MiddleName;
			LastName = role.LastName;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Stored in eppersonnum and cast to long on read. A value of 0 marks a person not yet
		/// added, which CreateOrUpdate relies on.
		/// </summary>
		[ElementField]
		public long ID
		{
			get 
			{
				return (long)this.dataObject.eppersonnum;
			}
			set
			{
				this.dataObject.eppersonnum = value;
			}
		}

		[ElementField]
		public string FirstName
		{
			get
			{
				return this.dataObject.epfirstname;
			}
			set
			{
				this.dataObject.epfirstname = value;
			}
		}
		
		[ElementField]
		public string MiddleName
		{
			get
			{
				return this.dataObject.epmiddlename;
			}
			set
			{
				this.dataObject.epmiddlename = value;
			}
		}
		
		[ElementField]
		public string LastName
		{
			get
			{
				return this.dataObject.eplastname;
			}
			set
			{
				this.dataObject.eplastname = value;
			}
		}

		/// <summary>
		/// Not backed by a column of the wrapped row, so it is not saved by Add or Update through
		/// this property and is lost when a person is rebuilt from a row.
		/// </summary>
		[ElementField]
		public long Role { get; set; }

		#endregion

		#region Function
		/// <summary>
		/// Inserts an ePlanPersonEntry row into the database
		/// </summary>
		/// <param name="person">Object containing the data to insert into the database</param>
		/// <returns>Persons Id</returns>
		public static long Add(Session session, PlanPerson person)
		{
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			return personsDB.Add(person);
		}

		/// <summary>
		/// Inserts an ePlanPersonEntry row into the database
		/// </summary>
		public void Add()
		{
			// Writes the returned key back so that later instance calls such as RelateToGroup or
			// AddContacts target the new row.
			this.ID = Add(this.Session, this);
		}

		/// <summary>
		/// Inserts an ePlanPersonEntry row into the database
		/// which is related to a group
		/// </summary>
		/// <param name="person">Object containing the data to insert into the database</param>
		/// <param name="ecGroupID">The ID of the group to relate to the person</param>
		/// <returns>Persons Id</returns>
		public static long Add(Session session, PlanPerson person, long ecGroupID)
		{
			// The person row must exist first, because the group relation needs its new ID.
			long personID = Add(session, person);

			// Add and relate are two separate data calls with nothing here tying them into one
			// unit. If relating fails, the person row stays without the group link.
			RelateToGroup(session, personID, ecGroupID);

			return personID;
		}

		/// <summary>
		/// Inserts an ePlanPersonEntry row into the database
		/// which is related to a group
		/// </summary>
		/// <param name="ecGroupID">The ID of the group to relate to the person</param>
		public void Add(long ecGroupID)
		{
			// ID is assigned before relating, so the relation uses the new key rather than the
			// previous value.
			this.ID = Add(this.Session, this);

			RelateToGroup(this.Session, ID, ecGroupID);
		}

		/// <summary>
		/// Deletes a person from the database
		/// </summary>
		/// <param name="personID">The person to delete</param>
		public static bool Delete(Session session, long personID)
		{
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			return personsDB.Delete(personID);
		}

		/// <summary>
		/// Deletes a person from the database
		/// </summary>
		public bool Delete()
		{
			return Delete(this.Session, this.ID);
		}
		
		/// <summary>
		/// Update an existing person with the new information
		/// </summary>
		/// <param name="person">The person information to supply in the update</param>
		public static void Update(Session session, PlanPerson person)
		{
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			personsDB.Update(person);
		}
		
		/// <summary>
		/// Add a collection of persons to the database.
		/// This will associate a new ID with each person added.
		/// </summary>
		/// <param name="persons">The collection of persons to add.</param>
		public static void Insert(Session session, PlanPersonList persons)
		{
			// Unlike Add, the generated IDs are not copied back here; per the summary, the data
			// layer assigns them to the items in the list.
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			personsDB.Insert(persons);
		}

		/// <summary>
		/// Relates a single person to a group
		/// </summary>
		/// <param name="personID">The ID of the person to relate to the Group</param>
		/// <param name="ecGroupID">The ID of the group to relate to the person</param>
		public static void RelateToGroup(Session session, long personID, long ecGroupID)
		{
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			personsDB.RelateToGroup(personID, ecGroupID);
		}

		/// <summary>
		/// Adds the given collection of addresses to the person with
		/// the given ID
		/// </summary>
		/// <param name="personID">The ID of the person to add the addresses to</param>
		/// <param name="addresses">
		/// The collection of addresses to add to the person
		/// </param>
		public static void AddAddresses(Session session, long personID, PlanAddressList addresses)
		{
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			personsDB.AddAddresses(personID, addresses);
		}

		/// <summary>
		/// Gets a person's address information.
		/// </summary>
		/// <param name="personID">The ID of the person whose
		/// address information is sought</param>
		/// <returns>A collection of PlanAddress objects that hold the 
		/// person's address information</returns>
		public static PlanAddressList GetAddresses(Session session, long personID)
		{
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			return personsDB.GetAddresses(personID);
		}
		
		/// <summary>
		/// Relates a single person to an organization
		/// </summary>
		/// <param name="personID">The ID of the person to relate to the organization</param>
		/// <param name="organizationID">The ID of the organization to relate to the person</param>
		public static void RelateToOrganization(Session session, long personID, long organizationID)
		{
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			personsDB.RelateToOrganization(personID, organizationID);
		}

		/// <summary>
		/// Relates a single person to an organization
		/// </summary>
		/// <param name="organizationID">The ID of the organization to relate to the person</param>
		public void RelateToOrganization(long organizationID)
		{
			RelateToOrganization(this.Session, this.ID, organizationID);
		}

		/// <summary>
		/// Unrelates a single person from an organization
		/// </summary>
		/// <param name="personID">The ID of the person to unrelate from the organization</param>
		/// <param name="organizationID">The ID of the organization to unrelate from the person</param>
		public static void UnrelateFromOrganization(Session session, long personID, long organizationID)
		{
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			personsDB.UnrelateFromOrganization(personID, organizationID);
		}

		/// <summary>
		/// Unrelates a single person from an organization
		/// </summary>
		/// <param name="organizationID">The ID of the organization to unrelate from the person</param>
		public void UnrelateFromOrganization(long organizationID)
		{
			UnrelateFromOrganization(this.Session, this.ID, organizationID);
		}

		/// <summary>
		/// Gets the organizations related to a particular person
		/// </summary>
		/// <param name="personID">The ID of the person whose related organizations
		/// are being queried for</param>
		/// <returns></returns>
		public static PlanOrganizationList GetRelatedOrganizations(Session session, long personID)
		{
			PlanPersonDataAccess planPeopleDB = new PlanPersonDataAccess(session);
			return planPeopleDB.GetRelatedOrganizations(personID);
		}

		/// <summary>
		/// Gets the organizations related to this person
		/// </summary>
		/// <returns></returns>
		public PlanOrganizationList GetRelatedOrganizations()
		{
			return GetRelatedOrganizations(this.Session, this.ID);
		}

		/// <summary>
		/// Gets the contacts related to a particular person
		/// </summary>
		/// <param name="personID">The ID of the person whose related contacts
		/// are being queried for</param>
		/// <returns></returns>
		public static PlanContactList GetContacts(Session session, long personID)
		{
			PlanPersonDataAccess planPeopleDB = new PlanPersonDataAccess(session);
			return planPeopleDB.GetContacts(personID);
		}

		/// <summary>
		/// Gets the organizations related to a particular person
		/// </summary>
		/// <param name="personID">The ID of the person whose related organizations
		/// are being queried for</param>
		/// <returns></returns>
		public static List<IPlanParty> GetRelatedParties(Session session, long personID)
		{
			PlanPersonDataAccess planPeopleDB = new PlanPersonDataAccess(session);
			List<IPlanParty> planPeopleList = new List<IPlanParty>();

			// Only organizations are gathered, so the returned party list holds organizations only
			// and is empty when the person has none.
			PlanOrganizationList organizationList = planPeopleDB.GetRelatedOrganizations(personID);
			
			planPeopleList.AddRange(organizationList);
			return planPeopleList;
		}

		/// <summary>
		/// Gets the parties related to this person
		/// </summary>
		/// <returns></returns>
		public List<IPlanParty> GetRelatedParties()
		{
			return GetRelatedParties(this.Session, this.ID);
		}

		/// <summary>
		/// Adds the given collection of contacts to the party with
		/// the given ID
		/// </summary>
		/// <param name="personID">The ID of the person to add the contacts to</param>
		/// <param name="contacts">
		/// The collection of contacts to add to the party
		/// </param>
		public static void AddContacts(Session session, long personID, PlanContactList contacts)
		{
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			personsDB.AddContacts(personID, contacts);
		}

		/// <summary>
		/// Gets the contacts related to this person
		/// </summary>
		/// <returns></returns>
		public PlanContactList GetContacts()
		{
			return GetContacts(this.Session, this.ID);
		}

		/// <summary>
		/// Gets the addresses related to this person
		/// </summary>
		/// <returns>this person's addresses</returns>
		public PlanAddressList GetAddresses()
		{
			return GetAddresses(this.Session, this.ID);
		}

		/// <summary>
		/// Adds the given collection of contacts to the party with
		/// the corresponding ID as this person
		/// </summary>
		/// <param name="contacts">The contacts to associate with this person</param>
		public void AddContacts(PlanContactList contacts)
		{
			AddContacts(this.Session, this.ID, contacts);
		}

		/// <summary>
		/// Adds the given collection of addresses to the party with
		/// the corresponding ID as this person
		/// </summary>
		/// <param name="addresses">The addresses to associate with this person</param>
		public void AddAddresses(PlanAddressList addresses)
		{
			AddAddresses(this.Session, this.ID, addresses);
		}

		/// <summary>
		/// Updates this person
		/// </summary>
		public void Update()
		{
			Update(this.Session, this);
		}
		
		/// <summary>
		/// Relates a single person to a project. This association creates a link associated with the role selected.
		/// </summary>
		/// <param name="projectID">The Id of the project w/ which to associate this person</param>
		/// <param name="roleID">The role associated with the link being established between the person and project</param>
		public void RelateToProject(long projectID, long roleID)
		{
			// Argument order is project first, then person, matching the static overload. Swapping
			// the two long values would compile silently.
			RelateToProject(this.Session, projectID, this.ID, roleID);
		}

		/// <summary>
		/// Unrelates a single person from a project
		/// </summary>
		/// <param name="projectID">The ID of the project to unrelate from the person</param>
		public void UnrelateFromProject(long projectID)
		{
			// Passes role 0 because the instance method takes no role; how the data layer treats
			// role 0 on removal is decided there.
			UnrelateFromProject(this.Session, projectID, this.ID, 0);
		}

		/// <summary>
		/// Relates a single person to a project
		/// </summary>
		/// <param name="personID">The ID of the person to relate to the Project</param>
		/// <param name="projectID">The Id of the project to associate with the person</param>
		/// <param name="roleID">The role associated with the link being established between the person and project</param>
		public static void RelateToProject(Session session, long projectID, long personID, long roleID)
		{
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			personsDB.RelateToProject(projectID, personID, roleID);
		}

		/// <summary>
		/// Unrelates a single person from a project
		/// </summary>
		/// <param name="personID">The ID of the person to unrelate from the Project</param>
		/// <param name="projectID">The ID of the project to unrelate from the person</param>
		/// <param name="roleID">The role associated with the link being removed between the person and project</param>
		public static void UnrelateFromProject(Session session, long projectID, long personID, long roleID)
		{
			PlanPersonDataAccess personsDB = new PlanPersonDataAccess(session);
			personsDB.UnrelateFromProject(projectID, personID, roleID);
		}

		/// <summary>
		/// Gets the person that belongs to the given portal user
		/// </summary>
		/// <param name="session">
		/// The session to run this data operation against
		/// </param>
		/// <param name="portalUserId">
		/// The ID of the portal user to which the sought person belongs.
		/// </param>
		/// <param name="personID">
		/// The ID of the sought person
		/// </param>
		/// <returns>
		/// The person requested
		/// </returns>
		public static PlanPerson GetPersonForPortalUser(
			Session session,
			long portalUserId,
			long personID)
		{
			PlanPersonDataAccess planPeopleDB = new PlanPersonDataAccess(session);
			// Returns null when the person does not belong to the portal user, and that null is
			// the ownership test used by PersonIsOwnedByPortalUser.
			PlanPerson person = planPeopleDB.GetPersonForPortalUser(portalUserId, personID);

			// I have to do this so that the session object gets propagated back up to the 
			// object on the client side
			if (person != null)
			{
				// The loaded object does not carry the caller's session, so it is set here to let
				// the instance methods work on the returned person.
				person.Session = session;
			}

			return person;
		}

		/// <summary>
		/// Checks if the given person is owned by the given portal user
		/// </summary>
		/// <param name="session">
		/// The session to check this property against
		/// </param>
		/// <param name="portalUserId">
		/// The id of the portal user that should own this party
		/// </param>
		/// <param name="personID">
		/// The ID of the person to check ownership of.
		/// </param>
		/// <returns>
		/// True if this party is owned by the given portal user.
		/// </returns>
		public static bool PersonIsOwnedByPortalUser(
			Session session,
			long portalUserId,
			long personID)
		{
			// Loads the full record only to test it for null, so checking ownership costs a
			// complete person read.
			return GetPersonForPortalUser(session, portalUserId, personID) != null;
		}

		/// <summary>
		/// Count matching FindPersonsByName, scoped to one portal user's records.
		/// </summary>
		public static long FindPersonsByNameCount(Session session, long portalUserId, string firstName, string lastName)
		{
			PlanPersonDataAccess planPersonsDB = new PlanPersonDataAccess(session);
			return planPersonsDB.FindPersonsByNameCount(portalUserId, firstName, lastName);
		}

		/// <summary>
		/// Find person records according to the given criteria.
		/// </summary>
		/// <param name="session">The session against which this operation is to be run.</param>
		/// <param name="portalUserId">The ID of the portal user who owns the sought person records.</param>
		/// <param name="firstName">The sought person's firstname.</param>
		/// <param name="lastName">The sought person's lastname.</param>
		/// <returns>A collection of the person details found.</returns>
		public static List<PlanPersonDetail> FindPersonsByName(Session session, long portalUserId, string firstName, string lastName)
		{
			PlanPersonDataAccess planPersonsDB = new PlanPersonDataAccess(session);
			return planPersonsDB.FindPersonsByName(portalUserId, firstName, lastName);
		}

		/// <summary>
		/// Count matching FindCompanysByName, scoped to one portal user's records.
		/// </summary>
		public static long FindPersonsByCompanyCount(Session session, long portalUserId, string companyName)
		{
			PlanPersonDataAccess planPersonsDB = new PlanPersonDataAccess(session);
			return planPersonsDB.FindPersonsByCompanyCount(portalUserId, companyName);
		}

		public static List<PlanPersonDetail> FindCompanysByName(Session session, long portalUserId, string companyName)
		{
			PlanPersonDataAccess planPersonsDB = new PlanPersonDataAccess(session);
			return planPersonsDB.FindCompanysByName(portalUserId, companyName);
		}

		/// <summary>
		/// Reports whether any project link exists for the person, which callers can check before
		/// Delete.
		/// </summary>
		public static bool IsReferencedByAProject(Session session, long personID)
		{
			return new PlanPersonDataAccess(session).IsReferencedByAProject(personID);
		}

		public bool IsReferencedByAProject()
		{
			return IsReferencedByAProject(Session, ID);
		}

		/// <summary>
		/// Creates or Updates a person.
		/// If the ID is 0 it is considered to be due for an add.
		/// </summary>
		/// <param name="session">The session to use for the operation</param>
		/// <param name="person">The person to create or update</param>
		/// <param name="groupID">The group's ID that the person will have a relation with</param>
		/// <returns>True if the person was created</returns>
		public static bool CreateOrUpdate(Session session, PlanPerson person, long groupID)
		{
			// Decides between add and update by ID alone. A nonzero ID for a row that does not
			// exist goes to Update, and the group is related only on the create path.
			bool created = false;

			// Create
			if (person.ID == 0)
			{
				// Create person
				person.ID = Add(session, person, groupID);
                // The ID has just been written back by Add, so callers can read the new key from
                // the person as well as from the result.
                created = true;
			}
			// Update
			else
			{
				// Update leaves group relations unchanged, so groupID is ignored on this path.
				Update(session, person);
			}

            return created;
		}

		public bool CreateOrUpdate(long groupID)
		{
			return CreateOrUpdate(Session, this, groupID);
		}

		/// <summary>
		/// Creates or Updates a person's address.
		/// If an address already exists in the database it will be updated
		/// if an address doesn't exist then it will be added.
		/// </summary>
		/// <param name="session">The session to use for the operation</param>
		/// <param name="person">The person whose address is being added or updated</param>
		/// <param name="personAddress">The address to add or update to the database</param>
		public static void CreateOrUpdateAddress(Session session, PlanPerson person, PlanAddress personAddress)
		{
			// Treats the person as having at most one address: only the first returned is updated,
			// and any others stay untouched.
			PlanAddress address = GetAddresses(session,person.ID).FirstOrDefault();
			// Create
			if (address == null)
			{
				// Wrapped in a list because AddAddresses only accepts a collection.
				PlanAddressList list = new PlanAddressList();
				list.Add(personAddress);
				AddAddresses(session, person.ID, list);
			}
			// Update
			else
			{
				// Copies the stored key onto the caller's address, which changes the passed
				// object, so the update targets the existing row rather than any ID it carried.
				personAddress.ID = address.ID;
				PlanAddress.Update(session, personAddress);
			}
		}

		public void CreateOrUpdateAddress(PlanAddress personAddress)
		{
			CreateOrUpdateAddress(Session, this, personAddress);
		}

		
		/// <summary>
		/// Updates the relations of Persons documents and objects that belong to a group to a new group.
		/// </summary>
		/// <param name="personIDs">The persons to update</param>
		/// <param name="groupID">The current group they have an association with</param>
		/// <param name="newGroupID">The new group they should have an association with</param>
		public static void UpdateGroupRelations(Session session, IEnumerable<long> personIDs, long groupID, long newGroupID)
		{
			PlanPersonDataAccess personDataAccess = new PlanPersonDataAccess(session);
			// Moves the listed persons' relations from groupID to newGroupID in one data call. An
			// empty ID list leaves the work to the data layer.
			personDataAccess.UpdateGroupRelations(personIDs,groupID,newGroupID);
		}

		public static PlanPerson GetPersonByID(Session session, long personID)
		{
			PlanPersonDataAccess personDataAccess = new PlanPersonDataAccess(session);
			PlanPerson person = personDataAccess.GetPersonByID(personID);

			if (person != null)
			{
				person.Session = session;
			}

			return person;
		}

		/// <summary>
		/// Always Person, which lets IPlanParty consumers tell people apart from organizations
		/// without casting.
		/// </summary>
		public PartyType Type
		{
			get { return PartyType.Person; }
		}

		#endregion
	}
}
