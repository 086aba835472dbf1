/*
 * Carries the per-transaction context that RepositoryProcessor reads: the community that scopes
 * its lookups, and the transaction root behind its data access and error logging.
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
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    /// <summary>
    /// Per-transaction context for the processor. All members are settable and are read without
    /// null checks.
    /// </summary>
    sealed class RepositoryProcessorProperties : IRepositoryProcessorProperties
    {
        public IFailedValidation FailedValidation { get; set; }

        /// <summary>
        /// Its ID scopes the document-type, mime-type and attribute lookups, and its name appears
        /// only in mime-type error messages.
        /// </summary>
        public ICommunity Community { get; set; }

        /// <summary>
        /// LogError writes the error message and status onto its Transaction before the event is
        /// logged.
        /// </summary>
        public TransactionRoot TransactionRoot { get; set; }

        public IAttributeSearch AttributeSearch { get; set; }
    }
}
