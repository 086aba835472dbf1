/*
 * Keeps a physician list free of duplicate IDs. Add ignores a physician whose ID is already
 * present, and it throws an ArgumentException for a null instead of adding it.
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
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using System;
    using Meldanix.Core;

    public class DistinctPhysicianList : PhysicianList
    {
        public override void Add(Physician item)
        {
            if (item != null)
            {
                // Only the first physician added with a given ID is kept; later ones are dropped
                // without any error.
                if (Find(item.ID) == null)
                    base.Add(item);
            }
            else
                throw new ArgumentException(Resources.UiWebStrings.ExceptionPhysicianListForNotAPhysician);
        }
    }
}
