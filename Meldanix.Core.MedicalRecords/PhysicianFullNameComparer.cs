/*
 * Orders physicians by full name using string.CompareTo, which compares under the current culture;
 * PhysicianList.Sort passes this comparer to the base sort.
 */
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
    using System.Collections.Generic;

    public class PhysicianFullNameComparer : IComparer<Physician>
    {
        public int Compare(Physician x, Physician y)
        {
            return(x.FullName.CompareTo(y.FullName));
        }
    }
}
