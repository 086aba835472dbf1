/*
 * Orders deficiencies by the text of Stat descending, breaking ties by hours until suspension
 * ascending.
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
    public class DeficiencyStatComparer
        : System.Collections.Generic.IComparer<IDeficiency>
    {
        #region IComparer<IDeficiency> Members

        /// <summary>
        /// Comparison method, required by IComparer&lt;IDeficiency&gt;
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(
            IDeficiency x,
            IDeficiency y)
        {
            // y is compared to x here, so a Stat whose text sorts higher comes first; equal Stat
            // texts fall through to the hours key.
            int result =
                y.Stat.ToString().CompareTo(
                    x.Stat.ToString());
            if (result == 0)
            {
                result =
                    x.HoursTillSuspend.CompareTo(
                        y.HoursTillSuspend);
            }

            return result;
        }

        #endregion
    }
}
