using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.DocumentComposition.Shared;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Impersonation;
using Meldanix.Logging.Legacy;
using Meldanix.Services;
using Meldanix.Types;
using FenteLor;
using Meldanix.Core.Applications;
using Meldanix.Services.Common;
using Meldanix.Common;

namespace Meldanix.Applications.PlanReview.Data
{
	/// <summary>
	/// This class is responsible for data access to the Contact information, both companies and people.
	/// </summary>
	public class PlanPersonDataAccess : DataAccessBase
    {
        private Session _session;

        /// <summary>
        /// Constructor that takes a DataSource.
        /// </summary>
        /// <param name="session">A DataServiceSession instance for accessing the database</param>
        public PlanPersonDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Hands the session given to the constructor to each attached session state, so that
        /// helper objects share it.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        /// <summary>
        /// Add a single PlanPerson to the data source.
        /// </summary>
        /// <param name="person">The PlanPerson object to insert into the DataSource.</param>
        /// <returns>The id of the inserted value</returns>
        public Int64 Add(PlanPerson person)
        {
            // Add returns the person's ID after the insert, relying on the insert having set
            // person.ID.
            NewDataOperation().Insert(person);
            return person.ID;
        }

        /// <summary>
        /// Add a list of PlanPerson to the data source.
        /// <param name="persons">The PlanPerson object to insert into the DataSource.</param>
        /// </summary>
        public void Insert(PlanPersonList persons)
        {
            NewDataOperation().Insert(persons);
        }

        /// <summary>
        /// Finds a PlanPerson from a specific ID, given some restriction on the group
        /// </summary>
        /// <param name="portalUserId">The id of the user who is logged in</param>
        /// <param name="personID">The ID of the record to retrieve</param>
        public PlanPerson GetPersonForPortalUser(Int64 portalUserId, Int64 personID)
        {
            PlanReviewDataAccess access = new PlanReviewDataAccess(_session);
            // The group is resolved from the portal user, so the person is found only if it is
            // linked to that user's group.
            var aggregateData = _findPersonForGroupIDQuery.Execute(NewDataOperation(), access.GetGroupIDFromUserID(portalUserId), personID)
                    .GetDataObject<eplanperson>();
            // Returns null both when no row comes back and when the row's person number does not
            // match the requested ID.
            if (aggregateData != null && aggregateData.eppersonnum == personID)
            {
                return new PlanPerson(aggregateData);
            }
            return null;
        }


        /// <summary>
        /// Selects the single person row whose number equals personID. Unlike
        /// GetPersonForPortalUser, it applies no group restriction.
        /// </summary>
        public PlanPerson GetPersonByID(long personID)
        {
            var whereClause = new WhereClause();
            whereClause.Add(FenteLor.eplanperson.Columns.EPPERSONNUM, personID);
            return NewDataOperation().Select<PlanPerson>(whereClause);
        }

        /// <summary>
        /// Retrieves the Count of all persons that are specified for a group and a name
        /// </summary>
        /// <param name="portalUserId">The user whose group we want</param>
        /// <param name="firstName">The firstname of the person</param>
        /// <param name="lastName">The lastname of the person</param>
        /// <returns>The number of items that match this criteria</returns>
        public Int64 FindPersonsByNameCount(Int64 portalUserId, string firstName, string lastName)
        {
            PlanReviewDataAccess access = new PlanReviewDataAccess(_session);
            // The trailing "*" makes each name a prefix match. An empty name becomes "*" alone and
            // places no restriction on that field. This count joins only the group link, so it can
            // include people whom FindPersonsByName drops for having no address or no contact.
            return _findPersonByGroupIDAndNameCountQuery.Execute(NewDataOperation(), access.GetGroupIDFromUserID(portalUserId), firstName + "*", lastName + "*")
                    .GetSqlCount(eplanperson.Columns.EPPERSONNUM).Value;
        }

