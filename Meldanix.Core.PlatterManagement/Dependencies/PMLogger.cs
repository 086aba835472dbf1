/*
 * Gives platter management one session's logging. Formatted messages and errors go to a
 * ProfileWriter for the Platter Management profile, with the prefix in front. Failure, warning and
 * critical entries are saved as log items bound to the session, and file location data is passed
 * on to a FileLogWriter. All error overloads end in the string overload, which records LastError
 * before writing.
 */
using System;
using Microsoft.Extensions.Logging;

using Meldanix.Core.Audit;
using Meldanix.Logging;
using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
    /// <summary>
    /// Platter management logger of a session: messages and errors go to the "Platter Management"
    /// profile (tagged with the prefix), database entries to the platter management log, file I/O
    /// to a FileLogWriter.
    /// </summary>
    internal class PMLogger : IPMLogger
    {
        private readonly Session _session;
        private readonly string _messagePrefix;
        private readonly ProfileWriter _writer = new ProfileWriter("Platter Management", LogLevel.Information);
        private readonly FileLogWriter _fileTab;

        internal PMLogger(Session session) : this(session, String.Empty)
        {
        }

        internal PMLogger(Session session, string messagePrefix)
        {
            _session = session;
            _messagePrefix = messagePrefix ?? String.Empty;
            // Without a session user, the file log writer gets an empty name instead of failing on
            // a null User.
            _fileTab = new FileLogWriter(session.User != null ? session.User.Name : String.Empty, String.Empty);
            LastError = String.Empty;
        }

        public string LastError { get; private set; }

        public IFileLogWriter FileTab { get { return _fileTab; } }

        public bool IsFileLoggingActive { get { return _fileTab.IsLoggingEnabled; } }

        /// <summary>
        /// Read from the global configuration settings on each access, not from this logger's
        /// session.
        /// </summary>
        public bool ShouldLogFileIODetails { get { return ConfigurationSettings.Settings.ShouldLogFileIODetails; } }

        public void LogMessage(string message, params object[] formatValues)
        {
            _writer.Write(_messagePrefix + Format(message, formatValues), LogLevel.Information);
        }

        public void LogError(Exception ex)
        {
            // ex.ToString() carries the type, message and stack trace. It is passed on with no
            // format values, so braces in it are not read as placeholders.
            LogError(ex.ToString());
        }

        public void LogError(string message, params object[] formatValues)
        {
            // Stored without the prefix, so LastError holds only the formatted message.
            LastError = Format(message, formatValues);
            _writer.Write(_messagePrefix + LastError, LogLevel.Error);
        }

        public void LogError(int errorCode, string message, params object[] formatValues)
        {
            // For example, code 42 with "Disk {0} full" and "D1" gives "42: Disk D1 full". The
            // combined text is passed on with no values, so it is not formatted a second time.
            LogError(errorCode + ": " + Format(message, formatValues));
        }

        public void LogDatabaseFailure(DGVolumeID volume, string message)
        {
            // The volume's DiskGroupNum and LogicalPlatterNum become the item's DiskGroupID and
            // VolumeID; the overload without a volume leaves both unset.
            Save(new LogPlatterManagementItem.Failure { Message = message, DiskGroupID = volume.DiskGroupNum, VolumeID = volume.LogicalPlatterNum });
        }

        public void LogDatabaseFailure(string message)
        {
            Save(new LogPlatterManagementItem.Failure { Message = message });
        }

        public void LogDatabaseWarning(DGVolumeID volume, string message)
        {
            Save(new LogPlatterManagementItem.Warning { Message = message, DiskGroupID = volume.DiskGroupNum, VolumeID = volume.LogicalPlatterNum });
        }

        public void LogDatabaseCriticalPlatter(DGPlatterID platter)
        {
            // The physical platter number is stored as CopyID next to the disk group and volume.
            Save(new LogPlatterManagementItem.CriticalPlatter { DiskGroupID = platter.DiskGroupNum, VolumeID = platter.LogicalPlatterNum, CopyID = platter.PhysicalPlatterNum });
        }

        public void LogDatabaseCriticalVolumeNotFound(DGVolumeID volume)
        {
            Save(new LogPlatterManagementItem.CriticalVolumeNotFound { DiskGroupID = volume.DiskGroupNum, VolumeID = volume.LogicalPlatterNum });
        }

        public void LogDatabaseCriticalDiskGroupNotLoaded(long diskGroupNum)
        {
            Save(new LogPlatterManagementItem.CriticalDiskGroupNotLoaded { DiskGroupID = diskGroupNum });
        }

        public void LogDatabaseCriticalVolumeFailedToGetDEK(long diskGroupNum, string message)
        {
            // Same item type as the next overload but with no volume, for failures tied only to a
            // disk group.
            Save(new LogPlatterManagementItem.CriticalVolumeFailedToGetDEK { DiskGroupID = diskGroupNum, CustomMessage = message });
        }

        public void LogDatabaseCriticalVolumeFailedToGetDEK(long diskGroupNum, long volumeNum, string message)
        {
            Save(new LogPlatterManagementItem.CriticalVolumeFailedToGetDEK { DiskGroupID = diskGroupNum, VolumeID = volumeNum, CustomMessage = message });
        }

        public void LogDatabaseWarningCustomMessage(long diskGroupNum, long volumeNum, string message)
        {
            Save(new LogPlatterManagementItem.WarningCustomMessage { DiskGroupID = diskGroupNum, VolumeID = volumeNum, CustomMessage = message });
        }

        public void LogDatabaseCriticalVolumeFailedToInsertPlatter(long diskGroupNum, long volumeNum)
        {
            Save(new LogPlatterManagementItem.CriticalVolumeFailedToInsertPlatter { DiskGroupID = diskGroupNum, VolumeID = volumeNum });
        }

        public void SetLogUrl(Url url)
        {
            // Only the URL's relative path reaches the file log writer.
            _fileTab.SetData(url.GetRelativePath());
        }

        public void SetData(string path, bool bKeepDiskgroupInfo)
        {
            _fileTab.SetData(path, bKeepDiskgroupInfo);
        }

        public void SetData(string path)
        {
            _fileTab.SetData(path);
        }

        public void SetData(string path, long diskgroupnum, long logicalplatternum, long physicalplatternum)
        {
            _fileTab.SetData(path, diskgroupnum, logicalplatternum, physicalplatternum);
        }

        public void SetData(string path, long diskgroupnum, long logicalplatternum)
        {
            _fileTab.SetData(path, diskgroupnum, logicalplatternum);
        }

        public void SetData(string path, long diskgroupnum)
        {
            _fileTab.SetData(path, diskgroupnum);
        }

        private void Save(PlatterManagementLogItem item)
        {
            // Each item is bound to this logger's session before it is saved.
            item.Session = _session;
            item.Save();
        }

        private static string Format(string message, object[] formatValues)
        {
            // With no values the message is returned untouched, so literal braces survive. With
            // values, String.Format throws FormatException if a placeholder index is past the last
            // value.
            return (formatValues == null || formatValues.Length == 0) ? message : String.Format(message, formatValues);
        }
    }
}
