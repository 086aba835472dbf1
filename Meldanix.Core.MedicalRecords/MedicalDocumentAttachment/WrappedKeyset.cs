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
#region [Using Directives]
#endregion


namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment {

    /// <summary>
    /// Concrete wrapper implmentation of an IWrappedKeyset. This class
    ///     wraps the IMedicalBacking, IChartBacking, IMasterPatientIndexBacking and
    ///     IMedialRecordBacking objects that are encompassed in the parent Keyset object.
    /// </summary>
    internal sealed class WrappedKeyset : IWrappedKeyset {

        /// <summary>
        /// The wrapped Keyset, set once by the internal constructor and read by every
        /// IWrappedKeyset member below.
        /// </summary>
        public Keyset keyset {
            get;
        }

        #region IWrappedKeyset Members

        /// <summary>
        /// The keyset ID
        /// </summary>
        public long ID { get { return keyset.ID; } }

        /// <summary>
        /// A value indicating whether or not this keyset contains
        ///     medical information.
        /// </summary>
        public bool MedicalBased { get { return keyset.MedicalBased; } }

        /// <summary>
        /// A value indicating whether or not this keyset contains
        ///     master patient index information.
        /// </summary>
        public bool MasterPatientIndexBased { get { return keyset.MasterPatientIndexBased; } }

        /// <summary>
        /// A value indicating whether or not this keyset contains
        ///     medical record information.
        /// </summary>
        public bool MedicalRecordBased { get { return keyset.MedicalRecordBased; } }

        /// <summary>
        /// A value indicating whether or not this keyset contains
        ///     chart related information.
        /// </summary>
        public bool ChartBased { get { return keyset.ChartBased; } }

        #endregion


        //
        //      .CONSTRUCTORS
        //


        internal WrappedKeyset(Keyset key) {
            // The wrapper keeps a reference, not a copy; every property reads the live Keyset.
            keyset=key;
        }
    }
}