        /// <summary>
        /// Retrieves all persons that are specified for a group and a name
        /// </summary>
        /// <param name="portalUserId">The user whose group we want</param>
        /// <param name="firstName">The firstname of the person</param>
        /// <param name="lastName">The lastname of the person</param>
        /// <returns>A PlanPersonList of the persons that correspond to the criteria</returns>
        public List<PlanPersonDetail> FindPersonsByName(Int64 portalUserId, string firstName, string lastName)
        {
            PlanReviewDataAccess access = new PlanReviewDataAccess(_session);
            var portalGroupId = access.GetGroupIDFromUserID(portalUserId);
            // Names get the same "*" prefix suffix as in the count query. The query inner-joins
            // addresses and contacts. People lacking either are absent, and a person with several
            // of either appears in several rows.
            var results = _findPersonByGroupIDAndNameQuery.ExecuteList(NewDataOperation(), portalGroupId, firstName + "*", lastName + "*");
            List<PlanPersonDetail> persons = new List<PlanPersonDetail>();

            // Each person can span several rows, for example one row per linked contact. The rows
            // are folded into one detail per person number.
            foreach (var aggregateData in results)
            {
                // This loops through all the people that are returned from the database.
                eplanperson person = aggregateData.GetDataObject<eplanperson>();
                // This linear search over the list built so far merges repeated rows for the same
                // person. With n people, the total work grows with n squared.
                PlanPersonDetail detail = persons.SingleOrDefault(p => p.PersonID == person.eppersonnum);
                if (detail == null)
                {
                    // Only the first row for a person fills in the name and address. Address data
                    // on later rows for that person is ignored.
                    detail = new PlanPersonDetail();
                    detail.PersonID = person.eppersonnum;
                    detail.FirstName = person.epfirstname;
                    detail.MiddleName = person.epmiddlename;
                    detail.LastName = person.eplastname;

                    eplanaddress address = aggregateData.GetDataObject<eplanaddress>();
                    detail.Address = new PlanAddress(_session, address);

                    // The organization lookup runs once per distinct person, not once per row. It
                    // is limited to organizations linked to the same portal group.
                    var aggregateDescription = _findOrgByGroupIDAndPersonIDQuery.Execute(NewDataOperation(), portalGroupId, detail.PersonID);
                    if (aggregateDescription != null)
                    {
                        SetCompanyDataFromADO(detail, aggregateDescription);
                    }
                    persons.Add(detail);
                }
                // Each row carries one contact. If a person has several contacts of the same type,
                // the last row read wins. Contact types other than mobile, phone and e-mail are
                // dropped.
                eplancontact contact = aggregateData.GetDataObject<eplancontact>();
                if (contact.epcontacttype == (int)PlanContact.ContactType.Cell)
                {
                    detail.CellPhone = contact.epcontactinfo;
                }
                else if (contact.epcontacttype == (int)PlanContact.ContactType.Work)
                {
                    detail.BusinessPhone = contact.epcontactinfo;
                }
                else if (contact.epcontacttype == (int)PlanContact.ContactType.Email)
                {
                    detail.Email = contact.epcontactinfo;
                }
            }
            return persons;
        }

        /// <summary>
        /// Retrieves the Count of all companys that are specified for a group and a name
        /// </summary>
        /// <param name="portalUserId">The user whose group we want</param>
        /// <param name="companyName">The company name of the person</param>
        /// <returns>The count of the matching companyNames in the database</returns>
        public Int64 FindPersonsByCompanyCount(Int64 portalUserId, string companyName)
        {
            PlanReviewDataAccess access = new PlanReviewDataAccess(_session);
            // The company name is a prefix match in the same way. This count joins only the group
            // link, not addresses or contacts, so it can exceed the number of rows
            // FindCompanysByName returns.
            return _findOrgByGroupIDAndCompanyCountQuery.Execute(NewDataOperation(), access.GetGroupIDFromUserID(portalUserId), companyName + "*")
                    .GetSqlCount(eplanorg.Columns.EPORGNUM).Value;
        }

