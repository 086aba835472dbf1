/*
 * Wraps a chartxphysician data row and exposes its chart, physician, class and type-code columns
 * as long properties that read and write that row directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords {
    /// <summary>
    /// Links a chart to a physician user, with the physician's class and type code.
    /// </summary>
    public sealed class ChartXPhysician : DataObjectContainer<chartxphysician> {
        /// <summary>
        /// Each setter only assigns a value on the in-memory data object, with no check, so any
        /// long, including zero, is accepted.
        /// </summary>
        public long ChartID {
            get { return this.dataObject.chtnum; }
            set { this.dataObject.chtnum = value; }
        }

        /// <summary>
        /// The physician is identified by a user number, kept in the physnum column.
        /// </summary>
        public long UserID {
            get { return this.dataObject.physnum; }
            set { this.dataObject.physnum = value; }
        }

        /// <summary>
        /// Class and type code stay raw numbers, with no enum or range check.
        /// </summary>
        public long PhysicianClass {
            get { return this.dataObject.physclass; }
            set { this.dataObject.physclass = value; }
        }

        public long PhysicianTypeCode {
            get { return this.dataObject.phystypecodenum; }
            set { this.dataObject.phystypecodenum = value; }
        }
    }
}
