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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// A data holder for the results of a source transaction; Document and RegistryObjectList can
    /// be null when they were not submitted.
    /// </summary>
    internal sealed class SourceTransactionProperties : ISourceTransaction
    {
        /// <summary>
        /// The transaction records that were created
        /// </summary>
        public IEnumerable<ITransactionRecord> TransactionRecords { get; set; }

        /// <summary>
        /// The optional document that was submitted.
        /// </summary>
        public IIHEDocument Document { get; set; }

        /// <summary>
        /// The optional ebRIM object that was submitted.
        /// </summary>
        public IRegistryObjectList RegistryObjectList { get; set; }

        /// <summary>
        /// The endpoint ID that was used for this transaction.
        /// </summary>
        public long EndpointID { get; set; }

        /// <summary>
        /// This indicates what the transaction status is after the source transaction processing completes
        /// </summary>
        public SourceTransactionStatusType Status { get; set; }
    }
}
