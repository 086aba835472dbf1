using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies
{
    /// <summary>
    /// Disposing the temp file cleans it up, so keep it alive while its path is in use.
    /// </summary>
    internal interface IF3TempFile : IDisposable
    {
        /// <summary>
        /// Gets the full path to the checked out F3TempFile object.
        /// </summary>
        string FilePath { get; }
    }
}
