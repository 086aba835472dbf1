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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    /// <summary>
    ///     A document ID derivation engine for document attachment.  Able to create an object which can provide the
    ///     document attachment service engine with the correct set of documents to be processed
    ///     for a given batch, job, or whatever else needs the services.
    /// </summary>
    internal interface IDocumentIDLoader
    {

        /// <summary>
        /// Returns the min and max document IDs to process, which come from a batch, a document
        /// type or the orphaned documents depending on the loader.
        /// </summary>
        IDocumentIDRange GetDocumentIDRange();
    }
}
