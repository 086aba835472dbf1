/*
 * Read-only view of a received transaction, bundling its records, its single document and its
 * registry objects with the numeric ID of its endpoint and its current status.
 */
using System;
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
using System.Collections.Generic;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// A received transaction: its records, the document, the registry objects, the endpoint and
    /// its status.
    /// </summary>
    public interface ISourceTransaction
    {
        /// <summary>
        /// A transaction may carry several records but only one document.
        /// </summary>
        IEnumerable<ITransactionRecord> TransactionRecords { get; }
        IIHEDocument Document { get; }
        IRegistryObjectList RegistryObjectList { get; }
        /// <summary>
        /// The endpoint is held as a numeric ID, not as an object.
        /// </summary>
        long EndpointID { get; }
        SourceTransactionStatusType Status { get; }
    }
}
