/*
 * Returns a user's tab-to-user-group rows by joining tabxusergroup to userxusergroup on the user
 * group number and filtering on the user number. The userID fills the query's one value
 * placeholder, and each joined row is wrapped as a TabXUserGroup. A user in several groups can
 * therefore yield several rows.
 */
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
	internal class TabXUserGroupDataAccess : DataAccessBase
	{
		IQuery _getTabXUserGroups =
			Select
				.From<tabxusergroup>()
					.InnerJoin<userxusergroup>()
						.On.Column(tabxusergroup.Columns.USERGROUPNUM)
							.Equals.Column(userxusergroup.Columns.USERGROUPNUM)
				.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
				.EndQuery;

		internal TabXUserGroupDataAccess(string datasourceName)
			: base(datasourceName)
		{
		}

		internal TabXUserGroupList GetTabXUserGroups(long userID)
		{
			TabXUserGroupList list = new TabXUserGroupList();
			foreach (AggregateDataObject item in _getTabXUserGroups.ExecuteList(this.NewDataOperation(), userID))
			{
				list.Add(new TabXUserGroup(item.GetDataObject<tabxusergroup>()));
			}
			return list;
		}
	}
}
