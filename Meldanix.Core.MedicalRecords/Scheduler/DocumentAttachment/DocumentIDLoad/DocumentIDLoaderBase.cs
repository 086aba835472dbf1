/*
 * Gives the document number loaders a common shape: each subclass works out its own bounds in
 * GetDocumentIDRange and packs them through CreateIDRange, so every loader hands back the same
 * mutable DocumentIDRange type.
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
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad
{
    internal abstract class DocumentIDLoaderBase : IDocumentIDLoader
    {
        /// <summary>
        /// Each subclass shown queries a minimum and a maximum, and takes one off the minimum
        /// before packing them.
        /// </summary>
        public abstract IDocumentIDRange GetDocumentIDRange();

        /// <summary>
        /// The returned range keeps min and max exactly as given, with no ordering check.
        /// </summary>
        protected IDocumentIDRange CreateIDRange(long min, long max)
        {
            return new DocumentIDRange(min, max);
        }
    }
}
