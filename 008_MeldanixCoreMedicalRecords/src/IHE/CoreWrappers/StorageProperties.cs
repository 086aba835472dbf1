using System;
using System.Collections.Generic;

using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers
{
    /// <inheritdoc />
    public class StorageProperties : IStorageProperties
    {
        /// <inheritdoc />
        public DateTime DocumentDate { get; set; }

        /// <inheritdoc />
        public long DocumentTypeID { get; set; }

        /// <inheritdoc />
        public string FileExtension { get; set; }

        /// <inheritdoc />
        public long FileTypeID { get; set; }

        /// <inheritdoc />
        public IEnumerable<IKeywordData> KeywordData { get; set; }
    }
}
