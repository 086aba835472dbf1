using Meldanix.Common;
using Meldanix.Common.Disconnected.Core;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Localization;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// StorageProvider processes and manages all locally stored files
    /// currently attached to <see cref="DocumentDataObject"/> objects
    /// in a <see cref="DisconnectedStore"/>.
    /// </summary>
    public static class StorageProvider
    {
        /// <summary>
        /// Writes the containing bytes to a new disconnected file
        /// and returns the File Provider ID.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public static long StoreFileBytes( byte[] bytes )
        {
            // StoreFile rewinds this stream to position 0 and copies it from the start. The
            // returned ID names the copy on disk, not this array.
            using( Stream stream = new MemoryStream( bytes ) )
            {
                return StoreFile( stream );
            }
        }

        /// <summary> Decrypt the stream if encryption is enabled on this file provider </summary>
        /// <param name="stream">The stream to decrypt</param>
        /// <returns>The decyrpted stream</returns>
        private static Stream DecryptStream( Stream stream )
        {
            // With encryption off, the stream passed in comes back unchanged.
            Stream resultStream = stream;
            if( ENCRYPTION_ENABLED )
            {
                resultStream = EncryptionManager.Instance.WrapStreamForDecryption( stream );
            }
            return resultStream;
        }

        /// <summary> Encrypt the stream if encryption is enabled on this file provider </summary>
        /// <param name="stream">The stream to encrypt</param>
        /// <returns>The encrypted stream</returns>
        private static Stream EncryptStream( Stream stream )
        {
            // Files written through this wrapper are read back through DecryptStream, so both must
            // see the same ENCRYPTION_ENABLED value.
            Stream resultStream = stream;
            if( ENCRYPTION_ENABLED )
            {
                resultStream = EncryptionManager.Instance.WrapStreamForEncryption( stream );
            }
            return resultStream;
        }

        /// <summary>
        /// Prepares a new file stream from the specified <paramref name="stream"/>
        /// and stores a copy in the local file system.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns>A valid File Provider ID</returns>
        /// <exception cref="ArgumentNullException">
        /// The specified stream is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// The specified stream is unreadable.
        /// </exception>
        public static long StoreFile( Stream stream )
        {
            // Both argument checks run before an ID is drawn, so a rejected stream uses no ID and
            // creates no folder.
            if( stream == null )
            {
                throw new ArgumentNullException( "stream" );
            }
            if( !( stream.CanRead ) )
            {
                throw new ArgumentException( "STR_STREAM_READFAILURE", "stream" );
            }

            // The file name comes from this ID. For example, ID 42 becomes "00042.dat" under the
            // DataSource\Name folder of the current user.
            long fileID = DisconnectedIdGenerator.GetNewID();
            string filename;
            UserInfoDataObject user = OnBaseDataContext.Current.CurrentUser;
            // FileStream does not create missing folders, so the data source and user folders are
            // made before the file is opened.
            checkPath( user );
            filename = buildPath( user, buildFileName( fileID ) );
            // Inside a transaction the final path is queued as a Write, and the bytes go to
            // "<path>.tmp". CommitTransaction later renames that file into place. The queued path
            // never carries the .tmp suffix.
            if( Transaction != null )
            {
                // The entry is queued before the file is opened, so a write that fails afterwards
                // still leaves it in the queue.
                EnqueuePendingItem( new StorageProvider.StorageTransaction.Info( StorageTransaction.Info.FileAction.Write, filename ) );
                filename += ".tmp";
            }

            try
            {
                // This lock only serialises StoreFile calls. Streams handed out by
                // GetStoreFileStream and GetOverwriteStream are written outside it.
                lock( _syncLock )
                {
                    // The copy runs in 1024-byte chunks. The last Read may return fewer bytes, and
                    // only bytesRead of them are written.
                    const int BUFSIZE = 1024;
                    byte[] buffer = new byte[ BUFSIZE ];
                    // FileMode.CreateNew throws IOException if the target already exists, so this
                    // path never overwrites a file. That IOException is not the ArgumentException
                    // caught below and reaches the caller as is.
                    using( Stream duplicateStream = EncryptStream( new FileStream( Path.Combine( FolderPath, filename ), FileMode.CreateNew ) ) )
                    {
                        // Setting Position requires a seekable stream. A non-seekable stream
                        // throws NotSupportedException here.
                        stream.Position = 0;
                        int bytesRead;
                        while( ( bytesRead = stream.Read( buffer, 0, BUFSIZE ) ) > 0 )
                        {
                            duplicateStream.Write( buffer, 0, bytesRead );
                        }
                    }
                }
            }
            catch( ArgumentException e )
            {
                fileID = 0L;
                // Only ArgumentException is logged before being rethrown. Other exceptions pass
                // through without logging.
                DiagnosticsLogger.WriteError( e );
                throw e;
            }
            return fileID;
        }

        /// <summary>
        /// Returns a writable stream to the local file system 
        /// for publishing a new file.
        /// </summary>
        /// <param name="fileID">The newly generate File Provider ID for the documents fileself</param>
        /// <returns></returns>
        internal static Stream GetStoreFileStream( out long fileID )
        {
            // The ID is assigned before the stream is opened. The caller owns the returned stream
            // and must dispose it so the file is closed.
            fileID = DisconnectedIdGenerator.GetNewID();
            return GetStoreFileStream( buildFileName( fileID ) );
        }

        /// <summary>
        /// Returns a writable stream to the local file system 
        /// for publishing a new file or overwriting an old one.
        /// </summary>
        /// <param name="fileName">The filename of the document</param>
        /// <returns></returns>
        private static Stream GetStoreFileStream( string fileName )
        {
            UserInfoDataObject user = OnBaseDataContext.Current.CurrentUser;
            checkPath( user );
            string filename = buildPath( user, fileName );
            if( Transaction != null )
            {
                // The final path is queued and the data goes to the .tmp file. FileMode.Create
                // truncates any .tmp already there, unlike the CreateNew used by StoreFile.
                EnqueuePendingItem( new StorageTransaction.Info( StorageTransaction.Info.FileAction.Write, filename ) );
                return EncryptStream( new FileStream( Path.Combine( FolderPath, filename + ".tmp" ), FileMode.Create ) );
            }
            return EncryptStream( new FileStream( Path.Combine( FolderPath, filename ), FileMode.Create ) );
        }

        /// <summary>
        /// Returns a read only stream to the local file system 
        /// of the specified disconnected file.
        /// </summary>
        /// <param name="user">The user whose store will be targetted</param>
        /// <param name="fileID">The file provider ID containing the actual file</param>
        /// <returns></returns>
        /// <exception cref="FileNotFoundException">
        /// The specified file id could not be found.
        /// </exception>
        public static Stream GetFileStream( UserInfoDataObject user, long fileID )
        {
            // ID 0 is treated as invalid. Nothing is created here, so a missing user folder
            // surfaces as an IO exception.
            if( fileID == 0L )
            {
                throw new ArgumentException( "STR_EXCEPTION_MSG_INVALIDFILEID", "fileID" );
            }

            string filename = buildPath( user, buildFileName( fileID ) );

            // Inside a transaction, a pending .tmp version is read in preference to the committed
            // file, so readers see uncommitted writes. Outside a transaction .tmp files are
            // ignored.
            if( ( Transaction != null ) && File.Exists( Path.Combine( FolderPath, filename + ".tmp" ) ) )
            {
                filename += ".tmp";
            }
            try
            {
                // FileShare.Read lets other readers open the file at the same time but blocks
                // writers while this stream is open.
                return DecryptStream( new FileStream( Path.Combine( FolderPath, filename ), FileMode.Open, FileAccess.Read, FileShare.Read ) );
            }
            catch( ArgumentException e )
            {
                DiagnosticsLogger.WriteError( e );
                throw;
            }
            catch( System.IO.FileNotFoundException e )
            {
                DiagnosticsLogger.WriteError( e );
                throw;
            }
        }

        /// <summary>
        /// Returns the length of the file of the file provider 
        /// </summary>
        /// <param name="fileProvider">The provider used to scope the file</param>
        /// <returns></returns>
        internal static long GetFileLength( IWithFileID fileProvider )
        {
            // The current user is read before the ID check, and only the committed file is
            // measured; a pending .tmp is not.
            UserInfoDataObject user = OnBaseDataContext.Current.CurrentUser;
            if( fileProvider.FileID == 0L )
            {
                throw new ArgumentException( "STR_EXCEPTION_MSG_INVALIDFILEID", "fileID" );
            }

            var fileName = buildFileName( fileProvider.FileID );
            var path = buildPath( user, fileName );
            var fileLocation = Path.Combine( FolderPath, path );
            long length = 0;
            System.IO.FileInfo fileInfo = new System.IO.FileInfo( fileLocation );
            // A missing file yields 0 instead of an exception. With encryption on, this is the
            // size of the stored file, which can differ from the decrypted content length.
            if( fileInfo.Exists )
            {
                length = fileInfo.Length;
            }
            return length;
        }

        /// <summary>
        /// Returns a writable, destructive stream to the local file system.
        /// </summary>
        /// <param name="fileID">A valid File Provider ID</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// The specified file provider ID is invalid.
        /// </exception>
        public static Stream GetOverwriteStream( long fileID )
        {
            // ID 0 is rejected before any folder is created.
            if( fileID == 0L )
            {
                throw new ArgumentException( "STR_EXCEPTION_MSG_INVALIDFILEID", "fileID" );
            }

            UserInfoDataObject user = OnBaseDataContext.Current.CurrentUser;
            checkPath( user );
            string filename = buildPath( user, buildFileName( fileID ) );

            try
            {
                // Inside a transaction the overwrite goes to a new .tmp with CreateNew. A second
                // overwrite of the same ID in one transaction therefore throws IOException while
                // the first .tmp exists. Commit also requires the original file to still exist.
                if( Transaction != null )
                {
                    EnqueuePendingItem( new StorageTransaction.Info( StorageTransaction.Info.FileAction.Overwrite, filename ) );
                    return EncryptStream( new FileStream( Path.Combine( FolderPath, filename + ".tmp" ), FileMode.CreateNew, FileAccess.Write ) );
                }
                // Outside a transaction, FileMode.Create truncates the stored file as soon as it
                // is opened.
                return EncryptStream( new FileStream( Path.Combine( FolderPath, filename ), FileMode.Create, FileAccess.Write ) );
            }
            catch( ArgumentException e )
            {
                DiagnosticsLogger.WriteError( e );
                throw;
            }
            catch( System.IO.FileNotFoundException e )
            {
                DiagnosticsLogger.WriteError( e );
                throw;
            }
        }

        /// <summary>
        /// Permanently deletes the specified file.
        /// </summary>
        /// <param name="user">The user whose store will be targetted</param>
        /// <param name="fileID">The file identifier of the file to delete</param>
        internal static void Delete( UserInfoDataObject user, long fileID )
        {
            // ID 0 is logged and ignored instead of thrown, unlike the other entry points.
            if( fileID == 0L )
            {
                DiagnosticsLogger.WriteErrorMessage( Meldanix.Localization.Strings.GetString( "STR_EXCEPTION_MSG_INVALIDFILEID" ) );
                return;
            }

            string filename = buildPath( user, buildFileName( fileID ) );
            // Inside a transaction the deletion waits until commit. A rollback only drops the
            // entry, so the file stays.
            if( Transaction != null )
            {
                EnqueuePendingItem( new StorageTransaction.Info( StorageTransaction.Info.FileAction.Delete, filename ) );
                return;
            }
            DeleteFile( filename );
        }

        /// <summary>
        /// Deletes the specified file permanently.
        /// </summary>
        /// <param name="filename">The file name of the file to delete</param>
        private static void DeleteFile( string filename )
        {
            try
            {
                // File.Delete does nothing when the file is absent, so deleting twice is harmless.
                // An ArgumentException for a bad path is logged and swallowed.
                File.Delete( Path.Combine( FolderPath, filename ) );
            }
            catch( ArgumentException e )
            {
                DiagnosticsLogger.WriteError( e );
            }
            catch( FileNotFoundException e )
            {
                DiagnosticsLogger.WriteError( e );
                throw;
            }
        }

        #region StorageProvider Member Extensions

        /// <summary>
        /// Connects the path to the specified file.
        /// </summary>
        /// <param name="user">The user whose store will be targetted</param>
        /// <param name="filename">Name of the file.</param>
        /// <returns></returns>
        private static string buildPath( UserInfoDataObject user, string filename )
        {
            return Path.Combine( buildFilePath( user ), filename );
        }


        /// <summary>
        /// Determines the path to the disconnected store for the specified user
        /// </summary>
        /// <param name="user">The user with which to scope the file path</param>
        /// <returns></returns>
        private static string buildFilePath( UserInfoDataObject user )
        {
            string path = string.Empty;
            string[] components;
            components =
                new string[]
                {
                    user.DataSource,
                    user.Name
                };
            foreach( string component in components )
            {
                path = Path.Combine( path, component );
            }
            return path;
        }

        /// <summary>
        /// Builds the file name for a document using the File Provider ID.
        /// </summary>
        /// <param name="fileID">The File Provider ID.</param>
        /// <returns></returns>
        private static string buildFileName( long fileID )
        {
            // "00000" pads to at least five digits and never truncates: 7 gives "00007.dat" and
            // 1234567 gives "1234567.dat". The invariant culture keeps names the same under any
            // user locale.
            const string FILE_FORMAT = "{0:00000}.dat";

            return string.Format(
                CultureInfo.InvariantCulture,
                FILE_FORMAT,
                fileID );
        }

        /// <summary>
        /// Creates a new path denoting a disconnected user and data source
        /// for the specified user if one does not already exist.
        /// </summary>
        /// <param name="user">The user to check the path for</param>
        private static void checkPath( UserInfoDataObject user )
        {
            // Creates the data source folder, then the user folder inside it, both under
            // FolderPath.
            checkPath( user.DataSource );
            checkPath( Path.Combine( user.DataSource, user.Name ) );
        }

        /// <summary>
        /// Creates a new path on the filesystem if thediskpath 
        /// does not already exist.
        /// </summary>
        /// <param name="path">The path to check for</param>
        private static void checkPath( string path )
        {
            string fullPath = System.IO.Path.Combine( FolderPath, path );
            if( !( Directory.Exists( fullPath ) ) )
            {
                Directory.CreateDirectory( fullPath );
            }
        }


        /// <summary>
        /// Commits all data currently stored in the current transaction.
        /// </summary>
        internal static bool CommitTransaction()
        {
            // Entries are replayed in queue order under the transaction lock. Any exception ends
            // the loop and returns false. Entries already applied stay applied, the failing entry
            // has already been dequeued, and later entries remain in Pending.
            bool result = false;
            try
            {
                // With no current transaction, lock throws on the null object, and the catch below
                // turns that into false.
                lock( Transaction.SyncLock )
                {
                    while( Transaction.Pending.Count > 0 )
                    {
                        StorageTransaction.Info info = Transaction.Pending.Dequeue();
                        switch( info.Action )
                        {
                        case StorageProvider.StorageTransaction.Info.FileAction.Write:
                            string source = Path.Combine( FolderPath, info.Path );
                            string dest = Path.Combine( FolderPath, info.Path + ".tmp" );
                            // Here source is the final path and dest is the .tmp. A Write needs
                            // the final file absent and the .tmp present, and then the .tmp is
                            // renamed into place.
                            if( ( !( File.Exists( source ) ) )
                                && ( File.Exists( dest ) ) )
                            {
                                File.Move( dest, source );
                            }
                            else
                            {
                                throw new ArgumentException( "Source file exists or destination file is missing." );
                            }
                            break;
                        case StorageProvider.StorageTransaction.Info.FileAction.Overwrite:
                            source = Path.Combine( FolderPath, info.Path );
                            dest = Path.Combine( FolderPath, info.Path + ".tmp" );
                            // An Overwrite needs both files present. The original is deleted first
                            // because File.Move fails when the target exists. Between the two
                            // calls, the data exists only as the .tmp.
                            if( ( File.Exists( source ) )
                                && ( File.Exists( dest ) ) )
                            {
                                File.Delete( source );
                                File.Move( dest, source );
                            }
                            else
                            {
                                throw new ArgumentException( "Source or destination file is missing." );
                            }
                            break;
                        case StorageProvider.StorageTransaction.Info.FileAction.Delete:
                            // The deferred delete runs only now. A missing file does not fail the
                            // commit.
                            DeleteFile( info.Path );
                            break;
                        default:
                            // A None entry, such as one built with the parameterless Info
                            // constructor, ends the commit with false.
                            throw new NotSupportedException( "Action is not specified or not supported." );
                        }
                    }
                }
                result = true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Rolls back all the data currently stored in a transaction.
        /// </summary>
        internal static bool RollbackTransaction()
        {
            string tempFilePath = null;
            // Only .tmp files are removed, and Delete entries are simply dropped, so committed
            // files are left as they were. The queue ends empty. Exceptions here are not caught,
            // and the method otherwise always returns true.
            lock( Transaction.SyncLock )
            {
                while( Transaction.Pending.Count > 0 )
                {
                    StorageTransaction.Info info = Transaction.Pending.Dequeue();
                    switch( info.Action )
                    {
                    case StorageTransaction.Info.FileAction.Write:
                        // A temporary file name has been written to.
                        tempFilePath = System.IO.Path.Combine( FolderPath, info.Path + ".tmp" );
                        if( File.Exists( tempFilePath ) )
                        {
                            File.Delete( tempFilePath );
                        }
                        break;
                    case StorageTransaction.Info.FileAction.Overwrite:
                        // A temporary file name has been written to.
                        tempFilePath = System.IO.Path.Combine( FolderPath, info.Path + ".tmp" );
                        if( File.Exists( tempFilePath ) )
                        {
                            File.Delete( tempFilePath );
                        }
                        break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Gets or sets the current transaction. 
        /// </summary>
        internal static StorageTransaction Transaction
        {
            // Static and shared by every caller. While it is null, writes, overwrites and deletes
            // act on the stored files directly.
            get;
            set;
        }

        /// <summary>
        /// Enqueues an operation in tandem with the current transaction.
        /// </summary>
        /// <param name="item">The item to be transacted</param>
        /// <exception cref="NotSupportedException">Thrown if there 
        /// is no transaction currently occurring.</exception>
        private static void EnqueuePendingItem( StorageTransaction.Info item )
        {
            if( Transaction == null )
            {
                throw new NotSupportedException( "A transaction has not been started." );
            }
            if( item == null )
            {
                throw new ArgumentNullException( "item" );
            }
            // The same lock is held by commit and rollback, so enqueuing cannot interleave with a
            // queue being drained.
            lock( Transaction.SyncLock)
            {
                Transaction.Pending.Enqueue( item );
            }
        }

        /// <summary>
        /// Gets a temporary stream to the downloaded document.
        /// </summary>
        /// <param name="user">The user whose store will be targetted</param>
        /// <param name="fileID">The file identifier</param>
        /// <returns></returns>
        internal static Stream GetTemporaryStream( UserInfoDataObject user, long fileID )
        {
            // Reads only the committed file and ignores any pending .tmp. A missing file makes
            // File.Copy throw FileNotFoundException.
            string diskLocation = Path.Combine( FolderPath, buildPath( user, buildFileName( fileID ) ) );

            string tempFolder = TempFileStorage.TempDirectory;
            if( !Directory.Exists( tempFolder ) )
            {
                Directory.CreateDirectory( tempFolder );
            }

            TempFileStorage tempFileStorage = new TempFileStorage();
            TempFileStorage.TempFile tempFile = tempFileStorage.CreateNewTempFile();

            File.Copy( diskLocation, tempFile.FilePath );

            // The stored bytes are copied to a temp file and decrypted from that copy.
            // AutoDisposingTempStream removes the temp file when its stream is disposed.
            return DecryptStream( new AutoDisposingTempStream( tempFile ) );
        }

        /// <summary>
        /// Clears the temp files from this users disk group.
        /// </summary>
        /// <returns></returns>
        internal static bool ClearTempFilesFromDiskGroup()
        {
            // Only clear the temp files in the current user's disk group. 
            string groupPath = ComputePathToDiskGroupForUser( OnBaseDataContext.Current.CurrentUser );

            // A missing folder counts as success and is only logged.
            if( !Directory.Exists( groupPath ) )
            {
                _tracer.WriteError( "Tried to clear a directory that doesn't exist: {0}", groupPath );
                return true;
            }

            // Select is lazy and All stops at the first false, so files after the first failed
            // delete are not attempted. The "*.tmp" pattern also matches the pending files of an
            // open transaction.
            return Directory.EnumerateFiles( groupPath, "*.tmp" )
                            .Select( DeleteFileSafely )
                            .All( success => success );
        }

        /// <summary>
        /// Deletes the specified file, swallowing errors and logging them as traces.
        /// </summary>
        /// <param name="file">The file to delete</param>
        internal static bool DeleteFileSafely( string file )
        {
            // Any exception is logged and reported as false. A file that is already gone still
            // returns true, because File.Delete does not throw for it.
            bool result;
            try
            {
                _tracer.WriteDebug( "Deleting file: {0}", file );
                File.Delete( file );
                result = true;
            }
            catch( Exception ex )
            {
                result = false;
                _tracer.WriteError( "Could not delete file '{0}' with error '{1}'", file, ex.Message );
            }
            return result;
        }

        /// <summary>
        /// Computes the path to this users disk group.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        internal static String ComputePathToDiskGroupForUser( UserInfoDataObject user )
        {
            var filePath = buildFilePath( user );
            return Path.Combine( FolderPath, filePath );
        }
        #endregion

        #region StorageProvider Fields

        /// <summary>
        /// EncryptStream and DecryptStream both read this flag. Files written with one setting
        /// cannot be read back with the other.
        /// </summary>
        private static readonly bool ENCRYPTION_ENABLED = true;
        /// <summary>
        /// Evaluated once, when the type is initialised.
        /// </summary>
        private static readonly string FolderPath =
            FilePathUtils.PathToCommonCoreStorage;
        /// <summary>
        /// Synchronization lock used in StoreFile.
        /// </summary>

        private static readonly Object _syncLock = new Object();

        /// <summary>
        /// The tracer object to use to log information about this
        /// instance of the StorageProvider
        /// </summary>
        private static readonly ContextualTraceLogWriter _tracer = new ContextualTraceLogWriter( "Briefcase", "StorageProvider" );
        #endregion

        #region Classes

        /// <summary>
        /// Holds any number of pending file operations, which are
        /// committed or rolled back together by <see cref="CommitTransaction"/>
        /// or <see cref="RollbackTransaction"/>.
        /// </summary>
        internal sealed class StorageTransaction
        {
            #region StorageTransaction Info Class
            /// <summary>
            /// Specifies information about a pending transaction operation.
            /// </summary>
            internal sealed class Info
            {
                #region FileAction Enumeration
                /// <summary>
                /// Specifies the actions associated with each pending transaction.
                /// </summary>
                public enum FileAction
                {
                    /// <summary>
                    /// Specifies no action.
                    /// </summary>
                    None = 0,
                    /// <summary>
                    /// Specifies a new document.
                    /// </summary>
                    Write,
                    /// <summary>
                    /// Specifies new data for a preexisting document.
                    /// </summary>
                    Overwrite,
                    /// <summary>
                    /// Specifies a document to be deleted.
                    /// </summary>
                    Delete
                }
                #endregion

                #region StorageTransaction Info Constructor

                /// <summary>
                /// Initializes an empty <see cref="StorageTransaction.Info"/> instance.
                /// </summary>
                public Info()
                    : this( StorageTransaction.Info.FileAction.None, string.Empty )
                {
                }
                /// <summary>
                /// Initializes a new <see cref="StorageTransaction.Info"/> instance
                /// with the defined properties.
                /// </summary>
                /// <param name="action"></param>
                /// <param name="path"></param>
                public Info( StorageTransaction.Info.FileAction action, string path )
                {
                    // Path is the final file path relative to FolderPath, without the .tmp suffix.
                    Action = action;
                    Path = path;
                }

                #endregion

                #region StorageTransaction.Info Properties

                /// <summary>
                /// Gets or sets the file action to perform in the transaction.
                /// </summary>
                public FileAction Action
                {
                    get;
                    set;
                }

                /// <summary>
                /// Gets or sets the path to the file to perform the
                /// <see cref="StorageTransaction.Info.FileAction"/> operation to.
                /// </summary>
                public string Path
                {
                    get;
                    set;
                }
                #endregion
            }
            #endregion

            /// <summary>
            /// Gets the synchronization lock for this instance.
            /// </summary>
            internal object SyncLock
            {
                get
                {
                    // _synclock is static, so every StorageTransaction instance hands out the same
                    // lock object.
                    return _synclock;
                }
            }

            /// <summary>
            /// The queue of pending commit/rollback operations.
            /// </summary>
            internal Queue<StorageTransaction.Info> Pending = new Queue<StorageTransaction.Info>();

            /// <summary>
            /// Synchronization object for this instance.
            /// </summary>
            private static readonly object _synclock = new object();
        }

        /// <summary>
        /// This class wraps a temporary file's stream and disposes
        /// the temporary file together with the stream.
        /// </summary>
        private sealed class AutoDisposingTempStream : Stream
        {
            private TempFileStorage.TempFile _file;
            private Stream _tempStream;

            /// <summary>
            /// Initializes a AutoDisposingTempStream object 
            /// around the specified temporary file.
            /// </summary>
            /// <param name="file">The file to wrap around.</param>
            public AutoDisposingTempStream( TempFileStorage.TempFile file )
            {
                _file = file;
                // The temp stream is opened at construction, so the file must already exist.
                _tempStream = file.GetStream( false );
            }

            #region Stream Properties
            /// <summary>Exposes the <see cref="Stream.CanRead"/> method.</summary>
            public override bool CanRead
            {
                get
                {
                    return _tempStream.CanRead;
                }
            }
            /// <summary> Exposes the <see cref="Stream.CanSeek"/> method.</summary>
            public override bool CanSeek
            {
                get
                {
                    return _tempStream.CanSeek;
                }
            }
            /// <summary> Exposes the <see cref="Stream.CanWrite"/> method.</summary>
            public override bool CanWrite
            {
                get
                {
                    return _tempStream.CanWrite;
                }
            }
            /// <summary> Exposes the <see cref="Stream.Length"/> method.</summary>
            public override long Length
            {
                get
                {
                    return _tempStream.Length;
                }
            }
            /// <summary> Exposes the <see cref="Stream.Position"/> method.</summary>
            public override long Position
            {
                get
                {
                    return _tempStream.Position;
                }
                set
                {
                    _tempStream.Position = value;
                }
            }
            #endregion

            #region Stream Methods
            /// <summary> Exposes the <see cref="Stream.Dispose(bool)"/> method.</summary>
            protected override void Dispose( bool disposing )
            {
                // The wrapped stream is closed before the temp file itself is disposed.
                base.Dispose( disposing );
                _tempStream.Dispose();
                _file.Dispose();
            }

            /// <summary> Exposes the <see cref="Stream.Flush()"/> method.</summary>
            public override void Flush()
            {
                _tempStream.Flush();
            }

            /// <summary> Exposes the <see cref="Stream.Read(byte[], int, int)"/> method.</summary>
            public override int Read( byte[] buffer, int offset, int count )
            {
                return _tempStream.Read( buffer, offset, count );
            }

            /// <summary> Exposes the <see cref="Stream.Seek(long, SeekOrigin)"/> method. </summary>
            public override long Seek( long offset, SeekOrigin origin )
            {
                return _tempStream.Seek( offset, origin );
            }

            /// <summary> Exposes the <see cref="Stream.SetLength(long)"/> method. </summary>
            public override void SetLength( long value )
            {
                _tempStream.SetLength( value );
            }

            /// <summary> Exposes the <see cref="Stream.Write(byte[], int, int)"/> method. </summary>
            public override void Write( byte[] buffer, int offset, int count )
            {
                _tempStream.Write( buffer, offset, count );
            }
            #endregion
        }
        #endregion
    }
}
