using Meldanix.Disconnected.Core.Data;
using System;
using System.Data.Linq;
using System.IO;
using Meldanix.Common;
using Meldanix.Logging;

namespace Meldanix.Disconnected.Core.DataContexts
{
    /// <summary>
    /// Files live at &lt;root&gt;\&lt;DataSource&gt;\&lt;Name&gt;.sdf, one per user name and data
    /// source.
    /// </summary>
    internal static class OnBaseDataContextManager
    {
        // This value should be the limit for any database version list. It should
        // always indicate the current Disconnected Unspam version.
        private const int SCHEMA_VERSION = 300;

        private static readonly String FolderPath;
        private static readonly Object _lockCreate;

        /// <summary>
        /// Runs once before first use, so the storage root exists before any database path is built
        /// from it.
        /// </summary>
        static OnBaseDataContextManager()
        {
            _lockCreate = new Object();
            FolderPath = FilePathUtils.PathToCommonCoreStorage;

            if( !Directory.Exists(FolderPath) )
            {
                Directory.CreateDirectory(FolderPath);
            }
        }

        public static String LocalDatabaseRoot { get { return FolderPath; } }

        internal static String GenerateSDFPath( UserInfoDataObject user )
        {
            return Path.Combine(GenerateFilePath(user), GenerateFileName(user));
        }

        internal static void CheckDatabase( OnBaseDataContext context )
        {
            // Serializes the check-then-create, so two contexts opening the same file can't both
            // create it or both migrate it.
            lock( _lockCreate )
            {
                if( !DatabaseVerificationCache.HasDatabaseBeenVerified(context.LocalDatabasePath) )
                {
                    if( !context.DatabaseExists() )
                    {
                        CreateDatabase(context);
                    }
                    else
                    {
                        UpdateDatabase(context);
                    }

                    // Finally, add the database path to the verified cache so that this
                    // method can be bypassed for all future requests for a context using
                    // the same database.
                    DatabaseVerificationCache.RegisterDatabaseAsVerified(context.LocalDatabasePath);
                }
            }
        }

        /// <summary>
        /// New databases get SCHEMA_VERSION directly, so no migration step runs. Failures are
        /// logged and rethrown, so CheckDatabase does not mark the path verified.
        /// </summary>
        private static void CreateDatabase( OnBaseDataContext context )
        {
            try
            {
                FilePathUtils.EnforcePathExists(GenerateFilePath(context.CurrentUser));
                context.CreateDatabase();

                OnBaseDataContextHelper helper = new OnBaseDataContextHelper(context);
                helper.CreateIndexes();

                lock( context.Settings.SyncLock )
                {
                    context.Settings.SchemaVersion = SCHEMA_VERSION;
                }
            }
            catch( Exception ex )
            {
                DiagnosticsLogger.WriteError(ex);
                throw;
            }
        }

