using System.Collections.Generic;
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
using System.Linq;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords;
using Meldanix.IO;
using System;
using Meldanix.Services;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Extension class for IDeficiency.
    /// </summary>
    public static class DeficiencyExtensions
    {
        /// <summary>
        /// Filters a deficiency list so that it only shows deficiencies for documents the user would normally
        /// see in the review queue.
        /// </summary>
        /// <param name="deficiencies">List of Deficiencies</param>
        /// <param name="allowableDocTypes">List of Allowable Documents</param>
        public static void FilterReviewQueue(
            this System.Collections.Generic.List<IDeficiency> deficiencies,
            DocumentTypeList allowableDocTypes)
        {
            // A null list of allowed types means no filtering, and the list is left as it is.
            if (allowableDocTypes == null)
            {
                return;
            }

            // Despite its name, this list holds the deficiencies to keep; the target list is then
            // cleared and refilled with it, so the original order is kept.
            System.Collections.Generic.List<IDeficiency> deficienciesToRemove = new System.Collections.Generic.List<IDeficiency>();
            // find the deficiencies whose document types are allowed
            deficienciesToRemove.AddRange(deficiencies.FindAll(delegate(IDeficiency d)
            {
                return (allowableDocTypes.ContainsID(d.DocumentTypeID));
            }));

            // clear the list
            deficiencies.Clear();
            // add the allowed ones back to the list
            deficiencies.AddRange(deficienciesToRemove);
        }

        /// <summary>
        /// Filters the specified deficiency list so that it only shows deficiencies for documents the user's UI can access.
        /// </summary>
        /// <param name="deficiencies">List of deficiencies</param>
        /// <param name="session">Session</param>
        public static long FilterSecureDocumentDeficiencies<T>(
            this System.Collections.Generic.IList<T> deficiencies,
            Session session) where T:IDeficiency
        {
            // Returns how many deficiencies were removed; zero for an empty list.
            Guard.VerifyArgumentNotNull(deficiencies, nameof(deficiencies));
            Guard.VerifyArgumentNotNull(session, nameof(session));

            long removedDeficiencyCount = 0;
            if (deficiencies.HasItems())
            {
                var deficienciesToRemove = new System.Collections.Generic.List<IDeficiency>();

                //Get distinct charts in deficiencies collection and their corresponding chart records; cache the results in a ChartList
                ChartList charts = Chart.GetChartsNoMRControlSys(session, deficiencies.Select(c => c.ChartID).Distinct());

                // Only deficiencies with a positive document type and a matching loaded chart are
                // grouped, by the chart's UI preference. Entries without one are never checked and
                // never removed.
                var group = deficiencies.Where(deficiency => deficiency.DocumentTypeID > 0)
                    .Join(charts, deficiency => deficiency.ChartID, chart => chart.ID, (deficiency, chart) => new { deficiency, chart })
                    .GroupBy(a => a.chart.UIPreferenceID, a => a.deficiency)
                    .Select(deficiencyGroup => deficiencyGroup);

                //Get lists of the UI TAB Document Types as a performance optimization.  
                //The documents are filtered in memory by the Document Type ID rather than querying them from the database individually for each document.
                UITabXDocumentTypeList uiTabXDocments = UITabXDocumentType.GetUITabXDocumentTypes(session.DataSourceName);

                // Each group shares one UI preference, so allowed and other-tab types are worked
                // out once per group.
                foreach (System.Linq.IGrouping<long, IDeficiency> deficiencyGroup in group)
                {
                    //User has been assigned to a UI Level, determine the Document Types (UI TABs) the user has access to based on UI ID.
                    UIPreference currentTab = UIPreference.GetUIPreferences(session.DataSourceName).Find(deficiencyGroup.Key);
                    DocumentTypeList allowableDocTypes = UITabXDocumentType.GetDocumentTypesUserHasAccessTo(session, currentTab, uiTabXDocments);

                    //Determine the list of Document Types that are on the other tabs.  The user will be able to view these documents without privileges though they will not be able to edit them.
                    DocumentTypeList otherUiTabDocumentTypes = UIPreference.GetOtherTabDocumentTypes(session, deficiencyGroup.Key);

                    foreach (IDeficiency deficiency in deficiencyGroup)
                    {
                        //Check if user has explicit access to this Document Type.
                        if (!allowableDocTypes.Any(d => d.ID == deficiency.DocumentTypeID) && !otherUiTabDocumentTypes.Any(d => d.ID == deficiency.DocumentTypeID))
                        {
                            deficienciesToRemove.Add(deficiency);
                            removedDeficiencyCount++;
                        }
                    }
                }

                // Removal waits until the loops finish, because the groups are lazily built from
                // the same list and removing inside them would change the source during
                // enumeration.
                deficienciesToRemove.OfType<T>().Action(d => deficiencies.Remove(d));
            }

            return removedDeficiencyCount;
        }
    }
}
