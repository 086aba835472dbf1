/*
 * Turns plan parties into display records, each with a role name and sequence, a company name and
 * a person name, and info lines built from addresses and contacts. A party's own type decides
 * whether it fills the company side or the person side. Its first related party, if there is one,
 * fills the other side. GetPartyInfoList builds one record per party and sorts them with
 * ByRoleAndName: by role sequence first, then by company name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Applications.PlanReview.Data;
using Meldanix.Applications.PlanReview.Services.Data;
using Meldanix.Core;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Applications.PlanReview.Services
{
    public class ProjectInfoParty
    {
        /// <summary>
        /// contact.Type is cast to this enum. Any value other than 1, 2 or 3 gets an empty format,
        /// so an empty string is added as that contact's info line.
        /// </summary>
        public enum ContactType
        {
            WorkPhone = 1,
            CellPhone = 2,
            Email = 3
        }

        public long RoleSequence { get; private set; }
        public string RoleName { get; private set; }
        public string CompanyName { get; private set; }
        public string PersonName { get; private set; }
        public List<string> CompanyInfo { get; private set; }
        public List<string> PersonInfo { get; private set; }

        /// <summary>
        /// RoleSequence is left at 0, while the strings and lists start out empty rather than null.
        /// </summary>
        public ProjectInfoParty()
        {
            RoleName = string.Empty;
            CompanyName = string.Empty;
            PersonName = string.Empty;
            CompanyInfo = new List<string>();
            PersonInfo = new List<string>();
        }

        /// <summary>
        /// The info lists are assigned by reference, so the copy and the source share the same list
        /// instances.
        /// </summary>
        private ProjectInfoParty(ProjectInfoParty party)
        {
            RoleName = party.RoleName;
            CompanyName = party.CompanyName;
            PersonName = party.PersonName;
            RoleSequence = party.RoleSequence;
            CompanyInfo = party.CompanyInfo;
            PersonInfo = party.PersonInfo;
        }

        /// <summary>
        /// Any type other than Organization takes the person branch.
        /// </summary>
        public ProjectInfoParty(IPlanParty party, PlanRoleList roles)
        {
            if (party.Type == PartyType.Organization)
            {
                CompanyName = GetPartyName(party);
                CompanyInfo = GetPartyInfo(party);
                PersonName = string.Empty;
                PersonInfo = new List<string>();
            }
            else
            {
                PersonName = GetPartyName(party);
                PersonInfo = GetPartyInfo(party);
                CompanyName = string.Empty;
                CompanyInfo = new List<string>();
            }

            // First throws InvalidOperationException when no role in the list has an ID equal to
            // party.Role.
            PlanRole role = roles.First(r => r.ID == party.Role);
            RoleName = role.Name;
            RoleSequence = role.Sequence;

            // Only the first related party is used, and it overwrites the empty values set for the
            // opposite side. For example, an organization with one related person gets both its
            // company and person fields filled.
            List<IPlanParty> relatedParties = party.GetRelatedParties();
            if (relatedParties.Count > 0)
            {
                if (party.Type == PartyType.Organization)
                {
                    PersonName = GetPartyName(relatedParties[0]);
                    PersonInfo = GetPartyInfo(relatedParties[0]);
                }
                else
                {
                    CompanyName = GetPartyName(relatedParties[0]);
                    CompanyInfo = GetPartyInfo(relatedParties[0]);
                }

            }
        }

        public static List<ProjectInfoParty> GetPartyInfoList(List<IPlanParty> parties, PlanRoleList roles)
        {
            List<ProjectInfoParty> partyInfoList = new List<ProjectInfoParty>();
            foreach (IPlanParty party in parties)
            {
                partyInfoList.Add(new ProjectInfoParty(party, roles));
            }

            // List.Sort is not stable, so parties with the same role sequence and company name may
            // come out in any order.
            partyInfoList.Sort(new ByRoleAndName());
            return partyInfoList;
        }

        private static string GetPartyName(IPlanParty party)
        {
            string name = string.Empty;

            if (party.Type == PartyType.Organization)
            {
                // A party whose Type is Organization must actually be a PlanOrganization, and any
                // other party must be a PlanPerson, or the cast throws InvalidCastException.
                PlanOrganization org = (PlanOrganization)party;
                name = org.Name;
            }
            else
            {
                PlanPerson person = (PlanPerson)party;
                StringBuilder personName = new StringBuilder();
                // Each present part is followed by a space except the last name. For example,
                // "Ann" with no middle name and "Lee" gives "Ann Lee", while a missing last name
                // leaves a trailing space, as in "Ann ".
                if (!StringUtils.IsNullOrEmpty(person.FirstName))
                {
                    personName.AppendFormat("{0} ", person.FirstName);
                }
                if (!StringUtils.IsNullOrEmpty(person.MiddleName))
                {
                    personName.AppendFormat("{0} ", person.MiddleName);
                }
                if (!StringUtils.IsNullOrEmpty(person.LastName))
                {
                    personName.Append(person.LastName);
                }

                name = personName.ToString();
            }

            return name;
        }

        private static List<string> GetPartyInfo(IPlanParty party)
        {
            List<string> partyInfoList = new List<string>();

            PlanAddressList addresses = party.GetAddresses();
            foreach (PlanAddress address in addresses)
            {
                // Address1, City, State and ZipCode are added even when they are empty or null,
                // while Address2 and Country are added only when non-empty. All address lines come
                // before any contact lines.
                partyInfoList.Add(address.Address1);
                if (!StringUtils.IsNullOrEmpty(address.Address2))
                {
                    partyInfoList.Add(address.Address2);
                }

                partyInfoList.Add(address.City);
                partyInfoList.Add(address.State);
                partyInfoList.Add(address.ZipCode);

                if (!StringUtils.IsNullOrEmpty(address.Country))
                {
                    partyInfoList.Add(address.Country);
                }
            }

            PlanContactList contacts = party.GetContacts();
            foreach (PlanContact contact in contacts)
            {
                // The localized string is used as the format, and the contact value is substituted
                // into it through string.Format.
                string contactFormat = GetContactTypeFormat((ContactType)contact.Type);
                string contactInfo = string.Format(contactFormat, contact.Value);
                partyInfoList.Add(contactInfo);
            }

            return partyInfoList;
        }

        private static string GetContactTypeFormat(ContactType type)
        {
	        return type switch
	        {
		        ContactType.WorkPhone => Strings.GetString("STR_RC_EPCONTACTLABEL_WORKPHONE"),
		        ContactType.CellPhone => Strings.GetString("STR_RC_EPCONTACTLABEL_CELLPHONE"),
		        ContactType.Email     => Strings.GetString("STR_RC_EPCONTACTLABEL_EMAIL"),
		        _                     => string.Empty
	        };
        }
    }

    /// <summary>
    /// Has no access modifier, so it is internal and visible only within this assembly.
    /// </summary>
    class ByRoleAndName : IComparer<ProjectInfoParty>
    {
        #region IComparer Members

        /// <summary>
        /// Orders records by ascending role sequence: for example, sequence 1 against 2 returns -1.
        /// On a tie it uses string.Compare on company names, and person names never take part in
        /// the ordering.
        /// </summary>
        public int Compare(ProjectInfoParty p1, ProjectInfoParty p2)
        {
            if (p1.RoleSequence < p2.RoleSequence)
            {
                return -1;
            }
            else if (p1.RoleSequence > p2.RoleSequence)
            {
                return 1;
            }
            else
            {
                return string.Compare(p1.CompanyName, p2.CompanyName);
            }
        }

        #endregion
    }
}