        private static void UpdateDatabase( OnBaseDataContext context )
        {
            // This method should *NEVER* throw an exception.
            // If any exception is thrown, the database will be left in a corrupted state
            // and the user will need to delete the local database to recover.

            lock( context.Settings.SyncLock )
            {
                // Any stored version other than SCHEMA_VERSION, higher or lower, starts a
                // migration, first copying the file to "<path>.<ticks>.bak" so each attempt keeps
                // its own backup.
                if( context.Settings.SchemaVersion != SCHEMA_VERSION )
                {
                    // Each update check <should> be atomic and the update routine should be
                    // executable an unlimited number of times (assuming appropriate conditions).
                    // As such, we should always be updating the local database to the next version number
                    // until the local database version has reached SCHEMA_VERSION.
                    File.Copy(context.LocalDatabasePath, context.LocalDatabasePath + "." + DateTime.Now.Ticks + ".bak");

                    OnBaseDataContextHelper helper = new OnBaseDataContextHelper(context);
                    // Order matters: indexes are dropped, old-schema preprocessing runs, the
                    // schema is changed, indexes are rebuilt, and only then do data updates run.
                    helper.DropIndexes();

                    OnBaseDataContextUpdater updater = new OnBaseDataContextUpdater();
                    updater.Preprocess(context, context.Settings.SchemaVersion, SCHEMA_VERSION);
                    // Raw commands bypass the change tracker; refreshing after each step reloads
                    // tracked entities from the file while keeping pending in-memory edits.
                    context.Refresh(RefreshMode.KeepCurrentValues);
                    helper.UpdateExistingDatabaseSchema();
                    context.Refresh(RefreshMode.KeepCurrentValues);
                    helper.CreateIndexes();
                    context.Refresh(RefreshMode.KeepCurrentValues);
                    // Still receives the old stored version, since the new one is only written
                    // below.
                    updater.Update(context, context.Settings.SchemaVersion, SCHEMA_VERSION);
                    context.Refresh(RefreshMode.KeepCurrentValues);

                    // Written last: if any step throws, the old version stays and the whole
                    // sequence reruns next time, which is why steps must be rerunnable.
                    context.Settings.SchemaVersion = SCHEMA_VERSION;
                }
            }
        }

        internal static SyncDataContextContext CreateContextForSynchronization( UserInfoDataObject user,
                                                                                long fieldApplicationID,
                                                                                Boolean createBackupForSync )
        {
            String backupSdfToUse = GenerateSDFPath(user);
            // Drops the trailing ".sdf" that GenerateFileName always adds: "Name.sdf" becomes
            // "Name.sync.sdf" in the same folder.
            String syncSdfToUse = backupSdfToUse.Substring(0, backupSdfToUse.Length - 4) + ".sync.sdf";

            Boolean needsBackupCleanup = false;
            if( createBackupForSync )
            {
                if( !File.Exists(backupSdfToUse) )
                {
                    // Create a new context without a database manager, submit no changes and then
                    // dispose of the context. This will create the database.
                    using( OnBaseDataContext.CreateContext(user, fieldApplicationID, SqlCeMode.ReadWrite, backupSdfToUse) )
                    {
                        OnBaseDataContext.Current.SubmitChanges();
                    }

                    // We need to make sure that the primary database is always the same schema
                    // as the sync database, so we create an empty backup copy and then update the
                    // schema of the backup (which is now no longer empty).
                    using( OnBaseDataContext.CreateContext(user, fieldApplicationID, SqlCeMode.ReadWrite, backupSdfToUse) )
                    {
                        OnBaseDataContext.Current.SubmitChanges();
                    }
                }

                // One context can be related to many manager threads. We're using a local database available
                // for only a user and application ID, so any context that is related to that database
                // will also be simultaneously using any synchronization context created. We want to ensure
                // that there is only one usable sync database per application instance. If we switched to
                // a user model where only one application instance could use a local database at a time
                // (saving system resources) then we could get rid of this logic.
                lock( SyncDataContextContext.SyncLock )
                {
                    // Only the caller that makes the copy gets CanDoFileOperations; callers
                    // finding an existing sync file reuse it without it.
                    if( !File.Exists(syncSdfToUse) )
                    {
                        File.Copy(backupSdfToUse, syncSdfToUse, true);
                        needsBackupCleanup = true;
                    }
                }
            }

            // Synchronize the database using a copy of the main context.
            IDisposable context = OnBaseDataContext.CreateContext(user, fieldApplicationID, SqlCeMode.ReadWrite, syncSdfToUse);
            // Without createBackupForSync nothing is copied, and the sync path is opened as it
            // stands.
            return new SyncDataContextContext(context, backupSdfToUse, syncSdfToUse, createBackupForSync) { CanDoFileOperations = needsBackupCleanup };
        }

        private static String GenerateFilePath( UserInfoDataObject user )
        {
            return Path.Combine(FolderPath, user.DataSource);
        }

        private static String GenerateFileName( UserInfoDataObject user )
        {
            return user.Name + ".sdf";
        }
    }
}
