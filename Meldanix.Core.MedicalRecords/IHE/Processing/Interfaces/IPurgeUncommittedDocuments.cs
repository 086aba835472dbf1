/*
 * Holds a set of repository documents and one method that purges and clears them all. The method
 * takes no arguments, so it acts on the implementation's own state, which RepositoryDocuments
 * exposes.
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
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    public interface IPurgeUncommittedDocuments
    {
        IEnumerable<IRepositoryDocument> RepositoryDocuments { get; }
        void PurgeAndClearAllDocuments();
    }
}
