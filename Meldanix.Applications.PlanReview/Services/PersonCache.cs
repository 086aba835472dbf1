/*
 * Keeps an in-memory copy of a group's persons and organizations, with their addresses and
 * contacts, so import matching can run without repeated database reads. LoadPersonCacheFromGroup
 * fills it. Persons and organizations come from PlanReviewDataAccess, and each one's addresses and
 * contacts then pass through AddAddresses and AddContacts. Those two methods store each record
 * once by ID and add link rows tying it to its owner. The FindPerson overloads, FindOrginization
 * and FindOrganization then match incoming records against the cache by name. The fuller overloads
 * narrow the matches by address, contact and organization through private lookups that follow the
 * link lists back to the stored records.
 */
using System;
using Meldanix.Applications.PlanReview.Data;
using Meldanix.Logging;
using System.Linq;

namespace Meldanix.Applications.PlanReview.Services
{
    class PersonCache
    {
        public PlanPersonList Persons { get; set; }
        public PlanOrganizationList Organizations { get; set; }
        /// <summary>
        /// Each address and contact record is stored once here. The link lists below hold only ID
        /// pairs that tie a stored record to one person or organization.
        /// </summary>
        public PlanAddressList Addresses { get; set; }
        public PlanContactList Contacts { get; set; }
        /// <summary>
        /// Unlike the address and contact lists, which AddAddresses and AddContacts create on first
        /// use, this list is created in LoadPersonCacheFromGroup.
        /// </summary>
        public PlanPersonxOrgList PersonxOrgList { get; set; }
        public PlanAddressxPersonList AddressxPersonList { get; set; }
        public PlanContactxPersonList ContactsxPersonList { get; set; }
        public PlanAddressxOrganizationList AddressxOrganizationList { get; set; }
        public PlanContactxOrganizationList ContactsxOrganizationList { get; set; }
        /// <summary>
        /// Creates any of the three address lists that are still null, then stores each address
        /// whose ID is not yet cached and links it to its owner. An address already cached gets no
        /// further link, so it stays tied to its first owner. For example, address 7 loaded for
        /// person 3 and later for organization 9 is linked only to person 3. addresses must not be
        /// null, because the loop enumerates it directly.
        /// </summary>
        internal void AddAddresses (long personID, long orgID, PlanAddressList addresses)
        {
            TraceLogWriter.Write ("PRSI Cache: Building Address Lists for Person {0} and Organization {1}", personID, orgID);
            if (Addresses == null)
                Addresses = new PlanAddressList ();
            if (AddressxPersonList == null)
                AddressxPersonList = new PlanAddressxPersonList ();
            if (AddressxOrganizationList == null)
                AddressxOrganizationList = new PlanAddressxOrganizationList ();

            foreach (PlanAddress address in addresses)
            {
                // Any scans the whole cached list, so each call costs time linear in the number of
                // addresses already stored.
                if (!Addresses.Any (a => a.ID == address.ID))
                {
                    Addresses.Add (address);
                    // A nonzero personID takes precedence. orgID is used only when personID is 0,
                    // and it is stored as given even if it is also 0.
                    if (personID != 0)
                    {
                        PlanAddressxPerson ap = new PlanAddressxPerson ();
                        ap.AddressID = address.ID;
                        ap.PersonID = personID;
                        AddressxPersonList.Add (ap);
                    }
                    else
                    {
                        PlanAddressxOrganization ao = new PlanAddressxOrganization ();
                        ao.AddressID = address.ID;
                        ao.OrganizationID = orgID;
                        AddressxOrganizationList.Add (ao);
                    }
                }
            }
            // These counts are running totals across every call so far, not the size of this
            // batch.
            TraceLogWriter.Write ("PRSI Cache: Addresses Count {0}", Addresses.Count ());
            TraceLogWriter.Write ("PRSI Cache: AddressxPersonList Count {0}", AddressxPersonList.Count ());
            TraceLogWriter.Write ("PRSI Cache: AddressxOrganizationList Count {0}", AddressxOrganizationList.Count ());
        }

