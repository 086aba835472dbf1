using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;

using Meldanix.Data.Legacy;
using FenteLor;

using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents classes used in Temporary File Mangement in the API.
    /// </summary>
    public class TemporaryCache : DataObjectContainer<tempcache>
    {
        /// <summary>
        /// A subfolder holding this many files or more is full, and a new item goes into the next
        /// numbered subfolder.
        /// </summary>
        private const long MAX_CACHE_FOLDER_ITEMS = 1000;

        #region Data Members

        private string dataSourceName;

        /// <summary>
        /// The ID applied to both <see cref="TemporaryCacheItem"/> and <see cref="TemporaryCache"/> objects marked for use as a system cache.
        /// </summary>
        public const long DefaultSystemCacheID = 1;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ID of the Temporary Cache.
        /// </summary>
        public long ID
        {
            get { return dataObject.tempcachenum; }
            set { dataObject.tempcachenum = value; }
        }

        /// <summary>
        /// Gets or sets the Name of the Temporary Cache.
        /// </summary>
        public string Name
        {
            get { return dataObject.cachename; }
            set { dataObject.cachename = value; }
        }

        /// <summary>
        /// Gets or sets the temporary cache directory.
        /// </summary>
        public String CacheDirectory
        {
            get { return dataObject.cachedir; }
            set { dataObject.cachedir = value; }
        }

        /// <summary>
        /// Gets or sets the institution number of the user adding the file mapping.
        /// 
        /// This should only be changed when rehosting or copying data from one environment from another.
        /// </summary>
        public long Institution
        {
            get { return dataObject.institution; }
            set { dataObject.institution = value; }
        }

        /// <summary>
        /// Gets or sets the Cache Type, with 0 representing a custom cache and 1 representing the system default cache.
        /// </summary>
        public long CacheType
        {
            get { return dataObject.cachetype; }
            set { dataObject.cachetype = value; }
        }
        /// <summary>
        /// Gets the current sub folder number for the cache.
        /// </summary>
        public long SubFolderNum
        {
            get { return dataObject.subfoldernum; }
            set { dataObject.subfoldernum = value; }
        }

        /// <summary>
        /// Gets or sets the retention policy of the system cache directory in minutes.
        /// Defaults to 0 - leave behind.
        /// </summary>
        public long RetentionPolicy
        {
            get { return dataObject.retentionpolicy; }
            set { dataObject.retentionpolicy = value; }
        }

        /// <summary>
        /// Gets the flags that affect Temporary Cache behavior.
        /// </summary>
        public TemporaryCacheFlags Flags
        {
            get { return (TemporaryCacheFlags)(int)dataObject.flags; }
            set { dataObject.flags = (int)value; }
        }

        /// <summary>
        /// Gets or sets the datasource associated with the cache
        /// </summary>
        public String DataSourceName
        {
            get { return dataSourceName; }
            set { dataSourceName = value; }
        }

        /// <summary>
        /// Gets or sets the key Identifier used to access items stored in this cache
        /// </summary>
        public long KeyIdentifier
        {
            get { return dataObject.keyidentifier; }
            set { dataObject.keyidentifier = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// OBSOLETE - constructor needed by DataAccess layer
        /// </summary>
        [Obsolete("Do not use", true)]
        public TemporaryCache()
            : base()
        {
        }

        /// <summary>
        /// Constructor used internally by the DataAccess layer
        /// </summary>
        /// <param name="_dataSource">The datasource associated with the cache.</param>
        public TemporaryCache(String _dataSource)
        {
            dataSourceName = _dataSource;
        }
        #endregion

        #region Retrieval Methods (public Static)

        /// <summary>
        /// Get a Temporary Cache from the database
        /// </summary>
        /// <param name="dataSource">The DataSource of the database to extract the Cache from.</param>
        /// <param name="tempCacheID">The ID of the Cache to extract from the Database.</param>
        /// <returns>A <see cref="TemporaryCache"/>, or null if no cache exists with the matching ID</returns>
        public static TemporaryCache GetCache(String dataSource, long tempCacheID)
        {
            // dataSourceName is not stored by the data-access layer, so it is set here on the
            // returned cache.
            var cache = TemporaryCacheDataAccessRegistry.Instance.GetService().Create(dataSource).GetTemporaryCache(tempCacheID);
            if (cache == null)
            {
                DiagnosticsLogger.WriteErrorMessage("No Cache with the specified ID found.");
            }
            else
            {
                cache.dataSourceName = dataSource;
            }
            return cache;
        }

        #endregion

        #region adding/retrieving/removing items from the table
        /// <summary>
        /// Takes the specified file and copies it to the specified cacheID
        /// </summary>
        /// <param name="session">The <see cref="Session"/> the operation will be performed under.</param>
        /// <param name="originalFile">The path to the file on the disk</param>
        /// <param name="tempCacheID">This is the ID field in the Temporary Cache directory controlling the cache that the file should be placed in</param>
        /// <param name="overrideFlags">Flags to change behavior of the cache.  By default, will adopt flags set in the cache object.</param>
        /// <returns>The temporary cache item if successful, null if the item could not be stored</returns>
        public static TemporaryCacheItem AddFileToCache(Session session, String originalFile, long tempCacheID, TemporaryCacheFlags overrideFlags = TemporaryCacheFlags.None)
        {
            TemporaryCacheItem addedItem = null;

            // The file is opened with FileMode.Open for reading only, so it must exist, and it
            // is closed once the copy finishes.
            using (FileStream sourceStream = new FileStream(originalFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                addedItem = AddFileToCache(session, sourceStream, originalFile, tempCacheID, overrideFlags);
            }

            return addedItem;
        }



        /// <summary>
        /// Loads the specified file and a stream into the file cache.
        /// </summary>
        /// <param name="session">The <see cref="Session"/> the operation will be performed under.</param>
        /// <param name="file">The file stream to put into the cache</param>
        /// <param name="tempCacheID">This is the ID field in the Temporary Cache directory controlling the cache that the file should be placed in</param>
        /// <param name="originalName">The name of the file as it was retrieved from the file system, including the extension and the direcory path.</param>
        /// <param name="overrideFlags">Flags to change behavior of the cache.  By default, will adopt flags set in the cache object.</param>
        /// <returns>The temporary cache item if successful, null if the item could not be stored</returns>
        public static TemporaryCacheItem AddFileToCache(Session session, Stream file, String originalName, long tempCacheID, TemporaryCacheFlags overrideFlags = TemporaryCacheFlags.None)
        {
            // Registers the data source so that the 12-hour cleanup timer sweeps its caches.
            CoreTempFileManager.addDataSource(session.DataSourceName);
            ITemporaryCacheDataAccess dataAccess = TemporaryCacheDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);

            //Find temporary cache corresponding to the file name
            var cache = dataAccess.GetTemporaryCache(tempCacheID);
            if (cache == null)
            {
                DiagnosticsLogger.WriteErrorMessage("No Cache with the specified ID found.");
                // An unknown cache ID is logged and thrown; the null return described in the docs
                // applies only to a failed database insert.
                throw new ArgumentException("No Cache with the specified ID found", "tempCacheID");
            }

            // Override flags can only add behaviour; flags already set on the cache, such as
            // Encrypted, cannot be cleared here.
            TemporaryCacheFlags flags = cache.Flags | overrideFlags; //add in any of the override flags;

            //Find new location for the file in temporary cache
            long subFolderNum = cache.SubFolderNum;
            // Normalizes to exactly one trailing backslash. For example, "C:\cache\\" and
            // "C:\cache" both become "C:\cache\", and subfolder 3 is "C:\cache\3".
            string baseOutFolder = cache.CacheDirectory.TrimEnd('\\') + '\\';
            string outFolder = string.Format("{0}{1}", baseOutFolder, subFolderNum);
            createDirectoryIfNeeded(outFolder);

            // Moves to a higher subfolder when the current one holds MAX_CACHE_FOLDER_ITEMS files,
            // and may update outFolder and SubFolderNum.
            getCacheSubFolder(dataAccess, cache, ref subFolderNum, baseOutFolder, ref outFolder);

            //Generate all the necessary information for the new cache file name
            bool accessDenied = true;
            string outFileName = String.Empty;

            // Retries with a new GUID when creating the file fails because the path already
            // exists; any other IO failure is rethrown.
            while (accessDenied)
            {
                Guid outFileSystemSafeName = Guid.NewGuid();
                // GUID names keep original names out of the cache folder and make collisions
                // between concurrent writers unlikely.
                outFileName = string.Format("{0}{1}{2}{3}", outFolder, "\\", Convert.ToString(outFileSystemSafeName), ".tmp");
                try
                {
                    // Create the file so it has the proper permissions set based on the cache folder.
                    using(FileStream blankFile = new FileStream(outFileName, FileMode.CreateNew)) { }
                }
                catch (IOException ex)
                {
                    DiagnosticsLogger.WriteError(ex);
                    if (!File.Exists(outFileName))
                    {
                        throw;
                    }
                    continue;
                }
                
                //Write out the system cache file
                try
                {
                    // The true argument truncates; encryption follows the merged flags. The
                    // cache's key identifier is copied onto the item later so it can be read back.
                    using (var targetFileStream = Factory.GetTempCache(session).OpenFile(cache.ID, cache.KeyIdentifier, outFileName, true,
                        flags.HasFlag(TemporaryCacheFlags.Encrypted)))
                    {
                        byte[] buffer = new Byte[8192];
                        int bytesRead;

                        // Copies from the caller's current position to the end, then restores that
                        // position so the caller can reuse the stream. Non-seekable streams fail
                        // here.
                        long originalStreamPosition = file.Position;
                        while ((bytesRead = file.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            targetFileStream.Write(buffer, 0, bytesRead);
                        }
                        file.Position = originalStreamPosition;
                        accessDenied = false;
                    }
                }
                catch (Exception)
                {
                    // clean up the file if it errors
                    File.Delete(outFileName);
                    // Copy errors are rethrown, not retried; only file-creation IOExceptions lead
                    // to another attempt.
                    throw;
                }
            }

            //Generate all the database side of the file cache information.
            var cacheItem = new TemporaryCacheItem(outFileName)
            {
                OriginalFileName = originalName,
                DateAdded = DateTime.Now,
                CacheID = cache.ID,
                KeyIdentifier = cache.KeyIdentifier,
                Flags = flags
            };
            // If the database insert fails, the file on disk is removed so that no orphan remains,
            // and null is returned.
            if (dataAccess.InsertTemporaryItem(cacheItem))
            {
                return cacheItem;
            }
            else
            {
                File.Delete(outFileName);
                return null;
            }
        }

        /// <summary>
        /// Checks to see if a Temporary Cache Item for the input ID is on disk.
        /// </summary>
        /// <param name="dataSource">The dataSource to use</param>
        /// <param name="tempCacheItemID">The ID of the Temporary Cache Item to lookup</param>
        /// <returns>True if the Temporary Cache Item is on disk, false otherwise, which includes the instance where the Temporary Cache Item does not exist.</returns>
        public static bool IsFileInCacheOnDisk(String dataSource, long tempCacheItemID)
        {
            // Returns false both for an unknown ID and for a row whose file is missing from disk.
            TemporaryCacheItem retValue = null;
            //Get the Temporary cache record for the file
            retValue = TemporaryCacheDataAccessRegistry.Instance.GetService().Create(dataSource).GetTemporaryCacheItem(tempCacheItemID);

            if (retValue == null)
            {
                return false;
            }
            return retValue.Exists();
        }

        /// <summary>
        /// Returns the temporary file cache item with the specified ID.
        /// </summary>
        /// <param name="dataSource">The dataSource to use</param>
        /// <param name="tempCacheItemID">The ID of the Temporary Cache Item to retrieve</param>
        /// <returns>A <see cref="TemporaryCacheItem"/> if the id exists, null otherwise.</returns>
        public static TemporaryCacheItem GetFileFromCache(String dataSource, long tempCacheItemID)
        {            
            TemporaryCacheItem retValue = null;

            retValue = TemporaryCacheDataAccessRegistry.Instance.GetService().Create(dataSource).GetTemporaryCacheItem(tempCacheItemID);

            return retValue;
        }

        /// <summary>
        /// Removes the specified file from the system's file cache directory and database
        /// </summary>
        /// <param name="tempFileCacheItemID">The TempFileCacheItemID</param>
        /// <param name="datasource">The datasource to use</param>
        /// <returns>True if the item was removed; otherwise false.</returns>
        public static bool RemoveFileFromCache(string datasource, long tempFileCacheItemID)
        {
            bool result = false;
            var tempCacheItem = TemporaryCacheDataAccessRegistry.Instance.GetService().Create(datasource).GetTemporaryCacheItem(tempFileCacheItemID);

            if (tempCacheItem != null)
            {
                result = RemoveFileFromCache(datasource, tempCacheItem);
            }

            return result;
        }

        /// <summary>
        /// Removes the specified file from the system's file cache directory and database.
        /// </summary>
        /// <param name="tempFileCacheItem">The Temporary File Cache Item to remove from the cache.</param>
        /// <param name="datasource">The datasource to use</param>
        /// <returns>True if the item was removed; otherwise false.</returns>
        public static bool RemoveFileFromCache(string datasource, TemporaryCacheItem tempFileCacheItem)
        {
            // A null item throws a NullReferenceException here; the ID overload checks for null
            // before calling this.
            return tempFileCacheItem.Delete(datasource);
        }



        #endregion

        #region File and Folder Security Helpers
        /// <summary>
        /// Adds one access rule to the file or folder's ACL and writes the whole ACL back. An
        /// account name that cannot be resolved makes SetAccessControl throw.
        /// </summary>
        private static void AddFileOrFolderSecurity(string fileNameOrFolder,
                                            string account,
                                            FileSystemRights rights,
                                            AccessControlType controlType,
                                            bool folder = false)
        {
            if (folder)
            {
                var folderInfo = Directory.GetAccessControl(fileNameOrFolder);
                folderInfo.AddAccessRule(new FileSystemAccessRule(account, rights, controlType));
                Directory.SetAccessControl(fileNameOrFolder, folderInfo);
            }
            else
            {
                var fileSecurity = File.GetAccessControl(fileNameOrFolder);
                fileSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, controlType));
                File.SetAccessControl(fileNameOrFolder, fileSecurity);
            }
        }

        /// <summary>
        /// RemoveAccessRule removes only the rights that match this account and control type; other
        /// rules on the path remain.
        /// </summary>
        private static void RemoveFileOrFolderSecurity(string fileNameOrFolder,
                                            string account,
                                            FileSystemRights rights,
                                            AccessControlType controlType,
                                            bool folder = false)
        {
            if (folder)
            {
                var folderInfo = Directory.GetAccessControl(fileNameOrFolder);
                folderInfo.RemoveAccessRule(new FileSystemAccessRule(account, rights, controlType));
                Directory.SetAccessControl(fileNameOrFolder, folderInfo);
            }
            else
            {
                var fileSecurity = File.GetAccessControl(fileNameOrFolder);
                fileSecurity.RemoveAccessRule(new FileSystemAccessRule(account, rights, controlType));
                File.SetAccessControl(fileNameOrFolder, fileSecurity);
            }
        }
        #endregion

        #region File/Folder Management Helpers
        private static void createDirectoryIfNeeded(string cacheDir)
        {
            // Directory.CreateDirectory does nothing when the folder already exists and creates
            // any missing parents.
            Directory.CreateDirectory(cacheDir);
        }

        private static void getCacheSubFolder(ITemporaryCacheDataAccess da, TemporaryCache cache, ref long subFolderNum, string baseCacheDir, ref string cacheDir)
        {
            // Counts only files, not subdirectories, in the current subfolder.
            int numFiles = Directory.GetFiles(cacheDir).Length;

            if (numFiles >= MAX_CACHE_FOLDER_ITEMS)
            {
                // loop until an empty folder is found or is created
                while (numFiles >= MAX_CACHE_FOLDER_ITEMS)
                {
                    // Existing full folders are skipped in turn. For example, folders 4 and 5 with
                    // 1000 files each lead to folder 6.
                    subFolderNum = subFolderNum + 1;
                    cacheDir = string.Format("{0}{1}", baseCacheDir, subFolderNum);
                    createDirectoryIfNeeded(cacheDir);
                    numFiles = Directory.GetFiles(cacheDir).Length;
                }

                // The new number is saved so later adds start there. Concurrent adders may race on
                // this update; a failed save is only logged.
                cache.SubFolderNum = subFolderNum;

                // Update the folder number on the cache
                if (!da.UpdateTemporaryCache(cache))
                {
                    DiagnosticsLogger.WriteErrorMessage("Could not update folder number on cache object");
                }
            }
        }
        #endregion
    }
}
