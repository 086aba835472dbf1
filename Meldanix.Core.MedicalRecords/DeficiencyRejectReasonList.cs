/*
 * Typed list of DeficiencyRejectReason items, returned by GetRejectReasons and adding no members
 * of its own.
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

namespace Meldanix.Core.MedicalRecords
{
    public class DeficiencyRejectReasonList : DataObjectList<DeficiencyRejectReason>
    {
    }
}
