/*
 * Adds linear searches to a list of PhysicalPlatter records, plus extension helpers for other
 * collections. Every search scans in list order. The single-result searches return the first match
 * or null, while FindPlattersForVolume yields each match lazily. The FindMatch overloads identify
 * a platter by its disk group, logical platter and physical platter numbers together, whereas
 * FindByID compares only the physical number.
 */
using System.Collections.Generic;

using Meldanix.Data.Legacy;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class PhysicalPlatterList : DataObjectList<PhysicalPlatter>
    {
        #region Search Methods

        /// <summary>
        /// Returns the PhysicalPlatter object that is uncommitted.
        /// </summary>
        /// <returns>PhysicalPlatter object if the lone uncommitted platter is found; else null</returns>
        public PhysicalPlatter FindUncommitted()
        {
            // Returns the first uncommitted platter found; if several are uncommitted, the others
            // are never reported.
            foreach (PhysicalPlatter platter in this)
            {
                if (platter.IsUncommitted)
                {
                    return platter;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the object with the matching PhysicalPlatter ID.
        /// </summary>
        public PhysicalPlatter FindByID(long id)
        {
            // Compares only the physical platter number. If a list mixes disk groups or volumes,
            // the first platter with that number is returned whatever its group.
            foreach (PhysicalPlatter platter in this)
            {
                if (platter.ID == id)
                {
                    return platter;
                }
            }

            return null;
        }

        public PhysicalPlatter FindMatch(long diskgroupnum, long logicalplatternum, long physicalplatternum)
        {
            foreach (PhysicalPlatter platter in this)
            {
                if (platter.DiskgroupId == diskgroupnum && platter.LogicalPlatterId == logicalplatternum
                    && platter.ID == physicalplatternum)
                {
                    return platter;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the given platter's three numbers, so the result is this list's own object,
        /// which may be a different instance from the argument.
        /// </summary>
        public PhysicalPlatter FindMatch(PhysicalPlatter platter)
        {
            return FindMatch(platter.DiskgroupId, platter.LogicalPlatterId, platter.ID);
        }

        /// <summary>
        /// Runs when the result is enumerated, not when the method is called, so it reflects the
        /// list's contents at that time. Each enumeration scans again.
        /// </summary>
        public IEnumerable<PhysicalPlatter> FindPlattersForVolume(long diskgroupnum, long logicalplatternum)
        {
            foreach (PhysicalPlatter platter in this)
            {
                if (platter.DiskgroupId == diskgroupnum && platter.LogicalPlatterId == logicalplatternum)
                {
                    yield return platter;
                }
            }
        }

        #endregion
    }

    public static class PhysicalPlatterListExtensions
    {
        public static PhysicalPlatterList ToPhysicalPlatterList(this IEnumerable<PhysicalPlatter> list)
        {
            // A sequence that already is a PhysicalPlatterList is returned as is, not copied, so
            // changes to the result also change the input.
            PhysicalPlatterList pclist = list as PhysicalPlatterList;
            if (null != pclist)
                return pclist;

            // Otherwise builds a new list holding the same platter objects in input order.
            pclist = new PhysicalPlatterList();
            foreach(PhysicalPlatter platter in list)
                pclist.Add(platter);
            return pclist;
        }

        /// <summary>
        /// Same three-number match as PhysicalPlatterList.FindMatch, for a plain
        /// List&lt;PhysicalPlatter&gt;, returning null when nothing matches.
        /// </summary>
        public static PhysicalPlatter FindMatch(this List<PhysicalPlatter> list, long diskgroupnum, long logicalplatternum, long physicalplatternum)
        {
            foreach (PhysicalPlatter platter in list)
            {
                if (platter.DiskgroupId == diskgroupnum && platter.LogicalPlatterId == logicalplatternum
                    && platter.ID == physicalplatternum)
                {
                    return platter;
                }
            }
            return null;
        }
    }
}
