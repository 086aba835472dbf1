/*
 * Collects the confidentiality code numbers granted to a user through any user group the user
 * belongs to. It does this by joining group-to-code rows with user-to-group rows on the group
 * number. The HashSet drops duplicates when several groups grant the same code.
 */
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
	internal class UserGroupXConfidentialityCodeDataAccess : DataAccessBase
	{

		IQuery _getConfidentialityCodesByUserID = Select.From<mrusergxconfcode>()
														.InnerJoin<userxusergroup>()
														.On.Column(mrusergxconfcode.Columns.USERGROUPNUM)
														.Equals.Column(userxusergroup.Columns.USERGROUPNUM)
														.Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
														.EndQuery;

		internal UserGroupXConfidentialityCodeDataAccess(string datasourceName)
			: base(datasourceName) { }

		internal HashSet<long> GetConfidentialityCodeIDs(long userID)
		{
			HashSet<long> confidentialityCodes = new HashSet<long>();
			foreach (AggregateDataObject item in _getConfidentialityCodesByUserID.ExecuteList(this.NewDataOperation(), userID))
			{
				confidentialityCodes.Add(item.GetDataObject<mrusergxconfcode>().confcodenum);
			}
			return confidentialityCodes;
		}
	}
}
