/*
 * Pairs the outcome of a rendition conversion with the temp file it may have produced. Disposing
 * the result disposes that file too. Callers can set either property freely, because nothing is
 * checked when they are assigned. A result whose TempFile was never set still disposes cleanly.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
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
