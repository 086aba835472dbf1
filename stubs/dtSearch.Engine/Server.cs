// Stand-in for the dtSearch Engine's process-wide settings: Server (engine path and logs), Options
// (saved settings that later jobs use) and IndexCache (a handle that keeps opened indexes).
using System;
using System.Collections.Generic;
using System.IO;

namespace dtSearch.Engine
{
    public static class Server
    {
        internal static string EnginePath { get; private set; }
        internal static string DebugLogPath { get; private set; }
        internal static string CrashLogPath { get; private set; }

        public static void SetEnginePath(string path)
        {
            EnginePath = path;
        }

        public static void SetDebugLogging(string logName, DebugLogFlags flags)
        {
            DebugLogPath = logName;
        }

        public static void SetCrashLogging(string logName)
        {
            CrashLogPath = logName;
        }

        /// <summary>Appends a line to the debug log, when one is set.</summary>
        internal static void Log(string message)
        {
            string path = DebugLogPath;
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }
            try
            {
                lock (typeof(Server))
                {
                    File.AppendAllText(path, DateTime.Now.ToString("s") + " " + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public class Options : IDisposable
    {
        internal static readonly object SavedLock = new object();
        internal static FieldFlags SavedFieldFlags;

        public TextFlags TextFlags { get; set; }
        public FieldFlags FieldFlags { get; set; }
        public string UserThesaurusFile { get; set; }
        public string HomeDir { get; set; }
        public string NoiseWordFile { get; set; }

        /// <summary>Makes these settings the ones that later jobs use.</summary>
        public void Save()
        {
            lock (SavedLock)
            {
                SavedFieldFlags = FieldFlags;
            }
        }

        public void Dispose() { }
    }

    public class IndexCache : IDisposable
    {
        public IndexCache(int maxIndexes)
        {
            MaxIndexes = maxIndexes;
        }

        public int MaxIndexes { get; }
        public int AutoReopenTime { get; set; }
        public int AutoCloseTime { get; set; }

        public void Dispose() { }
    }
}
