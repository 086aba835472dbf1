using System;
using System.Text;
using System.Globalization;

using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using FenteLor;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.PhysicalRecords
{
    /// <summary>
    /// Every query here opens a new data operation. Objects loaded through this class have the
    /// session given to the constructor attached to them.
    /// </summary>
    internal class DataAccess : DataAccessBase
    {
        private Session _session;
        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="session"></param>
        public DataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="dataSourceName"></param>
        public DataAccess(string dataSourceName) : base(dataSourceName)
        {
            // Objects loaded through this constructor get a null SessionObject. Members that use
            // Session, such as CheckIn, then cannot work on them.
            _session = null;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            Guard.VerifyArgumentNotNull(obj, "obj");
            obj.SessionObject = _session;
        }

        ///<summary>
        /// GetCheckOutItemsForItemnum: gets a list of check out objects with a matching document ID/itemnum
        ///</summary>
        ///<param name="docId"></param>
        ///<returns>
        /// a CheckOutStatusList object
        ///</returns>
        public CheckOutStatusList GetCheckOutItemsForItemnum(long docId)
        {
            WhereClause where = new WhereClause();
            where.Add(prcheckout.Columns.ITEMNUM, docId);

            OrderClause order = new OrderClause();
            // Rows with the most recent check-in date come first.
            order.Add(prcheckout.Columns.DATECHECKEDIN, OrderType.Descending);

            return this.NewDataOperation().SelectList<CheckOutStatusList>(where, order);
        }
        ///<summary>
        /// GetCheckOutItemsForUsernum: gets a list of checked out objects checked out by this user
        ///</summary>
        ///<param name="userId"></param>
        ///<returns>
        /// a CheckOutStatusList object
        ///</returns>
        public CheckOutStatusList GetCheckOutItemsForUsernum(long userId)
        {
            WhereClause where = new WhereClause();
            where.Add(prcheckout.Columns.CHECKEDOUT, Convert.ToInt64(CheckOutStatusType.CheckedOut, System.Globalization.CultureInfo.InvariantCulture));
            where.Add(prcheckout.Columns.POSESSIONUSERNUM, userId);
            return this.NewDataOperation().SelectList<CheckOutStatusList>(where);
        }

        ///<summary>
        /// GetCheckOutItemsForAdminUser: gets a list of checked out objects that an Admin is responsible for.
        ///</summary>
        ///<param name="userId"></param>
        ///<returns>
        /// a CheckOutStatusList object
        ///</returns>
        public CheckOutStatusList GetCheckOutItemsForAdminUser(long userId)
        {
            StringBuilder sqlCommand = new StringBuilder();
            sqlCommand.Append("SELECT checkout.* FROM dranerel.prcheckout checkout, dranerel.pritemlocation item, ");
            sqlCommand.Append("dranerel.pruserprivilege priv, dranerel.userxusergroup uxug ");
            sqlCommand.Append("WHERE priv.usergroupnum = uxug.usergroupnum ");
            sqlCommand.Append("AND item.repositorynum = priv.repositorynum ");
            sqlCommand.Append("AND checkout.itemnum = item.itemnum ");
            // The values are formatted into the SQL text rather than passed as parameters. They
            // are all longs, so no quoting is needed.
            sqlCommand.AppendFormat("AND (uxug.usernum = {0}) AND (priv.flags = {1}) " +
                "AND (checkout.checkedout = {2})",
                userId, Convert.ToInt64(PrivilegeType.Admin, CultureInfo.InvariantCulture), 
                Convert.ToInt64(CheckOutStatusType.CheckedOut, CultureInfo.InvariantCulture));
            // The SQL has no DISTINCT. A checkout that matches several group or privilege rows
            // comes back more than once, and CheckOutStatusList.Add drops the repeats by ID.
            return this.NewDataOperation().SelectList<CheckOutStatusList>(sqlCommand.ToString(), 0);
        }

        ///<summary>
        /// GetCheckOutItemForItemnum: gets checked out object with a matching document ID/itemnum. Should only
        /// return a single item.
        ///</summary>
        ///<param name="docId"></param>
        ///<returns>
        /// a CheckOutStatus object
        ///</returns>
        public CheckOutStatus GetCheckOutItemForItemnum(long docId)
        {
            WhereClause where = new WhereClause();
            where.Add(prcheckout.Columns.ITEMNUM, docId);
            where.Add(prcheckout.Columns.CHECKEDOUT, Convert.ToInt64(CheckOutStatusType.CheckedOut, System.Globalization.CultureInfo.InvariantCulture));
            // This relies on there being at most one CheckedOut row per item. The code does not
            // show what Select does when there are several rows or none.
            return this.NewDataOperation().Select<CheckOutStatus>(where);
        }

        ///<summary>
        /// GetRequestItemsForItemnum: gets a list of pending request items with a matching itemnum
        ///</summary>
        ///<param name="docId"></param>
        ///<returns>
        /// a RecordRequestList object
        ///</returns>
        public RecordRequestList GetRequestItemsForItemnum(long docId)
        {
            return GetRequestItemsForItemnum(docId, RecordType.Undefined);
        }
        ///<summary>
        /// GetRequestItemsForItemnum: gets a list of pending request items with a matching itemnum
        ///</summary>
        ///<param name="docId"></param>
        ///<param name="recordType"></param>
        ///<returns>
        /// a RecordRequestList object
        ///</returns>
        public RecordRequestList GetRequestItemsForItemnum(long docId, RecordType recordType)
        {
            WhereClause where = new WhereClause();
            where.Add(prrequest.Columns.ITEMNUM, docId);
            // Undefined means no filter on record type.
            if (recordType != RecordType.Undefined)
            {
                where.Add(prrequest.Columns.RECORDTYPE, Convert.ToInt64(recordType, System.Globalization.CultureInfo.InvariantCulture));
            }
            OrderClause order = new OrderClause();
            order.Add(prrequest.Columns.REQUESTDATE, OrderType.Descending);
            return this.NewDataOperation().SelectList<RecordRequestList>(where, order);
        }

        ///<summary>
        /// GetRequestItemsForUsernum: gets a list of pending requests belonging to a particular user.
        ///</summary>
        ///<param name="userId"></param>
        ///<param name="recordType"></param>
        ///<returns>
        /// a RecordRequestList object
        ///</returns>
        public RecordRequestList GetRequestItemsForUsernum(long userId, RecordType recordType)
        {
            WhereClause where = new WhereClause();
            where.Add(prrequest.Columns.REQUESTINGUSERNUM, userId);
			if (recordType != RecordType.Undefined)
			{
                where.Add(prrequest.Columns.RECORDTYPE, Convert.ToInt64(recordType, System.Globalization.CultureInfo.InvariantCulture));
			}
            OrderClause order = new OrderClause();
            order.Add(prrequest.Columns.REQUESTDATE, OrderType.Descending);
            return this.NewDataOperation().SelectList<RecordRequestList>(where, order);
        }

        ///<summary>
        /// GetRequestItemsForAdminUser: gets a list of pending requests that an Admin is responsible for.
        ///</summary>
        ///<param name="userId"></param>
        ///<param name="recordType"></param>
        ///<returns>
        /// a RecordRequestList object
        ///</returns>
        public RecordRequestList GetRequestItemsForAdminUser(long userId, RecordType recordType)
        {

            StringBuilder sqlCommand = new StringBuilder();
            sqlCommand.Append("SELECT request.* FROM dranerel.prrequest request, dranerel.prrepository repository, ");
            sqlCommand.Append("dranerel.pritemlocation item, dranerel.pruserprivilege priv, dranerel.userxusergroup uxug ");
            sqlCommand.Append("WHERE priv.usergroupnum = uxug.usergroupnum ");
            sqlCommand.Append("AND item.repositorynum = priv.repositorynum ");
            sqlCommand.Append("AND repository.repositorynum = priv.repositorynum ");
            sqlCommand.Append("AND request.itemnum = item.itemnum ");
            sqlCommand.AppendFormat("AND (uxug.usernum = {0})", userId);

            if (recordType != RecordType.Undefined)
            {
                // An explicit long cast is used here, where the other methods use Convert.ToInt64.
                // Both give the enum's numeric value.
                sqlCommand.AppendFormat(" AND (request.recordtype = {0})", (long)recordType);
            }

            // Admins see every request in their repositories. Managers see requests only in
            // repositories whose custody type is Restricted.
            sqlCommand.AppendFormat(" AND ( (priv.flags = {0}) OR ((priv.flags = {1}) AND (repository.custodytype = {2})) )", (long)PrivilegeType.Admin, (long)PrivilegeType.Manager, (long)CustodyType.Restricted);
            // This sorts ascending, so the oldest request comes first. The other request queries
            // here sort newest first.
            sqlCommand.Append(" ORDER BY request.requestdate");

            // Joins through several groups can return the same request more than once. This code
            // does not remove those duplicates.
            return this.NewDataOperation().SelectList<RecordRequestList>(sqlCommand.ToString(), 0);
        }

        ///<summary>
        /// GetRepositories: 
        ///</summary>
        ///<returns>
        /// a RepositoryList object
        ///</returns>
        public RepositoryList GetRepositories()
        {
            return this.NewDataOperation().SelectList<RepositoryList>();
        }
        ///<summary>
        /// GetDeliveryMethods: 
        ///</summary>
        ///<returns>
        /// a DeliveryMethodList object
        ///</returns>
        public DeliveryMethodList GetDeliveryMethods()
        {
            return this.NewDataOperation().SelectList<DeliveryMethodList>();
        }
        ///<summary>
        /// GetDeliveryMethodsForRepository: 
        ///</summary>
        ///<param name="repositoryID"></param>
        ///<returns>
        /// a DeliveryMethodList object
        ///</returns>
        public DeliveryMethodList GetDeliveryMethodsForRepository(long repositoryID)
        {
            StringBuilder sqlCommand = new StringBuilder();
            sqlCommand.Append("SELECT deliv.* FROM dranerel.prdeliverymethod deliv, dranerel.prrepxdelivmethod repdev ");
            sqlCommand.Append("WHERE deliv.delivmethodnum=repdev.delivmethodnum ");
            sqlCommand.AppendFormat("AND repdev.repositorynum={0}", repositoryID);
            return this.NewDataOperation().SelectList<DeliveryMethodList>(sqlCommand.ToString(), 0);
        }
        ///<summary>
        /// GetRecordById: Get a record by its ID from the repository.
        ///</summary>
        ///<param name="docId"></param>
        ///<returns>
        /// a Record object
        ///</returns>
        public Record GetRecordById(long docId)
        {
            WhereClause where = new WhereClause();
            where.Add(pritemlocation.Columns.ITEMNUM, docId);
            return this.NewDataOperation().Select<Record>(where);
        }
        ///<summary>
        /// GetRequestById: 
        ///</summary>
        ///<param name="requestId"></param>
        ///<returns>
        /// a RecordRequest object
        ///</returns>
        public RecordRequest GetRequestById(long requestId)
        {
            WhereClause where = new WhereClause();
            where.Add(prrequest.Columns.REQUESTNUM, requestId);
            return this.NewDataOperation().Select<RecordRequest>(where);
        }
        ///<summary>
        /// SaveRecord: 
        ///</summary>
        ///<param name="record"></param>
        public void SaveRecord(Record record)
        {
            if (record.IsNew)
            {
                // A new record takes its key from the legacy key generator before the insert, so
                // ID is never zero when it is stored.
                record.ID = KeyGenerator.GenerateLegacyKey(this.DataSourceName, LegacyKeys.Physitemloc);
                this.NewDataOperation().Insert(record);
            }
            else
            {
                this.NewDataOperation().Update(record);
            }
        }
        ///<summary>
        /// GetUserPrivileges: 
        ///</summary>
        ///<param name="userID"></param>
        ///<returns>
        /// a UserPrivilegeList object
        ///</returns>
        public UserPrivilegeList GetUserPrivileges(long userID)
        {
            StringBuilder sqlCommand = new StringBuilder();
            sqlCommand.Append("SELECT priv.* FROM dranerel.pruserprivilege priv, dranerel.userxusergroup uxug ");
            sqlCommand.Append("WHERE priv.usergroupnum=uxug.usergroupnum ");
            sqlCommand.AppendFormat("AND uxug.usernum = {0}", userID);
            return this.NewDataOperation().SelectList<UserPrivilegeList>(sqlCommand.ToString(), 0);
        }

    }
}
