/*
 * Single-method contract that removes the registry objects tied to one transaction record; callers
 * hand it the record rather than the objects themselves.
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

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{ 
    /// <summary>
    /// Removes the registry objects recorded by a transaction record.
    /// </summary>
    public interface IRegistryObjectPurge
    {
        /// <summary>
        /// Returns nothing, so the caller gets no count or result back from the purge.
        /// </summary>
        void Purge(ITransactionRecord record);
    }
}
