using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Interfaces;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data
{
    /// <summary>
    ///     Offers a selection of queries which can be used to query for the
    ///     Parsed Queue
    /// </summary>
    /// <remarks>
    ///     In order to provide room for future version, this object abstracts away the queueing
    ///     mechanism from the executing load and job classes.
    /// </remarks>
    internal interface IDocumentAttachmentDateRangeDataAccess
    {

        /// <summary>
        ///     Loads the parsed queue using a from date/parsed queue filter
        /// </summary>
        /// <returns></returns>
        IParsedQueue FindUsingFromDateOnly(IDocumentAttachmentJob job);

        /// <summary>
        ///     Loads the parsed queue using a to date/parsed queue filter
        /// </summary>
        /// <returns></returns>
        IParsedQueue FindUsingToDateOnly(IDocumentAttachmentJob job);

        /// <summary>
        ///     Loads the parsed queue using a full date range filter
        /// </summary>
        /// <returns></returns>
        IParsedQueue FindUsingFullDateRange(IDocumentAttachmentJob job);
    }
}
