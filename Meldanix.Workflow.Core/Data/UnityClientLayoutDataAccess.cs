/*
 * Reads and writes workflow canvas layouts of two kinds: per-user layouts keyed by user number and
 * layout type, and named layouts assigned to user groups. Both kinds keep their layout XML in a
 * cvswfuserlayoutdata blob through IBlobService and have rows in cvswfuserlayoutsettings. For
 * named layouts, a row's PRIORITY column holds the layout number, and the join queries use it to
 * link groups to layouts. Saves delete the old rows and blob, insert a new blob, persist the
 * setting and, for named layouts, add one row per group. LoadLayoutXmlData turns a blob number
 * back into a document and falls back to a default layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Workflow.Canvas;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;
using cvswfuserlayoutsettings = FenteLor.cvswfuserlayoutsettings;
using System.IO;
using System.Xml;
using Meldanix.Workflow.Core.Canvas;
using Meldanix.Workflow.Core.Services;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// Registered as a singleton, so one instance serves all callers. It keeps only the injected
    /// services and the static prebuilt queries, and each method opens its own database context.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(IUnityClientLayoutDataAccess))]
    internal class UnityClientLayoutDataAccess : DataAccessBase, IUnityClientLayoutDataAccess
    {

        #region cvswfnamedlayout queries

        /// <summary>
        /// Joins each named layout to the settings rows whose PRIORITY equals its layout number,
        /// then to the user's group memberships. A layout reached through several of the user's
        /// groups therefore comes back once per matching group.
        /// </summary>
        private static IQuery _cvsGetNamedLayoutSettingForUser =
            (Select
                .From<cvswfnamedlayout>()
                .InnerJoin<cvswfuserlayoutsettings>()
                .On
                .Column(cvswfnamedlayout.Columns.CVSWFLAYOUTNUM).Equals
                .Column(cvswfuserlayoutsettings.Columns.PRIORITY)
                .InnerJoin<userxusergroup>()
                .On
                .Column(cvswfuserlayoutsettings.Columns.USERGROUPNUM).Equals
                .Column(userxusergroup.Columns.USERGROUPNUM)
                .Where
                .Column(userxusergroup.Columns.USERNUM).Equals.Value).EndQuery;

        /// <summary>
        /// Left outer join, so named layouts with no group rows are still returned. Every column of
        /// both tables is selected, so each row can be split into both data objects.
        /// </summary>
        private static IQuery _cvsGetAllNamedLayoutSetting =
            (Select
                .Columns(cvswfuserlayoutsettings.Columns.All
                    , cvswfnamedlayout.Columns.All)
                .From<cvswfnamedlayout>()
                .LeftOuterJoin<cvswfuserlayoutsettings>()
                .On
                .Column(cvswfnamedlayout.Columns.CVSWFLAYOUTNUM).Equals
                .Column(cvswfuserlayoutsettings.Columns.PRIORITY)).EndQuery;

        /// <summary>
        /// Matches settings rows only by PRIORITY, which for named-layout rows is the layout number
        /// written by SaveNamedLayoutSetting.
        /// </summary>
        private static IQuery _getUserGroupsForNamedLayout =
            (Select
                .From<cvswfuserlayoutsettings>()
                .Where
                .Column(cvswfuserlayoutsettings.Columns.PRIORITY).Equals.Value).EndQuery;
        /// <summary>
        /// Removes the group rows of a named layout. DeleteNamedLayoutSetting runs it before
        /// deleting the layout row itself.
        /// </summary>
        private static IModifierQuery _deleteUserLayoutSettingByPriority =
            (Delete<cvswfuserlayoutsettings>.Where
                                            .Column(cvswfuserlayoutsettings.Columns.PRIORITY).Equals.Value).EndQuery;
        private static IModifierQuery _deleteNamedLayout =
            (Delete<cvswfnamedlayout>.Where
                                     .Column(cvswfnamedlayout.Columns.CVSWFLAYOUTNUM).Equals.Value)
            .EndQuery;
        #endregion

        #region cvswfnamedlayout queries
        private static IQuery _getNamedLayout =
            (Select
                .From<cvswfnamedlayout>()
                .Where
                .Column(cvswfnamedlayout.Columns.CVSWFLAYOUTNUM).Equals.Value).EndQuery;


        #endregion

        #region cvswfuserlayoutsettings
        private static IQuery _getUserLayoutByUser =
            (Select
                .From<cvswfuserlayoutsettings>()
                .Where
                .Column(cvswfuserlayoutsettings.Columns.USERNUM).Equals.Value).EndQuery;

        /// <summary>
        /// For per-user rows, PRIORITY is compared with the layout type value, so one user has at
        /// most one row per type after a save.
        /// </summary>
        private static IQuery _getUserLayoutByUserAndType =
            (Select
                .From<cvswfuserlayoutsettings>()
                .Where
                .Column(cvswfuserlayoutsettings.Columns.USERNUM).Equals.Value
                .And
                .Column(cvswfuserlayoutsettings.Columns.PRIORITY).Equals.Value).EndQuery;

        /// <summary>
        /// Used by CvsDeleteUserLayoutSetting with the setting's UserID and its Type cast to long.
        /// </summary>
        private static IModifierQuery _deleteUserLayoutSettingByUserAndPriority =
            (Delete<cvswfuserlayoutsettings>.Where
                .Column(cvswfuserlayoutsettings.Columns.USERNUM).Equals.Value
                .And
                .Column(cvswfuserlayoutsettings.Columns.PRIORITY).Equals.Value).EndQuery;


        #endregion

        private readonly IDataSourceProvider _dataSourceProvider;
        private readonly IBlobService _blobService;

        /// <summary>
        /// Both services are required. A null for either throws through Guard before any field is
        /// set.
        /// </summary>
        public UnityClientLayoutDataAccess(IDataSourceProvider dataSourceProvider, IBlobService blobService)
        {
            Guard.VerifyArgumentNotNull(dataSourceProvider, nameof(dataSourceProvider));
            Guard.VerifyArgumentNotNull(blobService, nameof(blobService));

            _dataSourceProvider = dataSourceProvider;
            _blobService = blobService;
        }

        /// <summary>
        /// Get all the user layout setting objects for the given user
        /// </summary>
        /// <param name="dataSourceName">Current data source name</param>
        /// <param name="userId">usernum for the user</param>
        /// <returns>Collection of user layout settings</returns>
        public ICoreObjectList<IUserLayoutSetting> GetAllUserLayoutSettings(string dataSourceName, long userId)
        {
            // The data source name must be non-blank and the user number positive, otherwise Guard
            // throws before any query runs.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(userId, nameof(userId));
            var aggregate = NewDatabaseContext(dataSourceName).Execute(_getUserLayoutByUser, userId);

            CoreObjectList<IUserLayoutSetting> layouts = new CoreObjectList<IUserLayoutSetting>();

            // Each row yields one UserLayoutSetting that gets this instance. When the user has no
            // rows, the list is returned empty rather than null.
            foreach (AggregateDataObject aggregateDataObject in aggregate)
            {
                cvswfuserlayoutsettings cvsobjcvsuserlayoutsetting =
                    aggregateDataObject.GetDataObject<cvswfuserlayoutsettings>();

                layouts.Add(new UserLayoutSetting(dataSourceName, cvsobjcvsuserlayoutsetting, this));
            }

            return layouts;
        }

        /// <summary>
        /// Get the user layout settings of the given user and the given type
        /// </summary>
        /// <param name="dataSourceName">Current data source name.</param>
        /// <param name="userId">Usernum for the user.</param>
        /// <param name="type">LayoutType.</param>
        /// <returns>The layout setting or null if no layout found for the given user and type.</returns>
        public IUserLayoutSetting GetUserLayoutSettings(string dataSourceName, long userId, LayoutType type)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(userId, nameof(userId));

            // Only the first matching row is used. SaveUserLayoutSetting deletes by the same user
            // and type before saving, so normally at most one row exists.
            AggregateDataObject aggregate =
                NewDatabaseContext(dataSourceName).Execute(_getUserLayoutByUserAndType, userId, type)
                                                  .FirstOrDefault();
            if (aggregate != null)
            {
                return new UserLayoutSetting(dataSourceName,
                                                  aggregate.GetDataObject<cvswfuserlayoutsettings>(),
                                                  this);
            }

            return null;
        }

        /// <summary>
        /// Save a setting into the database.
        /// </summary>
        public void SaveUserLayoutSetting(string dataSourceName, IUserLayoutSetting setting)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(setting, nameof(setting));

            // Existing rows for this user and type are removed first, so the save below leaves one
            // row per user and type. This also deletes the blob numbered setting.BlobNum, so a
            // new blob is inserted below.
            CvsDeleteUserLayoutSetting(dataSourceName, setting);
            // Clearing BlobNum after the delete keeps the deleted blob number from being reused.
            // The check below then inserts a new blob.
            setting.BlobNum = 0;

            // The stream from CreateLayoutBlobStream is disposed as soon as the blob call returns.
            using (System.IO.Stream blobStream = setting.CreateLayoutBlobStream())
            {
                if (setting.BlobNum == 0)
                {
                    setting.BlobNum = _blobService.InsertBlob<cvswfuserlayoutdata>(dataSourceName, blobStream);
                }
                else
                {
                    _blobService.UpdateBlob<cvswfuserlayoutdata>(dataSourceName, blobStream, setting.BlobNum);
                }
            }

            // The timestamp comes from the data source clock, not the local machine. Save() is
            // called only after BlobNum and LastUpdated are both set, so the stored row points at
            // the new blob.
            setting.LastUpdated = _dataSourceProvider.GetDataSource(dataSourceName).GetDataSourceTime();
            setting.Save();
        }

        /// <summary>
        /// Delete a user layout setting
        /// </summary>
        /// <param name="dataSourceName">Current data source name</param>
        /// <param name="setting">Setting object</param>
        public void CvsDeleteUserLayoutSetting(string dataSourceName, IUserLayoutSetting setting)
        {

            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(setting, nameof(setting));

            // A BlobNum of zero or less means no blob is stored, so only the settings rows are
            // deleted.
            if (setting.BlobNum > 0)
            {
                _blobService.DeleteBlob<cvswfuserlayoutdata>(dataSourceName, setting.BlobNum);
            }

            var databaseContext = NewDatabaseContext(dataSourceName);
            // Deletes every row for this user and type, not only the one the setting was loaded
            // from.
            databaseContext.Execute(_deleteUserLayoutSettingByUserAndPriority, setting.UserID, (long)setting.Type);
        }
        /// <summary>
        /// Get named Layout setting for a give user.
        /// </summary>
        /// <param name="dataSourceName">Current data source name.</param>
        /// <param name="usernum">Usernum for the user.</param>
        /// <returns>List of INamedLayoutSetting(s)</returns>
        public ICoreObjectList<INamedLayoutSetting> GetNamedLayoutSettingsForUser(string dataSourceName,
            long usernum)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(usernum, nameof(usernum));

            CoreObjectList<INamedLayoutSetting> setting = new CoreObjectList<INamedLayoutSetting>();
            var aggregates = NewDatabaseContext(dataSourceName).Execute(_cvsGetNamedLayoutSettingForUser, usernum);
            // Holds the layout numbers already added, so a layout shared with several of the
            // user's groups is listed once. For example, rows for layouts 5, 5 and 7 give two
            // settings, 5 and 7.
            HashSet<long> list = new HashSet<long>();

            foreach (AggregateDataObject aggregateDataObject in aggregates)
            {
                cvswfnamedlayout cvsobjcvsnamedlayoutsetting =
                    aggregateDataObject.GetDataObject<cvswfnamedlayout>();

                if (!list.Contains(cvsobjcvsnamedlayoutsetting.cvswflayoutnum))
                {
                    setting.Add(new NamedLayoutSetting(dataSourceName, cvsobjcvsnamedlayoutsetting, this));
                    list.Add(cvsobjcvsnamedlayoutsetting.cvswflayoutnum);
                }
            }

            return setting;
        }

        /// <summary>
        /// Get all named layouts with usergroup numbers.
        /// </summary>
        /// <param name="dataSourceName">Current data source name</param>
        /// <returns>List of INamedLayoutSetting(s) with UserGroupNums</returns>
        public ICoreObjectList<INamedLayoutSetting> GetAllNamedLayouts(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            // Maps a layout number to its setting and the groups collected so far, because the
            // join returns one row per group of each layout.
            var layouts = new Dictionary<long, KeyValuePair<INamedLayoutSetting, List<long>>>();
            var aggregates = NewDatabaseContext(dataSourceName).Execute(_cvsGetAllNamedLayoutSetting);

            foreach (AggregateDataObject aggregateDataObject in aggregates)
            {
                cvswfnamedlayout cvsdobjnamedlayout =
                    aggregateDataObject.GetDataObject<cvswfnamedlayout>();
                cvswfuserlayoutsettings cvsdobjuserlayoutsetting =
                    aggregateDataObject.GetDataObject<cvswfuserlayoutsettings>();

                // The first row seen for a layout creates its setting and an empty group list.
                // Later rows reuse that entry through kvp.
                if (!layouts.TryGetValue(cvsdobjnamedlayout.cvswflayoutnum,
                    out System.Collections.Generic.KeyValuePair<INamedLayoutSetting, List<long>> kvp))
                {
                    INamedLayoutSetting layoutSetting =
                        new NamedLayoutSetting(dataSourceName, cvsdobjnamedlayout, this);
                    List<long> usergroups = new List<long>();
                    kvp = new KeyValuePair<INamedLayoutSetting, List<long>>(layoutSetting, usergroups);
                    layouts.Add(cvsdobjnamedlayout.cvswflayoutnum, kvp);
                }

                // Adds a group only when the settings row really belongs to this layout and names
                // a positive group. Layouts without group rows end with an empty list. For
                // example, rows (5, group 2), (5, group 3) and (7, no match) give layout 5 the
                // groups [2, 3] and layout 7 the groups [].
                if (cvsdobjnamedlayout.cvswflayoutnum == cvsdobjuserlayoutsetting.priority &&
                    cvsdobjuserlayoutsetting.usergroupnum > 0)
                {
                    kvp.Value.Add(cvsdobjuserlayoutsetting.usergroupnum);
                }
            }

            CoreObjectList<INamedLayoutSetting> output = new CoreObjectList<INamedLayoutSetting>();

            foreach (var kvp in layouts.Values)
            {
                // UserGroups is assigned only after every row has been read, so each setting
                // receives its complete list.
                kvp.Key.UserGroups = kvp.Value;
                output.Add(kvp.Key);
            }

            return output;
        }

        /// <summary>
        /// Get a named layout.
        /// </summary>
        /// <param name="dataSourceName">Current data source name</param>
        /// <param name="layoutId">Layout id</param>
        /// <returns>INamedLayoutSetting</returns>
        public INamedLayoutSetting GetNamedLayout(string dataSourceName, long layoutId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(layoutId, nameof(layoutId));

            // Returns null when no layout row has this number.
            AggregateDataObject dataObject =
                NewDatabaseContext(dataSourceName).Execute(_getNamedLayout, layoutId).FirstOrDefault();
            if (dataObject != null)
            {
                return new NamedLayoutSetting(dataSourceName,
                    dataObject.GetDataObject<cvswfnamedlayout>(),
                    this);
            }

            return null;
        }

        /// <summary>
        /// Save a named layout and applicable user groups
        /// </summary>
        /// <param name="dataSourceName">Current data source name</param>
        /// <param name="setting">Setting object</param>
        /// <returns>Layout id e.g) cvswfnamedlayout.cvswflayoutnum</returns>
        public long SaveNamedLayoutSetting(string dataSourceName, INamedLayoutSetting setting)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(setting, nameof(setting));


            // Deletes the layout's blob, its group rows and its layout row, so the steps below
            // rebuild all of them from the setting.
            DeleteNamedLayoutSetting(dataSourceName, setting);
            setting.BlobNum = 0;

            using (System.IO.Stream blobStream = setting.CreateLayoutBlobStream())
            {
                if (setting.BlobNum == 0)
                {
                    setting.BlobNum = _blobService.InsertBlob<cvswfuserlayoutdata>(dataSourceName, blobStream);
                }
                else
                {
                    _blobService.UpdateBlob<cvswfuserlayoutdata>(dataSourceName, blobStream, setting.BlobNum);
                }
            }

            // The group rows are inserted after Save(), and each carries setting.ID as its
            // PRIORITY. This is the link the named-layout join queries follow.
            setting.Save();

            var databaseContext = NewDatabaseContext(dataSourceName);
            // One row per entry in UserGroups. Duplicate group numbers produce duplicate rows, and
            // an empty list leaves the layout without groups.
            foreach (long userGroup in setting.UserGroups)
            {
                cvswfuserlayoutsettings dobj = new cvswfuserlayoutsettings()
                {
                    usergroupnum = userGroup,
                    priority = setting.ID,
                    lastupdated = _dataSourceProvider.GetDataSource(dataSourceName).GetDataSourceTime(),
                    flags = FlagUtility.SetFlag(0L, LayoutSettingFlag.IsNamedLayout, true)
                };

                databaseContext.Insert(dobj);
            }
            // The returned ID is the value stored in each group row's PRIORITY.
            return setting.ID;
        }

        /// <summary>
        /// Delete a given named layout setting.
        /// </summary>
        /// <param name="dataSourceName">Current data source name</param>
        /// <param name="setting">Setting object</param>
        public void DeleteNamedLayoutSetting(string dataSourceName, INamedLayoutSetting setting)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(setting, nameof(setting));

            DatabaseContext dbc = NewDatabaseContext(dataSourceName);
            // With no blob (BlobNum of zero or less), only the database rows are removed.
            if (setting.BlobNum > 0)
            {
                _blobService.DeleteBlob<cvswfuserlayoutdata>(dataSourceName, setting.BlobNum);
            }
            
            // Group rows are deleted before the named layout row, using the same setting.ID for
            // both queries.
            dbc.Execute(_deleteUserLayoutSettingByPriority, setting.ID);
            dbc.Execute(_deleteNamedLayout, setting.ID);
            
        }
        /// <summary>
        /// Gets the user groups for named layout.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="layoutId">The layout identifier.</param>
        public IEnumerable<long> GetUserGroupsForNamedLayout(string dataSourceName, long layoutId)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(layoutId, nameof(layoutId));

            var aggregates = NewDatabaseContext(dataSourceName).Execute(_getUserGroupsForNamedLayout, layoutId);
            foreach (AggregateDataObject aggregateDataObject in aggregates)
            {
                cvswfuserlayoutsettings cvsobjcvsuserlayoutsetting =
                    aggregateDataObject.GetDataObject<cvswfuserlayoutsettings>();

                yield return cvsobjcvsuserlayoutsetting.usergroupnum;
            }

        }

        /// <summary>
        /// Load Layout Xml data from dataSource
        /// </summary>
        /// <returns>Layout xml document</returns>
        public XmlDocument LoadLayoutXmlData(string dataSourceName, long obblobnum)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // A blob number of zero is allowed and means no stored layout, so the default document
            // is returned.
            Guard.DoNotVerify(obblobnum);

            XmlDocument xmldoc = new XmlDocument();
            // Setting XmlResolver to null stops the document from resolving external resources
            // while it loads.
            xmldoc.XmlResolver = null; // For security.
            if (obblobnum != 0)
            {
                // If the stored layout blob cannot be read, load the default layout,
                // which would discard the old layout.
                try
                {
                    using (var blobStream = _blobService.ReadBlob<cvswfuserlayoutdata>(dataSourceName, obblobnum))
                    {
                        // Reads the whole blob into memory. A length above int.MaxValue makes
                        // Convert.ToInt32 throw, and that exception is caught below like any other
                        // read failure.
                        byte[] xmlBytes = new BinaryReader(blobStream).ReadBytes(Convert.ToInt32(blobStream.Length));
                        // The blob bytes are decoded as UTF-8 before the text is parsed.
                        string xmlstring = Encoding.UTF8.GetString(xmlBytes);
                        xmldoc.SecureLoadXml(xmlstring);
                    }
                }
                catch
                {
                }
            }

            // Builds the default layout when no blob was read, when reading or parsing failed, or
            // when the root element is not named Layout. For example, a document whose root is
            // Settings is replaced as well.
            if (xmldoc.DocumentElement == null || xmldoc.DocumentElement.Name != "Layout")
            {
                // RemoveAll clears whatever was partly loaded, so the new root is the document's
                // only element.
                xmldoc.RemoveAll();
                XmlElement root = xmldoc.CreateElement("Layout");
                // Convert.ToString on a bool gives "False" or "True", so the default root is
                // Layout with isRelatedViewerVisible="False", isPrimaryViewerVisible="True" and
                // hasFloatingWindows="False".
                root.SetAttribute("isRelatedViewerVisible", Convert.ToString(false));
                root.SetAttribute("isPrimaryViewerVisible", Convert.ToString(true));
                root.SetAttribute("hasFloatingWindows", Convert.ToString(false));
                xmldoc.AppendChild(root);
            }
            return xmldoc;
        }
    }
}
