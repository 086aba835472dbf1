/*
 * Orders Deficiency objects for sorting by hours until suspension ascending, then by the text of
 * the deficiency type, then by the text of the ID. Each later key is used only on a tie. Both
 * arguments and their IDeficiency must be non-null, since Compare reads them directly.
 */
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
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
    public class DeficiencyComparer
        : System.Collections.Generic.IComparer<Deficiency>
    {
        #region IComparer<Deficiency> Members

        /// <summary>
        /// Comparison method, required by IComparer&lt;Deficiency&gt;
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(
            Deficiency x,
            Deficiency y)
        {
            int result =
                x.IDeficiency.HoursTillSuspend.CompareTo(
                    y.IDeficiency.HoursTillSuspend);

            if (result == 0)
            {
                result =
                    x.IDeficiency.Type.ToString().CompareTo(
                        y.IDeficiency.Type.ToString());

                if (result == 0)
                {
                    // If the IDs are numbers, they compare as text, so an ID of 10 sorts before an
                    // ID of 9.
                    result =
                        x.IDeficiency.ID.ToString().CompareTo(
                            y.IDeficiency.ID.ToString());
                }
            }

            return result;
        }

        #endregion
    }
}
