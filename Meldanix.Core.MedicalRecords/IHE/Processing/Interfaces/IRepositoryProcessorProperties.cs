/*
 * Groups the read-only state that IRepositoryProcessor exposes through its Properties member: the
 * failed-validation record, the community, the transaction root and the attribute search used
 * during the parse.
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
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    /// <summary>
    ///     Common properties for the processing of a repository
    /// </summary>
    public interface IRepositoryProcessorProperties
    {
        IFailedValidation FailedValidation { get; }
        ICommunity Community { get; }
        TransactionRoot TransactionRoot { get; }
        /// <summary>
        /// This is the same IAttributeSearch type that IRegistryObjectParser.SetupContext takes, so
        /// one search instance can be passed from here into that call.
        /// </summary>
        IAttributeSearch AttributeSearch { get; }
    }
}
