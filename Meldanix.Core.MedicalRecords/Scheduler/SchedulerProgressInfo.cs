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
using Meldanix.Common.Core.Scheduler;

namespace Meldanix.Core.MedicalRecords.Scheduler
{
    /// <summary>
    /// Library-Visible type which wraps <see cref="ExecuteTaskProgressInfo"/>
    /// such that no HDS assemblies will be visible outside of the library.
    /// </summary>
    public class SchedulerProgressInfo : ExecuteTaskProgressInfo
    {
        /// <summary>
        /// Adds nothing beyond the base type; it exists only so callers outside the library need
        /// not reference the base type's assembly.
        /// </summary>
        public SchedulerProgressInfo(string text) : base(text)
        {
        }
    }
}
