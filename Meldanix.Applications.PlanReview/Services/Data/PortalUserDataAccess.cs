/*
 * Reads and writes portal users, accounts and their user–group and user–account link rows through
 * the DatabaseContext base. Each lookup builds a query with Value placeholders, passes the
 * arguments in placeholder order to GetFirstOrDefaultRow, and wraps the first row in a domain
 * object, returning null when no row comes back. Name and email arguments are upper-cased before
 * the query runs. New IDs come from a legacy key generator bound to this context's data source.
 */
using System;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Applications.PlanReview.Data;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Services.Data
{
	public class PortalUserDataAccess
		: DatabaseContext
	{
		#region Construction
		public PortalUserDataAccess(Session session)
			: base(session.DataSourceName)
		{
		}

		public PortalUserDataAccess(string dataSourceName)
			: base(dataSourceName) { }

		#endregion

		public void CreateAndLinkUserToGroup(EcUser user)
        {
			// The group is inserted before the link row, and the link then reads newGroup.ID.
			// Whatever ID the group holds after the insert is therefore the one stored in the
			// link.
			EcGroup newGroup = new EcGroup() { ID = 0, Name = user.UserName, OwnerID = user.ID, DateCreated = DateTime.UtcNow };
			Insert(newGroup.DataObject, false);
			EcUserXGroup userXGroup = new EcUserXGroup() { GroupID = newGroup.ID, UserID = user.ID };
			Insert(userXGroup.DataObject, false);
		}

		public void InsertUserAndAccount(EcUser user, EcAccount account)
		{
			// Both keys are generated, but the account ID is then overwritten with the user ID.
			// For example, if the account key is 500 and the user key is 700, both records end up
			// with 700. The user row is inserted before the account row.
			account.ID = GenerateId(LegacyKeys.eCaccountKey);
			user.ID = GenerateId(LegacyKeys.eCuserKey);
			account.ID = user.ID;
			user.ID = account.ID;
			Insert(user.DataObject);
			Insert(account.DataObject);
		}

		public void InsertUserXAccount(EcUserXAccount userXAccount)
		{
			Insert(userXAccount.DataObject);
		}

		public EcAccount GetAccountForUser(long userId)
		{
			EcAccount account = null;
			// The query joins accounts to user–account link rows and filters by user number. If a
			// user is linked to several accounts, only the first returned row is used, so the
			// result depends on row order.
			IQuery query = Select.Columns(ecaccount.Columns.All)
				.From<ecaccount>()
				.InnerJoin<ecuserxaccount>()
				.On.Column(ecaccount.Columns.ECACCOUNTNUM).Equals.Column(ecuserxaccount.Columns.ECACCOUNTNUM)
				.Where.Column(ecuserxaccount.Columns.ECUSERNUM).Equals.Value
				.EndQuery;

			ecaccount dataObject = GetFirstOrDefaultRow<ecaccount>(query, userId);
			if (dataObject != null)
			{
				account = new EcAccount(dataObject);
			}

			return account;
		}

		public EcUser GetUserById(long userId)
		{
			EcUser user = null;
			IQuery query = Select.Columns(ecuser.Columns.All)
				.From<ecuser>()
				.Where.Column(ecuser.Columns.ECUSERNUM).Equals.Value
				.EndQuery;

			ecuser dataObject = GetFirstOrDefaultRow<ecuser>(query, userId);
			if (dataObject != null)
			{
				user = new EcUser(dataObject);
			}

			return user;
		}

		public EcUser GetUserByEmail(string email)
		{
			EcUser user = null;
			IQuery query = Select.Columns(ecuser.Columns.All)
				.From<ecuser>()
				.Where.Column(ecuser.Columns.ECEMAIL).Equals.Value
				.EndQuery;

			ecuser dataObject = GetFirstOrDefaultRow<ecuser>(query, email.ToUpper());
			if (dataObject != null)
			{
				user = new EcUser(dataObject);
			}

			return user;
		}

		public EcUser GetUserByExternalName(string name, long externalSource)
		{
			EcUser user = null;
			IQuery query = Select.Columns(ecuser.Columns.All)
				.From<ecuser>()
				.Where.Column(ecuser.Columns.ECEXTNAME).Equals.Value
				.And.Column(ecuser.Columns.ECEXTSRC).Equals.Value
				.EndQuery;

			// Only the name is upper-cased, while the external source number is compared exactly
			// as given. The two arguments fill the placeholders in order: name first, then source.
			ecuser dataObject = GetFirstOrDefaultRow<ecuser>(query, name.ToUpper(), externalSource);
			if (dataObject != null)
			{
				user = new EcUser(dataObject);
			}

			return user;
		}

		public EcUser GetUserByName(string name)
		{
			EcUser user = null;
			IQuery query = Select.Columns(ecuser.Columns.All)
				.From<ecuser>()
				.Where.Column(ecuser.Columns.ECUSERNAME).Equals.Value
				.EndQuery;

			ecuser dataObject = GetFirstOrDefaultRow<ecuser>(query, name.ToUpper());
			if (dataObject != null)
			{
				user = new EcUser(dataObject);
			}

			return user;
		}

		public void UpdateAccount(EcAccount account)
		{
			Update(account.DataObject);
		}

		public void UpdateUser(EcUser user)
		{
			Update(user.DataObject);
		}

		/// <summary>
		/// The parameters fill the query's Value placeholders in order. If Execute returns
		/// something other than a List of AggregateDataObject, the as-cast yields null, null &gt; 0
		/// is false, and the method returns null.
		/// </summary>
		private TDataObject GetFirstOrDefaultRow<TDataObject>(IQuery query, params object[] parameters)
			where TDataObject : DataObject
		{
			TDataObject dataObject = null;

			var resultSet = Execute(query, parameters) as System.Collections.Generic.List<AggregateDataObject>;
			if (resultSet?.Count > 0)
			{
				dataObject = resultSet[0].GetDataObject<TDataObject>();
			}

			return dataObject;
		}
		
		/// <summary>
		/// The key is generated against this context's DataSourceName, so the new ID comes from the
		/// same data source that the rows are written to.
		/// </summary>
		private long GenerateId(LegacyKeys key)
        {
			return KeyGenerator.GenerateLegacyKey(DataSourceName, key);
        }
	}
}