        /// <summary>
        /// Retrieves all person that are specified for a group and a company name
        /// </summary>
        /// <param name="portalUserId">The user whose group we want</param>
        /// <param name="companyName">The company name of the person</param>
        /// <returns>A PlanPersonList of the persons that correspond to the criteria</returns>
        public List<PlanPersonDetail> FindCompanysByName(Int64 portalUserId, string companyName)
        {
            PlanReviewDataAccess access = new PlanReviewDataAccess(_session);
            var groupId = access.GetGroupIDFromUserID(portalUserId);
            // Because of the inner joins, one organization with several addresses or contacts
            // yields several entries. Nothing here merges them.
            var results = _findOrgByGroupIDAndCompanyQuery.ExecuteList(NewDataOperation(), groupId, companyName + "*");
            List<PlanPersonDetail> persons = new List<PlanPersonDetail>();
            foreach (var aggregateDescription in results)
            {
                // This loops through all the companies that are returned from the database.
                PlanPersonDetail personDetail = new PlanPersonDetail();
                SetCompanyDataFromADO(personDetail, aggregateDescription);
                persons.Add(personDetail);
            }
            return persons;
        }

        /// <summary>
        /// Copies organization, address and contact columns from one joined row. CompanyPhone takes
        /// whatever contact is on the row, regardless of its contact type.
        /// </summary>
        private void SetCompanyDataFromADO(PlanPersonDetail personDetail, AggregateDataObject ado)
        {
            eplanorg org = ado.GetDataObject<eplanorg>();
            personDetail.OrgID = org.eporgnum;
            personDetail.OrgName = org.eporgname;

            eplanaddress address = ado.GetDataObject<eplanaddress>();
            personDetail.CompanyAddress = new PlanAddress(_session, address);
            eplancontact contact = ado.GetDataObject<eplancontact>();
            personDetail.CompanyPhone = contact.epcontactinfo;
        }

        /// <summary>
        /// Updates an existing person.
        /// </summary>
        /// <param name="person">The person to be updated.</param>
        public void Update(PlanPerson person)
        {
            WhereClause where = new WhereClause();
            where.Add(eplanperson.Columns.EPPERSONNUM, person.ID);

            // The where clause on the person number limits the update to this one person's row.
            NewDataOperation().Update(person, where);
        }

        /// <summary>
        /// Perform an actual delete on the PlanPerson that corresponds to the ID specified.
        /// </summary>
        /// <param name="personID">The ID of the PlanPerson to delete.</param>
        /// <returns>Whether or not the delete is successful.</returns>
        public bool Delete(Int64 personID)
        {
            WhereClause where = new WhereClause();
            where.Add(eplanperson.Columns.EPPERSONNUM, personID);
            // The person row goes first, then its organization links. The contact rows are found
            // afterwards through the person-to-contact link table, which this method leaves in
            // place, so GetContacts still finds them.
            NewDataOperation().Delete<eplanperson>(where);
            where = new WhereClause();
            where.Add(eplanorgxperson.Columns.EPPERSONNUM, personID);
            NewDataOperation().Delete<eplanorgxperson>(where);
            foreach (var contact in GetContacts(personID))
            {
                where = new WhereClause();
                where.Add(eplancontact.Columns.EPCONTACTNUM, contact.ID);
                NewDataOperation().Delete<eplancontact>(where);
            }
            // This always returns true. Any failure would surface only as an exception from the
            // operations above.
            return true;
        }

        #region Address
        /// <summary>
        /// Adds an address to the person.
        /// </summary>
        /// <param name="personID">The Person ID</param>
        /// <param name="addresses">The Address to add.</param>
        public void AddAddresses(Int64 personID, PlanAddressList addresses)
        {
            // The addresses are saved first so that each address.ID is set before the link rows
            // are built from it.
            PlanAddress.AddAll(_session, addresses);
            PlanAddressxPersonList relations = new PlanAddressxPersonList();
            foreach (PlanAddress address in addresses)
            {
                relations.Add(new PlanAddressxPerson() { PersonID = personID, AddressID = address.ID });
            }
            // All person-to-address links are inserted together after the addresses exist.
            NewDataOperation().Insert(relations);
        }