        /// <summary>
        /// Works like AddAddresses but for contacts: same lazy list creation, first-owner-only
        /// linking by contact ID, and personID-over-orgID choice.
        /// </summary>
        internal void AddContacts (long personID, long orgID, PlanContactList contacts)
        {
            TraceLogWriter.Write ("PRSI Cache: Building Contact Lists for Person {0} and Organization {1}", personID, orgID);
            if (Contacts == null)
                Contacts = new PlanContactList ();
            if (ContactsxPersonList == null)
                ContactsxPersonList = new PlanContactxPersonList ();
            if (ContactsxOrganizationList == null)
                ContactsxOrganizationList = new PlanContactxOrganizationList ();

            foreach (PlanContact contact in contacts)
            {
                if (!Contacts.Any (a => a.ID == contact.ID))
                {
                    Contacts.Add (contact);
                    if (personID != 0)
                    {
                        PlanContactxPerson cp = new PlanContactxPerson ();
                        cp.ContactID = contact.ID;
                        cp.PersonID = personID;
                        ContactsxPersonList.Add (cp);
                    }
                    else
                    {
                        PlanContactxOrganization co = new PlanContactxOrganization ();
                        co.ContactID = contact.ID;
                        co.OrganizationID = orgID;
                        ContactsxOrganizationList.Add (co);
                    }
                }
            }
            TraceLogWriter.Write ("PRSI Cache: Contacts Count {0}", Contacts.Count ());
            TraceLogWriter.Write ("PRSI Cache: ContactsxPersonList Count {0}", ContactsxPersonList.Count ());
            TraceLogWriter.Write ("PRSI Cache: ContactsxOrganizationList Count {0}", ContactsxOrganizationList.Count ());
        }

        /// <summary>
        /// The address and contact lists stay null until at least one person or organization in the
        /// group reaches AddAddresses or AddContacts.
        /// </summary>
        public static PersonCache LoadPersonCacheFromGroup (PlanReviewDataAccess epda, long groupID)
        {
            //A cache is useful on import so we don't have to keep going back to the database to see if people exist.
            //This is more important as scale increases

            PersonCache pc = new PersonCache ();

            TraceLogWriter.Write ("PRSI Cache: Building Person Cache for Group {0}", groupID);
            pc.Persons = epda.GetPersonsRelatedToGroup (groupID, 0);
            pc.Organizations = epda.GetOrganizationsRelatedToGroup (groupID);
            // Created here because only the person loop below fills it, and
            // GetOrganizationForPerson enumerates it.
            pc.PersonxOrgList = new PlanPersonxOrgList ();

            TraceLogWriter.Write ("PRSI Cache: Persons Count {0}", pc.Persons.Count ());
            TraceLogWriter.Write ("PRSI Cache: Organizations Count {0}", pc.Organizations.Count ());

            TraceLogWriter.Write ("PRSI Cache: Caching Persons");
            // Persons are processed before organizations. Because of this, an address or contact
            // ID shared by a person and an organization ends up linked to the person only.
            foreach (PlanPerson p in pc.Persons)
            {
                PlanAddressList paList = epda.GetAddressesForPerson (p.ID);
                pc.AddAddresses (p.ID, 0, paList);

                PlanContactList paCntList = epda.GetContactsForPerson (p.ID);
                pc.AddContacts (p.ID, 0, paCntList);

                // Every related organization is linked, even ones outside the group's
                // Organizations list, and GetOrganizationForPerson skips those links.
                PlanOrganizationList poList = epda.GetRelatedOrganizationsForPerson (p.ID);
                foreach (PlanOrganization po in poList)
                {
                    PlanPersonxOrganization pox = new PlanPersonxOrganization ();
                    pox.OrganizationID = po.ID;
                    pox.PersonID = p.ID;
                    pc.PersonxOrgList.Add (pox);
                }
                TraceLogWriter.Write ("PRSI Cache: PersonxOrgList Count {0}", pc.PersonxOrgList.Count ());

            }

            TraceLogWriter.Write ("PRSI Cache: Caching Organizations");

            foreach (PlanOrganization org in pc.Organizations)
            {
                PlanAddressList orgAddresses = epda.GetAddressesForOrganization (org.ID);
                pc.AddAddresses (0, org.ID, orgAddresses);

                PlanContactList orgCntList = epda.GetContactsForOrganization (org.ID);
                pc.AddContacts (0, org.ID, orgCntList);
            }

            return pc;
        }

