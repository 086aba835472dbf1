/*
 * Holds a completion status and a PIN status together, storing each as a long under a fixed key in
 * the base model's value store and turning it back into its enum when read.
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
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    internal class CompletionResults : ModelBase
    {
        #region Properties

        public CompletionStatus CompletionStatus
        {
            // An unset value reads as 0 before parsing, so the result depends on how Enum.Parse
            // treats 0 for CompletionStatus.
            get { return Meldanix.Enum<CompletionStatus>.Parse(GetValue<long>("CompletionStatus", 0L)); }
            set { SetValue("CompletionStatus", (long)value); }
        }

        public PINStatus PINStatus
        {
            get { return Meldanix.Enum<PINStatus>.Parse(GetValue<long>("PINStatus", 0L)); }
            set { SetValue("PINStatus", (long)value); }
        }

        #endregion Properties

        /// <summary>
        /// Assigns through the property setters, so both values go into the base store as longs.
        /// </summary>
        public CompletionResults(CompletionStatus completionStatus, PINStatus pinStatus)
        {
            CompletionStatus = completionStatus;
            PINStatus = pinStatus;
        }
    }
}
