/*
 * Bundles the inputs for retrieving a document by unique ID: the ID, the community, a document
 * entry loader, a response creator and a streaming provider.
 * IRetrievalProvider.RetrieveDocumentByUniqueId takes this bundle, and
 * IResponseCreator.CreateSuccessResponse receives it again.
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
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces
{
    public interface IDocumentUIDRetrievalProperties
    {
        string UniqueId { get; }
        ICommunity Community { get; }
        IDocumentEntryLoader DocumentEntryLoader { get; }
        IResponseCreator ResponseCreator { get; }
        IStreamingProvider StreamingProvider { get; }
    }
}
