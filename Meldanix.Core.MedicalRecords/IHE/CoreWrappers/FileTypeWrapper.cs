/*
 * Gives the IHE code a read-only view of a core file type that shows only its ID and name.
 * IHECoreWrapper.LoadFileType builds one only after its lookup finds the file type.
 */
using System;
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
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers
{
    /// <summary>
    /// Thin read-only view of a file type so callers see only its ID and name.
    /// </summary>
    internal sealed class FileTypeWrapper : IFileTypeWrapper
    {
        private readonly FileType _fileType;

        /// <inheritdoc />
        public FileTypeWrapper(
            FileType fileType)
        {
            // A null file type is rejected here, so ID and Name never read through a null
            // reference later.
            Guard.VerifyArgumentNotNull(fileType, nameof(fileType));
            _fileType = fileType;
        }

        /// <inheritdoc />
        public long ID => _fileType.ID;

        /// <inheritdoc />
        public string Name => _fileType.Name;
    }
}
