using Meldanix.PlatterManagement.Core.F3;
using Meldanix.PlatterManagement.Core.StorageImpl;
using Meldanix.PlatterManagement.DataObjects;
using System.IO;
using System.Security.Cryptography;

namespace Meldanix.PlatterManagement.Core
{
    #region IFileAccessImpl interface

    /// <summary>
    /// Defines an interface allowing for easy swapping between a normal implementation
    /// and a private-cloud implementation of the needed file access functions in FileAccess.
    /// </summary>
    internal interface IFileAccessImpl
    {
        Stream OpenFileReadStream(IPMSessionContext context, string filepath);

        /// <summary>
        /// The offset and length select a byte range of the file instead of the whole file.
        /// </summary>
        Stream OpenFileReadStream(IPMSessionContext context, string filepath, long offset, long length);

        /// <summary>
        /// bWantEntireFile and bDecrypt are passed separately so a caller can read raw encrypted
        /// bytes.
        /// </summary>
        Stream OpenFileReadStream(IPMSessionContext context, string filepath, long offset, long length, bool bWantEntireFile, bool bDecrypt);

        Stream OpenFileWriteStream(IPMSessionContext context, string filepath, bool bEncrypt);

        Stream OpenDocFileReadStream(IPMSessionContext context, PMUrl url, bool bWantEntireFile, bool bDecrypt);

        /// <summary>
        /// The diskgroup number and file number choose the key; the relative path is passed with
        /// them.
        /// </summary>
        Stream OpenEncryptingStream(IPMSessionContext context, Stream sourceStream, long diskgroupnum, long filenum, string relativeFilePath);

        /// <summary>
        /// The offset lets decryption start partway through the data, matching ranged reads.
        /// </summary>
        Stream OpenDecryptingStream(IPMSessionContext context, Stream sourceStream, long diskgroupnum, long filenum, string relativeFilePath, long offset);

        bool IsDDSLicensed { get; }

        bool IsAnyForeignStorageDeviceLicensed { get; }

        /// <summary>
        /// Create a new DEK and, if the diskgroupnum is valid, store it in the diskgroup
        /// </summary>
        bool CreateDEK(IPMLogger logger, long diskgroupnum, long logicalplatternum, long flags, long encryptiontype, out string dek);

        /// <summary>
        /// Set the diskgroup to encrypted mode (using the new XML encryption tables) if S_XML_ENCRYPTION is 1
        /// </summary>
        bool SetDiskgroupEncrypted(IPMLogger logger, long diskgroupnum);

        /// <summary>
        /// Set the DEK for an element (diskgroupnum, volumenum, filenum, or docnum)
        /// </summary>
        bool SetDEK(IPMLogger logger, EncryptDataType datatype, long dataidentifier1, long dataidentifier2, long flags, long encryptiontype, string dek);

        /// <summary>
        /// Search for a platter in an IdFile on disk. Prints a warning if we can't find the file.
        /// </summary>
        bool FindInIdFile(IPMSessionContext context, string idFilePath, PhysicalPlatter platter, string overrideSearchString);

        /// <summary>
        /// Add a platter to the IdFile if it's not there, including a header if the file doesn't exist. Opens the file, appends, and closes it. File will include single and multi-page platter.
        /// If any error occurs, the old file is retained.
        /// </summary>
        bool AddToIdFile(IPMSessionContext context, string idFilePath, PhysicalPlatter platter);

        /// <summary>
        /// Changes the platter's entry to newStatus instead of deleting the line.
        /// </summary>
        bool RemoveFromIdFileNewStatus(IPMLogger logger, string idFilePath, PhysicalPlatter platter, string newStatus);

        bool Exists(IPMLogger logger, string filePath, string @alias = null, bool logFailures = true);

        long GetFileSize(IPMLogger logger, string filePath);

        bool ChangeFileMode(IPMLogger logger, string filePath, bool bReadable, bool bWritable);

        /// <summary>
        /// keyIdentifier selects the encryption key when encrypted is true.
        /// </summary>
        Stream OpenTempCacheFile(IPMSessionContext context, long tempCacheNum, long keyIdentifier, string fullFilePath, bool forWriting, bool encrypted);
        bool CopyFile(IPMSessionContext context, string sourceFilepath, string destFilepath, bool bForceOverwrite);
        bool CopyFileToDiskgroup(IPMSessionContext context, string sourceFilepath, string destFilepath, Diskgroup diskgroup, long logicalPlatterId, long fileSize, string relativePath);
        /// <summary>
        /// Unlike CopyFileToDiskgroup, this returns nothing, so failures must surface as
        /// exceptions.
        /// </summary>
        void CopyStreamToDiskgroup(IPMSessionContext context, Stream sourceStream, string destFilepath, Diskgroup diskgroup, long logicalplatternum, long fileSize, string relativePath);
        bool ScrubFile(IPMSessionContext context, string filePath);
        bool ScrubFile(IPMSessionContext context, string filePath, long offset, long length);
        /// <summary>
        /// bOverwriteFilename is separate from bScrubFile, so the name and the contents can be
        /// handled independently.
        /// </summary>
        bool RemoveFile(IPMSessionContext context, string filePath, bool bScrubFile, bool bOverwriteFilename);

        bool IsForcedDDSServer(string serverName);
        bool IsDDSServerOnLine(string serverNameOrPath);
        bool MapDDSPath(string inPath, out string mappedPath, bool bCachedOnly);

        bool ForeignDevice_IsManagedPlatter(IPMLogger logger, long diskgroupId, long logicalPlatterID, long platterID, bool bCheckConnection);
        /// <summary>
        /// documentTypeID defaults to 0 when the caller has no document type.
        /// </summary>
        string ForeignDevice_ResolveItem(IPMSessionContext context, DGFileInfo fileInfo, long platterID, string alias, string mountPath, long documentTypeID = 0);
        bool ForeignDevice_ArchiveItem(IPMSessionContext context, PhysicalPlatter platter, long itemnum, string partialFilename, string sourceFilepath, out string alias);
    }

    #endregion IFileAccessImpl interface
}
