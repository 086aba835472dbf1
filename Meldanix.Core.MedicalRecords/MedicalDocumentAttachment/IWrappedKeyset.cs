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
namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{
    /// <summary>
    ///     A wrapped keyset which defines where the keyset should be applied
    ///     The MedicalDocumentAttachment class depends upon these keysets to determine which types of objects it
    ///     should retrieve before applying the document keywords, as well as where to apply said keyssets in the document
    ///     hierarchy
    /// </summary>
    internal interface IWrappedKeyset
    {

        /// <summary>
        ///     The destinationID for the keyset (either applied at the document level or where the medical retrieval stops
        /// </summary>
        long ID { get; }

        /// <summary>
        ///     Whether or not the keyset is based upon a medical identifier
        /// </summary>
        bool MedicalBased { get; }

        /// <summary>
        ///     Whether or not the keyset is based upon the Master Patient Index
        /// </summary>
        bool MasterPatientIndexBased { get; }

        /// <summary>
        ///     Whether or not the keyset is based upon the Medical Record
        /// </summary>
        bool MedicalRecordBased { get; }

        /// <summary>
        ///     Whether or not the keyset is based upon the Chart
        /// </summary>
        bool ChartBased { get; }

        /// <summary>
        ///     The wrapped keyset
        /// </summary>
        Keyset keyset { get; }
    }
}
