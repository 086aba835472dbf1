using System;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    ///     An interface which provides KeysetData given a Medical Dataset
    /// </summary>
    internal interface IMedicalKeysetGenerator
    {
        /// <summary>
        ///     Expands all of the keys in the keysets given out
        /// </summary>
        /// <param name="keysetsToExpand"></param>
        /// <param name="mpi"></param>
        /// <param name="mrn"></param>
        /// <param name="chart"></param>
        /// <returns></returns>
        IEnumerable<IKeysetData> ExpandAllKeysets(IEnumerable<IWrappedKeyset> keysetsToExpand,
            IMasterPatientIndex mpi,
            IMedicalRecord mrn,
            IChart chart);

        /// <summary>
        /// Returns the wrapped keyset for one chart metadata type, which tells whether that keyset
        /// applies at the MPI, medical record or chart level.
        /// </summary>
        IWrappedKeyset GetKeysetForChartMetaData(ChartMetaDataType type);
    }
}
