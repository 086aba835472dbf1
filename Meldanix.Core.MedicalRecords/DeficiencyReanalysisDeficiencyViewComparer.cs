/*
 * Orders deficiencies for the reanalysis view by the text of Stat descending, then discharge date
 * ascending, then date added ascending. Each later key is used only on a tie.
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
    public class DeficiencyReanalysisDeficiencyViewComparer
        : System.Collections.Generic.IComparer<IDeficiency>
    {
        #region IComparer<IDeficiency> Members

        /// <summary>
        /// Compares the deficiencies by their statuses and discharge dates
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(
            IDeficiency x,
            IDeficiency y)
        {
            // The arguments are swapped here, y before x, which makes this key descending while
            // the two date keys stay ascending.
            int result =
                y.Stat.ToString().CompareTo(
                    x.Stat.ToString());
            if (result == 0)
            {
                result =
                    x.DischargeDate.CompareTo(
                        y.DischargeDate);
                if (result == 0)
                {
                    result =
                        x.DateAdded.CompareTo(
                            y.DateAdded);
                }
            }

            return result;
        }

        #endregion
    }
}
