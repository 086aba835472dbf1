/*
 * Adapts the common TempFileStorage to IF3TempFileStorage and returns each newly created temp file
 * inside a TempFileAdapter.
 */
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Adapters
{
    internal class F3TempFileStorageAdapter : IF3TempFileStorage
    {
        private readonly Meldanix.Common.TempFileStorage _tempFileStorage;

        public F3TempFileStorageAdapter(Meldanix.Common.TempFileStorage tempFileStorage)
        {
            _tempFileStorage = tempFileStorage;
        }

        public IF3TempFile CreateNewTempFile(string extension)
        {
            // The extension is passed through unchanged. The second argument is always false here.
            return new TempFileAdapter(_tempFileStorage.CreateNewTempFile(extension, false));
        }
    }
}
