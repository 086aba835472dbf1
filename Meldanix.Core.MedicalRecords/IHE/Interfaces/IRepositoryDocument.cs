/*
 * Links a stored document by its document, revision, file type and document entry IDs.
 * LoadDocumentEntry uses a data access root to load the matching IDocumentEntry.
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
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    public interface IRepositoryDocument  
    {
        long DocumentEntryID { get; }
        long DocumentID { get; }
        long FileTypeID { get; }
        long RevisionID { get; }
        IDocumentEntry LoadDocumentEntry(IDataAccessRoot root);
    }
}
