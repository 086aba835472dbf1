/*
 * Declares storage of per-user layout settings, keyed by data source, user, object type, object
 * key and layout type. It covers insert, update and delete, plus removal of a user's overrides for
 * a filter.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IUserLayoutSettingsDataAccess
    {
        IUserLayoutSettings GetUserLayoutSettings(string dataSourceName, long userNum, ObjectType objectType,
            long objectKey, LayoutType layoutType);
        /// <summary>
        /// Both writes take the blob text separately from the settings object.
        /// </summary>
        void InsertUserLayoutSettings(IUserLayoutSettings iUserLayoutSetting, string notEncodedBlobData);
        void UpdateUserLayoutSettings(IUserLayoutSettings iUserLayoutSetting, string notEncodedBlobData);
        bool DeleteUserLayoutSettings(IUserLayoutSettings iUserLayoutSetting);
        bool DeleteUserLayoutSettings(string dataSourceName, ObjectType type, long itemKey, long userNum,
            LayoutType layoutType, long blobNum);
        bool DeleteUserOverrides(string dataSourceName, long filterID, long usernum, FilterExecutionContext context);
    }
}
