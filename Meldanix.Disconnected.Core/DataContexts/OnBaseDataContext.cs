/*
 * Wraps a password-protected SQL Server Compact database in a LINQ to SQL DataContext that lives
 * as a per-thread Current instance, set up by CreateContext and torn down when the returned
 * IDisposable is disposed. Writes go through Persist and Delete: new objects are staged per type
 * and deduplicated, while existing ones have their mapped properties copied onto the tracked copy.
 * SubmitChanges then flushes the staging area, submits, and adds reference records tying tracked
 * objects to the current field application. While IsSyncing is set, Persist writes rows at once
 * with raw commands and inactive reference records, which SubmitChanges later marks active. A
 * Delete flags the context so the next successful SubmitChanges swaps Current for a fresh context
 * on the same file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using Meldanix.Core;
using Meldanix.Disconnected.Core.Briefcase;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataObjects;
using Meldanix.Disconnected.Core.UnityForms;
using Meldanix.Common;
using Meldanix.Disconnected.Core.Signature;
using Meldanix.Disconnected.Core.Settings;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Common.Core.Disconnected;
using Meldanix.Common.Disconnected.Core;

namespace Meldanix.Disconnected.Core.DataContexts
{
    /// <summary>
    /// The base disconnected data context.
    /// </summary>
    [Category("OnBase Data Context")]
    public class OnBaseDataContext : DataContext
    {
        /// <summary>
        /// The security token used to secure the sdf file.
        /// </summary>
        internal static string securityToken
        {
            // Rebuilds the password on every read by shifting each byte of encodedToken right by
            // one bit and reading the result as ASCII; within this class it feeds the connection
            // string built by InternalCreateContext.
            get
            {
                byte[] original = new byte[encodedToken.Length];
                for (int index = 0; index < encodedToken.Length; index++)
                {
                    original[index] = (byte)(encodedToken[index] >> 1);
                }
                return Encoding.ASCII.GetString(original);
            }
        }

        /// <summary>
        /// The common mapping source.
        /// </summary>
        private static readonly MappingSource mappingSource = new AttributeMappingSource();

        /// <summary>
        /// Stores all objects retrieved by the data context generically by type.
        /// </summary>
        private static readonly Cache _cache = new Cache();

        /// <summary>
        /// The token to use to secure the local database.
        /// </summary>
        private static readonly byte[] encodedToken = new byte[]
        {
            134, 144, 130, 156, 142, 138, 190, 154, 138
        };

        /// <summary>
        /// Static, so GetNextID calls are serialized across every context and thread, not just
        /// within one instance.
        /// </summary>
        private static readonly object _syncLockGetNextId = new object();

        /// <summary>
        /// Builds the raw count, insert and update commands that ManualPersistCore runs on this
        /// context's own connection while syncing.
        /// </summary>
        private readonly DbCommandFactory DbCommandFactory;

        /// <summary>
        /// Set by Delete; when true, a successful SubmitChanges replaces Current through
        /// RefreshContext. The replacement context starts with this flag false.
        /// </summary>
        private bool _refreshContextOnSubmit;

        /// <summary>
        /// Copied into the replacement context by RefreshContext, so a refresh in the middle of a
        /// sync keeps the syncing paths of Persist, Delete and SubmitChanges.
        /// </summary>
        private bool _isSyncing;

        /// <summary>
        /// The static data context instance.
        /// </summary>
        [ThreadStatic]
        private static OnBaseDataContext currentContext;

        /// <summary>
        /// Clears the static data context cache.
        /// </summary>
        public static void ClearCache()
        {
            // Empties the shared cache for every type, so the next GetCollection call for each
            // type reloads from whatever context is Current at that time.
            _cache.Clear();
        }

        /// <summary>
        /// Gets all objects of type T from the static datacontext.
        /// </summary>
        public static IEnumerable<T> GetCollection<T>() where T : class, ICacheable
        {
            IEnumerable<T> collection;
            // With no Current context the method returns an empty array and caches nothing, so a
            // later call made with a context still loads the table.
            if (Current != null)
            {
                // The cache is keyed by typeof(T); the factory, when run, reads the whole table
                // into a List through ToList, so the cached value is a snapshot rather than a live
                // query.
                _cache.TryAddItem<IEnumerable<T>>(
                    typeof(T),
                    () =>
                        Current.GetTable<T>()
                            .Select(item => item)
                            .ToList(),
                    out collection);
            }
            else
            {
                collection = new T[0];
            }
            return collection;
        }

        public static T GetItemByID<T>(long id) where T : class, ICacheable, IWithLocalID
        {
            // Linear scan over the cached collection; returns null when no item has that LocalID
            // and the first match when several do.
            return GetCollection<T>().FirstOrDefault(item => item.LocalID == id);
        }

        /// <summary>
        /// Creates a context and sets it to the static context.
        /// </summary>
        public static IDisposable CreateContext(UserInfoDataObject user, long fieldApplicationID)
        {
            // Read-write is the default mode for the short overload.
            return CreateContext(user, fieldApplicationID, SqlCeMode.ReadWrite);
        }

        /// <summary>
        /// Creates a context and sets it to the static context.
        /// </summary>
        public static IDisposable CreateContext(UserInfoDataObject user, long fieldApplicationID, SqlCeMode mode)
        {
            // Replaces Current for the calling thread only, because the backing field is
            // thread-static.
            Current = InternalCreateContext(user, fieldApplicationID, mode);
            // Disposing the returned object disposes whatever context is Current on that thread at
            // that moment and clears it, so dispose it on the thread that created the context.
            return new ContextContext();
        }

        /// <summary>
        /// Creates a context at a specific path and sets it to the static context.
        /// </summary>
        internal static IDisposable CreateContext(UserInfoDataObject user, long fieldApplicationID, SqlCeMode mode, string path)
        {
            // Same as the public overloads, but the database file path is given explicitly instead
            // of being generated from the user.
            Current = InternalCreateContext(user, fieldApplicationID, mode, path);
            return new ContextContext();
        }

        // Only here to work around ambiguity on OnBase.NET implicit parameters.
        private static OnBaseDataContext InternalCreateContext(UserInfoDataObject user, long fieldApplicationID, SqlCeMode mode)
        {
            // The file path is derived from the user; the longer overload then builds and checks
            // the context.
            var path = OnBaseDataContextManager.GenerateSDFPath(user);

            return InternalCreateContext(user, fieldApplicationID, mode, path);
        }

        /// <summary>
        /// Creates a new datacontext.
        /// </summary>
        private static OnBaseDataContext InternalCreateContext(UserInfoDataObject user, long fieldApplicationID, SqlCeMode mode, string path, bool isSyncing = false)
        {
            // Converts the mode through the type's TypeConverter, which for a plain enum yields
            // the member name, e.g. ReadWrite becomes "ReadWrite", for the Mode connection-string
            // key.
            var modeString = (string)TypeDescriptor.GetConverter(typeof(SqlCeMode)).ConvertTo(mode, typeof(string));
            // Temp files go to the process temp folder, the password comes from securityToken, and
            // Max Database Size is in megabytes as SQL Server Compact reads it. Read-only mode
            // turns object tracking off, so SubmitChanges on such a context throws inside the
            // wrapper and returns false.
            var context =
                new OnBaseDataContext("Data Source=" + path + ";Mode=" + modeString + ";SSCE:Temp File Directory=" + Path.GetTempPath() + ";Password=" + securityToken + ";Max Database Size=4091")
                {
                    CurrentUser = user,
                    CurrentFieldApplicationID = fieldApplicationID,
                    ObjectTrackingEnabled = mode != SqlCeMode.ReadOnly,
                    LocalDatabasePath = path
                };
            // CheckDatabase receives the fully configured context before IsSyncing is assigned, so
            // it always sees syncing off.
            OnBaseDataContextManager.CheckDatabase(context);

            context.IsSyncing = isSyncing;
            return context;
        }

        /// <summary>
        /// Pass through Setter
        /// </summary>
        [Category("OnBaseDataContext Information")]
        internal string LocalDatabasePath
        {
            get;
            private set;
        }

        /// <summary>
        /// The static data context instance.
        /// </summary>
        public static OnBaseDataContext Current
        {
            get
            {
                return currentContext;
            }
            private set
            {
                // Only this class can swap Current: CreateContext, RefreshContext and
                // ContextContext.Dispose do so.
                currentContext = value;
            }
        }

        /// <summary>
        /// Class to hold on to objects until they are submitted for prior to inserting. It is 
        /// critical, for performance reasons, to submit objects types in the same order they were 
        /// created in when the database was created.
        /// </summary>
        internal class InsertObjectCollection
        {
            /// <summary>
            /// Keyed by runtime type; each set uses SyncingObjectComparer, so duplicates are judged
            /// per type by disconnected identity rather than by reference.
            /// </summary>
            private readonly IDictionary<Type, HashSet<object>> _stagingArea = new Dictionary<Type, HashSet<object>>();

            /// <summary>
            /// Add an object to staging area.
            /// </summary>
            /// <returns>Returns true when the item is unique and was added.</returns>
            public bool Add(object item)
            {
                // GetType gives the runtime type, so a subclass lands in its own set even when it
                // was passed through a base-typed call.
                var type = item.GetType();
                HashSet<object> typeSet = null;
                if (!(_stagingArea.TryGetValue(type, out typeSet)))
                {
                    typeSet = new HashSet<object>(new SyncingObjectComparer());
                    _stagingArea[type] = typeSet;
                }

                // HashSet.Add returns false when an equal item is already staged, which Persist
                // counts as a rejected duplicate.
                return typeSet.Add(item);
            }

            /// <summary>
            /// Clear inserted items from staging area.
            /// </summary>
            public void Clear()
            {
                _stagingArea.Clear();
            }

            public IEnumerable<Type> Types
            {
                get
                {
                    // Lists the types staged so far; SubmitChanges hands each type's set to its
                    // table in this enumeration order.
                    return _stagingArea.Keys;
                }
            }

            public IEnumerable<object> GetObjectsOfType(Type type)
            {
                // Throws KeyNotFoundException for a type never staged; SubmitChanges only asks for
                // types taken from Types.
                return _stagingArea[type];
            }
        }

        internal class SyncingObjectComparer : IEqualityComparer<object>
        {
            public bool Equals(object x, object y)
            {
                // Anything that is not a DisconnectedObject compares unequal to everything, itself
                // included, so such items are never treated as duplicates.
                var dox = x as DisconnectedObject;
                var doy = y as DisconnectedObject;

                if (dox == null || doy == null)
                {
                    return false;
                }

                //Different types cannot be the same
                if (dox.GetDisconnectedType() != doy.GetDisconnectedType())
                {
                    return false;
                }

                // If both objects have remote IDs we can compare them.
                var ifx = dox as IWithRemoteID;
                var ify = doy as IWithRemoteID;
                if (ifx != null && ify != null)
                {
                    // Example: two objects of the same disconnected type that both have RemoteID
                    // 42 are equal, however their other fields differ.
                    return ifx.RemoteID == ify.RemoteID;
                }

                // Otherwise we compare the hash strings.
                return dox.GetHashString() == doy.GetHashString();
            }

            public int GetHashCode(object item)
            {
                var ifx = item as IWithRemoteID;
                // Hashing by RemoteID puts objects with matching RemoteIDs in the same bucket,
                // which HashSet needs before it calls Equals; other objects fall back to their own
                // GetHashCode.
                return ifx != null ? ifx.RemoteID.GetHashCode() : item.GetHashCode();
            }
        }

        //all of the objects that are being tracked across FAs and providers so we can clear the tables
        private readonly IList<IWithRemoteID> _objectsToTrackOnSubmit = new List<IWithRemoteID>();
        private readonly IList<ReferenceRecord> _referenceRecordsForLaterInsertion = new List<ReferenceRecord>();
        /// <summary>
        /// Holds new objects from Persist until SubmitChanges hands them to their tables.
        /// </summary>
        private readonly InsertObjectCollection _stagingAreaForInserts = new InsertObjectCollection();

        /// <summary>
        /// Creates a new local data context.
        /// </summary>
        private OnBaseDataContext(string connection)
            : base(connection, mappingSource)
        {
            // Both constructors create Settings and a command factory over the base class's
            // Connection, so each context instance has its own pair.
            Settings = new OnBaseDisconnectedSettings(this);
            DbCommandFactory = new DbCommandFactory(Connection);
        }

        /// <summary>
        /// Creates a new local data context.
        /// </summary>
        private OnBaseDataContext(IDbConnection connection)
            : base(connection)
        {
            Settings = new OnBaseDisconnectedSettings(this);
            DbCommandFactory = new DbCommandFactory(Connection);
        }

        /// <summary>
        /// Pass through Getter
        /// </summary>
        [Category("OnBaseDataContext Information")]
        public OnBaseDisconnectedSettings Settings
        {
            get;
            private set;
        }

        /// <summary>
        /// Pass through Getter
        /// </summary>
        [Category("OnBaseDataContext Information")]
        public UserInfoDataObject CurrentUser
        {
            get;
            private set;
        }

        /// <summary>
        /// Pass through Getter
        /// </summary>
        [Category("OnBaseDataContext Information")]
        public long CurrentFieldApplicationID
        {
            get;
            private set;
        }

        /// <summary>
        /// Property to support if data context is syncing or not.
        /// </summary>
        public bool IsSyncing
        {
            get
            {
                return _isSyncing;
            }
            set
            {
                _isSyncing = value;
            }
        }

        /// <summary>
        /// Toggles logging off or on. Defaults to on.
        /// </summary>
        internal void ToggleLogging()
        {
            // Flips between Console.Out and no log; LINQ to SQL writes its generated SQL to Log,
            // and LogIfToggled writes the raw syncing commands there too.
            Log = Log == null ? Console.Out : null;
        }

        /// <summary>
        /// Turns logging on.
        /// </summary>
        internal void EnableLogging()
        {
            Log = Console.Out;
        }

        /// <summary>
        /// Turns logging off.
        /// </summary>
        internal void DisableLogging()
        {
            Log = null;
        }

        /// <summary>
        /// Returns a context control for the logging context needed to use a using statement.
        /// </summary>
        internal IDisposable GetLoggingContext()
        {
            // Logging is on for the lifetime of the returned object and off once it is disposed.
            return new LoggingContext(this);
        }

        internal class LoggingContext : IDisposable
        {
            private readonly OnBaseDataContext _context;
            private bool _isDisposed;

            internal LoggingContext(OnBaseDataContext context)
            {
                _context = context;
                // Logging is forced on here and forced off in Dispose without restoring the
                // earlier setting, so logging that was already on ends up off.
                _context.EnableLogging();
            }

            public void Dispose()
            {
                // The flag turns a second Dispose into a no-op.
                if (!_isDisposed)
                {
                    _context.DisableLogging();
                    _isDisposed = true;
                }
            }
        }

        /// <summary>
        /// Hides DataContext.SubmitChanges and returns false instead of throwing, so callers must
        /// check the result; calls through a DataContext-typed reference reach the base method and
        /// skip all of this. Order: hand staged inserts to tables, submit, then either add missing
        /// reference records and submit again or, while syncing, activate all reference records; a
        /// pending refresh runs last.
        /// </summary>
        public bool SubmitChanges()
        {
            var returnValue = false;

            try
            {
                //invoke the insert staging area's objects to submit.
                foreach (var type in _stagingAreaForInserts.Types)
                {
                    // GetTable(Type) returns the non-generic table; InsertAllOnSubmit queues the
                    // whole set for the submit below.
                    var table = GetTable(type);
                    var objects = _stagingAreaForInserts.GetObjectsOfType(type);
                    table.InsertAllOnSubmit(objects);
                }
                // Cleared before the submit, so if the submit fails these objects are not offered
                // again from the staging area.
                _stagingAreaForInserts.Clear();

                Debug.WriteLine("Beginning Submit");
                // FailOnFirstConflict stops at the first concurrency conflict and throws, which
                // lands in the catch blocks below.
                SubmitChanges(ConflictMode.FailOnFirstConflict);
                // If we're syncing (replicating) we're invoking reference records through PersistUnchanged.
                // If not syncing, we need to create the reference records for these objects.
                if (!IsSyncing)
                {
                    // The HashSet drops reference records that are equal under the record type's
                    // own equality, so two tracked objects yielding the same record insert it
                    // once.
                    var distinctReferenceRecordsToInsert = new HashSet<ReferenceRecord>();
                    foreach (var objectToTrack in _objectsToTrackOnSubmit)
                    {
                        var disconnectedObject = objectToTrack as DisconnectedObject;
                        if (disconnectedObject != null)
                        {
                            var remoteTrackableDisconnectedObject = (IWithRemoteID)objectToTrack;
                            var type = remoteTrackableDisconnectedObject.RefernceRecordDisconnectedType;
                            // Only objects lacking a reference record for this field application,
                            // type and local ID get one; SingleOrDefault throws when more than one
                            // matches, ending the submit with false.
                            var existingReferenceRecord =
                                CompiledQueries.QueryForReferenceRecord(this, CurrentFieldApplicationID, type,
                                    remoteTrackableDisconnectedObject.LocalID);
                            if (existingReferenceRecord == null)
                            {
                                var referenceRecord = objectToTrack.CreateReferenceRecord();
                                referenceRecord.FieldAppID = CurrentFieldApplicationID;
                                distinctReferenceRecordsToInsert.Add(referenceRecord);
                            }
                        }
                    }
                    // The tracking list is cleared only on this branch; the second submit writes
                    // the new reference records.
                    ReferenceRecords.InsertAllOnSubmit(distinctReferenceRecordsToInsert);
                    _objectsToTrackOnSubmit.Clear();

                    SubmitChanges(ConflictMode.FailOnFirstConflict);
                }

                if (IsSyncing)
                {
                    // The connection may be closed after the LINQ submit, so it is opened for the
                    // raw command and closed again straight after.
                    if (Connection.State != ConnectionState.Open)
                    {
                        Connection.Open();
                    }
                    var activeSetBitCmd = Connection.CreateCommand();
                    // Activates every reference record in the file, not only this field
                    // application's; reference records written inactive by Persist while syncing
                    // become active only here.
                    activeSetBitCmd.CommandText = "update [referencerecord] set [active] = 1";
                    activeSetBitCmd.Connection = Connection;
                    activeSetBitCmd.ExecuteScalar();
                    Connection.Close();
                }

                if (_refreshContextOnSubmit)
                {
                    // RefreshContext swaps Current for a new context and disposes the old one, so
                    // after a submit that followed a Delete, callers must read Current again.
                    RefreshContext();
                }

                Debug.WriteLine("Changes submitted");
                returnValue = true;
            }
            catch (System.Data.Linq.DuplicateKeyException e)
            {
                // A duplicate key only writes a trace line; nothing is rethrown and the method
                // returns false.
                Trace.WriteLine("\tDuplicateKeyException: " + e.Message);
                returnValue = false;
            }
            catch (Exception e)
            {
                returnValue = false;
                Trace.WriteLine("\tException: " + e.Message);
            }

            return returnValue;
        }

        /// <summary>
        /// Refreshes the static context to fix any object conflicts.
        /// </summary>
        internal void RefreshContext()
        {
            // User and field application come from this instance, while IsSyncing and the event
            // handlers come from Current; the new context always opens read-write on the same
            // file.
            var tempUser = CurrentUser;

            var tempFA = CurrentFieldApplicationID;

            // Without a Current context nothing is rebuilt.
            if (Current != null)
            {
                var isSyncing = Current.IsSyncing;

                var ctx = InternalCreateContext(tempUser, tempFA, SqlCeMode.ReadWrite, LocalDatabasePath, isSyncing);
                // Handlers subscribed to the old context's ModifyingItem are carried over so
                // listeners keep receiving modification events after the swap.
                ctx.ModifyingItem += Current.ModifyingItem;
                // Disposed before Current is reassigned; any code still holding the old reference
                // must not use it afterwards.
                Current.Dispose();
                Current = ctx;
            }
        }

        /// <summary>
        /// Updates the max key table to current.
        /// </summary>
        internal void UpdateMaxKeyTable()
        {
            MaxKeyTable.Update();
        }

        /// <summary>
        /// Syncs the update event.
        /// </summary>
        internal void DoInsertUpdateEvent(UpdateEvent ue)
        {
            // A null event is ignored; otherwise it is stamped with this context's field
            // application and stored through the same Persist path as any other object.
            if (ue != null)
            {
                ue.FieldApplicationID = CurrentFieldApplicationID;
                Persist(ue);
            }
        }

        /// <summary>
        /// Raised by ManualPersistCore after each raw insert or update and by Delete while syncing;
        /// the args carry the field application, the item and the modification type.
        /// </summary>
        internal event EventHandler<SyncModificationEventArgs> ModifyingItem;

        private void OnModification(DisconnectedObject item, ModificationType modificationType)
        {
            // No-op when nobody is subscribed.
            if (ModifyingItem != null)
            {
                var modificationArgs = new SyncModificationEventArgs(CurrentFieldApplicationID, item, modificationType);
                ModifyingItem(this, modificationArgs);
            }
        }

        /// <summary>
        /// Creates an update event suite for an item and inserts it.
        /// </summary>
        private void DoInsertUpdateEvent(object item,
                                       RecordStatus recordStatus)
        {
            // Items that are not DisconnectedObject produce no update event.
            var disconnectedItem = item as DisconnectedObject;
            if (disconnectedItem != null)
            {
                var updateEvent = disconnectedItem.CreateUpdateEvent(recordStatus);
                DoInsertUpdateEvent(updateEvent);
            }
        }

        /// <summary>
        /// Counts duplicates rejected by Persist; it is static, so the count spans all contexts.
        /// </summary>
        private static int _dupes = 0;

        public T FromID<T>(long id) where T : class, IWithLocalID
        {
            // Same as GetByID: a compiled per-type query that yields null when no row matches.
            return GetByID<T>(id);
        }

        /// <summary>
        /// Inserts any object not making the reference update event entry.
        /// </summary>
        /// <returns>Returns true if item was persisted.</returns>
        public bool Persist<T>(T item,
                                 RecordStatus status) where T : DisconnectedObject
        {
            // The update event is only created when the item was accepted, so a null item or a
            // rejected duplicate gets none.
            var returnValue = Persist(item);
            if (returnValue)
            {
                DoInsertUpdateEvent(item, status);
            }

            return returnValue;
        }

        private bool Persist<T>(T item) where T : class
        {
            if (item == null)
            {
                return false;
            }

            var disconnectedItem = item as DisconnectedObject;

            if (IsSyncing)
            {
                // typeof(T) is the compile-time type, so the exclusions below test the declared
                // type rather than the runtime type of the item.
                var type = typeof(T);

                // MaxKeyTable does not have DisconnectObject as a base class.
                if (type != typeof(MaxKeyTable) && disconnectedItem != null && type != typeof(DisconnectedAction))
                {
                    // Written straight to the file with raw commands instead of being staged, so
                    // the row exists before any SubmitChanges runs.
                    ManualPersist(disconnectedItem);
                    var itemWithRemoteID = item as IWithRemoteID;
                    if (itemWithRemoteID != null)
                    {
                        // The local ID is looked up by RemoteID after the write, since the call
                        // above may have inserted or updated the row; the reference record points
                        // at that row.
                        var localID = RemoteObjectResolver.GetLocalIdFromRemoteIdNonGeneric(this, type, itemWithRemoteID.RemoteID);
                        var lastInsertedReferenceRecord = itemWithRemoteID.CreateReferenceRecord();
                        lastInsertedReferenceRecord.FieldAppID = CurrentFieldApplicationID;
                        lastInsertedReferenceRecord.LocalItemNum = localID;
                        // Written inactive; SubmitChanges under syncing later flips every
                        // reference record to active.
                        lastInsertedReferenceRecord.Active = false;
                        ManualPersist(lastInsertedReferenceRecord);
                    }

                    return true;
                }
            }

            if (GetTable<T>() == null)
            {
                return false;
            }

            // Looks for a stored row matching the item, using a compiled query cached per type.
            var contextObject = CompiledQueries.FindExistingObject(this, item);

            if (contextObject == null)
            {
                // A context object does not already exist. Stage for inserting.
                if (!_stagingAreaForInserts.Add(item))
                {
                    // A duplicate of an already staged item is rejected with false, so no tracking
                    // or update event follows for it.
                    _dupes++;
                    return false;
                }
                else
                {
                    _stagingAreaForInserts.Add(item);
                }
            }
            else
            {
                // A context object exists. Copy in the values of this item over top it. Avoids
                // modifying constant values.
                foreach (PropertyInfo property in ReflectionHelper.GetDatabaseMappedPropertiesForType<T>())
                {
                    // Copies every database-mapped property onto the context's instance so change
                    // tracking records an update; nothing new is staged.
                    property.SetValue(contextObject, property.GetValue(item, null), null);
                }
            }

            // Make a reference to the inserted item to track after the insert.
            var itemToTrack = item as IWithRemoteID;
            // Only remote-tracked DisconnectedObjects get reference records after the submit;
            // updated objects are tracked too, and SubmitChanges skips those that already have a
            // record.
            if (itemToTrack != null && disconnectedItem != null)
            {
                _objectsToTrackOnSubmit.Add(itemToTrack);
            }

            return true;
        }

        private void ManualPersist<T>(T item)
            where T : DisconnectedObject
        {
            // Opens the connection if needed and leaves it open; SubmitChanges under syncing
            // closes it after its raw update.
            var conn = Connection;
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            ManualPersistCore(item);
        }

        private void ManualPersistCore<T>(T item)
            where T : DisconnectedObject
        {
            // Counts rows matching the item to choose between insert and update. Example: a count
            // of 0 runs the insert and reports New, a count of 1 runs the update and reports
            // Update.
            var getCountCmd = DbCommandFactory.GetCommandSelectCount(item);
            LogIfToggled(getCountCmd);
            var matchingRecordCount = (int)getCountCmd.ExecuteScalar();
            getCountCmd.Dispose();
            DbCommand cmd;
            ModificationType modificationType;
            if (matchingRecordCount == 0)
            {
                cmd = DbCommandFactory.GetCommandInsert(item);
                modificationType = ModificationType.New;
            }
            else
            {
                cmd = DbCommandFactory.GetCommandUpdate(item);
                modificationType = ModificationType.Update;
            }
            cmd.ExecuteNonQuery();
            // Raised after the command runs, so listeners see the row already written; logging of
            // the command happens after the event.
            OnModification(item, modificationType);

            LogIfToggled(cmd);
            cmd.Dispose();
        }

        private void LogIfToggled(DbCommand command)
        {
            if (Log != null)
            {
                // Writes the SQL, then one line per parameter with its name, DbType and value,
                // then a source marker and a blank line.
                Log.WriteLine(command.CommandText);
                foreach (DbParameter param in command.Parameters)
                {
                    Log.WriteLine("-- @{0}: Input {1} [{2}]", param.ParameterName, param.DbType,
                        param.Value);
                }
                Log.WriteLine("-- Source: DbCommandFactory");
                Log.WriteLine();
            }
        }

        /// <summary>
        /// Insert Unchanged. Inserts the objects without notifying that they are being updated.
        /// </summary>
        public bool PersistUnchanged<T>(T item) where T : class, new()
        {
            // Same path as Persist without the update event; while syncing, this is where
            // reference records are written, as SubmitChanges notes.
            return Persist(item);
        }

        public bool Delete<T>(T item) where T : class
        {
            // The default deletion also writes a Deleted update event.
            return Delete(item, true);
        }

        internal bool DeleteAll<T>(IEnumerable<T> items) where T : class
        {
            return DeleteAll(items, true);
        }

        /// <summary>
        /// Deletes without firing an insert update event.
        /// </summary>
        internal bool DeleteUnchanged<T>(T item) where T : class
        {
            return Delete(item, false);
        }

        internal bool DeleteAllUnchanged<T>(IEnumerable<T> items) where T : class
        {
            return DeleteAll(items, false);
        }

        private static bool DeleteAll<T>(IEnumerable<T> items, bool useUpdateEvent) where T : class
        {
            // All stops at the first false and Select is lazy, so later items are never deleted.
            // Example: for items A, null, C, A is deleted, the null returns false, and C is never
            // visited.
            return items.Select(item => Delete(item, useUpdateEvent)).All(returnValue => returnValue);
        }

        private static bool Delete<T>(T item, bool useUpdateEvent) where T : class
        {
            if (item == null)
            {
                return false;
            }

            var disconnectedItem = item as DisconnectedObject;

            // Works against Current rather than the instance the public method was called on;
            // while syncing, listeners hear of the removal first, even if the row is kept below.
            if (Current.IsSyncing && disconnectedItem != null)
            {
                Current.OnModification(disconnectedItem, ModificationType.Remove);
            }

            var trackableDisconnectedObject = item as IWithRemoteID;
            if (trackableDisconnectedObject != null && disconnectedItem != null)
            {
                // SingleOrDefault throws if the current field application has more than one record
                // for the item.
                var matchingReferenceRecord = Current.FindObjectReferenceRecordForCurrentFieldApplication(trackableDisconnectedObject.LocalID,
                                                                                                          trackableDisconnectedObject.RefernceRecordDisconnectedType);
                if (matchingReferenceRecord != null)
                {
                    // The reference record is deleted without an update event, and this inner call
                    // also sets the refresh flag.
                    Delete(matchingReferenceRecord, false);
                    // If another field application still references the same local item and type,
                    // only this application's link is removed and the object row stays.
                    if (Current.ReferenceRecords.Any(
                                                    x =>
                                                    x.LocalItemNum == matchingReferenceRecord.LocalItemNum &&
                                                    x.Type == matchingReferenceRecord.Type &&
                                                    x.FieldAppID != matchingReferenceRecord.FieldAppID))
                    {
                        return true;
                    }
                }
            }

            var table = Current.GetTable(item.GetType());

            if (table == null)
            {
                return false;
            }

            // An object the table does not track has no original state; attaching it first lets
            // DeleteOnSubmit accept it.
            if (table.GetOriginalEntityState(item) == null)
            {
                table.Attach(item);
            }

            if (useUpdateEvent)
            {
                // The Deleted update event is staged before the object is marked for deletion.
                Current.DoInsertUpdateEvent(item, RecordStatus.Deleted);
            }

            table.DeleteOnSubmit(item);
            // Marks Current for a rebuild after its next successful SubmitChanges.
            Current._refreshContextOnSubmit = true;
            return true;
        }

        /// <summary>
        /// Returns a cache of objects of a given type mapped from a specific table.
        /// </summary>
        /// <typeparam name="T">Type of the objects returned.</typeparam>
        public IEnumerable<T> SelectAll<T>() where T : DisconnectedObject
        {
            // Returns a deferred query; nothing is read until it is enumerated, and each
            // enumeration runs against this context.
            return this.GetTable<T>().Select(x => x);
        }

        #region Broke

        /// <summary>
        /// Each property here hands out this context's Table for one mapped type; queries built on
        /// them run through this context.
        /// </summary>
        public Table<FileTypeWhitelistObject> WhiteListedFileTypes
        {
            get { return GetTable<FileTypeWhitelistObject>(); }
        }

        public Table<Meldanix.Common.Disconnected.Core.CustomQuery> CustomQueries
        {
            get { return GetTable<Meldanix.Common.Disconnected.Core.CustomQuery>(); }
        }

        public Table<DataSetValue> DataSetValues
        {
            get { return GetTable<DataSetValue>(); }
        }

        public Table<CascadingDataSetValue> CascadingDataSetValues
        {
            get { return GetTable<CascadingDataSetValue>(); }
        }

        public Table<DocumentDataObject> Documents
        {
            get { return GetTable<DocumentDataObject>(); }
        }

        public Table<DocumentPageDataObject> DocumentPages
        {
            get { return GetTable<DocumentPageDataObject>(); }
        }

        public Table<EForm> EForms
        {
            get { return GetTable<EForm>(); }
        }

        public Table<Envelope> Envelopes
        {
            get { return GetTable<Envelope>(); }
        }

        public Table<EnvelopeDocument> EnvelopeDocuments
        {
            get { return GetTable<EnvelopeDocument>(); }
        }

        public Table<DocumentTypeGroup> DocumentTypeGroups
        {
            get { return GetTable<DocumentTypeGroup>(); }
        }

        public Table<KeywordTypeDataObject> KeywordTypes
        {
            get { return GetTable<KeywordTypeDataObject>(); }
        }

        public Table<DocumentTypeDataObject> DocumentTypes
        {
            get { return GetTable<DocumentTypeDataObject>(); }
        }

        public Table<DocumentTypeKeywordType> DocumentTypeKeywordTypes
        {
            get { return GetTable<DocumentTypeKeywordType>(); }
        }

        public Table<KeySet> KeySets
        {
            get { return GetTable<KeySet>(); }
        }

        public Table<KeySetValue> KeySetValues
        {
            get { return GetTable<KeySetValue>(); }
        }

        public Table<DocumentKeyword> DocumentKeywords
        {
            get { return GetTable<DocumentKeyword>(); }
        }

        public Table<CurrencyFormat> CurrencyFormats
        {
            get { return GetTable<CurrencyFormat>(); }
        }

        public Table<NoteDataObject> Notes
        {
            get { return GetTable<NoteDataObject>(); }
        }

        public Table<NoteTypeDataObject> NoteTypes
        {
            get { return GetTable<NoteTypeDataObject>(); }
        }

        public Table<FieldApplication> FieldApplications
        {
            get { return GetTable<FieldApplication>(); }
        }

        public Table<FieldApplicationImportType> FieldApplicationImportTypes
        {
            get { return GetTable<FieldApplicationImportType>(); }
        }

        public Table<FieldApplicationSetting> FieldApplicationSettings
        {
            get { return GetTable<FieldApplicationSetting>(); }
        }

        public Table<FieldDocumentType> FieldDocumentTypes
        {
            get { return GetTable<FieldDocumentType>(); }
        }

        public Table<FieldApplicationKeywordSet> FieldApplicationKeywordSets
        {
            get { return GetTable<FieldApplicationKeywordSet>(); }
        }

        public Table<FieldApplicationKeywordSetData> FieldApplicationKeywordSetData
        {
            get { return GetTable<FieldApplicationKeywordSetData>(); }
        }

        public Table<CrossReference> CrossReferences
        {
            get { return GetTable<CrossReference>(); }
        }

        public Table<FileTypeDataObject> FileType
        {
            get { return GetTable<FileTypeDataObject>(); }
        }

        public Table<DocumentTypeFileType> DocumentTypeFileType
        {
            get { return GetTable<DocumentTypeFileType>(); }
        }

        public Table<KeywordRecordTypeDataObject> KeywordRecordTypes
        {
            get { return GetTable<KeywordRecordTypeDataObject>(); }
        }

        public Table<KeywordTypeKeywordRecordTypeDataObject> KeywordTypeKeywordRecordTypes
        {
            get { return GetTable<KeywordTypeKeywordRecordTypeDataObject>(); }
        }

        public Table<FontSettings> FontSettingsTable
        {
            get { return GetTable<FontSettings>(); }
        }

        internal Table<Setting> InternalSettings
        {
            get { return GetTable<Setting>(); }
        }

        public Table<UpdateEvent> UpdateEvents
        {
            get { return GetTable<UpdateEvent>(); }
        }

        public Table<MaxKeyTable> MaxKeys
        {
            get { return GetTable<MaxKeyTable>(); }
        }

        public Table<FieldApplicationMapping> FieldApplicationMappings
        {
            get { return GetTable<FieldApplicationMapping>(); }
        }

        public Table<ClientPrivilege> ClientPrivileges
        {
            get { return GetTable<ClientPrivilege>(); }
        }

        public Table<ConfigurationRight> ConfigurationRights
        {
            get { return GetTable<ConfigurationRight>(); }
        }

        public Table<ClientProductCode> ClientProductCodes
        {
            get { return GetTable<ClientProductCode>(); }
        }

        public Table<ServerProductCode> ServerProductCodes
        {
            get { return GetTable<ServerProductCode>(); }
        }

        public Table<ProductType> ProductTypes
        {
            get { return GetTable<ProductType>(); }
        }

        public Table<FolderTypePrivilege> FolderTypePrivileges
        {
            get { return GetTable<FolderTypePrivilege>(); }
        }

        public Table<DocumentTypePrivilege> DocumentTypePrivileges
        {
            get { return GetTable<DocumentTypePrivilege>(); }
        }

        public Table<NoteTypePrivilege> NoteTypePrivileges
        {
            get { return GetTable<NoteTypePrivilege>(); }
        }

        public Table<FolderNoteTypePrivilege> FolderNoteTypePrivileges
        {
            get { return GetTable<FolderNoteTypePrivilege>(); }
        }

        public Table<FolioDataObject> Folios
        {
            get { return GetTable<FolioDataObject>(); }
        }

        public Table<FolioDocument> FolioDocuments
        {
            get { return GetTable<FolioDocument>(); }
        }

        public Table<FolioUserGroup> FolioUserGroups
        {
            get { return GetTable<FolioUserGroup>(); }
        }

        public Table<SignatureDefinitionDataObject> SignatureDefinitions
        {
            get { return GetTable<SignatureDefinitionDataObject>(); }
        }

        public Table<SignatureInstanceDataObject> SignatureInstances
        {
            get { return GetTable<SignatureInstanceDataObject>(); }
        }

        public Table<UnityFormActionDataObject> UnityFormActions
        {
            get { return GetTable<UnityFormActionDataObject>(); }
        }

        public Table<UnityFormActionLookupDataObject> UnityFormActionLookupFields
        {
            get { return GetTable<UnityFormActionLookupDataObject>(); }
        }

        public Table<UnityFormCustomActionDataObject> UnityFormCustomActions
        {
            get { return GetTable<UnityFormCustomActionDataObject>(); }
        }

        public Table<UnityFormUserActionDataObject> UnityFormUserActions
        {
            get { return GetTable<UnityFormUserActionDataObject>(); }
        }

        public Table<UnityFormUserActionOptionDataObject> UnityFormUserActionOptions
        {
            get { return GetTable<UnityFormUserActionOptionDataObject>(); }
        }

        public Table<UnityFormUserConditionDataObject> UnityFormUserConditions
        {
            get { return GetTable<UnityFormUserConditionDataObject>(); }
        }

        public Table<UnityFormUserConditionOptionDataObject> UnityFormUserConditionOptions
        {
            get { return GetTable<UnityFormUserConditionOptionDataObject>(); }
        }

        public Table<UnityFormDataSetValueDataObject> UnityFormDataSetValues
        {
            get { return GetTable<UnityFormDataSetValueDataObject>(); }
        }

        public Table<UnityFormFieldDataObject> UnityFormFields
        {
            get { return GetTable<UnityFormFieldDataObject>(); }
        }

        public Table<UnityFormFieldExpressionDataObject> UnityFormFieldExpressions
        {
            get { return GetTable<UnityFormFieldExpressionDataObject>(); }
        }

        public Table<UnityFormFieldVisualDataObject> UnityFormFieldVisuals
        {
            get { return GetTable<UnityFormFieldVisualDataObject>(); }
        }

        public Table<UnityFormDataObject> UnityForms
        {
            get { return GetTable<UnityFormDataObject>(); }
        }

        public Table<UnityFormInstanceDataObject> UnityFormInstances
        {
            get { return GetTable<UnityFormInstanceDataObject>(); }
        }

        public Table<UnityFormRevisionDataObject> UnityFormRevisions
        {
            get { return GetTable<UnityFormRevisionDataObject>(); }
        }

        public Table<UnityFormSecurityDataObject> UnityFormSecurityEntries
        {
            get { return GetTable<UnityFormSecurityDataObject>(); }
        }

        public Table<UnityFormSignatureFieldDataObject> UnityFormSignatureFields
        {
            get { return GetTable<UnityFormSignatureFieldDataObject>(); }
        }

        public Table<UnityFormThemeDataObject> UnityFormThemes
        {
            get { return GetTable<UnityFormThemeDataObject>(); }
        }

        public Table<UnityFormThemePartDataObject> UnityFormThemeParts
        {
            get { return GetTable<UnityFormThemePartDataObject>(); }
        }

        public Table<UserGroup> UserGroups
        {
            get { return GetTable<UserGroup>(); }
        }

        public Table<UserInfoUserGroup> UserInfoUserGroups
        {
            get { return GetTable<UserInfoUserGroup>(); }
        }

        public Table<SyncHistory> SyncHistory
        {
            get { return GetTable<SyncHistory>(); }
        }

        public Table<SyncHistoryItem> SyncHistoryItem
        {
            get { return GetTable<SyncHistoryItem>(); }
        }

        /// <summary>
        /// Links local item numbers and types to field applications; Persist, SubmitChanges and
        /// Delete all read or write it.
        /// </summary>
        internal Table<ReferenceRecord> ReferenceRecords
        {
            get { return GetTable<ReferenceRecord>(); }
        }

        internal Table<KeySetSync> KeySetSync
        {
            get { return GetTable<KeySetSync>(); }
        }

        internal Table<QueueDataObject> lcstate
        {
            get { return GetTable<QueueDataObject>(); }
        }
        #endregion

        internal static class CompiledQueries
        {
            /// <summary>
            /// Holds one compiled query per type, static and shared by every context.
            /// </summary>
            private static Dictionary<Type, Func<OnBaseDataContext, long, IWithLocalID>> _fromIdQueries = new Dictionary<Type, Func<OnBaseDataContext, long, IWithLocalID>>();

            public static Func<OnBaseDataContext, long, IWithLocalID> FromID<T>()
                where T : class, IWithLocalID
            {
                var type = typeof(T);
                Func<OnBaseDataContext, long, IWithLocalID> query;
                if (_fromIdQueries.ContainsKey(type))
                {
                    query = _fromIdQueries[type];
                }
                else
                {
                    // SingleOrDefault yields null when no row has the ID and throws when more than
                    // one does.
                    Expression<Func<OnBaseDataContext, long, IWithLocalID>> fromIdQueryExpression =
                        (context, id) => context
                            .GetTable<T>()
                            .Where(o => o.LocalID == id)
                            .SingleOrDefault();

                    query = CompiledQuery.Compile(fromIdQueryExpression);
                    _fromIdQueries.Add(type, query);
                }
                return query;
            }

            public static T FindExistingObject<T>(OnBaseDataContext context, T referenceObject) where T : class
            {
                var type = typeof(T);
                // If the cached entry, cast to this signature, is null, a query is compiled and
                // stored for the type before it runs.
                var findExistingObjectQuery = _findExistingObjectQueries[type] as Func<OnBaseDataContext, T, T>;
                if (findExistingObjectQuery == null)
                {
                    Expression<Func<OnBaseDataContext, T, T>> queryExpression = (ctx, target)
                        => ctx.GetTable<T>().Where(dbo => dbo == target).SingleOrDefault();
                    findExistingObjectQuery = CompiledQuery.Compile(queryExpression);
                    _findExistingObjectQueries[type] = findExistingObjectQuery;
                }
                return findExistingObjectQuery(context, referenceObject);
            }

            private static readonly Cache _findExistingObjectQueries = new Cache();

            /// <summary>
            /// Compiled once when CompiledQueries is first initialized; returns the single
            /// reference record for a field application, type and local ID, or null.
            /// </summary>
            internal static readonly Func<OnBaseDataContext, long, string, long, ReferenceRecord>
                QueryForReferenceRecord =
                    CompiledQuery.Compile(
                        (OnBaseDataContext context, long fieldApplicationID, string disconnectedType, long localID) =>
                            context.ReferenceRecords.Where(rr => rr.FieldAppID == fieldApplicationID)
                            .Where(rr => rr.Type == disconnectedType)
                            .Where(rr => rr.LocalItemNum == localID)
                            .SingleOrDefault());
        }

        /// <summary>
        /// Context object used to clean up the context.
        /// </summary>
        private class ContextContext : IDisposable
        {
            private bool _isDisposed;

            public void Dispose()
            {
                // A second Dispose does nothing.
                if (!_isDisposed)
                {
                    // Acts on the calling thread's Current, which may be a newer context installed
                    // by RefreshContext since creation.
                    if (OnBaseDataContext.Current != null)
                    {
                        OnBaseDataContext.Current.Dispose();
                        OnBaseDataContext.Current = null;
                    }

                    _isDisposed = true;
                }
            }
        }

        internal long GetNextID(string name)
        {
            // Held across the lookup, the optional insert and TakeNextID, so two callers cannot
            // both create a row for the same name.
            lock (_syncLockGetNextId)
            {
                var maxKey = MaxKeys.Where(x => x.Name == name).SingleOrDefault();
                if (maxKey == null)
                {
                    // A missing counter starts at 255 and is submitted at once so later lookups
                    // find it; the insert and submit go through Current, which also flushes
                    // anything staged there.
                    maxKey = new MaxKeyTable(name, 255);
                    Current.MaxKeys.InsertOnSubmit(maxKey);
                    Current.SubmitChanges();
                }
                return maxKey.TakeNextID();
            }
        }

        internal T GetByID<T>(long id)
            where T : class, IWithLocalID
        {
            // Fetches or compiles the per-type query, runs it against this context and casts the
            // result back; null when no row matches.
            return CompiledQueries.FromID<T>()(this, id) as T;
        }

        /// <summary>
        /// Gets the ReferenceRecord for the current field application that matches the LocalID of the document.
        /// </summary>
        private ReferenceRecord FindObjectReferenceRecordForCurrentFieldApplication<T>(T document)
            where T : DisconnectedObject, IWithRemoteID
        {
            return FindObjectReferenceRecordForCurrentFieldApplication(document.LocalID,
                                                                       document.RefernceRecordDisconnectedType);
        }

        private ReferenceRecord FindObjectReferenceRecordForCurrentFieldApplication(
            long localID,
            string disconnectedType)
        {
            // Filters by local item number, type and this context's field application;
            // SingleOrDefault throws on more than one match.
            return ReferenceRecords
                .Where(record => record.LocalItemNum == localID)
                .Where(record => record.Type == disconnectedType)
                .Where(record => record.FieldAppID == CurrentFieldApplicationID)
                .SingleOrDefault();
        }
        

        /// <summary>
        ///     Deletes the matching ReferenceRecord for the current field application for the passed in document.
        /// </summary>
        internal void DeleteObjectsReferenceRecordForCurrentFieldApplication<T>(T document) where T : DisconnectedObject, IWithRemoteID
        {
            var matchingReferenceRecord = FindObjectReferenceRecordForCurrentFieldApplication(document);
            // When no record matches, DeleteUnchanged receives null and returns false without any
            // effect.
            DeleteUnchanged(matchingReferenceRecord);
        }

        /// <summary>
        /// Returns true when the document is referenced by any other field application.
        /// </summary>
        internal bool IsObjectReferencedByAnyFieldApplicationOtherThanTheCurrentFieldApplication<T>(T document) where
        T : DisconnectedObject, IWithRemoteID
        {
            // True when any reference record shares the document's local ID and type but belongs
            // to a different field application.
            return ReferenceRecords.Any(x => x.LocalItemNum == document.LocalID && x.Type == document.RefernceRecordDisconnectedType && x.FieldAppID != CurrentFieldApplicationID);
        }
    }
}
