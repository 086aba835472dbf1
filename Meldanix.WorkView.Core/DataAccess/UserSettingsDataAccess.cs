/*
 * Reads, inserts, updates and deletes rows of the rmusersettings table, each identified by object
 * type, object key, user number and setting type. Every method opens a new database context for
 * the named data source, so no connection state is kept between calls. The select and delete
 * queries are built once per instance and reused. The update query is rebuilt on each call because
 * it embeds a copy of the setting's data object. Query values are bound by position, so the
 * arguments passed to Execute must follow the order of the Value placeholders in each query.
 */
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using rmusersettings = FenteLor.rmusersettings;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{
    /// <summary>
    /// Implementation of <see cref="IUserSettingsDataAccess" />.
    /// </summary>
    internal class UserSettingsDataAccess : DataAccessBase<rmusersettings>, IUserSettingsDataAccess
    {
        /// <summary>
        /// Delete query with four positional placeholders in the order object type, object key,
        /// user number, setting type; DeleteUserSettings passes its arguments in exactly this
        /// order.
        /// </summary>
        private IModifierQuery _deleteUserSettings =
            Delete<rmusersettings>.Where                                                                                             //  delete 
                 .Column(rmusersettings.Columns.RMOBJECTTYPE) 
                     .Equals.Value                                                                                                   //  where rmobjecttype = @p1
                .And.Column(rmusersettings.Columns.RMOBJECTKEY) 
                     .Equals.Value                                                                                                   //   and rmobjectkey = @p2
                .And.Column(rmusersettings.Columns.USERNUM) 
                     .Equals.Value                                                                                                   //   and usernum = @p3
                .And.Column(rmusersettings.Columns.SETTINGTYPE) 
                     .Equals.Value                                                                                                   //   and settingtype = @p4
                .EndQuery;

        /// <summary>
        /// The placeholder order here differs from the delete query: object type, user number,
        /// object key, setting type. Binding in any other order would compare values against the
        /// wrong columns.
        /// </summary>
        private IQuery _getUserSettings = Select.From<rmusersettings>().Where.Column(rmusersettings.Columns.RMOBJECTTYPE).Equals.Value
                        .And.Column(rmusersettings.Columns.USERNUM).Equals.Value
                        .And.Column(rmusersettings.Columns.RMOBJECTKEY).Equals.Value
                        .And.Column(rmusersettings.Columns.SETTINGTYPE).Equals.Value.EndQuery;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSettingsDataAccess" /> class.
        /// </summary>
        /// <param name="dbCommandDataAccess">The reference to the DBCommandDataAccess.</param>
        public UserSettingsDataAccess(IDBCommandDataAccess dbCommandDataAccess)
            : base(dbCommandDataAccess)
        {
        }

        /// <inheritdoc />
        public void InsertUserSettings(IUserSettings userSetting)
        {
            // Both the setting and its data source name are checked before a context is opened, so
            // invalid input fails without touching the database.
            Guard.VerifyArgumentNotNull(userSetting, nameof(userSetting));

            string dataSourceName = userSetting.DataSourceName;
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var db = GetNewDatabaseContext(dataSourceName);
            // The row written is a copy taken from the setting, not the setting object itself.
            var rmUserSettings = userSetting.GetDataObjectCopy();
            db.Insert(rmUserSettings, false);
        }

        /// <inheritdoc />
        public void UpdateUserSettings(IUserSettings userSetting)
        {
            Guard.VerifyArgumentNotNull(userSetting, nameof(userSetting));

            string dataSourceName = userSetting.DataSourceName;
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            var db = GetNewDatabaseContext(dataSourceName);

            // The SET values come from a fresh copy of the data object. The WHERE clause matches
            // the four key columns in the order object type, object key, setting type, user
            // number, which the Execute call below follows.
            var query = Update<rmusersettings>.Set
                           .DataObject(userSetting.GetDataObjectCopy())
                               .Where.Column(rmusersettings.Columns.RMOBJECTTYPE).Equals.Value
                                    .And.Column(rmusersettings.Columns.RMOBJECTKEY).Equals.Value
                                        .And.Column(rmusersettings.Columns.SETTINGTYPE).Equals.Value
                                            .And.Column(rmusersettings.Columns.USERNUM).Equals.Value
                           .EndQuery;

            db.Execute(query, userSetting.ObjectType, userSetting.ObjectKey, userSetting.SettingType, userSetting.UserNum);
        }


        /// <inheritdoc />
        public bool DeleteUserSettings(IUserSettings userSetting) => DeleteUserSettings(userSetting.DataSourceName, 
                                                                                        userSetting.UserNum,
                                                                                        userSetting.ObjectType,
                                                                                        userSetting.ObjectKey,
                                                                                        userSetting.SettingType);

        /// <inheritdoc />
        public bool DeleteUserSettings(string dataSourceName, long userNum, ObjectType type, long itemKey, string settingType)
        {
            var context = GetNewDatabaseContext(dataSourceName);
            var rows = context.Execute(_deleteUserSettings, type, itemKey, userNum, settingType);
            // True when at least one row matched all four key values; zero affected rows, meaning
            // no such setting existed, gives false.
            return rows > 0;
        }

        /// <inheritdoc />
        public IUserSettings GetUserSettings(string dataSourceName, long userNum, ObjectType objectType, long objectKey,
            string settingType)
        {
            var context = GetNewDatabaseContext(dataSourceName);
            // Only the first returned row is used, and the object type is bound as its integer
            // value.
            AggregateDataObject setting = context.Execute(_getUserSettings, (int)objectType, userNum, objectKey, settingType)
                                                 .FirstOrDefault();
            // No matching row yields null rather than an empty settings object.
            if (setting == null)
                return null;

            return new UserSettings(dataSourceName, setting.GetDataObject<rmusersettings>());
        }
    }
}
