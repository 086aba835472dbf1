/*
 * Gives the analyst review notes context the behaviour of FullAccessContext unchanged, so every
 * chart it loads or lists gets AccessRights set to true.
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
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    internal class AnalystReviewNotesContext : FullAccessContext
    {
        public AnalystReviewNotesContext(Session session)
            : base(session)
        { }
    }
}