        internal PlanPersonList FindPerson (PlanPerson person)
        {
            PlanPersonList dups = new PlanPersonList ();

            foreach (PlanPerson p in Persons)
            {
                // Names are compared with string ==, which is ordinal and case-sensitive and
                // treats null and an empty string as different. So "Ann"/null/"Lee" does not match
                // "Ann"/""/"Lee".
                if ((person.FirstName == p.FirstName) &&
                    (person.MiddleName == p.MiddleName) &&
                    (person.LastName == p.LastName))
                {
                    dups.Add (p);
                }
            }

            return dups;
        }

        internal PlanOrganizationList FindOrginization (PlanOrganization orginization)
        {
            PlanOrganizationList dups = new PlanOrganizationList ();

            // A null organization yields an empty list, which in turn makes FindOrganization
            // return null.
            if (orginization != null)
            {
                foreach (PlanOrganization org in Organizations)
                {
                    if (orginization.Name == org.Name)
                    {
                        dups.Add (org);
                    }
                }
            }
            return dups;
        }

        /// <summary>
        /// Returns the address from the first link found for the person. Single throws unless
        /// exactly one stored address has the ID. AddAddresses rules that out for its own links by
        /// keeping address IDs unique and adding each link only together with its address.
        /// </summary>
        private PlanAddress GetAddressForPerson (long personID)
        {
            foreach (PlanAddressxPerson address in AddressxPersonList)
            {
                if (address.PersonID == personID)
                {
                    return Addresses.Single (a => a.ID == address.AddressID);
                }
            }
            return null;
        }
        private PlanAddress GetAddressForOrganization (long orgID)
        {
            foreach (PlanAddressxOrganization address in AddressxOrganizationList)
            {
                if (address.OrganizationID == orgID)
                {
                    return Addresses.Single (a => a.ID == address.AddressID);
                }
            }
            return null;
        }

        /// <summary>
        /// Collects every contact linked to the person and returns an empty list when there is
        /// none. The same Single invariant as for addresses applies.
        /// </summary>
        private PlanContactList GetContactsForPerson (long personID)
        {
            PlanContactList contacts = new PlanContactList ();
            foreach (PlanContactxPerson contact in ContactsxPersonList)
            {
                if (contact.PersonID == personID)
                {
                    contacts.Add (Contacts.Single (c => c.ID == contact.ContactID));
                }
            }
            return contacts;
        }
        private PlanContactList GetContactsForOrganization (long orgID)
        {
            PlanContactList contacts = new PlanContactList ();
            foreach (PlanContactxOrganization contact in ContactsxOrganizationList)
            {
                if (contact.OrganizationID == orgID)
                {
                    contacts.Add (Contacts.Single (c => c.ID == contact.ContactID));
                }
            }
            return contacts;
        }

        /// <summary>
        /// Returns the first linked cached organization, or null when the person has none.
        /// </summary>
        private PlanOrganization GetOrganizationForPerson (long personID)
        {
            foreach (PlanPersonxOrganization map in PersonxOrgList)
            {
                if (map.PersonID == personID && Organizations.Any (o => o.ID == map.OrganizationID))
                {
                    return Organizations.Single (o => o.ID == map.OrganizationID);
                }
            }
            return null;
        }

