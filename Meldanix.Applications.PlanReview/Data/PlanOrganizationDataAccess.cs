/*
 * Does the database work for plan organizations. It inserts and updates eplanorg rows, writes join
 * rows that tie organizations to groups, contacts and addresses, and reads linked addresses,
 * contacts and persons through prebuilt static join queries. Each operation opens a fresh
 * DataOperation from the base class. The session given to the constructor is passed to loaded
 * wrappers and attached as the session object when the base calls OnSessionAttach.
 */
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Applications.PlanReview.Data
{
    public class PlanOrganizationDataAccess : DataAccessBase
    {
        /// <summary>
        /// This query and the next two are built once and shared. Each joins a record table to an
        /// organization join table and leaves one value, the organization number, to be bound when
        /// ExecuteList runs.
        /// </summary>
        private static IQuery _queryAddressesForOrganizationID = Select.From< FenteLor.eplanaddress >().InnerJoin< FenteLor.eplanorgxaddress >().On.Column( eplanaddress.Columns.EPADDRESSNUM )
                .Equals.Column( eplanorgxaddress.Columns.EPADDRESSNUM ).Where.Column( eplanorgxaddress.Columns.EPORGNUM ).Equals.Value.EndQuery;

        private static IQuery _queryContactsForOrganizationID = Select.From< FenteLor.eplancontact >().InnerJoin< FenteLor.eplanorgxcontact >().On.Column( eplancontact.Columns.EPCONTACTNUM )
                .Equals.Column( eplanorgxcontact.Columns.EPCONTACTNUM ).Where.Column( eplanorgxcontact.Columns.EPORGNUM ).Equals.Value.EndQuery;

        private static IQuery _queryRelatedPersons = Select.From< FenteLor.eplanperson >().InnerJoin< FenteLor.eplanorgxperson >().On.Column( eplanperson.Columns.EPPERSONNUM )
            .Equals.Column( eplanorgxperson.Columns.EPPERSONNUM ).Where.Column( eplanorgxperson.Columns.EPORGNUM ).Equals.Value.EndQuery;

        /// <summary>
        /// Takes two bound values, which GetOrganizationForPortalUser supplies in order.
        /// </summary>
        private static IQuery _findOrganizationForGroupIDQuery = Select.From< FenteLor.eplanorg >().InnerJoin< FenteLor.eplangroupxorg >().On.Column( eplangroupxorg.Columns.EPORGNUM )
            .Equals.Column( eplanorg.Columns.EPORGNUM ).Where.Column( eplangroupxorg.Columns.EPORGNUM ).Equals.Value.And.Column( eplangroupxorg.Columns.EPORGNUM ).Equals.Value.EndQuery;


        private Session _session;

        /// <summary>
        /// The base is built from the session's data source name, so session must not be null.
        /// </summary>
        public PlanOrganizationDataAccess( Session session )
            : base(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Called when session state attaches; sets the session object only when a session was
        /// supplied.
        /// </summary>
        protected internal override void OnSessionAttach( ISessionState obj )
        {
            // Set session on the IEF session object
            if ( _session != null )
               obj.SessionObject = _session;
        }

        /// <summary>
        /// Inserts a new row holding only the name and returns the ID read from the object after
        /// the insert.
        /// </summary>
        public long Add( string name )
        {
            DataOperation operation = NewDataOperation();

            PlanOrganization po = new PlanOrganization();
            po.Name = name;

            operation.Insert( po );
            return po.ID;
        }

        public long Add(string name, long groupID)
        {
            long id = Add(name);
            if (groupID != 0)
            {
                RelateToGroup(id, groupID);
            }

            return id;
        }

        /// <summary>
        /// Writes one group-organization join row in its own DataOperation; no check for an
        /// existing link is made here.
        /// </summary>
        public void RelateToGroup(long orgID, long groupID)
        {
            var groupXOrg = new EcGroupXPlanOrg();
            groupXOrg.OrganizationID = orgID;
            groupXOrg.GroupID = groupID;
            NewDataOperation().Insert(groupXOrg);
        }

        public void Insert( PlanOrganizationList organizations )
        {
            DataOperation operation = NewDataOperation();
            operation.Insert( organizations );
        }

        /// <summary>
        /// Keys the update on EPORGNUM equal to organization.ID, so the ID must be set before
        /// calling.
        /// </summary>
        public void Update(PlanOrganization organization)
        {
            WhereClause where = new WhereClause();
            where.Add(eplanorg.Columns.EPORGNUM, organization.ID);

            DataOperation operation = NewDataOperation();
            operation.Update(organization, where);
        }

        /// <summary>
        /// Contacts are inserted before the link rows are built because each link reads contact.ID
        /// after that insert; the same operation then inserts the links.
        /// </summary>
        public void AddContacts(long organizationID, PlanContactList contacts)
        {
            DataOperation operation = NewDataOperation();
            operation.Insert(contacts);

            PlanContactxOrganizationList xOrg = new PlanContactxOrganizationList();
            foreach (PlanContact contact in contacts)
            {
                xOrg.Add(new PlanContactxOrganization { OrganizationID = organizationID, ContactID = contact.ID });
            }

            operation.Insert(xOrg);
        }

        /// <summary>
        /// Follows the same steps as AddContacts, but the addresses are stored through
        /// PlanAddress.AddAll with the held session, and the links go in through a separate
        /// DataOperation.
        /// </summary>
        public void AddAddresses(long organizationID, PlanAddressList addresses)
        {
            PlanAddress.AddAll(_session, addresses);

            PlanAddressxOrganizationList xOrg = new PlanAddressxOrganizationList();
            foreach (PlanAddress add in addresses)
            {
                xOrg.Add(new PlanAddressxOrganization { OrganizationID = organizationID, AddressID = add.ID });
            }

            NewDataOperation().Insert(xOrg);
        }

        /// <summary>
        /// Each joined row is reduced to its eplanaddress part and wrapped with the held session;
        /// when nothing matches, the result is an empty list.
        /// </summary>
        public PlanAddressList GetAddresses(long organizationID)
        {
            IEnumerable<AggregateDataObject> result = _queryAddressesForOrganizationID.ExecuteList(NewDataOperation(), organizationID);
            PlanAddressList list = new PlanAddressList();
            foreach (AggregateDataObject aggregateRow in result)
            {
                list.Add(new PlanAddress(_session, aggregateRow.GetDataObject<eplanaddress>()));
            }

            return list;
        }

        /// <summary>
        /// Unlike addresses and persons, contacts are wrapped without a session.
        /// </summary>
        public PlanContactList GetContacts(long organizationID)
        {
           IEnumerable<AggregateDataObject> result = _queryContactsForOrganizationID.ExecuteList(NewDataOperation(), organizationID);
            PlanContactList list = new PlanContactList();
            foreach (AggregateDataObject aggregateRow in result)
            {
                list.Add(new PlanContact(aggregateRow.GetDataObject<eplancontact>()));
            }

            return list;
        }

        public PlanPersonList GetRelatedPersons(long organizationID)
        {
            IEnumerable<AggregateDataObject> result = _queryRelatedPersons.ExecuteList(NewDataOperation(), organizationID);
            PlanPersonList list = new PlanPersonList();
            foreach (var aggregateRow in result)
            {
                list.Add(new PlanPerson(aggregateRow.GetDataObject<eplanperson>()) { Session = _session });
            }

            return list;
        }

        /// <summary>
        /// Looks up the user's group ID through PlanReviewDataAccess and runs the lookup with that
        /// group ID and organizationID. It returns an organization only when a row comes back whose
        /// number equals organizationID, and null otherwise.
        /// </summary>
        public PlanOrganization GetOrganizationForPortalUser(long portalUserId, long organizationID)
        {
            var dataAccess = new PlanReviewDataAccess(_session);
            eplanorg dataObject = _findOrganizationForGroupIDQuery.Execute(NewDataOperation(), dataAccess.GetGroupIDFromUserID(portalUserId), organizationID).GetDataObject<eplanorg>();
            if (dataObject != null && dataObject.eporgnum == organizationID)
                return new PlanOrganization(dataObject);
            return null;
        }
    }
}
