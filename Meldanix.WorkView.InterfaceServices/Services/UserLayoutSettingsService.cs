using System;
using System.Collections.Generic;
using Meldanix;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Meldanix.WorkView.Providers;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.Services
{
    /// <summary>
    /// The service will manage persisting and reading column layouts for different object types.
    /// </summary>
    internal class UserLayoutSettingsService : IUserLayoutSettingsService
    {
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IUserLayoutSettingsDataAccess _userLayoutSettingsDataAccess;
        private readonly IUserLayoutSettingsProvider _userLayoutSettingsProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        public UserLayoutSettingsService(
            ILegacyWorkView legacyWorkView,
            IUserLayoutSettingsDataAccess userLayoutSettingsDataAccess,
            IUserLayoutSettingsProvider userLayoutSettingsProvider)
        {
            Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));
            Guard.VerifyArgumentNotNull(userLayoutSettingsDataAccess, nameof(userLayoutSettingsDataAccess));
            Guard.VerifyArgumentNotNull(userLayoutSettingsProvider, nameof(userLayoutSettingsProvider));

            _legacyWorkView = legacyWorkView;
            _userLayoutSettingsDataAccess = userLayoutSettingsDataAccess;
            _userLayoutSettingsProvider = userLayoutSettingsProvider;
        }

        #region Filter Layout Method Implementations
        /// <summary>
        /// Save the Filter Layout created by a user.  If there is no existing UserLayoutSettings, create them.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="userID">UserID whose column layout must be persisted</param>
        /// <param name="filterID">FilterID of the currently displayed filter</param>
        /// <param name="context">FilterExecutionContext calling the save</param>
        /// <param name="columnModels">Filter layout to save</param>
        public void SaveFilterLayoutSettings(string dataSourceName, long userID, long filterID, FilterExecutionContext context, IEnumerable<IFilterUserOverrideModel> columnModels)
        {
            LayoutType layoutType = WorkViewUtilities.GetLayoutTypeForExecutionContext(context);
            // Only the four filter layout types may be saved through this method; any other
            // execution context throws before anything is written.
            if (!IsFilterLayoutType(layoutType))
            {
                throw new Exception($"The layout type {layoutType} is not a filter layout type.");
            }
            // The column models are serialized to an XML string; the data access layer receives it
            // unencoded.
            string notEncodedBlobData = _legacyWorkView.ElementList_GetXmlString(columnModels);
            AddOrUpdateSettings(dataSourceName, userID, ObjectType.Filter, filterID, layoutType, notEncodedBlobData);
        }
        #endregion

        #region Common Method Implementations
        /// <summary>
        /// One settings row is kept per user, object type, object key and layout type: an existing
        /// row is overwritten, otherwise a new one is inserted.
        /// </summary>
        private IUserLayoutSettings AddOrUpdateSettings(string dataSourceName, long userID, ObjectType objectType, long objectKey, LayoutType layoutType, string notEncodedBlobData)
        {
            // The lookup and the insert are separate calls, so two concurrent first saves can both
            // reach the insert.
            IUserLayoutSettings existingSettings = _userLayoutSettingsProvider.GetExistingSettings(dataSourceName, userID, objectType, objectKey, layoutType);

            if (existingSettings != null)
            {
                UpdateExistingLayoutSettings(dataSourceName, existingSettings, notEncodedBlobData);
                return existingSettings;
            }

            return CreateNewLayoutSettings(dataSourceName, userID, objectType, objectKey, layoutType, notEncodedBlobData);
        }

        /// <summary>
        /// Updates an object's layout settings for the current user.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="existingSettings">Settings to update</param>
        /// <param name="notEncodedBlobData">Blob to save</param>
        private void UpdateExistingLayoutSettings(string dataSourceName, IUserLayoutSettings existingSettings, string notEncodedBlobData)
        {
            Guard.VerifyArgumentNotNull(existingSettings, nameof(existingSettings));
            _userLayoutSettingsDataAccess.UpdateUserLayoutSettings(existingSettings, notEncodedBlobData);
        }

        /// <summary>
        /// Creates a user setting for the first time.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="userID">UserID whose column layout must be persisted</param>
        /// <param name="objectType">Object type of the currently displayed object</param>
        /// <param name="objectKey">ObjectID of the currently displayed object</param>
        /// <param name="layoutType">Layout type of the settings to create</param>
        /// <param name="notEncodedBlobData">Blob to save</param>
        /// <returns>A new user layout setting instance</returns>
        private IUserLayoutSettings CreateNewLayoutSettings(string dataSourceName, long userID, ObjectType objectType, long objectKey, LayoutType layoutType, string notEncodedBlobData)
        {
            rmuserlayoutsettings settingSchema = new rmuserlayoutsettings();
            settingSchema.rmobjecttype = (long)objectType;
            settingSchema.rmobjectkey = objectKey;
            settingSchema.layouttype = (long)layoutType;
            settingSchema.usernum = userID;
            // The blob is not set on the schema here; it goes to the insert call alongside the
            // settings.
            settingSchema.lastupdated = DateTime.Now;

            IUserLayoutSettings newSetting = new UserLayoutSettings(dataSourceName, settingSchema);
            _userLayoutSettingsDataAccess.InsertUserLayoutSettings(newSetting, notEncodedBlobData);
            return newSetting;
       }

        #region Delete
        /// <summary>
        /// Deletes a settings for an object
        /// </summary>
        /// <param name="dataSourceName">DataSourceName</param>
        /// <param name="userID">User ID whose setting is to be deleted</param>
        /// <param name="filterID">FilterID for which the user settings are to be deleted</param>
        /// <param name="context">Filter execution context</param>
        /// <returns>Boolean to tell whether the filter was deleted or not</returns>
        public bool DeleteFilterLayoutSettings(string dataSourceName, long userID, long filterID, FilterExecutionContext context)
        {
            var layoutType = WorkViewUtilities.GetLayoutTypeForExecutionContext(context);
            return DeleteSettings(dataSourceName, userID, ObjectType.Filter, filterID, layoutType);
        }

        /// <summary>
        /// Deletes a settings for an object
        /// </summary>
        /// <param name="dataSourceName">DataSourceName</param>
        /// <param name="userID">User ID whose setting is to be deleted</param>
        /// <param name="objectType">Object type under which to delete settings</param>
        /// <param name="objectKey">Object key corresponding to object type (Class ID for classes, etc...)</param>
        /// <param name="layoutType">Layout type under which to delete settings</param>
        /// <returns>Boolean to tell whether any settings were deleted or not</returns>
        private bool DeleteSettings(string dataSourceName, long userID, ObjectType objectType, long objectKey,
            LayoutType layoutType)
        {
            // The result reports only the new table; rows removed from the legacy table do not
            // make it true.
            bool deleted = false;
            IUserLayoutSettings existingSettings;
            //Till the filter layout settings are also migrated to the new table, delete legacy table too.
            if (objectType == ObjectType.Filter)
            {
                // Legacy overrides are cleared before the new table is checked, so they are
                // removed even when no new-style row exists.
                deleteLegacyFilterSettings(dataSourceName, userID, objectKey, layoutType);
            }

            existingSettings = _userLayoutSettingsProvider.GetExistingSettings(dataSourceName, userID, objectType, objectKey, layoutType);

            if (existingSettings != null)
            {
                _userLayoutSettingsDataAccess.DeleteUserLayoutSettings(existingSettings);
                deleted = true;
            }
            return deleted;
        }


        /// <summary>
        /// Deletes settings from the legacy filter overrides table - to be deleted once filter layout settings are migrated to the new table.
        /// </summary>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="userID">User ID whose settings must be deleted</param>
        /// <param name="filterID">Filter ID for which the settings must be deleted for the user</param>
        /// <param name="layoutType">Layout type of the settings to delete</param>
        private void deleteLegacyFilterSettings(string dataSourceName, long userID, long filterID, LayoutType layoutType)
        {
            // The layout type is mapped back to an execution context because the legacy table is
            // keyed by context.
            FilterExecutionContext context = WorkViewUtilities.GetExecutionContextForLayoutType(layoutType);

            _userLayoutSettingsDataAccess.DeleteUserOverrides(dataSourceName, filterID, userID, context);
        }
        #endregion
        private bool IsFilterLayoutType(LayoutType layoutType)
        {
            switch (layoutType)
            {
                case LayoutType.FilterView:
                case LayoutType.FilterEdit:
                case LayoutType.WebFilterView:
                case LayoutType.WebFilterEdit:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
        #endregion
    }
}
