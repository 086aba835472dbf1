using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Applications.PlanReview.Data;

namespace Meldanix.Applications.PlanReview.Services
{
    /// <summary>
    /// Plan review operations that span several of the data access classes.
    /// </summary>
    public class PlanReviewMgr
    {
        private readonly Session _session;

        public PlanReviewMgr(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// Gives a project whose party information belongs to the applicant its own copies of the
        /// persons related to it, with their addresses, contacts and organizations, relates the
        /// copies to the project in the same roles, and marks the project as owning its party
        /// information. Later changes the applicant makes to the shared records then no longer
        /// change the project's record.
        /// </summary>
        public void CopyPersonOrgDataforProject(long projectID)
        {
            PlanProjectDataAccess projectData = new PlanProjectDataAccess(_session);
            PlanPersonDataAccess personData = new PlanPersonDataAccess(_session);
            PlanOrganizationDataAccess organizationData = new PlanOrganizationDataAccess(_session);
            // An organization shared by several persons is copied once.
            Dictionary<long, long> copiedOrganizations = new Dictionary<long, long>();
            // A person related in several roles is copied once.
            Dictionary<long, long> copiedPersons = new Dictionary<long, long>();

            foreach (PlanPerson person in projectData.GetRelatedPersons(projectID))
            {
                long sharedPersonID = person.ID;
                long copyID;
                if (!copiedPersons.TryGetValue(sharedPersonID, out copyID))
                {
                    PlanAddressList addresses = personData.GetAddresses(sharedPersonID);
                    PlanContactList contacts = personData.GetContacts(sharedPersonID);
                    PlanOrganizationList organizations = personData.GetRelatedOrganizations(sharedPersonID);

                    // ID 0 has the insert draw a new key.
                    person.ID = 0;
                    copyID = personData.Add(person);
                    copiedPersons.Add(sharedPersonID, copyID);

                    foreach (PlanAddress address in addresses)
                    {
                        address.ID = 0;
                    }
                    personData.AddAddresses(copyID, addresses);
                    foreach (PlanContact contact in contacts)
                    {
                        contact.ID = 0;
                    }
                    personData.AddContacts(copyID, contacts);

                    foreach (PlanOrganization organization in organizations)
                    {
                        long organizationCopyID;
                        if (!copiedOrganizations.TryGetValue(organization.ID, out organizationCopyID))
                        {
                            organizationCopyID = CopyOrganization(organizationData, organization);
                            copiedOrganizations.Add(organization.ID, organizationCopyID);
                        }
                        personData.RelateToOrganization(copyID, organizationCopyID);
                    }
                }

                personData.UnrelateFromProject(projectID, sharedPersonID, person.Role);
                personData.RelateToProject(projectID, copyID, person.Role);
            }

            projectData.UpdateProjectFlags(projectID, PlanProject.ProjectFlags.ProjectOwnsPartyInfo, PlanProject.ProjectFlags.ProjectOwnsPartyInfo);
        }

        /// <summary>
        /// Stores a copy of the organization with its addresses and contacts and returns the
        /// copy's ID.
        /// </summary>
        private static long CopyOrganization(PlanOrganizationDataAccess organizationData, PlanOrganization organization)
        {
            PlanAddressList addresses = organizationData.GetAddresses(organization.ID);
            PlanContactList contacts = organizationData.GetContacts(organization.ID);

            organization.ID = 0;
            PlanOrganizationList copy = new PlanOrganizationList();
            copy.Add(organization);
            organizationData.Insert(copy);

            foreach (PlanAddress address in addresses)
            {
                address.ID = 0;
            }
            organizationData.AddAddresses(organization.ID, addresses);
            foreach (PlanContact contact in contacts)
            {
                contact.ID = 0;
            }
            organizationData.AddContacts(organization.ID, contacts);
            return organization.ID;
        }
    }
}
