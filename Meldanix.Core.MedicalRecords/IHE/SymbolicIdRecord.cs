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
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// A basic symbolic ID record. Maintains the symbolic UUID along with the newly generated entry UUID.
    /// </summary>
    public class SymbolicIdRecord : ISymbolicIdRecord
    {
        /// <summary>
        /// An internal constructor, so records are only created inside this assembly.
        /// </summary>
        internal SymbolicIdRecord()
        {
        }

        /// <summary>
        /// The original UUID from an incoming submit object.
        /// </summary>
        public string SymbolicId { get; set; }
        /// <summary>
        /// The newly generated entry UUID.
        /// </summary>
        public string NewEntryUUID { get; set; }
    }
}