        /// <summary>
        /// Gets the addresses that are assigned to a person
        /// </summary>
        /// <param name="personID">The person ID to query for.</param>
        /// <returns>Returns all address for a person</returns>
        public PlanAddressList GetAddresses(Int64 personID)
        {
            var result = _queryAddressesForPersonID.ExecuteList(NewDataOperation(), personID);
            PlanAddressList addresses = new PlanAddressList();
            foreach (var ado in result)
            {
                addresses.Add(new PlanAddress(_session, ado.GetDataObject<eplanaddress>()));
            }
            return addresses;
        }
        #endregion

        #region Groups
        /// <summary>
        /// Creates a relationship of a person to a group.
        /// </summary>
        /// <param name="personID">The person to relate to a group.</param>
        /// <param name="groupID">The id of the group to relate to a person.</param>
        public void RelateToGroup(Int64 personID, Int64 groupID)
        {
            // A group ID of zero is treated as "no group", and no link is written.
            if (groupID != 0)
            {
                EcGroupXPlanPerson newPersonLink = new EcGroupXPlanPerson();
                newPersonLink.PersonID = personID;
                newPersonLink.GroupID = groupID;
                NewDataOperation().Insert(newPersonLink);
            }
        }

        public void UpdateGroupRelations(IEnumerable<Int64> personIDs, Int64 groupID, Int64 newGroupID)
        {
            // The new group ID is passed first because the Set value comes before the Where values
            // in _updateGroupxPerson. Only links still on groupID and for the listed people are
            // moved.
            _updateGroupxPerson.Execute(NewDataOperation(), newGroupID, groupID, new InClauseList(personIDs));
        }
        #endregion

        #region Organizations
        /// <summary>
        /// Creates a relationship of a person to a organization.
        /// </summary>
        public void RelateToOrganization(Int64 personID, Int64 organizationID)
        {
            PlanPersonxOrganization personxOrg = new PlanPersonxOrganization()
            {
                PersonID = personID,
                OrganizationID = organizationID
            };
            NewDataOperation().Insert(personxOrg);
        }

        /// <summary>
        /// Removes a relationship of a person to a organization.
        /// </summary>
        public void UnrelateFromOrganization(Int64 personID, Int64 organizationID)
        {
            var where = new WhereClause();
            where.Add(eplanorgxperson.Columns.EPPERSONNUM, personID);
            where.Add(eplanorgxperson.Columns.EPORGNUM, organizationID);
            NewDataOperation().Delete<eplanorgxperson>(where);
        }
        #endregion

        #region Project
        /// <summary>
        /// Creates a relationship of a person to a plan.
        /// </summary>
        public void RelateToProject(long projectID, long personID, long roleID)
        {
            // This check prevents a duplicate link for the same project, person and role.
            if (!PlanProjectxPerson.DoesRoleExist(_session, projectID, personID, roleID))
            {
                var planProjectxPerson = new PlanProjectxPerson()
                {
                    PersonID = personID,
                    ProjectID = projectID,
                    RoleID = roleID
                };
                NewDataOperation().Insert(planProjectxPerson);
            }
        }

        /// <summary>
        /// Removes a relationship of a person to a plan.
        /// </summary>
        public void UnrelateFromProject(long projectID, long personID, long roleID)
        {
            var where = new WhereClause();
            where.Add(eplanprojectxperson.Columns.EPPROJECTNUM, projectID);
            where.Add(eplanprojectxperson.Columns.EPPERSONNUM, personID);
            // A role ID of zero leaves the role out of the filter, so every role this person holds
            // on the project is removed.
            if (roleID != 0)
            {
                where.Add(eplanprojectxperson.Columns.EPROLENUM, roleID);
            }
            NewDataOperation().Delete<eplanprojectxperson>(where);
        }