        /// <summary>
        /// Starts from the exact-name matches and returns the first one whose cached address,
        /// contacts and organization agree with the supplied ones. If no candidate agrees, the
        /// supplied person object is returned unchanged. Each check is skipped when its supplied
        /// data is null or empty, so a person given with no address, contacts or organization
        /// matches on name alone.
        /// </summary>
        internal PlanPerson FindPerson (PlanPerson person, PlanAddressList personAddresses, PlanContactList personContactList, PlanOrganization organization, PlanAddressList orgAddresses, PlanContactList orgContactList)
        {
            PlanPersonList personMatches = FindPerson (person);
            // matchID doubles as a pass flag: it is set to the candidate's ID and reset to 0 on
            // any failed check. As a result, a cached person whose ID is 0 can never be chosen.
            long matchID = 0;

            if (personMatches.Count > 0)
            {
                foreach (PlanPerson p in personMatches)
                {
                    matchID = p.ID;
                    //ok we found the person, now lets see if we have thier address.  
                    if (personAddresses != null && personAddresses.Count > 0)
                    {
                        PlanAddress address = GetAddressForPerson (p.ID);
                        // Only the first supplied address is compared, and only against the first
                        // address linked to the candidate. All six fields must be equal.
                        PlanAddress personAddress = personAddresses.First ();
                        if (address == null ||
                            address.Address1 != personAddress.Address1 ||
                            address.Address2 != personAddress.Address2 ||
                            address.City != personAddress.City ||
                            address.State != personAddress.State ||
                            address.ZipCode != personAddress.ZipCode ||
                            address.Country != personAddress.Country)
                        {
                            matchID = 0;        //Address don't match, untrack this match
                        }
                    }
                    if (matchID != 0)
                    {
                        //They match so far, check the contacts
                        if (personContactList != null && personContactList.Count > 0)
                        {
                            // The supplied contacts must be a subset of the cached ones by Type
                            // and Value. A supplied phone 555 checked against a cached phone 555
                            // and email x passes. A supplied email y fails even if the phone also
                            // matches.
                            PlanContactList pcContacts = GetContactsForPerson (p.ID);
                            //Lets see if for each contact that we have for this person, its one of the contacts we already have.
                            foreach (PlanContact contact in personContactList)
                            {
                                bool found = false;
                                foreach (PlanContact c in pcContacts)
                                {
                                    if ((c.Type == contact.Type) && (c.Value == contact.Value))
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {
                                    matchID = 0;        //Contact don't match, untrack this match
                                    break;
                                }
                            }
                        }
                        if (matchID != 0)
                        {
                            //OK the person, contacts and addresses all match, how about the organization?
                            if (organization != null)
                            {
                                //We had it passed in as an argument to load existing organization or create the organzation
                                //we need to check that with the existing data
                                PlanOrganization org = GetOrganizationForPerson (p.ID);
                                // A candidate with no linked organization in Organizations gets a
                                // null org here, which makes OrganizationsEqual return false.
                                if (!OrganizationsEqual (organization, orgAddresses, orgContactList, org))
                                {
                                    matchID = 0;        //Organization don't match, untrack this match
                                }
                            }
                            if (matchID != 0)
                            {
                                // Replacing the parameter makes the method return the cached
                                // instance. The break stops at the first full match in Persons
                                // order.
                                person = p;
                                break;
                            }
                        }
                    }
                }
            }
            return person;
        }
        /// <summary>
        /// Checks one cached organization against supplied data. The names must be equal. The first
        /// supplied address is then compared with the first address linked to org, and every
        /// supplied contact must appear among org's contacts by Type and Value. A null or empty
        /// supplied list skips its check. organization must be non-null, because its Name is read
        /// whenever org is non-null.
        /// </summary>
        private bool OrganizationsEqual (PlanOrganization organization, PlanAddressList orgAddresses, PlanContactList orgContactList, PlanOrganization org)
        {
            if (org == null || organization.Name != org.Name)
            {
                return false;
            }
            if (orgAddresses != null && orgAddresses.Count > 0)
            {
                PlanAddress address = GetAddressForOrganization (org.ID);
                PlanAddress orgAddress = orgAddresses.First ();
                if (address == null ||
                   address.Address1 != orgAddress.Address1 ||
                   address.Address2 != orgAddress.Address2 ||
                   address.City != orgAddress.City ||
                   address.State != orgAddress.State ||
                   address.ZipCode != orgAddress.ZipCode ||
                   address.Country != orgAddress.Country)
                {
                    return false;     //Address don't match, untrack this match
                }
            }
            if (orgContactList != null && orgContactList.Count > 0)
            {
                PlanContactList pcContacts = GetContactsForOrganization (org.ID);
                //Lets see if for each contact that we have for this org, its one of the contacts we already have.
                foreach (PlanContact contact in orgContactList)
                {
                    bool found = false;
                    foreach (PlanContact c in pcContacts)
                    {
                        if ((c.Type == contact.Type) && (c.Value == contact.Value))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        return false;        //Contact don't match, untrack this match
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first same-named cached organization that OrganizationsEqual accepts;
        /// otherwise it returns the supplied organization unchanged. A null organization yields
        /// null because FindOrginization then finds no matches.
        /// </summary>
        internal PlanOrganization FindOrganization (PlanOrganization organization, PlanAddressList orgAddresses, PlanContactList orgContactList)
        {
            PlanOrganizationList orgMatches = FindOrginization (organization);

            if (orgMatches.Count > 0)
            {
                foreach (PlanOrganization o in orgMatches)
                {
                    if (OrganizationsEqual (organization, orgAddresses, orgContactList, o))
                    {
                        organization = o;
                        break;
                    }
                }
            }
            return organization;
        }

    }
}
