/*
 * Declares the platform-invoke entry points into the native OBCorePlatMgmt.dll, all using the
 * Cdecl calling convention. InitializePlatterManagement_OB returns an IntPtr handle that most
 * other calls take first as pPlatterManagement, and DestroyPlatterManagement takes that same
 * handle, so initialization comes first and destruction last. The open-file functions return a
 * second kind of IntPtr handle, which the PM_OF_ calls take and PM_OF_FileClose receives. Many
 * calls pair a caller-supplied char* buffer with its size, which is why they are unsafe. Wherever
 * CharSet.Unicode is set, string parameters are marshalled as UTF-16, and a null string crosses as
 * a null pointer.
 */
using System;
using System.Runtime.InteropServices;
using Meldanix.PlatterManagement.Core.Streams;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Static and internal, so these externs are reachable only inside this assembly. Each C#
    /// method name is also the native entry-point name unless EntryPoint is given, so renaming a
    /// method here breaks binding, and the failure only shows up at the first call.
    /// </summary>
    internal static class IOCalls
    {
        #region Initialization/Destroy Calls
        /// <summary>
        /// Returns the management handle that later calls take as pPlatterManagement. errBuffer
        /// must stay pinned (with fixed or stackalloc) for the whole call, and errBufferSize must
        /// describe that same buffer; the same rule holds for every char* and size pair in this
        /// class.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe IntPtr InitializePlatterManagement_OB(string databasename, string paramsInXML,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// Has no error buffer and returns nothing, so no failure can be reported back to managed
        /// code.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void DestroyPlatterManagement(IntPtr pPlatMgmt);

        #endregion Initialization/Destroy Calls

        #region DLL Info
        /// <summary>
        /// Takes five int pointers, so a caller passes the addresses of five int locals, for
        /// example &amp;major, &amp;minor, &amp;incr, &amp;build and &amp;subBuild, inside an
        /// unsafe block.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe void GetDLLVersion(int* pMajor, int* pMinor, int* pIncr, int* build, int* subBuild);

        #endregion DLL Info

        #region IDs Calls
        /// <summary>
        /// Declared without CharSet, which does no harm because there are no string parameters;
        /// keyBuffer is a raw char pointer that must be sized and pinned like errBuffer.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe int PM_CreateDEK_OB(IntPtr pPlatterManagement,
            Int64 diskgroupnum,
            Int64 logicalplatternum,
            Int64 flags,
            char* keyBuffer,
            int keyBufferSize,
            Int64 encryptiontype,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// isEncrypted crosses as a 32-bit int, so a C# bool has to be converted first, for example
        /// flag ? 1 : 0.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl)]
        internal static extern unsafe int PM_SetDiskgroupEncrypted_OB(IntPtr pPlatterManagement,
            Int64 diskgroupnum,
            int isEncrypted,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// EntryPoint repeats the method name, so this declaration keeps binding to PM_SetDEK2_OB
        /// even if the C# name changes. Unlike PM_CreateDEK_OB, the key goes in as a UTF-16 string,
        /// not through a caller buffer.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", EntryPoint = "PM_SetDEK2_OB", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_SetDEK2_OB(IntPtr pPlatterManagement,
            Int64 datatype,
            Int64 dataidentifier1,
            Int64 dataidentifier2,
            Int64 flags,
            string dek,
            Int64 encryptiontype,
            char* errBuffer,
            int errBufferSize);
        #endregion IDs Calls

        #region Id File Calls
        /// <summary>
        /// Like the other ID-file calls, it takes the ID-file path plus the diskgroup, logical
        /// platter and physical platter numbers as 64-bit values.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_FindInIdFile_OB(IntPtr pPlatterManagement,
            string idFilePath,
            Int64 diskgroupnum,
            Int64 logicalplatternum,
            Int64 physicalplatternum,
            string overrideSearchString,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// bCreateIfNeeded is an int flag, not a C# bool.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_AddToIdFile_OB(IntPtr pPlatterManagement,
            string idFilePath,
            Int64 diskgroupnum,
            Int64 logicalplatternum,
            Int64 physicalplatternum,
            int bCreateIfNeeded,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// Has the same argument shape as PM_FindInIdFile_OB, without the override string.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_RemoveFromIdFile_OB(IntPtr pPlatterManagement,
            string idFilePath,
            Int64 diskgroupnum,
            Int64 logicalplatternum,
            Int64 physicalplatternum,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// newStatus comes after the error buffer and its size. Cdecl does no signature checking,
        /// so argument order and types must match the native export exactly; a misordered
        /// declaration passes wrong values without any error.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_RemoveFromIdFileNewStatus_OB(IntPtr pPlatterManagement,
            string idFilePath,
            Int64 diskgroupnum,
            Int64 logicalplatternum,
            Int64 physicalplatternum,
            char* errBuffer,
            int errBufferSize,
            string newStatus);
        #endregion Id File Calls

        #region Core Serialized File Access Calls
        /// <summary>
        /// Returns an int rather than a bool, so each caller interprets the value itself.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_Exists_OB(IntPtr pPlatterManagement,
            string filePath,
            string alias,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// Returns Int64, so sizes beyond the int range can be represented.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe Int64 PM_FileSize_OB(IntPtr pPlatterManagement,
            string filePath,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// The readable and writable settings cross as two separate int flags.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_ChangeMode_OB(IntPtr pPlatterManagement,
            string filePath,
            int bReadable,
            int bWritable,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// bufferSize here is the size of errBuffer, not of any file data.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_CopyFile_OB(IntPtr pPlatterManagement,
            string sourceFilepath,
            string destFilepath,
            int bForceOverwrite,
            char* errBuffer,
            int bufferSize);

        /// <summary>
        /// flags comes first, ahead of the paths; fileSize is 64-bit, and bufferSize again
        /// describes errBuffer.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_CopyFileToDiskgroup_OB(IntPtr pPlatterManagement,
            Int64 flags,
            string sourceFilepath,
            string destFilepath,
            Int64 diskgroupnum,
            Int64 logicalplatternum,
            Int64 fileSize,
            string relativePath,
            char* errBuffer,
            int bufferSize);
        #endregion Core Serialized File Access Calls

        #region Core File Access Calls
        /// <summary>
        /// Is not unsafe and takes no error buffer, so the int return is the only result; offset
        /// and size are 64-bit so that large files are covered.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern int PM_ScrubFile_Windows_OB(IntPtr pPlatterManagement,
            string filename,
            Int64 fileOffset,
            Int64 fileSize);

        /// <summary>
        /// bSecure is an int flag.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_FileRemoveSecurely_OB(IntPtr pPlatterManagement,
            string filename,
            int bSecure,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// Neither this nor PM_IsDDSServerOnLine_OB takes an error buffer; each returns only an
        /// int.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern int PM_IsForcedDDSServer_OB(
            IntPtr pPlatterManagement,
            string servername);

        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern int PM_IsDDSServerOnLine_OB(IntPtr pPlatterManagement,
            string serverNameOrPath);

        /// <summary>
        /// buffer is the only buffer in this call, so bufferSize must describe it and it must stay
        /// pinned; bCachedOnly is an int flag.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_MapDDSPath_OB(IntPtr pPlatterManagement,
            string inPath,
            int bCachedOnly,
            char* buffer,
            int bufferSize);

        #endregion Core File Access Calls

        #region Platter Access Functions
        /// <summary>
        /// bCheckConnection is an int flag; the three ids are the diskgroup, logical platter and
        /// physical platter numbers.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_FD_IsManagedPlatter_OB(IntPtr pPlatterManagement,
            Int64 diskgroupId,
            Int64 logicalPlatterId,
            Int64 platterId,
            int bCheckConnection,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// Takes two separate caller buffers, buffer with bufferSize and errBuffer with
        /// errBufferSize, and each size must match its own buffer.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_FD_ResolveItem_OB(IntPtr pPlatterManagement,
            Int64 itemnum,
            Int64 itemtypenum,
            Int64 diskgroupId,
            Int64 logicalPlatterId,
            Int64 platterId,
            Int64 offset,
            Int64 itempagenum,
            Int64 physicalpagenum,
            Int64 fileSize,
            string filepath,
            string alias,
            string mountPath,
            char* buffer,
            int bufferSize,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// Like PM_FD_ResolveItem_OB, it has a result buffer and an error buffer, each with its own
        /// size; bPartialCommit is an int flag.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_FD_ArchiveItem_OB(IntPtr pPlatterManagement,
            Int64 itemnum,
            Int64 diskgroupId,
            Int64 logicalPlatterId,
            Int64 platterId,
            Int64 platterType,
            string lastUsedDrive,
            int bPartialCommit,
            string partialFileName,
            string sourceFilePath,
            char* resultBuffer,
            int resultBufferSize,
            char* errBuffer,
            int errBufferSize);
        #endregion Platter Access Functions

        #region Core Open File Access Functions
        /// <summary>
        /// Returns an open-file handle, distinct from the management handle, which the PM_OF_
        /// functions take; mode is passed as a UTF-16 string.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe IntPtr PM_OpenFile_OB(IntPtr pPlatterManagement,
            string filePath,
            string mode,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// Also returns an open-file handle for the PM_OF_ calls; the document offset and size are
        /// 64-bit.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe IntPtr PM_OpenDocFile_OB(IntPtr pPlatterManagement,
            string filePath,
            string relativePath,
            Int64 diskgroupnum,
            Int64 logicalplatternum,
            Int64 physicalplatternum,
            Int64 itemnum,
            Int64 docOffset,
            Int64 docSize,
            Int64 filetypenum,
            string mode,
            Int64 flags,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// forWriting and encrypted are C# bool, which the marshaller passes by default as a 4-byte
        /// Win32 BOOL, not a 1-byte value, so the native parameters must match that width.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe IntPtr PM_OpenTempCacheFile2_OB(IntPtr pPlatterManagement,
            Int64 tempcachenum,
            Int64 keyidentifier,
            string fullFilePath,
            bool forWriting,
            bool encrypted,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// Takes a CoreStreamFunctions argument along with the diskgroup number, file number and
        /// relative path, and returns an IntPtr.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe IntPtr PM_OpenEncryptingStream(IntPtr pPlatterManagement,
            CoreStreamFunctions coreStreamFunctions,
            Int64 diskgroupnum,
            Int64 filenum,
            string relativeFilePath,
            char* errBuffer,
            int errBufferSize);

        /// <summary>
        /// Has the same arguments as PM_OpenEncryptingStream, plus a 64-bit offset and file size.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe IntPtr PM_OpenDecryptingStream2(IntPtr pPlatterManagement,
            CoreStreamFunctions coreStreamFunctions,
            Int64 diskgroupnum,
            Int64 filenum,
            string relativeFilePath,
            Int64 offset,
            Int64 filesize,
            char* errBuffer,
            int errBufferSize);
        #endregion Core Open File Access Functions

        #region Core Open File Access Function Calls On Open File
        /// <summary>
        /// Takes an open-file handle returned by one of the open functions above, not the
        /// management handle.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern int PM_OF_FileClose(IntPtr pPlatterManagementOpenFile);

        /// <summary>
        /// offset is 64-bit and origin is a 32-bit int; the accepted origin values are set by the
        /// native export.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern Int64 PM_OF_FileSeek(IntPtr pPlatterManagementOpenFile,
            Int64 offset,
            int origin);

        /// <summary>
        /// This and PM_OF_FileLength take only the open-file handle and return Int64.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern Int64 PM_OF_FileTell(IntPtr pPlatterManagementOpenFile);

        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern Int64 PM_OF_FileLength(IntPtr pPlatterManagementOpenFile);

        /// <summary>
        /// buffer must be pinned and hold at least numBytesToRead bytes; for a byte[] arr, use
        /// fixed (byte* p = arr) with numBytesToRead no greater than arr.Length.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_OF_FileRead(IntPtr pPlatterManagementOpenFile,
            byte* buffer,
            int numBytesToRead);

        /// <summary>
        /// Follows the same rule as PM_OF_FileRead: buffer must be pinned and at least
        /// numBytesToWrite bytes long.
        /// </summary>
        [DllImport("OBCorePlatMgmt.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        internal static extern unsafe int PM_OF_FileWrite(IntPtr pPlatterManagementOpenFile,
            byte* buffer,
            int numBytesToWrite);
        #endregion Core Open File Access Function Calls On Open File
    }
}
