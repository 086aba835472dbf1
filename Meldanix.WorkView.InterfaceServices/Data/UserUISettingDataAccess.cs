using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.Data
{
	/// <summary>
	/// Data access for per-user UI settings, looked up by user number and setting, and optionally
	/// by value.
	/// </summary>
	internal class UserUISettingDataAccess : DataAccessBase<rmuseruisettings>, IUserUISettingDataAccess
	{
		/// <summary>
		/// Parameters bind in order: user number, then setting.
		/// </summary>
		private IQuery _getUISettingsForUser = Select.From<rmuseruisettings>()
			.Where.Column(rmuseruisettings.Columns.USERNUM).Equals.Value
					.And.Column(rmuseruisettings.Columns.SETTING).Equals.Value
			.EndQuery;

		/// <summary>
		/// Parameters bind in order: user number, setting, value.
		/// </summary>
		private IQuery _getUISettingsForUserWithValue = Select.From<rmuseruisettings>()
			.Where.Column(rmuseruisettings.Columns.USERNUM).Equals.Value
				.And.Column(rmuseruisettings.Columns.SETTING).Equals.Value
				.And.Column(rmuseruisettings.Columns.VALUE).Equals.Value
			.EndQuery;

		/// <summary>
		/// Built the same way as the query with a value; it is used only to check whether a row
		/// exists.
		/// </summary>
		private IQuery _getUISettingExists = Select.From<rmuseruisettings>()
			.Where.Column(rmuseruisettings.Columns.USERNUM).Equals.Value
				.And.Column(rmuseruisettings.Columns.SETTING).Equals.Value
				.And.Column(rmuseruisettings.Columns.VALUE).Equals.Value
			.EndQuery;

		public UserUISettingDataAccess(IDBCommandDataAccess dbCommandDataAccess) : base(dbCommandDataAccess) { }

		/// <summary>
		/// This function will go and get a UI setting of a user.
		/// </summary>
		/// <param name="setting">This will say the setting we are going to get.</param>
		/// <param name="userID">UserID</param>
		/// <returns>This will return the user UI setting or null if it does not exist.</returns>
		public IUserUISetting GetUISettingsForUser(string dataSourceName, UserUiSetting setting, long userID)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			
			// If several rows exist for the same user and setting, only the first one returned is
			// used.
			AggregateDataObject agg = GetNewDatabaseContext(dataSourceName).Execute(_getUISettingsForUser, userID, setting).FirstOrDefault();
			if (agg != null)
			{
				return CreateBusinessObject(dataSourceName, agg);
			}
			return null;
		}

		/// <summary>
		/// This function will go and get a UI setting of a user with a given value.
		/// </summary>
		/// <param name="setting">This will say the setting we are going to get.</param>
		/// <param name="userID">UserID</param>
		/// <param name="value">This will be the value </param>
		/// <returns>This will return the user UI setting or null if it does not exist.</returns>
		public IUserUISetting GetUISettingsForUserWithValue(string dataSourceName, UserUiSetting setting, long userID, string value)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			
			AggregateDataObject agg = GetNewDatabaseContext(dataSourceName).Execute(_getUISettingsForUserWithValue, userID, setting, value).FirstOrDefault();
			if (agg != null)
			{
				return CreateBusinessObject(dataSourceName, agg);
			}
			return null;
		}

		/// <summary>
		/// Returns true when at least one row matches the user, setting and value exactly.
		/// </summary>
		public bool GetUISettingExists(string dataSourceName, UserUiSetting setting, long userID, string value)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			AggregateDataObject agg = GetNewDatabaseContext(dataSourceName).Execute(_getUISettingExists, userID, setting, value).FirstOrDefault();
			if (agg != null) return true;
			return false;
		}


		/// <summary>
		/// Wraps the row with its data source name so the business object knows which database it
		/// came from.
		/// </summary>
		private IUserUISetting CreateBusinessObject(string dataSourceName, AggregateDataObject aggObject)
		{
			Guard.VerifyArgumentNotNull(aggObject, nameof(aggObject));
			rmuseruisettings data = aggObject.GetDataObject<rmuseruisettings>();
			return new UserUISetting(dataSourceName, data);
		}

	}
}
