/*
 * Sorts deficiencies by admit date alone, giving callers an IComparer<IDeficiency> with the
 * earliest admission first.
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
namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Sorts by admit date ascending, so the oldest admission comes first.
    /// </summary>
    public class OldestAdmitDateDeficiencyComparer
        : System.Collections.Generic.IComparer<IDeficiency>
    {
        #region IComparer<IDeficiency> Members

        /// <summary>
        /// Equal admit dates return 0 with no tie-break, so those deficiencies have no set relative
        /// order under an unstable sort such as List.Sort.
        /// </summary>
        public int Compare(
            IDeficiency x,
            IDeficiency y)
        {
            // If x was admitted one day before y, the result is negative and x sorts ahead of y.
            return
                x.AdmitDate.CompareTo(
                    y.AdmitDate);
        }

        #endregion
    }
}
