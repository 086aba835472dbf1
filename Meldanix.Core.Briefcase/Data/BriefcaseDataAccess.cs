/*
 * Reads and replaces the stored configuration of field applications through the DataAccessBase
 * operation layer: import types, document types, keyword sets, user mappings, keyword sync sets,
 * user groups, workflow queues, settings and the application record itself. Each getter builds a
 * where clause on the field application id and selects a typed result. Most setters follow a
 * delete-then-insert pattern, clearing every row for that id before inserting the supplied items.
 * Single-field changes to the application record load it, set one property and update the whole
 * row. Constructing an instance first checks, under a shared lock, that two fixed application
 * records exist and inserts any that are absent.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Impersonation;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.Core;
using Meldanix.Core.Forms;
using Meldanix.Core.Forms.Data;


namespace Meldanix.Core.Briefcase.Data
{
    public class BriefcaseDataAccess : DataAccessBase
    {
        #region Statics

        /// <summary>
        /// Built once in the static constructor. It has two value placeholders, bound in order to
        /// the field application id and then the feature type, which is the order GetSyncKeySets
        /// passes them.
        /// </summary>
        static private readonly IQuery KeysetsToSyncForFieldApplicationQuery;
        /// <summary>
        /// Shared by every instance, so the constructor's existence check and inserts run for one
        /// construction at a time across the process. Without it, two threads could both find a
        /// record missing and insert it twice.
        /// </summary>
        static private readonly object _verifierSyncLock = new object();

        static BriefcaseDataAccess()
        {
            KeysetsToSyncForFieldApplicationQuery = Select.From<fappfeaturesync>()
                .Where.Column(fappfeaturesync.Columns.FIELDAPPID).Equals.Value
                .And.Column(fappfeaturesync.Columns.FEATURETYPE).Equals.Value
                .EndQuery;
        }

        #endregion

        /// <summary>
        /// Every construction reads the full application list from the datasource before returning,
        /// so each new instance costs at least one database round trip.
        /// </summary>
        public BriefcaseDataAccess(string datasource) : base(datasource)
        {
            lock (_verifierSyncLock)
            {
                // The list is read once before both checks, so the second check does not see an
                // insert made by the first. That causes no harm here because the two ids differ.
                FieldApplicationList appList = GetFieldApplications();
                if (appList.Find(1) == null)
                {//if 1 isn't found, add it in
                    this.InsertFieldApplication(new FieldApplication() { ID = 1, Name = "Mirorio Healthcare" });
                }
                if (appList.Find(4) == null)
                {//if 4 isn't found, add it in
                    this.InsertFieldApplication(new FieldApplication() { ID = 4, Name = "Folios" });
                }
            }
        }



        #region FieldApplicationDataAccess.cs Migration

        internal FieldApplicationList GetFieldApplications()
        {
            return NewDataOperation().SelectList<FieldApplicationList>();
        }

        /// <summary>
        /// The left outer join keeps import-type rows that reference no form. For such rows the
        /// form columns have no match, which is why GetImportTypes reads the form name only when
        /// ufformnum is nonzero.
        /// </summary>
        private static readonly IQuery GetImportTypesQuery = Select.Columns(ufform.Columns.All, fappimporttypes.Columns.All)
               .From<fappimporttypes>()
               .LeftOuterJoin<ufform>().On.Column(ufform.Columns.UFFORMNUM).Equals.Column(fappimporttypes.Columns.UFFORMNUM)
               .Where.Column(fappimporttypes.Columns.FIELDAPPID).Equals.Value
               .EndQuery;

        public FieldApplicationImportTypeList GetImportTypes(Session session, long fappid)
        {
            // fappid binds to the query's single value placeholder. Each result row carries both
            // the form and the import-type data objects.
            IEnumerable<AggregateDataObject> result = GetImportTypesQuery.ExecuteList(this.NewDataOperation(), fappid);
            FieldApplicationImportTypeList l = new FieldApplicationImportTypeList();

            foreach (var rowValue in result)
            {
                ufform f = rowValue.GetDataObject<ufform>();
                fappimporttypes t = rowValue.GetDataObject<fappimporttypes>();

                // The name stays empty for rows with ufformnum 0. Otherwise the stored form name
                // is used, unless a localized entry exists for this datasource and form number, in
                // which case its translated value replaces it.
                string name = "";
                if (t.ufformnum != 0)
                {
                    name = f.formname;
                    var local = LocalizedConfigItem.GetLocalizedName(session.DataSourceName, ConfigurationItemType.Form, f.ufformnum);
                    if (local != null)
                    {
                        name = local.TranslatedValue;
                    }
                }
                DocumentType dt = null;
                // Users holding the CreateDocTypes right look the type up in the list fetched by
                // datasource name. Everyone else looks it up in the list fetched through their
                // session.
                if (User.AccessPermissions(session, ConfigurationRight.CreateDocTypes))
                {
                    dt = DocumentType.GetDocumentTypes(session.DataSourceName).Find(t.itemtypenum);
                }
                else
                {
                    dt = DocumentType.GetDocumentTypes(session).Find(t.itemtypenum);
                }
                FieldApplicationImportType fa = new FieldApplicationImportType(t, dt, name);
                l.Add(fa);
            }

            return l;
        }

        /// <summary>
        /// Replaces all import-type rows for fappid with the supplied ones. The delete runs before
        /// validation, so an entry rejected by the form check is dropped from storage rather than
        /// kept from before. An empty sequence leaves the application with no import types.
        /// </summary>
        internal void SetImportTypes(Session session, long fappid, IEnumerable<FieldApplicationImportType> importtypes)
        {
            //assert that the passed in form types are real forms
            var dal = new UnityFormDataAccess(this.DataSourceName);

            var where = new WhereClause();
            where.Add(fappimporttypes.Columns.FIELDAPPID, fappid);
            DataOperation op = NewDataOperation();
            op.Delete<FieldApplicationImportType>(where);
            foreach (FieldApplicationImportType t in importtypes)
            {
                // Only insert into the fieldappimporttypes table, if the form contained in that object is actually a form in the DB
                if (t.Category != FieldApplicationImportType.FieldImportCategory.UnityForms || dal.GetForm(t.UnityFormID, false) != null)
                {
                    op.Insert(t);
                }
            }
        }

        #endregion

        #region FieldApplicationDoctypeDataAccess.cs Migration

        /// <summary>
        /// Returns every fappdoctypes row stored for fappid as a typed list.
        /// </summary>
        internal FieldDocumentTypeList GetDocumentTypes(Session session, long fappid)
        {
            var where = new WhereClause();
            where.Add(fappdoctypes.Columns.FIELDAPPID, fappid);

            DataOperation op = NewDataOperation();
            op.Tag = session; //this allows us to get the record type team info for the rows

            return op.SelectList<FieldDocumentTypeList>(where);
        }

        /// <summary>
        ///  delete all previous documents/pages associated with a field application and replace them with whatever we've got
        /// </summary>
        internal void SetDocumentTypes(Session session, long fappid, IEnumerable<FieldDocumentType> doctypes)
        {
            var where = new WhereClause();
            where.Add(fappdoctypes.Columns.FIELDAPPID, fappid);

            DataOperation op = NewDataOperation();
            op.Delete<FieldDocumentType>(where);
            // Each item is inserted as given. An empty sequence leaves the application with no
            // document types after the delete.
            foreach (FieldDocumentType d in doctypes)
            {
                op.Insert<FieldDocumentType>(d);
            }
        }

        #endregion

        #region FieldApplicationKeysetDataAccess.cs Migration

        /// <summary>
        /// Uses Select rather than SelectList, so a single keyword set comes back for the
        /// application.
        /// </summary>
        public FieldApplicationKeywordSet GetKeyset(Session session, long fappid)
        {
            var where = new WhereClause();
            where.Add(fappkeysets.Columns.FIELDAPPID, fappid);

            DataOperation op = NewDataOperation();
            op.Tag = session;
            return op.Select<FieldApplicationKeywordSet>(where);
        }

        /// <summary>
        /// Each call stores exactly one keyword set: every existing row for fappid is deleted, then
        /// faks is inserted.
        /// </summary>
        public void SetKeyset(Session session, long fappid, FieldApplicationKeywordSet faks)
        {
            var where = new WhereClause();
            where.Add(fappkeysets.Columns.FIELDAPPID, fappid);

            DataOperation op = NewDataOperation();
            op.Delete<FieldApplicationKeywordSet>(where);
            op.Insert<FieldApplicationKeywordSet>(faks);
        }

        #endregion

        #region FieldApplicationMappingDataAccess.cs Migration

        /// <summary>
        /// Returns a new empty list whatever arguments are passed; no query runs.
        /// </summary>
        public FieldApplicationMappingList GetMappings(Session session, long fappid)
        {
            //no operation in scope here
            return new FieldApplicationMappingList();
        }

        #endregion

        #region FieldApplicationUserMappingDataAccess

        public FieldApplicationUserMappingList GetUserMappings(Session session, long fappid)
        {
            var where = new WhereClause();
            where.Add(fappusermapping.Columns.FIELDAPPID, fappid);

            DataOperation op = NewDataOperation();
            op.Tag = session;
            return op.SelectList<FieldApplicationUserMappingList>(where);
        }

        /// <summary>
        /// Same replace pattern: all mappings for fappid are deleted, then each supplied mapping is
        /// inserted. An empty sequence clears them.
        /// </summary>
        public void SetUserMappings(Session session, long fappid, IEnumerable<FieldApplicationUserMapping> mappings)
        {
            var where = new WhereClause();
            where.Add(fappusermapping.Columns.FIELDAPPID, fappid);

            DataOperation op = NewDataOperation();
            op.Delete<FieldApplicationUserMapping>(where);
            foreach (FieldApplicationUserMapping f in mappings)
            {
                op.Insert<FieldApplicationUserMapping>(f);
            }
        }

        #endregion

        #region FieldApplicationKeySetSyncDataAccess

        /// <summary>
        /// Only rows whose feature type is KeyWords are deleted, so sync rows of other feature
        /// types for the same application survive the replace.
        /// </summary>
        public void SetSyncKeySets(Session session, long fappid, IEnumerable<FieldApplicationKeySetSync> syncKeySets)
        {
            var where = new WhereClause();
            where.Add(fappfeaturesync.Columns.FIELDAPPID, fappid);
            where.Add(fappfeaturesync.Columns.FEATURETYPE, FieldApplicationFeature.KeyWords);

            DataOperation op = NewDataOperation();

            op.Delete<fappfeaturesync>(where);

            foreach (FieldApplicationKeySetSync fakss in syncKeySets)
            {
                op.Insert(fakss);
            }
        }

        public FieldApplicationKeySetSyncList GetSyncKeySets(long fieldApplicationID)
        {
            // Arguments must follow the placeholder order in the static query: the id first, then
            // the feature type. The enum is cast to long to supply the second value.
            return KeysetsToSyncForFieldApplicationQuery.ExecuteListAs<FieldApplicationKeySetSyncList>(NewDataOperation(), fieldApplicationID, (long)FieldApplicationFeature.KeyWords);
        }

        #endregion

        public FieldAppByUserGroupList GetUserGroups(Session session, long fieldAppId)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(fieldappxusergroup.Columns.FIELDAPPID, fieldAppId);

            return NewDataOperation().SelectList<FieldAppByUserGroupList>(whereClause);
        }

        /// <summary>
        /// The delete names the fieldappxusergroup row type and the insert names
        /// FielpAppByUserGroup. Both are keyed by the field application id, so the old group rows
        /// are cleared before the new ones are added.
        /// </summary>
        public void SetUserGroups(Session session, long fieldAppId, IEnumerable<FielpAppByUserGroup> fielpAppByUserGroups)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(fieldappxusergroup.Columns.FIELDAPPID, fieldAppId);

            DataOperation dataOperation = NewDataOperation();
            dataOperation.Delete<fieldappxusergroup>(whereClause);

            foreach (FielpAppByUserGroup userGroup in fielpAppByUserGroups)
            {
                dataOperation.Insert<FielpAppByUserGroup>(userGroup);
            }
        }

        /// <summary>
        /// Replaces every fieldappxlcstate row for the application with the supplied queues. An
        /// empty sequence leaves no queues associated.
        /// </summary>
        public void SetWorkflowQueues(Session session, long fieldAppId, IEnumerable<FieldApplicationQueue> queues)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(fieldappxlcstate.Columns.FIELDAPPID, fieldAppId);

            DataOperation dataOperation = NewDataOperation();
            dataOperation.Delete<fieldappxlcstate>(whereClause);

            foreach (FieldApplicationQueue queue in queues)
            {
                dataOperation.Insert<FieldApplicationQueue>(queue);
            }
        }

        /// <summary>
        /// Reads back the same fieldappxlcstate rows that SetWorkflowQueues writes, with the
        /// session carried on Tag as in the other getters.
        /// </summary>
        internal FieldApplicationQueueList GetQueuesAssociatedToFieldApplication(Session session, long fieldApplicationID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(fieldappxlcstate.Columns.FIELDAPPID, fieldApplicationID);

            DataOperation dataOperation = NewDataOperation();
            dataOperation.Tag = session;
            return dataOperation.SelectList<FieldApplicationQueueList>(whereClause);
        }

        #region FieldApplicationSettingDataAccess

        public FieldApplicationSettingList GetSettings(Session session, long fappid)
        {
            WhereClause whereClause = new WhereClause();
            // Both conditions use Or, so the result holds rows whose application id equals fappid
            // or equals -1. For example, fappid 7 returns the rows stored under 7 together with
            // those stored under -1.
            whereClause.Add(fappsettings.Columns.FIELDAPPID, fappid, Connector.Or);
            whereClause.Add(fappsettings.Columns.FIELDAPPID, -1L, Connector.Or);

            DataOperation dataOperation = NewDataOperation();
            dataOperation.Tag = session;
            return dataOperation.SelectList<FieldApplicationSettingList>(whereClause);
        }

        /// <summary>
        /// Inserts without checking for an existing row of the same name; UpdateSetting is the call
        /// for a setting that is already stored.
        /// </summary>
        public void StoreSetting(FieldApplicationSetting setting)
        {
            DataOperation dataOperation = NewDataOperation();
            dataOperation.Insert<FieldApplicationSetting>(setting);
        }

        public void UpdateSetting(FieldApplicationSetting setting)
        {
            WhereClause whereClause = new WhereClause();
            // Matches on setting name plus application id, so a setting with the same name under
            // another application id, including -1, is left untouched.
            whereClause.Add(fappsettings.Columns.SETTINGNAME, setting.Name);
            whereClause.Add(fappsettings.Columns.FIELDAPPID, setting.FieldApplicationID);

            DataOperation dataOperation = NewDataOperation();
            dataOperation.Update(setting, whereClause);
        }
        #endregion

        #region Logo
        public void SetFieldApplicationIcon(Session session, long fappid, long iconid)
        {
            // Loads the full record, changes only the icon id and writes the whole object back,
            // matched on FIELDAPPNUM. Every other field is written back with the value just read.
            FieldApplication fa = FieldApplication.FromId(session, fappid);
            fa.IconID = iconid;

            WhereClause where = new WhereClause();
            where.Add(fieldapp.Columns.FIELDAPPNUM, fappid);
            DataOperation op = NewDataOperation();

            op.Update(fa, where);
        }

        public void SetFieldApplicationName(Session session, long fappid, string name)
        {
            // Same load, change and update sequence as SetFieldApplicationIcon, applied to the
            // name.
            FieldApplication fa = FieldApplication.FromId(session, fappid);
            fa.Name = name;

            WhereClause where = new WhereClause();
            where.Add(fieldapp.Columns.FIELDAPPNUM, fappid);
            DataOperation op = NewDataOperation();

            op.Update(fa, where);
        }

        public void SetFieldApplicationIsSecured(Session session, long fieldAppId, bool isSecured)
        {
            // Same load, change and update sequence, applied to the user-group security flag.
            FieldApplication app = FieldApplication.FromId(session, fieldAppId);
            app.IsUserGroupSecure = isSecured;

            WhereClause where = new WhereClause();
            where.Add(fieldapp.Columns.FIELDAPPNUM, fieldAppId);
            DataOperation op = NewDataOperation();

            op.Update(app, where);
        }
        #endregion

        /// <summary>
        /// Inserts a new field application
        /// </summary>
        public void InsertFieldApplication(FieldApplication app)
        {
            // Also called by the constructor to add missing fixed records; the record is inserted
            // with whatever ID the caller set.
            DataOperation op = NewDataOperation();
            op.Insert(app);
        }
    }
}
