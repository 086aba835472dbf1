/*
 * Loads a document entry without arguments, so the implementation must already hold whatever
 * identifies the entry; IDocumentUIDRetrievalProperties hands one to retrieval by unique ID.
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
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval.Interfaces
{
    /// <summary>
    /// Loads the document entry for a retrieval request.
    /// </summary>
    public interface IDocumentEntryLoader
    {
        IDocumentEntry LoadDocumentEntry();
    }
}
