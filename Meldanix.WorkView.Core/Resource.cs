/*
 * Wraps one rmresource row as a resource whose content is kept both in the row and as a file on
 * disk, and keeps the two copies in step. The creating constructor writes the bytes to the
 * resource or stylesheet folder and to a backup folder, giving each file the row's last-modified
 * time. Reading ResourceData compares the file's write time with that timestamp and reloads the
 * content from the file when the file is newer. ByteData decodes that text, and Update writes it
 * back to disk before saving the row. Flag bits on the row choose the storage, folder and
 * encoding, and ResourceFilePath resolves the file location once, falling back to the backup copy.
 */
using Meldanix.WorkView.Data;
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Solutions;
using Meldanix.Common;
using Meldanix.Logging;
using System;
using System.IO;
using Path = System.IO.Path;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// The base class holds the rmresource row as DataObject, and every property below reads or
    /// writes that row, apart from the three cached fields.
    /// </summary>
    internal class Resource : BasicDataObjectContainer<rmresource>, Meldanix.WorkView.Solutions.IResource
    {
        /// <summary>
        /// Cached result of ResourceFilePath. Once it is set it is never recomputed, so a later
        /// change to ResourceFileName or to the folder flag does not change it.
        /// </summary>
        private string _fullPath;
        /// <summary>
        /// Cached text form of the content, null until the first read or set. The ResourceData
        /// setter keeps this field and the row's resourcedata equal.
        /// </summary>
        private string _resourceData;
        /// <summary>
        /// Decoded bytes of the text, built lazily by ByteData and cleared whenever ResourceData is
        /// set, so they always match the current text.
        /// </summary>
        private byte[] _byteData;
        /// <summary>
        /// Not readonly because initialize assigns it again.
        /// </summary>
        private IResourceDataAccess _resourceDataAccess;
        private readonly IMetadataListDataAccess _metadataListDataAccess;

        /// <summary>
        /// Wraps a row that already exists and does not touch the disk.
        /// </summary>
        public Resource(string dataSourceName, rmresource dObj, 
                        IResourceDataAccess resourceDataAccess, 
                        IMetadataListDataAccess metadataListDataAccess)
            : base(dObj)
        {
            DataSourceName = dataSourceName;
            _resourceDataAccess = resourceDataAccess;
            _metadataListDataAccess = metadataListDataAccess;
        }

        /// <summary>
        /// Creates a new resource and writes its bytes to disk. When exists is false, finding a
        /// file already at either target is an error.
        /// </summary>
        public Resource(string dataSourceName, IResourceDataAccess dataAccess, 
                        IMetadataListDataAccess metadataListDataAccess,
                        string resourceName, string contentType, string resourcefilename,
                        byte[] resourceData, long id, WorkViewFolderOption folder, 
                        DatabaseEncodingOption encoding, bool exists)
            : this(dataSourceName, new rmresource(), dataAccess, metadataListDataAccess)
        {
            // Sets the key, names and lastmodified here, before the files are written, because
            // both files are stamped with DataObject.lastmodified.
            initialize(dataAccess, resourceName, contentType, resourcefilename, id);
            IsStoredOnDB = true;
            WorkViewFolderUsed = folder;
            EncodingOption = encoding;
            // EncodingOption must be set before this line because the conversion reads it. For
            // example, the bytes 0x41 0x42 are stored as "QUI=" when Base64 is used, and as "AB"
            // otherwise.
            ResourceData = (EncodingOption == DatabaseEncodingOption.Base64)
                ? Convert.ToBase64String(resourceData)
                : System.Text.Encoding.UTF8.GetString(resourceData);

            // The folder comes from the flag set just above: the stylesheet path when the flag is
            // set, otherwise the resource path.
            string path = Path.Combine((WorkViewFolderUsed == WorkViewFolderOption.StyleSheet) ? dataAccess.GetStyleSheetPath(dataSourceName) : dataAccess.GetResourcePath(dataSourceName), ResourceFileName);

            //Save the file in the default folder.

            if (!exists && System.IO.File.Exists(path))
            {
                // For a new resource, an existing file means a name collision, so creation stops
                // before anything is written.
                throw new Exception(string.Format("Cannot create resource at specified location. Resource file ({0}) already exists.", path));
            }
            // A failed write is only logged and does not throw, so the object is still built with
            // its content held in the row.
            try
            {
                WorkViewUtility.SaveFile(path, resourceData);
                // Giving the file the row's timestamp makes GetLastModifiedResourceType report
                // Equal for a freshly created resource.
                System.IO.File.SetLastWriteTime(path, DataObject.lastmodified);

            }
            catch
            {
                ErrorViewerWriter.WriteMessage("Could not save resource to '{0}'. Check that the directory exists and has write permissions.", path);
            }

            // The backup copy always goes to the backup folder, whichever folder flag is set.
            path = Path.Combine(dataAccess.GetResourceBackupPath(dataSourceName), ResourceFileName);

            if (!exists && System.IO.File.Exists(path))
            {
                throw new Exception(string.Format("Cannot create backup resource at specified location. Resource file ({0}) already exists.", path));
            }
            try
            {
                //Save the file in the backup folder.
                WorkViewUtility.SaveFile(path, resourceData);
                System.IO.File.SetLastWriteTime(path, DataObject.lastmodified);
            }
            catch
            {
                ErrorViewerWriter.WriteMessage("Could not save back-up resource to '{0}'. Check that the directory exists and has write permissions.", path);
            }
        }

        /// <summary>
        /// Fills the row for a new resource. _metadataListDataAccess must already be assigned,
        /// because lastmodified is read through it.
        /// </summary>
        private void initialize(IResourceDataAccess dataAccess, string resourceName, string contentType, string resourceFileName, long id = 0
            )
        {
            // A null name is stored as an empty string.
            if (resourceName == null)
                resourceName = string.Empty;

            _resourceDataAccess = dataAccess;
            // A positive id is kept as the row key. Zero or a negative id causes a new key to be
            // generated.
            if (id > 0)
            {
                //ID exists, need to update it.
                DataObject.resourceid = id;
            }
            else
            {
                //No ID, assume this is a new resource.
                initializeID(dataAccess);
            }

            DataObject.rmresourcecontenttype = contentType;
            DataObject.resourcename = resourceName;
            // The timestamp comes from the data source's clock through GetDatabaseTime, the same
            // source that Update uses.
            DataObject.lastmodified = _metadataListDataAccess.GetDatabaseTime(DataSourceName);
            DataObject.resourcefilename = resourceFileName;
        }

        private void initializeID(IResourceDataAccess dataAccess)
        {
            // Asks KeyGenerator for one key for the rmresource table in this data source.
            DataObject.resourceid = KeyGenerator.GenerateKey<rmkey>(DataSourceName, TableDefinitionManager.GetTableDefinition<rmresource>(false).TableName, 1);
        }

        public string DataSourceName { get; private set; }

        public long ID
        {
            get
            {
                return DataObject.resourceid;
            }
        }

        public string Name
        {
            get
            {
                return DataObject.resourcename;
            }
            set
            {
                DataObject.resourcename = value;
            }
        }

        public string ContentType
        {
            get
            {
                return DataObject.rmresourcecontenttype;
            }
            set
            {
                DataObject.rmresourcecontenttype = value;
            }
        }

        public string ResourceFileName
        {
            get
            {
                return DataObject.resourcefilename;
            }
            set
            {
                DataObject.resourcefilename = value;
            }
        }
        
        public string ResourceData
        {
            get
            {
                // The comparison with the file runs only on the first read. Later reads return the
                // cached text until the setter replaces it.
                if (_resourceData == null)
                {
                    LastModifiedResourceType state = this.GetLastModifiedResourceType();

                    switch (state)
                    {
                        case LastModifiedResourceType.File:
                            WarningLogWriter.Write("Resource version saved to file was modified more recently than version saved to the database. Please run the WorkView Doctor in OnBase Studio to get them consistent.");
                            // When the file is newer, its bytes replace the row's text, re-encoded
                            // by the same rule the constructor uses. This changes only the
                            // in-memory row until Update is called.
                            byte[] resourceData = WorkViewUtility.ReadFile(ResourceFilePath);

                            DataObject.resourcedata = (EncodingOption == DatabaseEncodingOption.Base64)
                                ? Convert.ToBase64String(resourceData)
                                : System.Text.Encoding.UTF8.GetString(resourceData);
                            break;
                        // When the database copy is newer, only a warning is written and the row's
                        // text is kept. When the two are Equal, nothing happens.
                        case LastModifiedResourceType.Database:
                            WarningLogWriter.Write("Resource version saved to database was modified more recently than version saved to the file. Please run the WorkView Doctor in OnBase Studio to get them consistent.");
                            break;
                    }

                    _resourceData = DataObject.resourcedata;
                }

                return _resourceData;
            }

            set
            {
                _resourceData = value;

                // The setter writes the row directly and does not change lastmodified. Update
                // stamps the new time.
                DataObject.resourcedata = value;

                // Clearing the bytes forces ByteData to decode the new text on its next read.
                _byteData = null;
            }
        }

        public byte[] ByteData
        {
            get
            {
                // The inverse of the encoding step: Base64 text is decoded, other text is taken as
                // UTF-8. This returns null when ResourceData is null.
                if (_byteData == null && ResourceData != null)
                {
                    _byteData = (EncodingOption == DatabaseEncodingOption.Base64)
                        ? Convert.FromBase64String(ResourceData)
                        : System.Text.Encoding.UTF8.GetBytes(ResourceData);
                }

                return _byteData;
            }
        }

        public DateTime LastModifiedDatabase 
        { 
            get
            {
                return DataObject.lastmodified;
            }
            set
            {
                DataObject.lastmodified = value;
            }
        }

        public bool IsStoredOnDB
        {
            get
            {
                return FlagUtility.IsFlagSet(DataObject.flags, (long)ResourceOption.IsStoredOnDB);
            }
            set
            {
                SetFlag(value, ResourceOption.IsStoredOnDB);
            }
        }

        public WorkViewFolderOption WorkViewFolderUsed
        {
            get
            {
                // A single flag bit chooses the folder: set means StyleSheet, clear means
                // Resource.
                return FlagUtility.IsFlagSet(DataObject.flags, (long)ResourceOption.WorkViewFolderUsed)
                    ? WorkViewFolderOption.StyleSheet
                    : WorkViewFolderOption.Resource;
            }
            private set
            {
                SetFlag(value == WorkViewFolderOption.StyleSheet, ResourceOption.WorkViewFolderUsed);
            }
        }

        public DatabaseEncodingOption EncodingOption
        {
            get
            {
                // A single flag bit chooses the encoding: set means Base64, clear means Default.
                return FlagUtility.IsFlagSet(DataObject.flags, (long)ResourceOption.EncodingUsed)
                    ? DatabaseEncodingOption.Base64
                    : DatabaseEncodingOption.Default;
            }
            set
            {
                SetFlag(value == DatabaseEncodingOption.Base64, ResourceOption.EncodingUsed);
            }
        }

        public bool IsCARSResource
        {
            get
            {
                return Meldanix.Common.FlagUtility.IsFlagSet(DataObject.flags, (long)ResourceOption.IsCARSResource);
            }
            set
            {
                SetFlag(value, ResourceOption.IsCARSResource);
            }
        }

        ResourceOption IReadOnlyResourceProperties.Flags => (ResourceOption)DataObject.flags;

        /// <summary>
        /// Sets or clears only the option's bits and leaves the other flags unchanged. For example,
        /// with an option bit of 4, flags 5 stay 5 when the bit is set and become 1 when it is
        /// cleared.
        /// </summary>
        private void SetFlag(bool setting, ResourceOption option)
        {
            if (setting)
            {
                DataObject.flags |= Convert.ToInt64(option);
            }
            else
            {
                DataObject.flags &= ~(Convert.ToInt64(option));
            }
        }

        public LastModifiedResourceType GetLastModifiedResourceType()
        {
            // A resource with no file name that is stored in the database is treated as
            // database-only, and the disk is not checked.
            if (StringUtils.IsNullOrEmpty(ResourceFileName) && IsStoredOnDB)
            {
                return LastModifiedResourceType.Database;
            }

            DateTime lastModifiedFile = BelviZaEmptyTime.Value;

            try
            {
                lastModifiedFile = System.IO.File.GetLastWriteTime(ResourceFilePath);
            }
            catch (Exception) when (IsStoredOnDB)
            {
                // When the row holds the content, a failed read falls back to the database copy.
                // Otherwise the error is logged and rethrown below.
                ErrorViewerWriter.WriteMessage("Cannot read resource file at {0}. Check that file exists and has proper permissions. Defaulting to database version.", ResourceFilePath);
                return LastModifiedResourceType.Database;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.WriteMessage("Cannot read resource file at {0}. Check that file exists and has proper permissions.", ResourceFilePath);
                throw e;
            }

            // Exact equality is expected right after the constructor or Update has stamped the
            // file with the row's time.
            if (lastModifiedFile == LastModifiedDatabase)
            {
                return LastModifiedResourceType.Equal;
            }

            // For example, a file written one minute after the row's timestamp gives File, and one
            // written earlier gives Database.
            if(lastModifiedFile > LastModifiedDatabase)
            {
                return LastModifiedResourceType.File;
            }

            return LastModifiedResourceType.Database;
        }

        public void Update()
        {
            // Content is loaded before the new time is stamped, so the newer copy is chosen.
            string resourceData = ResourceData;
            // The new timestamp is taken only after ResourceData has loaded, so the comparison
            // above still sees the old row time.
            LastModifiedDatabase = _metadataListDataAccess.GetDatabaseTime(DataSourceName);

            try
            {
                // ByteData is decoded from the text just loaded, so a newer file is rewritten with
                // its own content.
                WorkViewUtility.SaveFile(ResourceFilePath, ByteData);
                // Stamping the file with the row's new time makes the two copies compare as Equal
                // afterwards.
                System.IO.File.SetLastWriteTime(ResourceFilePath, LastModifiedDatabase);
            }
            catch
            {
                ErrorViewerWriter.WriteMessage("Could not save resource to '{0}'. Check that the directory exists and has write permissions. Only Database version will be saved.", ResourceFilePath);
            }

            // The row is saved even when the file write failed.
            _metadataListDataAccess.Update<rmresource>(this);
        }

        public string ResourceFilePath
        {
            get
            {
                if (_fullPath == null)
                {
                    // Builds the primary path from the folder flag and the backup path from the
                    // backup folder. Both depend on ResourceFileName.
                    string path = Path.Combine((WorkViewFolderUsed == WorkViewFolderOption.StyleSheet) ? _resourceDataAccess.GetStyleSheetPath(DataSourceName) : _resourceDataAccess.GetResourcePath(DataSourceName), ResourceFileName);
                    string backupPath = Path.Combine(_resourceDataAccess.GetResourceBackupPath(DataSourceName), ResourceFileName);

                    try
                    {
                        // If the primary file is missing and the backup exists, the backup path is
                        // used. If both are missing, the error is logged and the primary path is
                        // kept.
                        if (!System.IO.File.Exists(path))
                        {
                            if(!System.IO.File.Exists(backupPath))
                                ErrorViewerWriter.WriteMessage("Unable to find resource at path [{0}]. Check that the file exists and the user has rights.", path);
                            else
                            {
                                WarningLogWriter.Write("Unable to find resource at path [{0}]. Defaulting to backup version at path [{1}].", path, backupPath);
                                path = backupPath;
                            }
                        }
                    }
                    catch
                    {
                        // An exception while checking for the files is logged, and the primary
                        // path is kept.
                        ErrorViewerWriter.WriteMessage("Unable to find resource at path [{0}]. Check that the file exists and the user has rights.", path);
                    }

                    // The path is cached even when no file was found there, and it is not checked
                    // again.
                    _fullPath = path;
                }

                return _fullPath;
            }
        }

        public Meldanix.Core.PageData PageData
        {
            get
            {
                // Builds new page data from the resolved path on every access.
                return Meldanix.Core.PageData.CreatePageDataOnFile(ResourceFilePath);
            }
        }

        public Meldanix.Core.PageData ExpandedRawPageData => PageData;

        /// <summary>
        /// Generates a Base64 String in the format:
        /// data:[MediaType];base64,[Base64EncodedBytes of ResourceData]
        /// </summary>
        /// <remarks>When the resource is stored Base64-encoded, ResourceData
        /// is used as it is; otherwise ByteData is encoded.</remarks>
        /// <returns>A Base64 String formatted according to rfc2397.
        /// Null if there is no data.</returns>
        public string GenerateBase64String()
        {
            string base64Data;

            if (EncodingOption == DatabaseEncodingOption.Base64)
            {
                // In Base64 mode the stored text is already encoded, so it is used unchanged. Null
                // or empty text returns null.
                if (ResourceData.IsNotNullOrEmpty() == false)
                    return null;

                base64Data = ResourceData;
            }
            else
            {
                if (ByteData == null)
                    return null;

                base64Data = Convert.ToBase64String(ByteData);
            }

            // For example, content type "image/png" with data "QUI=" gives
            // "data:image/png;base64,QUI=".
            return string.Format("data:{0};base64,{1}", ContentType, base64Data);
        }

        /// <summary>
        /// Reads and writes the same row field as LastModifiedDatabase.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                return DataObject.lastmodified;
            }
            set
            {
                DataObject.lastmodified = value;
            }
        }

        public rmresource GetDataObjectCopy()
        {
            return (rmresource)DataObject.Clone();
        }

        /// <summary>
        /// The explicit interface member returns the same page data as PageData.
        /// </summary>
        Meldanix.IPageData Meldanix.WorkView.Solutions.IResource.PageData => PageData;
    }
}
