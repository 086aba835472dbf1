/*
 * Wraps a TempFileStorage.TempFile as an IF3TempFile. It exposes the file's path and forwards
 * Dispose, so disposing the adapter disposes the underlying temp file.
 */
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Adapters
{
    internal class TempFileAdapter : IF3TempFile
    {
        private readonly Meldanix.Common.TempFileStorage.TempFile _onbaseTempFile;

        public TempFileAdapter(Meldanix.Common.TempFileStorage.TempFile onbaseTempFile)
        {
            _onbaseTempFile = onbaseTempFile;
        }

        public string FilePath => _onbaseTempFile.FilePath;

        public void Dispose()
        {
            _onbaseTempFile.Dispose();
        }
    }
}
