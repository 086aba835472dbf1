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
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common;
using System.Diagnostics.CodeAnalysis;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{

    /// <summary>
    /// A simple class that holds a pair of the core wrapped document and document entry
    /// Can be used to store these in a list rather than having to nest class scope by doing a tuple
    /// for instance, so that the core document can be used later
    /// </summary>
    [ExcludeFromCodeCoverage]
    public sealed class LogItem
    {
        /// <summary>
        /// Create the log item, containing a core and document entry
        /// </summary>
        public LogItem(ICoreDocumentWrapper coreDoc, IDocumentEntry docEntry)
        {
            // Both parts are required, so later readers of CoreDocument and DocumentEntry never
            // need a null check.
            Guard.VerifyArgumentNotNull(coreDoc, nameof(coreDoc));
            Guard.VerifyArgumentNotNull(docEntry, nameof(docEntry));
            this.CoreDocument = coreDoc;
            this.DocumentEntry = docEntry;
        }

        /// <summary>
        /// The core wrapped OnBase document
        /// </summary>
        public ICoreDocumentWrapper CoreDocument { get; }

        /// <summary>
        /// The XDS document entry 
        /// </summary>
        public IDocumentEntry DocumentEntry { get; }

    }
}
