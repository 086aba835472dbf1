/*
 * Stores per-user settings keyed by data source, user, object type, object key and setting type.
 * AddOrUpdateSettings asks the settings provider for an existing match. It then either changes
 * that match's value and updates it, or builds a new row and inserts it, and returns the resulting
 * settings either way. Deletes and session overloads pass straight through, the session supplying
 * the data source name and user ID.
 */
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
	public class UserSettingsService : IUserSettingsService
	{
		private readonly ILegacyWorkView _legacyWorkView;
		private readonly IUserSettingsDataAccess _userSettingsDataAccess;
		private readonly IUserSettingsProvider _userSettingsProvider;

		public UserSettingsService(ILegacyWorkView legacyWorkView, IUserSettingsDataAccess userSettingsDataAccess,
			IUserSettingsProvider userSettingsProvider )
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull( legacyWorkView, nameof(legacyWorkView) );
			Meldanix.Common.Guard.VerifyArgumentNotNull( userSettingsDataAccess, nameof(userSettingsDataAccess) );
			Meldanix.Common.Guard.VerifyArgumentNotNull( userSettingsProvider, nameof(userSettingsProvider) );
			this._legacyWorkView = legacyWorkView;
			this._userSettingsProvider = userSettingsProvider;
			this._userSettingsDataAccess = userSettingsDataAccess;
		}
		#region UserSettings 
		public IUserSettings AddOrUpdateSettings( string dataSourceName, long userID, ObjectType objectType, long objectKey, string settingType, string value )
		{
			// A null result means no setting exists yet for this combination.
			var existingSettings = _userSettingsProvider.GetExistingSettings( dataSourceName, userID, objectType, objectKey, settingType );
			if( existingSettings != null )
			{
				// The found object is changed in place, so the caller receives the same instance
				// the provider returned, now holding the new value.
				updateExistingSettings( existingSettings, value );
				return existingSettings;
			}
			return createNewSettings( dataSourceName, userID, objectType, objectKey, settingType, value );
		}

		public IUserSettings AddOrUpdateSettings( ISession session, Meldanix.WorkView.ObjectType objectType, long objectKey, string settingType, string value )
		{
			return AddOrUpdateSettings( session.DataSourceName, session.UserID, objectType, objectKey, settingType, value );
		}

		private void updateExistingSettings( IUserSettings existingSettings, string value )
		{
			// The guard throws if no settings object is passed, before any value is set.
			Meldanix.Common.Guard.VerifyArgumentNotNull( existingSettings, nameof(existingSettings) );
			existingSettings.SettingValue = value;
			_userSettingsDataAccess.UpdateUserSettings( existingSettings );
		}

		private IUserSettings createNewSettings( string dataSourceName, long userID, ObjectType objectType, long objectKey, string settingType, string value )
		{
			// The new row carries the full key combination plus the value; it is wrapped with the
			// data source name before being inserted.
			var userSettingsDao = new rmusersettings
			{
				rmobjecttype = (long)objectType,
				rmobjectkey = objectKey,
				settingtype = settingType,
				usernum = userID,
				rmsettingvalue = value
			};


			IUserSettings settings = new UserSettings(dataSourceName, userSettingsDao);
			_userSettingsDataAccess.InsertUserSettings( settings );
			return settings;
		}

		public bool DeleteSettings( IUserSettings userSettings )
		{
			// The result is whatever the data access reports for the delete.
			return _userSettingsDataAccess.DeleteUserSettings( userSettings );
		}

		public bool DeleteSettings( string dataSourceName, long userID, ObjectType objectType, long objectKey, string settingType )
		{
			return _userSettingsDataAccess.DeleteUserSettings( dataSourceName, userID, objectType, objectKey, settingType );
		}

		public bool DeleteSettings( ISession session, ObjectType objectType, long objectKey, string settingType )
		{
			return this.DeleteSettings( session.DataSourceName, session.UserID, objectType, objectKey, settingType );
		}


		#endregion
	}
}
