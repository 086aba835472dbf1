/*
 * Holds physician groups with at most one entry per group ID, because Add drops a group whose ID
 * is already in the list.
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

    public class PhysicianGroupList : DataObjectList<PhysicianGroup>
    {
        public override void Add(PhysicianGroup item)
        {
            // A duplicate is skipped silently, so the first group added for an ID stays in the
            // list.
            if (Find(item.ID) == null)
                base.Add(item);
        }
    }
}
