using Meldanix.Common;
using static Meldanix.Common.TempFileStorage;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;

using System;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers
{
    /// <inheritdoc />
    internal sealed class TempFileWrapper : ITempFileWrapper
    {
        /// <inheritdoc />
        public TempFileWrapper(TempFile tempFile)
        {
            Guard.VerifyArgumentNotNull(tempFile, nameof(tempFile));
            _tempFile = tempFile;
        }

        private readonly TempFile _tempFile;

        /// <inheritdoc />
        public string FilePath => _tempFile.FilePath;

        /// <inheritdoc />
        public void Dispose()
        {
            // Errors while deleting the temp file are swallowed so Dispose never throws.
            try
            {
                _tempFile.Dispose();
            }
            catch (Exception)
            {
                // Do nothing if we cannot delete the temp file.
            }
        }
    }
}
