/*
 * Reads a user's dashboard privileges and links users to dashboards in the reporting database.
 * Permissions come from a query that joins dashboardprivs to userxusergroup on group number and
 * filters by user number, and GetDashboardPermissions folds every returned row into one bitmask.
 * AddUserToDashboard inserts a dashboardxuser row. Each call opens its own DatabaseContext for the
 * named data source.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Core.Data
{
	/// <summary>
	/// This class provides data access methods for the User objects.    
	/// </summary>
	public class UserDataAccess : IUserDataAccess
	{
		/// <summary>
		/// Built once and shared by all instances; the trailing Value is the single parameter,
		/// filled with the user number at execution.
		/// </summary>
		private static IQuery _getUserDashboardPermissions =
				 Select.From<dashboardprivs>()
						   .InnerJoin<userxusergroup>()
						   .On.Column(dashboardprivs.Columns.USERGROUPNUM).Equals.Column(userxusergroup.Columns.USERGROUPNUM).Where
						   .Column(userxusergroup.Columns.USERNUM).Equals.Value
						   .EndQuery;

		#region Public API
		
		/// <summary>
		/// Initializes a new instance of the UserDataAccess class.		
		/// </summary>
		public UserDataAccess()
		{ }

        public long GetDashboardPermissions(ISession session)
        {
            // Starts at zero, so a user in no groups gets 0; OR-ing rows with privileges 0b0101
            // and 0b0011 gives 0b0111.
            long permVal = 0;

            var qryRslt = GetUserDashboardPermissions(session.DataSourceName, session.UserID);

            if (qryRslt.Any())
            {
                foreach (var row in qryRslt)
                {
                    var priv = row.GetDataObject<dashboardprivs>();
                    permVal |= priv.privilege0;
                }
            }
            return permVal;
        }

        public void AddUserToDashboard(string dataSourceName, long dashboardNum, long userNum, MemberTypes memberType, ItemAccessLevel accessLevel, long flags = 0)
        {
            // The member type and access level enums are stored as their long values, and flags
            // defaults to 0.
            var dashUser = new dashboardxuser
            {
                dashboardnum = dashboardNum,
                usernum = userNum,
                usertype = (long)memberType,
                roletype = (long)accessLevel,
                flags = flags
            };
            NewDataContext(dataSourceName).Insert(dashUser);
        }

        #endregion //Public methods

        #region Private methods
        
        private IEnumerable<AggregateDataObject> GetUserDashboardPermissions(string dataSourceName, long userID)
        {
            // userID fills the query's one Value placeholder.
            return NewDataContext(dataSourceName).Execute(_getUserDashboardPermissions, userID);
        }

        private DatabaseContext NewDataContext(string dataSourceName)
        {
            return new DatabaseContext(dataSourceName);
        }
        #endregion //Private methods
    }
}
