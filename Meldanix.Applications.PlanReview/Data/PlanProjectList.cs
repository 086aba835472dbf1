/*
 * Holds a list of projects and sorts it in place by one key and direction. Sort builds a private
 * comparer from the key and direction and hands it to the list's own Sort. Text keys compare
 * lowercased strings with null treated as empty, and create date compares the Date values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types.Emit;

namespace Meldanix.Applications.PlanReview.Data
{
    [ElementClass(ElementSerialization.ByRef)]
    public class PlanProjectList : DataObjectList<PlanProject>
    {
        private class PlanProjectComparer : IComparer<PlanProject>
        {
            /// <summary>
            /// The sort key, used to determine the sort order of the list.
            /// </summary>
            private PlanProject.SortKey _sortKey = PlanProject.SortKey.CreateDate;

            /// <summary>
            /// Descending (default) or ascending sort direction.
            /// </summary>
            private PlanProject.SortDir _sortDir = PlanProject.SortDir.Desc;

            public PlanProjectComparer(PlanProject.SortKey sortKey, PlanProject.SortDir sortDir)
            {
                _sortKey = sortKey;
                _sortDir = sortDir;
            }

            public int Compare(PlanProject project1, PlanProject project2)
            {
                Int32 result = 0;

                // Matches exact key values only; a combined or unknown key falls to the
                // create-date branch.
                switch (_sortKey)
                {
                    case PlanProject.SortKey.Group:
                        result = Compare(project1.ProjectGroupName, project2.ProjectGroupName);
                        break;
                    case PlanProject.SortKey.Identifier:
                        result = Compare(project1.Identifier, project2.Identifier);
                        break;
                    case PlanProject.SortKey.Name:
                        result = Compare(project1.Name, project2.Name);
                        break;
                    case PlanProject.SortKey.Status:
                        result = Compare(project1.StatusText, project2.StatusText);
                        break;
                    // Descending swaps the operands, so a March date sorts before a January one.
                    case PlanProject.SortKey.CreateDate:
                    default:
                        // If any other options are given, fall back to create date
                        result = _sortDir == PlanProject.SortDir.Asc ? project1.Date.CompareTo(project2.Date) : project2.Date.CompareTo(project1.Date);
                        break;
                }

                return result;
            }


            private Int32 Compare(string string1, string string2)
            {
                // Null becomes empty, so null values sort together with empty ones, first in
                // ascending order. ToLower uses the current culture.
                string1 = string1 == null ? string.Empty : string1.ToLower();
                string2 = string2 == null ? string.Empty : string2.ToLower();

                // Only Asc sorts ascending; any other direction value reverses the operands.
                if (_sortDir == PlanProject.SortDir.Asc)
                    return (string1.CompareTo(string2));

                return (string2.CompareTo(string1));
            }

        }

        public void Sort(PlanProject.SortKey sortKey, PlanProject.SortDir sortDir)
        {
            PlanProjectComparer comparer = new PlanProjectComparer(sortKey, sortDir);
            // Sorts this list in place with the comparer built above.
            this.Sort(comparer);
        }
    }
}
