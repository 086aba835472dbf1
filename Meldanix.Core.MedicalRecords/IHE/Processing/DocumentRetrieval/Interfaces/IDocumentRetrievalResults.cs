/*
 * Collects what a retrieval finds: the document entry, the repository document and the core
 * document wrapper. Each member has a setter, so the three can be assigned separately.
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
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces
{
    public interface IDocumentRetrievalResults
    {
        IDocumentEntry DocumentEntry { get; set; }
        IRepositoryDocument RepositoryDocument { get; set; }
        ICoreDocumentWrapper Document { get; set; }
    }
}
