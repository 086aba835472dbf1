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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Interfaces;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data
{
    /// <summary>
    ///     A streamline object to extend the DataAccess object
    /// </summary>
    internal interface IAttachmentDataAccessRoot
    {

        /// <summary>
        /// Returns the database session object associated with this data access mechanism.
        /// </summary>
        /// <returns></returns>
        Meldanix.Core.Session Session { get; }


        /// <summary>
        ///     Gets the accessor for a single StarDocumentAttachmentJob item
        /// </summary>
        IBulkAttachmentJobDataAccess AttachmentJobDataAccess { get; }


        /// <summary>
        ///     Gets the queryAccessor for a single StarDocumentAttachmentJobItem
        /// </summary>
        IBulkAttachmentJobItemDataAccess AttachmentJobItemDataAccess { get; }


        /// <summary>
        ///     Gets the queryAccessor for a the Startup.ParsedQueue
        /// </summary>
        IParsedQueueDataAccess ParsedQueueDataAccess { get; }

    }
}
