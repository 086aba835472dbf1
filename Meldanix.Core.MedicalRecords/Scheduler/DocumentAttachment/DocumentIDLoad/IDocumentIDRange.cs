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
    /// A id range object that handles the min and max document IDs.
    /// This is the data used to drive the document attachment operations.
    /// </summary>
    internal interface IDocumentIDRange
    {
        /// <summary>
        /// Inclusive bounds of document IDs; for example, MinID 100 and MaxID 250 cover 151
        /// documents.
        /// </summary>
        long MaxID { get; }
        long MinID { get; }
    }
}
