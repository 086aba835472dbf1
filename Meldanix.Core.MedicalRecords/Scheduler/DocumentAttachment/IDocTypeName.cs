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
using System;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    ///     An interface which provides the name of a document type
    /// </summary>
    internal interface IDocTypeName
    {
        /// <summary>
        ///     Gets the name for the Document Type given the object.
        /// </summary>
        /// <param name="docTypeID"></param>
        /// <returns></returns>
        String GetDocumentTypeName(long docTypeID);
    }
}
