using System;




namespace Meldanix.PlatterManagement.Dependencies
{
    /// <summary>
    /// Used to pass configurationsettings object
    /// </summary>
    public interface IConfigurationSettings
    {
        /// <summary>
        /// Disk group aliases; GetAlias picks out the one that applies to a given path.
        /// </summary>
        DiskgroupAliasList AliasList { get; }

        DiskgroupAlias GetAlias(string inPath);

        /// <summary>
        /// max percent of file space to use
        /// </summary>
        long EmcThreshold { get; }

        string PmCacheLocation { get; }

        /// <summary> temp file expiration time in minutes </summary>
        long PmCacheTimeout { get; }

        /// <summary> max cache size </summary>
        long PmCacheSize { get; }

        long PmFileAccess { get; }

        /// <summary>
        /// Download service timeout, given as an int.
        /// </summary>
        int DownloadServiceTimeout { get; }
        bool ShouldLogFileIODetails { get; }

        /// <summary>
        /// Amount of time after the temp folder "cache index" file was last updated before the temp folder cache cleaner purges deleted
        /// files from that file.
        /// </summary>
        public TimeSpan TempFileExpirationThreshold { get; }
    }
}
