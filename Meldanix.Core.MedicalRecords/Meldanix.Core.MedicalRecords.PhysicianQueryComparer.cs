using System;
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
    using System.Collections.Generic;

    /// <summary>
    /// Physician query comparer.
    /// </summary>
    public class PhysicianQueryComparer : IComparer<PhysicianQuery>
    {
        /// <summary>
        /// Compares the specified x.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        public int Compare(PhysicianQuery x, PhysicianQuery y)
        {
            return x.Deficiency.DateAdded.CompareTo(y.Deficiency.DateAdded);
        }
    }
}
