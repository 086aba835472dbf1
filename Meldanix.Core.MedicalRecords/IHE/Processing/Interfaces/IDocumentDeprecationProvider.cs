/*
 * Supplies what deprecation needs: whether the document is replaced, the entry to deprecate, the
 * IDs of related entries, and a deprecator built from a community, an entry and a list of IDs.
 * GetRelatedDocumentsToDeprecate returns long IDs of the kind that GetDeprecator's docEntryIDs
 * parameter accepts.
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
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces
{
    internal interface IDocumentDeprecationProvider
    {
        bool IsDocumentReplaced { get; }
        IEnumerable<long> GetRelatedDocumentsToDeprecate(IDocumentEntry docEntry);
        IDocumentEntry GetDocumentToDeprecate();
        IDeprecator GetDeprecator(ICommunity community, IDocumentEntry docEntry, IEnumerable<long> docEntryIDs);
    }
}
