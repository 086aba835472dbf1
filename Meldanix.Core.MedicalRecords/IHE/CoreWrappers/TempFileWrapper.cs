/*
 * Wraps a temporary file so callers see only its path and can dispose it. Disposal goes through
 * the underlying TempFile and never lets an exception escape.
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
using Meldanix.Common;
using static Meldanix.Common.TempFileStorage;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;

using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers
{
    /// <inheritdoc />
    internal sealed class TempFileWrapper : ITempFileWrapper
    {
        /// <inheritdoc />
        public TempFileWrapper(TempFile tempFile)
        {
            // The wrapper requires a TempFile, so FilePath never dereferences null.
            Guard.VerifyArgumentNotNull(tempFile, nameof(tempFile));
            _tempFile = tempFile;
        }

        private readonly TempFile _tempFile;

        /// <inheritdoc />
        public string FilePath => _tempFile.FilePath;

        /// <inheritdoc />
        public void Dispose()
        {
            // Any exception from the underlying dispose is swallowed, so disposing the wrapper in
            // a using block or finally cannot hide another exception.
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
