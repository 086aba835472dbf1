using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix;

namespace Meldanix.Core.MedicalRecords.Scheduler
{
    /// <summary>
    /// Provides an interface to generate a session for use in
    /// document attachment
    /// </summary>
    internal interface IAttachmentSession
    {
        /// <summary>
        /// Opens a new session used by the document attachment work; each call returns a separate
        /// session.
        /// </summary>
        Session GetNewTrustedSession();
    }
}
