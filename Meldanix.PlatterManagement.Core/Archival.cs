/*
 * Archives a stream, or the files behind existing document pages, into a disk group and returns a
 * StorageRef giving the disk group, logical platter, size and relative path of the new copy.
 * CopyStreamToDiskgroup is the hub. It validates the stream and loads the disk group and its
 * uncommitted platter through GetCurrentPlatter. It refuses foreign groups that are not conversion
 * groups, and full-text groups. It then dispatches to a temp-cache import for conversion groups,
 * an upload for S3 groups, or a file copy onto a mounted platter followed by database space and
 * directory counter updates. CopyPageToDiskgroup and CopyDocumentPageListToDiskGroup feed it, the
 * latter resolving each page's source url first. The loaded disk group and platter list live in
 * instance fields that GetCurrentPlatter writes and the import paths read, so concurrent calls on
 * one instance would share them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.ObjectStorage;
using Meldanix.PlatterManagement.Core;
using Meldanix.PlatterManagement.Core.StorageImpl;
using Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage;
using Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage;
using Meldanix.PlatterManagement.Core.Streams;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.Types;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.NTService.Client;
using Guard = Meldanix.Common.Guard;
using Meldanix.PlatterManagement.Core.Utility;

namespace Meldanix.PlatterManagement.Core
{
   ///<summary>This class deals with anything that can alter the DG directly,
   ///	It is in this class because archival can be directly to any diskgroup and
   ///  does not require any diskgroup resolution.
   ///  For more information about the interface see IPMArchival </summary>
   internal class Archival : IPMArchival, IArchival
    {
        private const int FULLTEXT_MAX_PATH = 255;

        private Meldanix.PlatterManagement.Dependencies.DiskgroupAliasList _aliases;
        private IFileAccessImpl _fileAccess;
        private IDiskgroupDataAccess _diskgroupDataAccess;
        private IPhysicalPlatterDataAccess _physicalPlatterDataAccess;
        private IPMReplicatedStorageDevice _replStorageDevice;
        /// <summary>
        /// Set by GetCurrentPlatter and replaced when TestPromote reloads after a promotion; the
        /// checks, import paths and GenerateFilePath all read it within the same
        /// CopyStreamToDiskgroup call.
        /// </summary>
        private Meldanix.PlatterManagement.DataObjects.Diskgroup _diskgroup;
        /// <summary>
        /// Platters of the disk group's last logical platter, replaced on every GetCurrentPlatter
        /// call, including the reload after a promotion.
        /// </summary>
        private Meldanix.PlatterManagement.DataObjects.PhysicalPlatterList _platters;
        private IPMSessionContext _context;
        /// <summary>
        /// When false, CopyStreamToDiskgroup rejects any file of 2 GB or more.
        /// </summary>
        private bool _is64bitDatabase;

        /// <summary>
        /// Resolves every collaborator from the session factory once, so the instance stays tied to
        /// this session; a null context throws before any lookup.
        /// </summary>
        internal Archival(IPMSessionContext context)
        {
            Guard.VerifyArgumentNotNull(context, "IPMSessionContext");

            _context = context;
            _diskgroupDataAccess = _context.Factory.GetDiskgroupDataAccess();
            _physicalPlatterDataAccess = _context.Factory.GetPhysicalPlatterDataAccess();
            _replStorageDevice = _context.Factory.GetReplicatedStorageDevice();
            _fileAccess = _context.Factory.GetFileAccessImpl();
            _aliases = _context.Factory.GetConfigurationSettings().AliasList;
            _is64bitDatabase = _context.Factory.GetSystemProperties().Use64BitNumbers;
        }

        /// <summary>
        /// The page's own extension wins, and the data source's extension for the file type is used
        /// only when the page's is empty or equals the question-mark placeholder.
        /// </summary>
        public StorageRef CopyPageToDiskgroup(long diskgroupId, Meldanix.PlatterManagement.Dependencies.IPageData pageData, Meldanix.IFileType fileType, Encoding explicitEncoding)
        {
            string realExtension = pageData.Extension;
            //
            // Obtain the extension from the file type when the page has none.
            //
            if (string.IsNullOrEmpty(realExtension) || (string.Compare(realExtension, ExtensionString.questionmarks) == 0))
            {
                realExtension = Paths.GetExtension(_context.DataSourceName, fileType);
            }

            return CopyStreamToDiskgroup(diskgroupId, pageData.Stream, realExtension, fileType, explicitEncoding);
        }

        /// <summary>
        /// Copies each page's physical file into a disk group and rewrites the page's disk group,
        /// platter and path in place, marking it new; pages without a physical file get their entry
        /// from CreateNew instead. An override of 0 keeps each page's own disk group, while an
        /// override of 7 sends every copied page to group 7. An external page throws part way
        /// through, after earlier pages in the list were already updated.
        /// </summary>
        public void CopyDocumentPageListToDiskGroup(long overrideDiskgroupId, List<IDocumentPagePM> pages)
        {
            IPMRetrieval retrieval = _context.Factory.GetRetrieval();

            // We keep track of what pages can share the same file, so that we're
            //  not pulling this file over and over.
            Dictionary<string, IDocumentPagePM> pageListDocDataMapping = new Dictionary<string, IDocumentPagePM>();

            foreach (IDocumentPagePM pageInfo in pages)
            {
                if (pageInfo.IsExternalDocumentPage)
                {
                    throw new InvalidOperationException("This is not allowed for external document pages");
                }

                IDocumentPagePM storageRef = null;
                if (!pageInfo.UsesPhysicalFile)
                {
                    storageRef = pageInfo.CreateNew();
                }
                else
                {
                    // NOTE: Special Case. Override the diskgroup to import to
                    //			if given. Otherwise use the diskgroup already there.
                    long diskgroupId = (overrideDiskgroupId == 0L) ?
                        pageInfo.DiskgroupID : overrideDiskgroupId;

                    PMUrl sourceInfo = retrieval.ResolvePMUrl(pageInfo);
                    if (sourceInfo == null)
                    {
                        throw new PlatterManagementException("Could not resolve url for existing page");
                    }


                    // Pages that resolve to the same unique source path (and, for IPDF pages, the same
                    // offset) share one copied file, and
                    // only the first one is actually copied. The mapping lives only for this call,
                    // so sharing never spans separate calls.
                    string mappingKey = sourceInfo.GetUniquePath();
                    if (pageInfo.DisplayType == DisplayType.IPDF)
                    {
                        // Two IPDF pages at offsets 0 and 4096 in one source file get keys ending
                        // in |0 and |4096 and are copied separately, because each copy holds only
                        // its own slice.
                        mappingKey += "|" + pageInfo.Offset;
                    }
                    if (!pageListDocDataMapping.TryGetValue(mappingKey, out storageRef))
                    {
                        // The stream is disposed once copied; it may be the delete-on-close temp
                        // file made by getStreamForStorageAndPrepDocPage, which disappears at that
                        // point.
                        using (Stream stream = getStreamForStorageAndPrepDocPage(sourceInfo, pageInfo))
                        {
                            StorageRef storage = CopyStreamToDiskgroup(diskgroupId, stream,
                                sourceInfo.GetFileExtension(), pageInfo.FileType, pageInfo.TextEncoding);
                            // The stored entry is the page built from this copy, so later pages
                            // with the same key take its disk group, platter and path without
                            // copying again.
                            storageRef = pageInfo.Create(storage);
                            pageListDocDataMapping.Add(mappingKey, storageRef);
                        }
                    }
                }

                // Both branches end here: the page takes the location of its new, shared or
                // freshly created storage.
                pageInfo.DiskgroupID = storageRef.DiskgroupID;
                pageInfo.LogicalPlatterID = storageRef.LogicalPlatterID;
                pageInfo.RelativePath = storageRef.RelativePath;
                pageInfo.IsNew = true;
            }
        }

        /// <summary>
        /// Returns an open stream that the caller must dispose. For an IPDF page whose size is
        /// smaller than the source, only the page's slice goes into a delete-on-close temp file,
        /// and the page's offset and physical page are reset to zero because the temp file holds
        /// only that page. Any failure disposes whatever stream is open and rethrows.
        /// </summary>
        private Stream getStreamForStorageAndPrepDocPage(PMUrl srcUrl, IDocumentPagePM page)
        {
            Stream s = null;

            try
            {
                //-Begin Object Storage
                if (srcUrl is ObjectStorageUrl)
                {   //Get the full file stream for object storage reads. 
                    //Stream returned will include offset information in the blob.
                    s = srcUrl.GetFullFileStream();
                }
                else
                //-End Object Storage
                {   //Call GetFileStream to allow for LogicalDeleteUrl to return the Stream unmolested.
                    s = srcUrl.GetFileStream();
                }

                if (s == null)
                {
                    throw new PlatterManagementException("Could not obtain source stream from url");
                }

                // Example: a 1000-byte page at offset 4096 inside a 10000-byte source yields a
                // 1000-byte temp file, and the page's offset becomes 0.
                if (page.DisplayType == DisplayType.IPDF && page.Size < s.Length)
                {
                    // You can't extract a sub file using a page offset and size on the main file
                    //  when it is being shared by multiple pages.
                    // The way we deal with it is to create a temporary file and extract the page
                    //  we want to work with and have the system use that file.
                    FileStream fileStream = new FileStream(_context.Factory.GetTempFileFactory().GetFullTempFileName(),
                        FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite,
                        4096, FileOptions.DeleteOnClose);

                    StreamUtils.CopyStreamToStream(s, fileStream, (int)page.Offset, (int)page.Size);
                    fileStream.Flush();
                    // Rewinds so the caller copies the extracted page from its first byte.
                    fileStream.Seek(0, SeekOrigin.Begin);
                    // The source is released once the slice is copied; from here s is the temp
                    // file, so the catch disposes that instead.
                    s.Dispose();
                    s = fileStream;

                    page.Offset = 0;
                    page.PhysicalPage = 0;

                    // Just make sure no issues pop up with this temporary file.
                    _context.Factory.GetSessionCache().RemovePageReferenceCacheItem(page.DocumentID, page.RevisionID);
                }
            }
            catch
            {
                if (s != null)
                {
                    s.Dispose();
                }
                throw;
            }

            return s;
        }

        /// <summary>
        /// Throws on a null or empty stream or the '???' extension, then returns the StorageRef
        /// from the chosen import path. The result carries a text encoding when the encoding helper
        /// says the file type needs one.
        /// </summary>
        public StorageRef CopyStreamToDiskgroup(long diskgroupId, Stream stream, string extension,
            Meldanix.IFileType fileType, Encoding explicitEncoding)
        {
            Guard.VerifyArgumentNotNull(stream, "stream");
            VerifyValidExtension(extension);

            _context.Logger.SetData("", diskgroupId);

            long fileSize = stream.Length;
            if (fileSize == 0)
            {
                throw new PlatterManagementException("Stream is empty");
            }

            // Rounds up to whole kilobytes: 1 byte gives 1, 1024 bytes give 1, and 1025 bytes give
            // 2.
            long sizeKB = (fileSize + (1024 - 1)) / 1024;
            // 0x80000000 / 1024 is 2,097,152 KB, so a file of exactly 2 GB is already rejected
            // when the database lacks 64-bit numbers.
            if (sizeKB >= (0x80000000 / 1024) && !_is64bitDatabase)
            {
                throw new PlatterManagementException("Cannot import file larger than 2GB.");
            }

            // Loads the disk group into _diskgroup as a side effect; every check and import below
            // reads that field.
            PhysicalPlatter aCurrentPlatter = GetCurrentPlatter(_context, diskgroupId, out _diskgroup);

            _context.Logger.SetData("", aCurrentPlatter.DiskgroupId, aCurrentPlatter.LogicalPlatterId, aCurrentPlatter.ID);
            // A foreign group may be written only when it is also a conversion group, which then
            // takes the conversion branch below.
            if (_diskgroup.IsForeign() && !_diskgroup.IsConversionDiskGroup())
            {
                throw new InvalidOperationException(String.Format("Disk group # " +
                    "'{0}' is designated as a Foreign Disk Group and cannot be copied to",
                    _diskgroup.ID));
            }

            if (_diskgroup.IsFullText())
            {
                throw new InvalidOperationException(String.Format("Disk group # " +
                    "'{0}' is designated as a Full-Text Disk Group and cannot be copied to",
                    _diskgroup.ID));
            }

            StorageRef returnStorage = null;

            if (_diskgroup.IsConversionDiskGroup())
            {
                returnStorage = ConversionDiskGroupImport(aCurrentPlatter, stream, extension, fileSize);
            }
            else if (_diskgroup.IsS3())
            {
                returnStorage = ObjectStoreImport(aCurrentPlatter, stream, extension, fileSize);
            }
            else
            {
                // Passed by ref because TestPromote may promote and hand back a different
                // uncommitted platter, and the space update on the next line must charge that
                // platter.
                returnStorage = TraditionalImport(ref aCurrentPlatter, stream, extension, fileSize, sizeKB);
                // Only the traditional path records platter space and directory counters in the
                // database.
                IncrementalUpdateDB(_context.Logger, _diskgroup, aCurrentPlatter, sizeKB);
            }

            // Failures while finding the encoding are logged and swallowed, so the storage
            // reference is still returned, just without an encoding.
            try
            {
                ITextEncodingHelper textEncodingHelper = _context.Factory.GetTextEncodingHelper();
                if (textEncodingHelper.ShouldUseTextEncoding(fileType))
                {
                    // An explicit encoding wins; otherwise it is detected from the stream, and the
                    // call may also update fileType through the ref argument.
                    Encoding encoding = explicitEncoding ?? textEncodingHelper.GetStreamTextEncoding(ref fileType, stream);
                    returnStorage = returnStorage.WithEncoding(encoding);
                }
            }
            catch (Exception ex)
            {
                _context.Logger.SetData(returnStorage.RelativePath, returnStorage.DiskgroupId, returnStorage.LogicalPlatterId, 1);
                _context.Logger.LogError("Error reading encoding.");
            }

            return returnStorage;
        }

        /// <summary>
        /// Promotes first if the file would overflow the platter, then mounts the platter,
        /// generates a new relative path, copies the stream there and queues the file for
        /// replication. A failure in the copy, mode change or replication queuing deletes the
        /// partly written file and rethrows the original exception; a failed delete is only logged.
        /// </summary>
        private StorageRef TraditionalImport(ref PhysicalPlatter uncomPlatter, Stream stream, string extension, long fileSize, long sizeKB)
        {
            uncomPlatter = TestPromote(_context, ref _diskgroup, uncomPlatter, sizeKB);
            string mountPoint = _context.Factory.GetMounting().MountPlatter(uncomPlatter, _fileAccess, _aliases);
            string partialPath = GenerateFilePath(_diskgroup, extension);
            string platterAndPartialPath = Paths.Combine(mountPoint, partialPath);

            _context.Logger.SetData(platterAndPartialPath, uncomPlatter.DiskgroupId, uncomPlatter.LogicalPlatterId, uncomPlatter.ID);

            _context.Logger.LogMessage("Archiving Stream to diskgroup");
            try
            {
                _fileAccess.CopyStreamToDiskgroup(_context, stream, platterAndPartialPath, _diskgroup,
                    uncomPlatter.LogicalPlatterId, fileSize, partialPath);

                // We should make sure the uncomitted platter is writable.
                if (!uncomPlatter.IsWorm && _diskgroup.UncommittedPlatterSpace != 0)
                {
                    _fileAccess.ChangeFileMode(_context.Logger, platterAndPartialPath, true, false);
                }

                _context.Factory.GetReplicatedStorageDevice().TestAndQueueForReplication(_context, _fileAccess, uncomPlatter,
                    partialPath, platterAndPartialPath, fileSize);

                // Size is in bytes here, while the platter space accounting works in kilobytes.
                return new StorageRef(uncomPlatter.DiskgroupId, uncomPlatter.LogicalPlatterId, fileSize, partialPath, null);
            }
            catch
            {
                // In this case we're going to go ahead the delete the file.
                // We don't want to leave junk files out there.
                _context.Logger.LogMessage("Failed to archive file {0}. Cleaning up file.", platterAndPartialPath);
                try
                {
                    _fileAccess.RemoveFile(_context, platterAndPartialPath, false, false);
                }
                catch
                {
                    _context.Logger.LogMessage("Failed to clean up file {0}.", platterAndPartialPath);
                }
                throw;  // throw original exception
            }
        }

        /// <summary>
        /// Uploads to the bucket mapped to the platter. A file object row is inserted before the
        /// upload so that its number can key a per-file encryption key on encrypted groups. If
        /// anything after the insert fails, the row is deleted and the exception rethrown.
        /// </summary>
        private StorageRef ObjectStoreImport(PhysicalPlatter uncomPlatter, Stream stream, string extension, long fileSize)
        {
            S3ConfigCache configCache = _context.Factory.GetPlatterManagementDataCache().S3ConfigCache;
            S3Bucket bucket = configCache.GetBucketForPlatter(_context, uncomPlatter.GetDGPlatterID());
            S3Provider provider = configCache.GetProvider(_context, bucket.ProviderNum);
            IObjectStorageDataAccess access = _context.Factory.GetObjectStorageDataAccess();

            using (IObjectStore store = _context.Factory.S3Storage.GetObjectStore(_context, provider))
            {
                _context.Logger.LogMessage("Accessing {0}", store.Url);
                IOStoreBucket eBucket = store.GetBucket(bucket.Name);
                _context.Logger.LogMessage("Uploading file to \"{0}\" : \"{1}\"", store.Url, bucket.Name);

                IS3Uploader uploader = _context.Factory.S3Storage.GetUploader(_context, _diskgroup, bucket,
                    uncomPlatter.GetDGPlatterID());
                uploader.MountBucket(eBucket, bucket.ProviderNum, bucket.Num);

                string partialPath = GenerateFilePath(_diskgroup, extension);

                _context.Logger.SetData(partialPath, true);
                FileObject newFile = access.InsertFileObject(uncomPlatter.DiskgroupId, uncomPlatter.LogicalPlatterId, partialPath, fileSize, !uncomPlatter.IsS3UploadCacheEnabled);
                try
                {
                    long originalStreamPosition = 0;
                    // Keeps the caller's stream so its position can be restored after the upload,
                    // because the stream variable may be replaced by a wrapper below.
                    Stream inputStream = stream;
                    if (inputStream.CanSeek)
                    {
                        originalStreamPosition = inputStream.Position;
                    }

                    if (_diskgroup.IsOnBaseEncrypted())
                    {
                        _context.Factory.GetDekHelper().CreateFileDEK(_diskgroup, newFile.Num);
                        stream = _fileAccess.OpenEncryptingStream(_context, stream, newFile.DiskGroupNum, newFile.Num, newFile.FilePath);
                        _context.Logger.SetData(partialPath, true);
                    }
                    else
                    {
                        // Unencrypted uploads read the caller's stream through a NoCloseStream
                        // wrapper; CopyStreamToDiskgroup reads that same stream again afterwards
                        // for encoding detection.
                        stream = new NoCloseStream(stream);
                    }

                    uploader.UploadFile(stream, partialPath);

                    // Puts a seekable input back where it started so encoding detection sees the
                    // same bytes; a stream that cannot seek is left where the upload stopped.
                    if (inputStream.CanSeek)
                    {
                        inputStream.Position = originalStreamPosition;
                    }
                }
                catch (Exception)
                {
                    _context.Logger.LogMessage("Backing out fileobject entry for {0} ({1})", newFile.Num, newFile.GetDGFileID().ToLogString());
                    access.DeleteFileObject(newFile);
                    throw;
                }

                return new StorageRef(uncomPlatter.DiskgroupId, uncomPlatter.LogicalPlatterId, fileSize, partialPath, null);
            }
        }

        /// <summary>
        /// Adds the stream to the disk group's temp cache and builds the path from the returned
        /// cache number plus the extension: number 42 with extension tif gives 42.tif. No platter
        /// space or directory counters are recorded for this path.
        /// </summary>
        private StorageRef ConversionDiskGroupImport(PhysicalPlatter uncomPlatter, Stream stream, string extension, long fileSize)
        {
            long cacheNum = _diskgroup.CacheNum;
            long tcNum = _context.Factory.GetSystemTempCache().AddFileToCache(stream, String.Empty, cacheNum);
            string path = System.IO.Path.ChangeExtension(tcNum.ToString(), extension);
            return new StorageRef(uncomPlatter.DiskgroupId, uncomPlatter.LogicalPlatterId, fileSize, path, null);
        }

        /// <summary>
        /// Throws DiskgroupException when the disk group does not exist and PlatterException when
        /// its last logical platter has no uncommitted platter; otherwise it returns that platter
        /// and refreshes _platters.
        /// </summary>
        private PhysicalPlatter GetCurrentPlatter(IPMSessionContext context, long diskgroupId, out Diskgroup diskgroup)
        {
            diskgroup = _diskgroupDataAccess.GetDiskgroup(diskgroupId);
            if ((Diskgroup)null == diskgroup)
            {
                context.Logger.LogDatabaseCriticalDiskGroupNotLoaded(diskgroupId);
                throw new DiskgroupException(string.Format("DiskGroup not found: {0}", diskgroupId), diskgroupId);
            }

            // If it's encrypted, verify a lock is held so the platters list is refreshed.
            if (diskgroup.IsEncrypted() && !diskgroup.IsS3())
            {
                //Note: we never want to do this for S3
                _context.Factory.GetAccessProvider()
                    .GetVolumeAccess(diskgroupId, diskgroup.LastLogicalPlatter).GetDEK(_context, true);
            }

            _platters = _physicalPlatterDataAccess.GetPlattersForDiskgroup(diskgroupId, diskgroup.LastLogicalPlatter);

            // find the last writable and uncomitted platter for this platterId/ logical platter id combo
            PhysicalPlatter platter = _platters.FindUncommitted();
            if (null != platter)
            {
                return platter;
            }

            // The logged id uses physical platter 1, the same value passed to the exception below.
            context.Logger.LogDatabaseCriticalPlatter(new DGPlatterID(diskgroupId, diskgroup.LastLogicalPlatter, 1));
            throw new PlatterException(string.Format("Uncommitted platter not found for {0}:{1}", diskgroupId, diskgroup.LastLogicalPlatter), diskgroupId, diskgroup.LastLogicalPlatter, 1);
        }

        /// <summary>
        /// Promotes only when a platter size limit is set, the platter already holds data, and the
        /// file would go past the limit. With a limit of 1000 KB, 900 used and a 150 KB file, the
        /// total is 1050 and a promotion happens. A platter with nothing used never promotes, so
        /// its first file may exceed the limit. After a promotion the ref parameter updates the
        /// caller's disk group.
        /// </summary>
        private PhysicalPlatter TestPromote(IPMSessionContext context, ref Diskgroup diskgroup, PhysicalPlatter uncomPlatter, long sizeKB)
        {
            // if the platter is too small to hold the new file, promote and reload the current platter
            long reqSize = diskgroup.UncommittedPlatterSpace;
            long platterUsed = uncomPlatter.SpaceUsed;

            if (0 != reqSize && 0 < platterUsed && sizeKB + platterUsed > reqSize)
            {
                context.Factory.GetPromote().DoPromote(diskgroup);
                return GetCurrentPlatter(context, uncomPlatter.DiskgroupId, out diskgroup);
            }
            return uncomPlatter;
        }

        /// <summary>
        /// Unless sizeKB is negative, the directory counters are advanced first, then sizeKB is
        /// added to the platter's used space. If either database update reports failure, it logs
        /// and throws PlatterException, so a normal return is always true.
        /// </summary>
        private bool IncrementalUpdateDB(IPMLogger logger, Diskgroup diskgroup, PhysicalPlatter uncomPlatter, long sizeKB)
        {
            bool dbUpdated = false;

            if ((0 > sizeKB) || IncrementalAddFile(diskgroup))
            {
                if (_physicalPlatterDataAccess.IncrementalAddSpaceUsed(uncomPlatter, sizeKB))
                {
                    dbUpdated = true;
                }
            }

            if (!dbUpdated)
            {
                logger.LogDatabaseCriticalPlatter(uncomPlatter.GetDGPlatterID());
                throw new PlatterException(
                    string.Format("Error updating database for platter {0}:{1}:{2}",
                    uncomPlatter.DiskgroupId, uncomPlatter.LogicalPlatterId, uncomPlatter.ID), uncomPlatter);
            }

            return dbUpdated;
        }

        /// <summary>
        /// When the current directory is full, for example 500 files out of 500 allowed, it moves
        /// to the next directory and returns true without counting the file. If that move fails, or
        /// the directory still has room, it increments the current directory's file count and
        /// returns that result.
        /// </summary>
        private bool IncrementalAddFile(Diskgroup diskGroup)
        {
            if (diskGroup.FilesInDirectory >= diskGroup.FilesPerDirectory)
            {
                if (_diskgroupDataAccess.IncrementCurrentDirectory(diskGroup))
                {
                    return true;
                }
            }
            return _diskgroupDataAccess.IncrementFilesInDirectory(diskGroup);
        }

        /// <summary>
        /// Only the exact string '???' is rejected; null and empty extensions pass this check.
        /// </summary>
        private void VerifyValidExtension(string extension)
        {
            if (string.Compare(extension, "???") == 0)
                throw new ArgumentException("Invalid file extension passed to Platter Management: '???'");
        }

        /// <summary>
        /// S3 groups use GenS3Path and every other group uses GenFilePath; a new generator is built
        /// from the session context on each call.
        /// </summary>
        private string GenerateFilePath(Diskgroup diskgroup, string defaultExtension)
        {
            IGenFilePath genFilePath;
            if (diskgroup.IsS3())
            {
                genFilePath = new GenS3Path(_context);
            }
            else
            {
                genFilePath = new GenFilePath(_context);
            }
            return genFilePath.GeneratePartialPath(diskgroup, defaultExtension);
        }
    }
}