        /// <summary>
        /// Gets the organizations that are assigned to a person
        /// </summary>
        /// <param name="personID">The person ID to query for.</param>
        /// <returns>Returns all organizations for a person</returns>
        public PlanOrganizationList GetRelatedOrganizations(Int64 personID)
        {
            var result = _queryRelatedOrganizations.ExecuteList(NewDataOperation(), personID);
            PlanOrganizationList organizations = new PlanOrganizationList();
            foreach (var ado in result)
            {
                // Each organization is given the session so that it can load further data later.
                organizations.Add(new PlanOrganization(ado.GetDataObject<eplanorg>())
                {
                    Session = _session
                });
            }
            return organizations;
        }
        #endregion

        #region Contacts
        /// <summary>
        /// Add a PlanContact to a user
        /// </summary>
        /// <param name="personID">The ID of the PlanPerson object to which to add the PlanContact.</param>
        /// <param name="contacts">The PlanContactList object that have the configured endpoints.</param>
        public void AddContacts(Int64 personID, PlanContactList contacts)
        {
            var operation = NewDataOperation();
            // The contacts are inserted first so their IDs exist before the link rows are built.
            // The same operation is reused for both inserts.
            operation.Insert(contacts);
            PlanContactxPersonList relations = new PlanContactxPersonList();
            foreach (PlanContact contact in contacts)
            {
                relations.Add(new PlanContactxPerson() { PersonID = personID, ContactID = contact.ID });
            }
            operation.Insert(relations);
        }

        /// <summary>
        /// Get the PlanContacts for a person.
        /// <param name="personID">The ID of the person for which to get the PlanContacts.</param>
        /// </summary>
        public PlanContactList GetContacts(long personID)
        {
            var result = _queryContactsForPersonID.ExecuteList(NewDataOperation(), personID);
            PlanContactList contacts = new PlanContactList();
            foreach (var ado in result)
            {
                contacts.Add(new PlanContact(ado.GetDataObject<eplancontact>()));
            }
            return contacts;
        }
        #endregion
        public bool IsReferencedByAProject(Int64 personID)
        {
            // The result is true when at least one project links to this person in any role.
            return _queryProjectsRelatedToPerson.ExecuteList(NewDataOperation(), personID).HasItems();
        }

