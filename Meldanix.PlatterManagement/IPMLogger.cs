/*
 * Logging contract for platter management. It logs plain messages and errors with format
 * arguments, and database failures and warnings tied to a volume, platter or disk group. It also
 * logs critical events: a volume not found, a disk group not loaded, failure to get a DEK, or
 * failure to insert a platter. It exposes a file log writer, switches for file logging and file
 * I/O detail, the same SetData context overloads as IFileLogWriter, a log URL setter and the last
 * error text.
 */
using System;

namespace Meldanix.PlatterManagement
{
    public interface IPMLogger
    {
        void LogMessage(string message, params object[] formatValues);
        void LogError(Exception ex);
        void LogError(string message, params object[] formatValues);
        void LogError(int errorCode, string message, params object[] formatValues);
        void LogDatabaseFailure(DGVolumeID volume, string message);
        void LogDatabaseFailure(string message);
        void LogDatabaseWarning(DGVolumeID volume, string message);
        void LogDatabaseCriticalPlatter(DGPlatterID platter);
        void LogDatabaseCriticalVolumeNotFound(DGVolumeID volume);
        void LogDatabaseCriticalDiskGroupNotLoaded(long diskGroupNum);
        void LogDatabaseCriticalVolumeFailedToGetDEK(long diskGroupNum, string message);
        void LogDatabaseCriticalVolumeFailedToGetDEK(long diskGroupNum, long volumeNum, string message);
        void LogDatabaseWarningCustomMessage(long diskGroupNum, long volumeNum, string message);
        void LogDatabaseCriticalVolumeFailedToInsertPlatter(long diskGroupNum, long volumeNum);
        IFileLogWriter FileTab { get; }
        bool IsFileLoggingActive { get; }
        bool ShouldLogFileIODetails { get; }
        void SetLogUrl(Url url);
        void SetData(string path, bool bKeepDiskgroupInfo);
        void SetData(string path);
        void SetData(string path, long diskgroupnum, long logicalplatternum, long physicalplatternum);
        void SetData(string path, long diskgroupnum, long logicalplatternum);
        void SetData(string path, long diskgroupnum);
        string LastError { get; }
    }
}
