using System;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Gets, creates and caches the data encryption keys for volumes and standalone files of
    /// encrypted diskgroups. Non-encrypted diskgroups always get null.
    /// </summary>
    internal class DekHelper : IDekHelper
    {
        private IFileAccessImpl _fileAccess;
        private IDiskgroupDataAccess _dgda;
        private IPMSessionContext _context;

        /// <summary>
        /// Constructs a new DEK Helper.
        /// </summary>
        public DekHelper(IPMSessionContext context)
        {
            _fileAccess = context.Factory.GetFileAccessImpl();
            _dgda = context.Factory.GetDiskgroupDataAccess();
            _context = context;
        }

        /// <summary>
        /// Get the encrypted DEK for the specified volume, sets the DEK in the DLL, creates a missing DEK.
        /// </summary>
        /// <param name="diskgroup">Diskgroup object.</param>
        /// <param name="volumenum">Volume ID.</param>
        /// <param name="bCreateMissingDEK"><c>true</c> to create the DEK when it is missing.</param>
        /// <returns>The encrypted DEK.</returns>
        public string GetDEK(Diskgroup diskgroup, long volumenum, bool bCreateMissingDEK = true)
        {
            string strDEK = null;

            if (diskgroup.IsEncrypted())
            {
                // set the crypto dll db specific offsets
                _fileAccess.SetDiskgroupEncrypted(_context.Logger, diskgroup.ID);
                
                long encryptionType = 0;
                long dekRing = 0;
                
                // try and grab the dek from the db
                string dbDEK = _dgda.GetEncryptedDEK(EncryptDataType.MEDIAVOLUME, diskgroup.ID, volumenum, out encryptionType, out dekRing);
                if (!string.IsNullOrEmpty(dbDEK))
                {
                    // put the dek from the db into the cache
                    if (!_fileAccess.SetDEK(_context.Logger, EncryptDataType.MEDIAVOLUME, diskgroup.ID, volumenum, encryptionType, dekRing, dbDEK))
                    {
                        LogAndThrowVolumeException("Error setting retrieved volume DEK", diskgroup.ID, volumenum);
                    }
                    else
                    {
                        strDEK = dbDEK;
                    }
                }
                else
                {
                    // dek not in the db, create a new one
                    if (bCreateMissingDEK == true)
                    {
                        IDiskGroupLock lockInterface = _context.Factory.GetDiskGroupLock();
                        // The lock makes concurrent clients serialize creation, so only one
                        // inserts and the others read the winner's key.
                        using (IDisposable dgLock = lockInterface.LockDiskGroup(diskgroup.ID))
                        {
                            // get and cache the dek
                            string getdek = GetAndCacheDEK(diskgroup, volumenum, lockInterface);
                            if (!string.IsNullOrEmpty(getdek))
                            {
                                strDEK = getdek;
                            }
                        }
                    }
                    else
                    {
                        // grab the dek from the db, but don't create a missing one
                        using (IDisposable dgLock = _context.Factory.GetDiskGroupLock().LockDiskGroup(diskgroup.ID))
                        {
                            dbDEK = _dgda.GetEncryptedDEK(EncryptDataType.MEDIAVOLUME, diskgroup.ID, volumenum, out encryptionType, out dekRing);
                        }

                        if (!string.IsNullOrEmpty(dbDEK))
                        {
                            // put the dek from the db into the cache
                            if (!_fileAccess.SetDEK(_context.Logger, EncryptDataType.MEDIAVOLUME, diskgroup.ID, volumenum, encryptionType, dekRing, dbDEK))
                            {
                                LogAndThrowVolumeException("Error setting retrieved volume DEK", diskgroup.ID, volumenum);
                            }
                            else
                            {
                                strDEK = dbDEK;
                            }
                        }
                        else
                        {
                            // The missing key is thrown here rather than created, because the
                            // caller asked for no creation.
                            LogAndThrowVolumeException("Error volume DEK missing", diskgroup.ID, volumenum);
                        }
                    }
                }
            }
            
            // Will be null if not encrypted
            return strDEK;
        }
        
        /// <summary>
        /// Creates, inserts into database, and caches DEKs. Not thread safe. Must call with diskgroup lock held! 
        /// </summary>
        /// <param name="diskgroup">The diskgroup</param>
        /// <param name="volumenum">The volume ID</param>
        /// <param name="dgLock">The disk group lock interface used to verify that the lock is held</param>
        /// <returns>The DEK if encrypted, otherwise null.</returns> 
        public string GetAndCacheDEK(Diskgroup diskgroup, long volumenum, IDiskGroupLock dgLock)
        {
            long encryptionType = 0;
            long dekRing = 0;
            string strDEK = null;

            if (diskgroup.IsEncrypted())
            {
                // set the crypto dll db specific offsets
                _fileAccess.SetDiskgroupEncrypted(_context.Logger, diskgroup.ID);
                // Throws if the caller does not hold the lock, so the read and create below cannot
                // race another client.
                if (dgLock.HasLockInSession(diskgroup.ID)) // do the following in the lock, so only one client inserts and other clients fetch DEK from database
                {
                    // try and get the dek from the db again
                    strDEK = _dgda.GetEncryptedDEK(EncryptDataType.MEDIAVOLUME, diskgroup.ID, volumenum, out encryptionType, out dekRing);
                    if (!string.IsNullOrEmpty(strDEK))
                    {
                        // got it from the db, put it into the cache
                        if (!_fileAccess.SetDEK(_context.Logger, EncryptDataType.MEDIAVOLUME, diskgroup.ID, volumenum, encryptionType, dekRing, strDEK))
                        {
                            LogAndThrowVolumeException("Error setting new volume DEK", diskgroup.ID, volumenum);
                        }
                    }
                    else  // not in the database either, create a new one
                    {
                        // A -1 from the database read means no type is stored, so the diskgroup's
                        // type is used. If that is also -1, nothing can be created.
                        if (encryptionType == -1)
                        {
                            encryptionType = diskgroup.EncryptionType;
                            if (encryptionType == -1)
                            {
                                LogAndThrowVolumeException("Failed to get Encryption Type from Disk Group", diskgroup.ID, volumenum);
                            }
                        }

                        // try to create new dek
                        if (_fileAccess.CreateDEK(_context.Logger, diskgroup.ID, volumenum, 0, encryptionType, out strDEK))
                        {
                            // get copy of new dek, because function updates the input parameter
                            string strNewDEK = strDEK;

                            // insert dek into database
                            if (!_dgda.InsertDEK(EncryptDataType.MEDIAVOLUME, diskgroup.ID, volumenum, encryptionType, ref strDEK))
                            {
                                LogAndThrowVolumeException("Error inserting new volume DEK", diskgroup.ID, volumenum);
                            }
                            else
                            {
                                // bad, the dek inserted does not match the dek that was generated.  But this is not a fatal
                                // error - it might be possible to just overwrite this.
                                if (strNewDEK != strDEK)
                                {
                                    string strErrMsg = "Warning the DEK inserted does not match the DEK in the database. The DEK from the database will be used.";
                                    LogWarning(strErrMsg, diskgroup.ID, volumenum);
                                }

                                // got it from the db, put it into the cache
                                if (!_fileAccess.SetDEK(_context.Logger, EncryptDataType.MEDIAVOLUME, diskgroup.ID, volumenum, encryptionType, dekRing, strDEK))
                                {
                                    LogAndThrowVolumeException("Error setting new volume DEK", diskgroup.ID, volumenum);
                                }
                            }
                        }
                        else
                        {
                            LogAndThrowVolumeException("Error Creating volume DEK", diskgroup.ID, volumenum);
                        }
                    }
                }
                else
                {
                    LogAndThrowVolumeException("Error Disk Group is not locked", diskgroup.ID, volumenum);
                    //lock not held - caller needs to hold, and indicates programmer error!
                }
            }

            // Can only get DEK from db when locked.  Returns null if DEK is not created due to diskgroup not being encrypted
            return strDEK;
        }

        /// <summary>
        /// Create a file DEK. Does not require locking. Used for files that are not stored in volumes, such as restore.
        ///     The "filenum" is just a unique value - fileid is usually used.
        /// </summary>
        /// <param name="diskgroup">The diskgroup</param>
        /// <param name="filenum">the item or row id that the DEK is for.</param>
        /// <returns>The DEK.</returns>
        public string CreateFileDEK(Diskgroup diskgroup, long filenum)
        {
            // Returns null if DEK is not created because disk group is not encrypted
            string strDEK = null;

            if (diskgroup.IsEncrypted())
            {
                // set the crypto dll db specific offsets
                _fileAccess.SetDiskgroupEncrypted(_context.Logger, diskgroup.ID);
                // File keys use only the diskgroup's encryption type, never a stored per-file
                // type.
                long encryptionType = diskgroup.EncryptionType;
                if (encryptionType == -1)
                {
                    // the dek in the diskgroup object should be set when the object is created, this is an error if -1
                    LogAndThrowDiskgroupException("Failed to get Encryption Type from Disk Group", diskgroup.ID);
                }

                // try to create new dek
                if (_fileAccess.CreateDEK(_context.Logger, diskgroup.ID, filenum, 0, encryptionType, out strDEK))
                {
                    // get copy of new dek, because function updates the input parameter
                    string strNewDEK = strDEK;

                    // insert into database
                    if (_dgda.InsertDEK(EncryptDataType.DOCUMENTPAGE, diskgroup.ID, filenum, encryptionType, ref strDEK) == false)
                    {
                        LogAndThrowDiskgroupException("Error inserting new file DEK", diskgroup.ID);
                    }
                    else
                    {
                        // bad, the dek inserted does not match the dek that was generated.  But this is not a fatal
                        // error - it might be possible to just overwrite this.
                        if (strNewDEK != strDEK)
                        {
                            string strErrMsg = "Warning the DEK inserted does not match the DEK in the database. The DEK from the database will be used.";
                            LogWarning(strErrMsg, diskgroup.ID, filenum);
                        }

                        // got it from the db, put it into the cache
                        if (!_fileAccess.SetDEK(_context.Logger, EncryptDataType.DOCUMENTPAGE, diskgroup.ID, filenum, 0, encryptionType, strDEK))
                        {
                            LogAndThrowDiskgroupException("Error setting new file DEK", diskgroup.ID);
                        }
                    }
                }
                else
                {
                    LogAndThrowDiskgroupException("Error creating file DEK", diskgroup.ID);
                }
            }

            return strDEK;
        }

        /// <summary>
        ///  Get the encrypted DEK for the specified file, and sets the DEK in the DLL 
        /// </summary>
        /// <param name="diskgroup">Diskgroup object</param>
        /// <param name="filenum">File ID</param>
        /// <returns>The encrypted DEK</returns>
        public string GetFileDEK(Diskgroup diskgroup, long filenum)
        {
            string strDEK = null;

            if (diskgroup.IsEncrypted())
            {
                // set the crypto dll db specific offsets
                _fileAccess.SetDiskgroupEncrypted(_context.Logger, diskgroup.ID);
                long encryptionType = 0;
                long dekRing = 0;
                // try and grab the dek from the db
                strDEK = _dgda.GetEncryptedDEK(EncryptDataType.DOCUMENTPAGE, diskgroup.ID, filenum, out encryptionType, out dekRing);
                // put the dek from the db into the cache
                if (!_fileAccess.SetDEK(_context.Logger, EncryptDataType.DOCUMENTPAGE, diskgroup.ID, filenum, 0, dekRing, strDEK))
                {
                    LogAndThrowDiskgroupException("Error setting new file DEK", diskgroup.ID);
                }
            }

            // Will be null if not encrypted
            return strDEK;
        }

        private void LogAndThrowDiskgroupException(string strError, long diskgroupid)
        {
            // Any braces in strError would be read as format items by string.Format, so messages
            // passed in must not contain them.
            strError += "    Disk Group#:   {0}";
            strError = string.Format(strError, diskgroupid);

            _context.Logger.LogDatabaseCriticalVolumeFailedToGetDEK(diskgroupid, strError);
            throw new DiskgroupException(strError, diskgroupid);
        }

        private void LogAndThrowVolumeException(string strError, long diskgroupid, long volumenum)
        {
            strError += "    Disk Group#:   {0}  Volume #:  {1}";
            strError = string.Format(strError, diskgroupid, volumenum);
            
            _context.Logger.LogDatabaseCriticalVolumeFailedToGetDEK(diskgroupid, volumenum, strError);
            throw new VolumeException(strError, diskgroupid, volumenum);
        }

        /// <summary>
        /// The volumenum parameter also carries file numbers when it is called for file keys, and
        /// the message still labels it as a volume.
        /// </summary>
        private void LogWarning(string strError, long diskgroupid, long volumenum)
        {
            strError += "    Disk Group#:   {0}  Volume #:  {1}";
            strError = string.Format(strError, diskgroupid, volumenum);

            _context.Logger.LogDatabaseWarningCustomMessage(diskgroupid, volumenum, strError);
        }
    }
}
