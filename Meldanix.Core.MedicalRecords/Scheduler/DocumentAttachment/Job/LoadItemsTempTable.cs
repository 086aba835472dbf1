/*
 * Holds one shared setting, the count of document IDs per load block, in a static class so it is
 * read without an instance.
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
namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job
{
    /// <summary>
    /// Being public const, the value is compiled into any calling assembly, so changing it needs
    /// those callers rebuilt.
    /// </summary>
    public static class LoadItemsTempTable
    {
        /// <summary>
        /// Number of document IDs handled in one load block.
        /// </summary>
        public const long LOAD_BLOCK_SIZE = 100000;
    }
}
