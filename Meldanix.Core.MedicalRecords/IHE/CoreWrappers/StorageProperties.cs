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
