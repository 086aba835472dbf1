/*
 * A typed collection of physician holds, returned by the PhysicianOnHold lookups; it adds no
 * members or checks of its own to DataObjectList.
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
namespace Meldanix.Core.MedicalRecords
{
    using Meldanix.Data.Legacy;

    public class PhysicianOnHoldList : DataObjectList<PhysicianOnHold>
    {
    }
}
