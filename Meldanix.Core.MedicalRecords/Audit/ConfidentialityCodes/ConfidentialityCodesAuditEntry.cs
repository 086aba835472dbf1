/*
 * Wraps an mrconfcodelog data row as an audit entry for confidentiality-code changes. Each
 * property reads or writes the matching DataObject field directly, with no checks or conversion,
 * so a value set here is the value the row holds. The identifying IDs are public for callers to
 * fill in. Flags, Action and SubAction are protected so that only derived log items set them. The
 * user, workstation, time, severity and trace-level overrides from the base class are setters
 * only.
 */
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
using Meldanix.Core.Audit;
using FenteLor;
using System;
namespace Meldanix.Core.MedicalRecords.Audit.ConfidentialityCodes {

    /// <summary>
    /// Abstract because it supplies no action codes or message text; concrete log items in
    /// LogItems.cs add those before saving.
    /// </summary>
    internal abstract class ConfidentialityCodesAuditEntry : DBAuditBase<mrconfcodelog> {

        public long ID {
            get { return DataObject.mrconfcodelognum; }
            set { DataObject.mrconfcodelognum = value; }
        }

        public long ConfidentialityCodeID {
            get { return DataObject.confcodenum; }
            set { DataObject.confcodenum = value; }
        }

        public long MPIID {
            get { return DataObject.mpinum; }
            set { DataObject.mpinum = value; }
        }

        public long ChartID {
            get { return DataObject.chtnum; }
            set { DataObject.chtnum = value; }
        }

        public long DocumentID {
            get { return DataObject.itemnum; }
            set { DataObject.itemnum = value; }
        }

        public long DocumentTypeID {
            get { return DataObject.itemtypenum; }
            set { DataObject.itemtypenum = value; }
        }

        /// <summary>
        /// Protected and saved as the flags column; no class shown here assigns it.
        /// </summary>
        protected long Flags {
            get { return DataObject.flags; }
            set { DataObject.flags = value; }
        }

        /// <summary>
        /// Write-only: the value goes straight to usernum and cannot be read back through this
        /// property.
        /// </summary>
        protected override long UserId {
            set { DataObject.usernum = value; }
        }

        protected override long WorkstationId {
            set { DataObject.registernum = value; }
        }

        protected override DateTime LogTime {
            set { DataObject.logdate = value; }
        }

        protected override long SeverityFlag {
            set { DataObject.severityflag = value; }
        }

        protected override long TraceLvl {
            set { DataObject.tracelvl = value; }
        }

        /// <summary>
        /// Unlike the other base overrides, Action and SubAction also have getters.
        /// ConfidentialityCodesLogItem.OnBeforeSave assigns both from EventAction and
        /// EventSubAction.
        /// </summary>
        protected override long Action {
            get { return DataObject.actionnum; }
            set { DataObject.actionnum = value; }
        }

        protected override long SubAction {
            get { return DataObject.subactionnum; }
            set { DataObject.subactionnum = value; }
        }
    }
}
