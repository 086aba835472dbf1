using System;

namespace Meldanix.Scanning.OnBase.Sweep
{
public static class SweepSettingsExtensions
    {
        /// <summary>
        /// Returns true if the settings defines a sessions that sweeps a file from disk
        /// </summary>
        public static bool IsFileImport(this ISweepSettings settings)
        {
            // The file name wins: when both a file name and a folder are set, the settings count
            // as a file import and not a folder import.
            return (settings != null && !String.IsNullOrWhiteSpace(settings.FileName));
        }

        /// <summary>
        /// Returns true if the settings defines a sessions that sweeps multiple files from a folder on disk
        /// </summary>
        public static bool IsFolderImport(this ISweepSettings settings)
        {
            // Blank or whitespace-only values count as not set.
            return (settings != null && !IsFileImport(settings) && !String.IsNullOrWhiteSpace(settings.FolderPath));
        }
    }
}