        #region Queries
        /// <summary>
        /// The first value is the group number and the second is the person number, in that order.
        /// </summary>
        private static IQuery _findPersonForGroupIDQuery = Select
        .From<eplanperson>()
        .InnerJoin<eplangroupxperson>()
        .On.Column(eplangroupxperson.Columns.EPPERSONNUM).Equals.Column(eplanperson.Columns.EPPERSONNUM)
        .Where.Column(eplangroupxperson.Columns.ECGROUPNUM).Equals.Value
        .And.Column(eplangroupxperson.Columns.EPPERSONNUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// The values are the group number, the first-name pattern and the last-name pattern.
        /// </summary>
        private static IQuery _findPersonByGroupIDAndNameCountQuery = Select
        .Columns(eplanperson.Columns.EPPERSONNUM.SQLCountOf())
        .From<eplanperson>()
        .InnerJoin<eplangroupxperson>()
        .On.Column(eplangroupxperson.Columns.EPPERSONNUM).Equals.Column(eplanperson.Columns.EPPERSONNUM)
        .Where.Column(eplangroupxperson.Columns.ECGROUPNUM).Equals.Value
        .And.Column(eplanperson.Columns.EPFIRSTNAME).Like.Value
        .And.Column(eplanperson.Columns.EPLASTNAME).Like.Value
        .EndQuery;

        /// <summary>
        /// Results are sorted by first name, then last name. Rows for one person stay together only
        /// as far as this ordering groups them.
        /// </summary>
        private static IQuery _findPersonByGroupIDAndNameQuery = Select
        .Columns(eplanperson.Columns.All,
                 eplanaddress.Columns.All,
                 eplancontact.Columns.All)
        .From<eplanperson>()
        .InnerJoin<eplangroupxperson>()
        .On.Column(eplangroupxperson.Columns.EPPERSONNUM).Equals.Column(eplanperson.Columns.EPPERSONNUM)
        .InnerJoin<eplanpersonxaddress>()
        .On.Column(eplanpersonxaddress.Columns.EPPERSONNUM).Equals.Column(eplanperson.Columns.EPPERSONNUM)
        .InnerJoin<eplanaddress>()
        .On.Column(eplanaddress.Columns.EPADDRESSNUM).Equals.Column(eplanpersonxaddress.Columns.EPADDRESSNUM)
        .InnerJoin<eplanpersonxcontact>()
        .On.Column(eplanpersonxcontact.Columns.EPPERSONNUM).Equals.Column(eplanperson.Columns.EPPERSONNUM)
        .InnerJoin<eplancontact>()
        .On.Column(eplancontact.Columns.EPCONTACTNUM).Equals.Column(eplanpersonxcontact.Columns.EPCONTACTNUM)
        .Where.Column(eplangroupxperson.Columns.ECGROUPNUM).Equals.Value
        .And.Column(eplanperson.Columns.EPFIRSTNAME).Like.Value
        .And.Column(eplanperson.Columns.EPLASTNAME).Like.Value
        .OrderAscendingBy.Column(eplanperson.Columns.EPFIRSTNAME)
        .OrderAscendingBy.Column(eplanperson.Columns.EPLASTNAME)
        .EndQuery;

        /// <summary>
        /// The values are the group number, then the person number.
        /// </summary>
        private static IQuery _findOrgByGroupIDAndPersonIDQuery = Select
        .Columns(eplanorg.Columns.All,
                    eplanaddress.Columns.All,
                    eplancontact.Columns.All)
        .From<eplanorg>()
        .InnerJoin<eplangroupxorg>()
            .On.Column(eplangroupxorg.Columns.EPORGNUM).Equals.Column(eplanorg.Columns.EPORGNUM)
        .InnerJoin<eplanorgxperson>()
            .On.Column(eplanorgxperson.Columns.EPORGNUM).Equals.Column(eplanorg.Columns.EPORGNUM)
        .InnerJoin<eplanorgxaddress>()
            .On.Column(eplanorgxaddress.Columns.EPORGNUM).Equals.Column(eplanorg.Columns.EPORGNUM)
        .InnerJoin<eplanaddress>()
            .On.Column(eplanaddress.Columns.EPADDRESSNUM).Equals.Column(eplanorgxaddress.Columns.EPADDRESSNUM)
        .InnerJoin<eplanorgxcontact>()
            .On.Column(eplanorgxcontact.Columns.EPORGNUM).Equals.Column(eplanorg.Columns.EPORGNUM)
        .InnerJoin<eplancontact>()
            .On.Column(eplancontact.Columns.EPCONTACTNUM).Equals.Column(eplanorgxcontact.Columns.EPCONTACTNUM)
        .Where.Column(eplangroupxorg.Columns.ECGROUPNUM).Equals.Value
        .And.Column(eplanorgxperson.Columns.EPPERSONNUM).Equals.Value
        .EndQuery;

        private static IQuery _findOrgByGroupIDAndCompanyCountQuery = Select
        .Columns(eplanorg.Columns.EPORGNUM.SQLCountOf())
        .From<eplanorg>()
        .InnerJoin<eplangroupxorg>()
            .On.Column(eplangroupxorg.Columns.EPORGNUM).Equals.Column(eplanorg.Columns.EPORGNUM)
        .Where.Column(eplangroupxorg.Columns.ECGROUPNUM).Equals.Value
        .And.Column(eplanorg.Columns.EPORGNAME).Like.Value
        .EndQuery;

        /// <summary>
        /// The values are the group number, then the company-name pattern. Results are sorted by
        /// organization name.
        /// </summary>
        private static IQuery _findOrgByGroupIDAndCompanyQuery = Select
        .Columns(eplanorg.Columns
        .All, eplanaddress.Columns.All, eplancontact.Columns.All)
        .From<eplanorg>()
        .InnerJoin<eplangroupxorg>()
        .On.Column(eplangroupxorg.Columns.EPORGNUM).Equals.Column(eplanorg.Columns.EPORGNUM)
        .InnerJoin<eplanorgxaddress>()
        .On.Column(eplanorgxaddress.Columns.EPORGNUM).Equals.Column(eplanorg.Columns.EPORGNUM)
        .InnerJoin<eplanaddress>()
        .On.Column(eplanaddress.Columns.EPADDRESSNUM).Equals.Column(eplanorgxaddress.Columns.EPADDRESSNUM)
        .InnerJoin<eplanorgxcontact>()
        .On.Column(eplanorgxcontact.Columns.EPORGNUM).Equals.Column(eplanorg.Columns.EPORGNUM)
        .InnerJoin<eplancontact>()
        .On.Column(eplancontact.Columns.EPCONTACTNUM).Equals.Column(eplanorgxcontact.Columns.EPCONTACTNUM)
        .Where.Column(eplangroupxorg.Columns.ECGROUPNUM).Equals.Value
        .And.Column(eplanorg.Columns.EPORGNAME).Like.Value
        .OrderAscendingBy.Column(eplanorg.Columns.EPORGNAME)
        .EndQuery;

        private static IQuery _queryAddressesForPersonID = Select
        .From<eplanaddress>()
        .InnerJoin<eplanpersonxaddress>().On.Column(eplanaddress.Columns.EPADDRESSNUM).Equals.Column(eplanpersonxaddress.Columns.EPADDRESSNUM)
        .Where.Column(eplanpersonxaddress.Columns.EPPERSONNUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// The values are the new group, the current group and the list of person numbers.
        /// </summary>
        private static IModifierQuery<eplangroupxperson> _updateGroupxPerson = Meldanix.Data.Update<eplangroupxperson>
            .Set.Column(eplangroupxperson.Columns.ECGROUPNUM).Equals.Value
            .Where.Column(eplangroupxperson.Columns.ECGROUPNUM).Equals.Value
            .And.Column(eplangroupxperson.Columns.EPPERSONNUM).In.Values
            .EndQuery;

        private static IQuery _queryRelatedOrganizations = Select
        .From<eplanorg>()
        .InnerJoin<eplanorgxperson>()
        .On.Column(eplanorg.Columns.EPORGNUM).Equals.Column(eplanorgxperson.Columns.EPORGNUM)
        .Where.Column(eplanorgxperson.Columns.EPPERSONNUM).Equals.Value
        .EndQuery;

        private static IQuery _queryContactsForPersonID = Select
        .From<eplancontact>()
        .InnerJoin<eplanpersonxcontact>().On.Column(eplancontact.Columns.EPCONTACTNUM).Equals.Column(eplanpersonxcontact.Columns.EPCONTACTNUM)
        .Where.Column(eplanpersonxcontact.Columns.EPPERSONNUM).Equals.Value
        .EndQuery;

        private static IQuery _queryProjectsRelatedToPerson = Select
            .Columns(eplanproject.Columns.EPPROJECTNUM)
            .From<eplanproject>()
            .InnerJoin<eplanprojectxperson>().On.Column(eplanproject.Columns.EPPROJECTNUM).Equals.Column(eplanprojectxperson.Columns.EPPROJECTNUM)
            .Where.Column(eplanprojectxperson.Columns.EPPERSONNUM).Equals.Value
            .EndQuery;
        #endregion
    }
}
