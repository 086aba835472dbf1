using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.IO;
using System.Linq;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core.DataContexts
{
    /// <summary>
    /// The workstation's global local database, Global.sdf in the local storage root beside the
    /// per-user folders: the users known offline, their field application mappings and the
    /// workstation settings (schema version, the offline database id, the last Briefcase run).
    /// Each CreateContext opens a new context; the caller disposes it.
    /// </summary>
    public sealed class OnBaseGlobalDataContext : DataContext
    {
        private const string GlobalDatabaseFileName = "Global.sdf";

        private static readonly MappingSource mappingSource = new AttributeMappingSource();

        private static readonly object _lockCreate = new object();

        private bool _isDisposed;

        private OnBaseGlobalDataContext(string connection)
            : base(connection, mappingSource)
        {
            Settings = new OnBaseGlobalDisconnectedSettings(this);
        }

        /// <summary>
        /// Opens the global database, creating it on first use.
        /// </summary>
        public static OnBaseGlobalDataContext CreateContext()
        {
            string path = Path.Combine(OnBaseDataContextManager.LocalDatabaseRoot, GlobalDatabaseFileName);
            var context = new OnBaseGlobalDataContext("Data Source=" + path + ";SSCE:Temp File Directory=" + Path.GetTempPath() + ";Password=" + OnBaseDataContext.securityToken + ";Max Database Size=4091");
            lock (_lockCreate)
            {
                if (!context.DatabaseExists())
                {
                    context.CreateDatabase();
                }
            }
            return context;
        }

        /// <summary>
        /// The workstation settings held in this database.
        /// </summary>
        public OnBaseGlobalDisconnectedSettings Settings { get; private set; }

        public Table<UserInfoDataObject> Users
        {
            get { return GetTable<UserInfoDataObject>(); }
        }

        public Table<FieldApplicationUserMapping> FieldApplicationUserMappings
        {
            get { return GetTable<FieldApplicationUserMapping>(); }
        }

        internal Table<Setting> InternalSettings
        {
            get { return GetTable<Setting>(); }
        }

        /// <summary>
        /// The user of the data source with this login name (compared without regard to case), or
        /// null when the workstation has none. Data sources are stored in upper case.
        /// </summary>
        public UserInfoDataObject GetUser(string dataSource, string userName)
        {
            string storedDataSource = (dataSource ?? string.Empty).ToUpperInvariant();
            return Users.Where(user => user.DataSource == storedDataSource)
                        .AsEnumerable()
                        .FirstOrDefault(user => string.Equals(user.Name, userName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Stages a new row for insertion, or copies the item's mapped values over the stored row
        /// with the same key. SubmitChanges writes both.
        /// </summary>
        public void Persist<T>(T item) where T : class
        {
            if (item == null)
            {
                return;
            }
            Table<T> table = GetTable<T>();
            MetaType metaType = Mapping.GetMetaType(typeof(T));
            T existing = table.AsEnumerable().FirstOrDefault(row => metaType.IdentityMembers.All(
                member => Equals(member.MemberAccessor.GetBoxedValue(row), member.MemberAccessor.GetBoxedValue(item))));
            if (existing == null)
            {
                table.InsertOnSubmit(item);
                return;
            }
            object target = existing;
            foreach (MetaDataMember member in metaType.PersistentDataMembers.Where(m => !m.IsDbGenerated && !m.IsVersion))
            {
                member.MemberAccessor.SetBoxedValue(ref target, member.MemberAccessor.GetBoxedValue(item));
            }
        }

        /// <summary>
        /// The last time Briefcase ran on this workstation, in UTC.
        /// </summary>
        public static DateTime GetLastBriefCaseRun()
        {
            using (var context = CreateContext())
            {
                return context.Settings.LastBriefcaseRun;
            }
        }

        /// <summary>
        /// Records now (UTC) as the last time Briefcase ran.
        /// </summary>
        public static void SetLastBriefcaseRun()
        {
            using (var context = CreateContext())
            {
                context.Settings.LastBriefcaseRun = DateTime.Now.ToUniversalTime();
            }
        }

        /// <summary>
        /// The id of this workstation's offline database, made on first use and kept after.
        /// </summary>
        public static string GetOfflineDatabaseId()
        {
            using (var context = CreateContext())
            {
                context.Settings.EnsureInstanceIdExists();
                return context.Settings.InstanceId;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    Settings.Dispose();
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
