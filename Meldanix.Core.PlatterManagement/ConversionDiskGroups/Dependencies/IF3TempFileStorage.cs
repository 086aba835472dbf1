namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies
{
    /// <summary>
    /// Hands out temp files inside the conversion temporary directory.
    /// </summary>
    internal interface IF3TempFileStorage
    {
        /// <summary>
        /// Create a file within the conversion temporary directory that can be used by <see cref="ITPCFLogger"/>.
        /// </summary>
        /// <param name="extension">The file extension of the new file including leading '.'.</param>
        /// <returns>The temp file in the conversion temporary directory that will be cleaned up when disposed.</returns>
        IF3TempFile CreateNewTempFile(string extension);
    }
}
