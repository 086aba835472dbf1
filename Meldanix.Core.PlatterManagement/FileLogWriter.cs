using System;

using Meldanix.PlatterManagement;
using Meldanix.Logging;

namespace Meldanix.Core.PlatterManagement
{
    public class FileLogWriter : IFileLogWriter
    {
        string _path;
        string _diskgroupInfo;
        string _user;
        ProfileWriter _writer = new ProfileWriter("file", Microsoft.Extensions.Logging.LogLevel.Information );
        /// <summary>
        /// Stays at MaxValue until a logged BeginIO runs. EndIO subtracts this value from the
        /// current time.
        /// </summary>
        DateTime _beginTime = DateTime.MaxValue;

        public FileLogWriter(string user, string path)
        {
            _user = user;
            SetData(path);
        }

        public FileLogWriter(string user, string path, Int64 diskgroupnum, Int64 logicalplatternum, Int64 physicalplatternum)
        {
            _user = user;
            SetData(path, diskgroupnum, logicalplatternum, physicalplatternum);
        }

        public void SetData(String path, Boolean bKeepDiskgroupInfo)
        {
            String obscuredPath = PMLogging.ObfuscatePath(path);
            // set some info that way we do need to do stuff
            if (!obscuredPath.Equals(_path))
            {
                _path = obscuredPath;
                if (!bKeepDiskgroupInfo)
                {
                    _diskgroupInfo = "N/A";
                }
            }
        }

        public void SetData(String path)
        {
            SetData(path, false);
        }

        public void SetData(String path, Int64 diskgroupnum, Int64 logicalplatternum, Int64 physicalplatternum)
        {
            // A null path becomes an empty string. The ids are joined by colons, so 3, 12, 40
            // gives "3:12:40", and the shorter overloads give "3:12" or "3".
            String obscuredPath = path == null ? String.Empty : PMLogging.ObfuscatePath( path );
            _path = obscuredPath;
            _diskgroupInfo = string.Format("{0}:{1}:{2}", diskgroupnum, logicalplatternum, physicalplatternum);
        }

        public void SetData(String path, Int64 diskgroupnum, Int64 logicalplatternum)
        {
            String obscuredPath = path == null ? String.Empty : PMLogging.ObfuscatePath( path );
            _path = obscuredPath;
            _diskgroupInfo = string.Format("{0}:{1}", diskgroupnum, logicalplatternum);
        }

        public void SetData(String path, Int64 diskgroupnum)
        {
            String obscuredPath = path == null ? String.Empty : PMLogging.ObfuscatePath( path );
            _path = obscuredPath;
            _diskgroupInfo = string.Format("{0}", diskgroupnum);
        }

        public void WriteFormattable(FormattableString message)
        {
            Write(message.Format, message.GetArguments());
        }

        public void Write(string message, params object[] formatValues)
        {
            if (IsLoggingEnabled)
            {
                // With no arguments the message is used verbatim, so text that contains braces is
                // not run through string.Format.
                string msg = formatValues.Length == 0 ? message : string.Format(message, formatValues);
                MessageObject disk = new MessageObject(Microsoft.Extensions.Logging.LogLevel.Information, "file", msg);

                disk["Diskgroup"] = _diskgroupInfo;
                disk["Path"] = _path;
                disk["User"] = _user;

                _writer.Write(disk);
            }
        }

        public void BeginIO()
        {
            if (IsLoggingEnabled)
            {
                MessageObject diskIO = new MessageObject(Microsoft.Extensions.Logging.LogLevel.Information, "file", string.Empty);

                diskIO["Direction"] = "In";
                diskIO["TimeSpan"] = TimeSpan.Zero;
                diskIO["Diskgroup"] = _diskgroupInfo;
                diskIO["Path"] = _path;
                diskIO["User"] = _user;

                // The start time is set only while logging is on, so EndIO measures from the most
                // recent logged BeginIO.
                _beginTime = System.DateTime.Now;

                _writer.Begin(diskIO);
            }
        }

        public void EndIO()
        {
            if (IsLoggingEnabled)
            {
                // Example: a BeginIO at 10:00:00.250 followed by an EndIO at 10:00:01.000 reports
                // a 750 ms span.
                TimeSpan diff = System.DateTime.Now - _beginTime;

                MessageObject diskIO = new MessageObject(Microsoft.Extensions.Logging.LogLevel.Information, "file", string.Empty);

                diskIO["Direction"] = "Out";
                diskIO["TimeSpan"] = diff;
                diskIO["Diskgroup"] = _diskgroupInfo;
                diskIO["Path"] = _path;
                diskIO["User"] = _user;

                _writer.End(diskIO);
            }
        }

        public bool IsLoggingEnabled
        {
            // LogLevel runs from Trace, lowest, to None, highest. A minimum level of Trace, Debug
            // or Information enables logging, and Warning or above disables it.
            get { return Logger.MinimumLevel <= Microsoft.Extensions.Logging.LogLevel.Information; }
        }
    }
}
