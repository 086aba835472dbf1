using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

using Meldanix.Data.Legacy;
using FenteLor;

using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents classes used in Temporary File Mangement in the API.
    /// </summary>
    public class TemporaryCacheItem : DataObjectContainer<tempcacheitem>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the ID of the Temporary Cache Item.
        /// </summary>
        public long ID
        {
            get { return dataObject.tempcacheitemnum; }
            set { dataObject.tempcacheitemnum = value; }
        }

        /// <summary>
        /// Gets or sets the original file name without the corrosponding file path.
        /// </summary>
        public string OriginalFileName
        {
            get { return dataObject.originalfilename; }
            set { dataObject.originalfilename = value; }
        }

        /// <summary>
        /// The file extension of the <see cref="OriginalFileName"/>
        /// </summary>
        public string Extension
        {
            get
            {
                // Null or empty names give an empty extension. Otherwise Path.GetExtension
                // includes the dot, for example ".pdf", or returns empty when the name has none.
                if (Meldanix.StringUtils.IsNotNullOrEmpty(OriginalFileName))
                {
                    return Path.GetExtension(OriginalFileName);
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the file path for the file.
        /// </summary>
        private String FilePath
        {
            get { return dataObject.fullfilepath; }
            set { dataObject.fullfilepath = value; }
        }

        /// <summary>
        /// Gets/sets the temporary Cache ID of the item.
        /// </summary>
        public long CacheID
        {
            get { return dataObject.tempcachenum; }
            set { dataObject.tempcachenum = value; }
        }
        /// <summary>
        /// Gets or sets the key identifier used to access the item.
        /// </summary>
        public long KeyIdentifier
        {
            get { return dataObject.keyidentifier; }
            set { dataObject.keyidentifier = value; }
        }
        /// <summary>
        /// Gets the Date the TemporaryCache Item was generated
        /// </summary>
        public DateTime DateAdded
        {
            get { return dataObject.dateadded; }
            set { dataObject.dateadded = value; }
        }

        /// <summary>
        /// Gets the flags that affect temporary Cache Item behavior.
        /// </summary>
        public TemporaryCacheFlags Flags
        {
            // The stored numeric flags are cast through int, so only the low 32 bits are kept.
            get { return (TemporaryCacheFlags)(int)dataObject.flags; }
            set { dataObject.flags = (int)value; }
        }
        #endregion

        /// <summary>
        /// Holds the last stream handed out by GetStream or GetTruncatedStream. It is used only to
        /// flush that stream before it is replaced; it is never disposed here.
        /// </summary>
        private System.IO.Stream _tCurrentFileStream = null;

        #region Constructors/Destructors
        /// <summary>
        /// Default constructor
        /// </summary>
        [Obsolete("Do not use", true)]
        public TemporaryCacheItem()
            : base()
        {
        }

        /// <summary>
        /// Constructor used by DataAccess layer
        /// </summary>
        /// <param name="_tempFile">The full path of the temporary file.</param>
        public TemporaryCacheItem(String _tempFile)
        {
            // The full path on disk, written by AddFileToCache. Exists, Delete and the stream
            // methods all depend on it.
            FilePath = _tempFile;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Test weather or not the Temporary File exists in the Temporary File Cache
        /// </summary>
        public bool Exists()
        {
            // This checks disk only; a database row can exist with no file behind it.
            return File.Exists(this.FilePath);
        }

        /// <summary>
        /// Removes the temporary file for the system's file cache directory and
        /// writes database changes to remove the file if it is present.
        /// </summary>
        public bool Delete(String datasource)
        {
            //remove the file
            if (File.Exists(this.FilePath))
            {
                // The file is removed first, and the database row is removed even when the file
                // was already gone. Either step may throw before the row is removed.
                File.Delete(this.FilePath);
            }
            return TemporaryCacheDataAccessRegistry.Instance.GetService().Create(datasource).RemoveTemporaryCacheItem(this);
        }


        /// <summary>
        /// Flushes all the data in our temp file stream to the file system.
        /// </summary>
        public void Flush()
        {
            if (_tCurrentFileStream != null)
            {
                // A closed stream reports neither CanRead nor CanWrite, so this check skips
                // calling Flush on a disposed stream.
                if (_tCurrentFileStream.CanWrite || _tCurrentFileStream.CanRead)
                {
                    _tCurrentFileStream.Flush();
                }
            }
        }

        /// <summary>
        /// Opens a Stream to the file and returns it.
        /// </summary>
        public Stream GetStream(Session session)
        {
            // The false argument opens without truncating; the true in GetTruncatedStream opens
            // the same path truncated. Encryption follows the item's own flags, not the cache's.
            Stream stream = PlatterManagement.Factory.GetTempCache(session).OpenFile(CacheID, KeyIdentifier, FilePath, false, Flags.HasFlag(TemporaryCacheFlags.Encrypted));

            // The previous stream is flushed but left open, and the caller owns disposing both the
            // old and the new stream.
            if (_tCurrentFileStream != null)
            {
                if (_tCurrentFileStream.CanWrite || _tCurrentFileStream.CanRead)
                {
                    _tCurrentFileStream.Flush();
                }
            }
            _tCurrentFileStream = stream;
            return stream;
        }

        /// <summary>
        /// Opens a truncated Stream to the file and returns it.
        /// </summary>
        public Stream GetTruncatedStream(Session session)
        {
            Stream stream = PlatterManagement.Factory.GetTempCache(session).OpenFile(CacheID, KeyIdentifier, FilePath, true, Flags.HasFlag(TemporaryCacheFlags.Encrypted));

            if (_tCurrentFileStream != null)
            {
                if (_tCurrentFileStream.CanWrite || _tCurrentFileStream.CanRead)
                {
                    _tCurrentFileStream.Flush();
                }
            }
            _tCurrentFileStream = stream;
            return stream;
        }
        /// <summary>
        /// Opens a read-only <see cref="FileStream"/> to the file and returns it.
        /// <para>File share mode: Allow reading, writing and deleting on the actual file</para>
        /// </summary>
        ///<remarks>
        /// NOTE: This only works if the cache file is unencypted.<br/>
        /// Creating an encypted cache file stream should use <see cref="GetStream"/>
        /// </remarks>
        /// <param name="session">The session the operation is performed under.</param>
        /// <returns><see cref="FileStream"/> with Mode:Open; AccessRight:Read; ShareMode: ReadWrite and Delete</returns>
        public FileStream GetFileStream(Session session)
        {
            if (Flags.HasFlag(TemporaryCacheFlags.Encrypted))
            {
                // A raw FileStream would expose ciphertext, so encrypted items must be read
                // through GetStream.
                throw new Exception("TemporaryCacheItem.GetFileStream does not support an encrypted Temporary File Cache");
            }
            // The share flags let other writers and deleters keep working while this read handle
            // is open.
            return new FileStream(this.FilePath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete);
        }

        #endregion
    }

    /// <summary>
    /// A collection of <see cref="TemporaryCacheItem"/> objects.
    /// </summary>
    public class TemporaryCacheItemList : DataObjectList<TemporaryCacheItem>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public TemporaryCacheItemList()
            : base()
        {
        }

    }
}
