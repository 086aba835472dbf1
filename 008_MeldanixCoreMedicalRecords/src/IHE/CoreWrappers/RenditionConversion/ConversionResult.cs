using System;

using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers.RenditionConversion
{
    /// <inheritdoc />
    public sealed class ConversionResult : IConversionResult
    {
        /// <inheritdoc />
        public ResultType Result { get; set; }

        /// <inheritdoc />
        public ITempFileWrapper TempFile { get; set; }

        /// <inheritdoc />
        public void Dispose()
        {
            try
            {
                // TempFile may never have been set; failures while disposing are logged, not
                // rethrown.
                TempFile?.Dispose();
            }
            catch (Exception e)
            {
                IHEWriter.WriteError(e, true);
            }
        }
    }
}
