/*
 * Removes medical-record items that the session's user may not see under confidentiality codes,
 * such as bookmarks, charts, documents, deficiencies and queries, and returns how many were
 * removed. Each public Filter method gives lambdas that read a patient MPIID, a chart ID and/or a
 * document ID from its item type. It passes null for any key it does not check, and all of them
 * hand off to one private generic worker. Some wrappers first load charts or chartless documents
 * into a dictionary so the MPIID can be looked up there. The worker loads codes in bulk, marks
 * items and then removes them from the caller's list in place.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Core.Healthcare;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Has no fields; every member is static, so each call works only on the session and list it is
    /// given.
    /// </summary>
    public class MRMConfidentialityHelper
    {
        /// <summary>
        /// Generic method, which filters over the list object as directed.
        /// </summary>
        /// <param name="session">Current user session</param>
        /// <param name="list">List with an object to filter</param>
        /// <param name="getMPIID">function that takes a T object, a value from which we want to get an MPIID</param>
        /// <param name="getChartID">function that takes a T object, a value from which we want to get a chartID</param>
        /// <param name="getDocumentID">function that takes a T object, a value from which we want to get a documentID</param>
        /// <returns> Count of filtered out items </returns>
        private static long ApplyConfidentialityCodes<T>(Session session, IList<T> list, System.Func<T, long> getMPIID,
                                               System.Func<T, long> getChartID, System.Func<T, long> getDocumentID)
        {
            // Both arguments are checked before anything else, so a null session or list fails
            // here rather than inside a data-source lookup.
            Guard.VerifyArgumentNotNull(session, nameof(session), null);
            Guard.VerifyArgumentNotNull(list, nameof(list), null);

            // A null extractor turns off its check entirely: these three flags decide which bulk
            // loads run and which per-item tests run.
            bool findByMPIIDRequest = getMPIID != null;
            bool findByChartIDRequest = getChartID != null;
            bool findByDocumentIDRequest = getDocumentID != null;
            // The switch is read from the settings of the session's own data source on every call,
            // so turning it off makes every Filter method return 0 and leave lists untouched.
            bool confidentialityCodesSecurityEnabled = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableConfidentialityCodesSecurity;
            long filterCount = 0;

            // An empty list or a call with all three extractors null also returns 0 without
            // querying any codes.
            if (confidentialityCodesSecurityEnabled && list.HasItems() && (findByMPIIDRequest || findByChartIDRequest || findByDocumentIDRequest))
            {
                List<T> itemstoRemove = new List<T>();
                // The user's codes are fetched once and reused for every patient, chart and
                // document test below.
                IEnumerable<long> codesForCurrentUser = session.GetConfidentialityCodes();
                // Empty lookups stand in for skipped loads, so the HasItems tests further down
                // work whichever flags are set.
                ConfidentialityCodesByDocumentID codesForAllDocuments = new ConfidentialityCodesByDocumentID();
                ConfidentialityCodesByChartID codesForAllCharts = new ConfidentialityCodesByChartID();
                HashSet<long> mpiIdsToRemove = new HashSet<long>();

                if (findByMPIIDRequest)
                {
                    // Distinct lets each patient be looked up once even when many items belong to
                    // them; all of them are fetched in one bulk call on the next line.
                    List<long> mpiids = list.Select(getMPIID).Distinct().ToList();
                    ConfidentialityCodeXPatientListByMPIID codesForAllPatients = ConfidentialityCodeXPatient.GetAllConfidentialityCodesForPatient(session.DataSourceName, mpiids);
                    
                    mpiids.Action((mpinum) =>
                    {
                        HashSet<long> mpiCodes;
                        // A patient with no entry in the lookup gets an empty code set, so the
                        // accessibility helper still decides for them instead of the lookup
                        // throwing.
                        if (codesForAllPatients.ContainsKey(mpinum))
                        {
                            mpiCodes = codesForAllPatients[mpinum];
                        }
                        else
                        {
                            mpiCodes = new HashSet<long>();
                        }
                        // Results are kept by MPIID, so the per-item pass needs only a set lookup
                        // for each item.
                        if (!ConfidentialityCodeXPatient.IsPatientAccessibleForNonVVIPConfidentialityCodesForCurrentUser(mpiCodes, codesForCurrentUser))
                        {
                            mpiIdsToRemove.Add(mpinum);
                        }
                    });
                }

                if (findByChartIDRequest)
                {
                    // Chart codes are loaded in one bulk call for the distinct chart IDs; charts
                    // absent from the result carry no codes.
                    codesForAllCharts = ConfidentialityCodeXChart.GetAllConfidentialityCodesByChartIDs(session.DataSourceName, list.Select(getChartID).Distinct());
                }

                if (findByDocumentIDRequest)
                {
                    codesForAllDocuments = ConfidentialityCodeXDocument.GetAllConfidentialityCodesByDocumentIDs(session.DataSourceName, list.Select(i => getDocumentID(i)).Distinct());
                }

                // If no patient is blocked and no chart or document has any code, nothing can be
                // removed, and the per-item loop is skipped.
                bool toBeRemoved = mpiIdsToRemove.HasItems();
                bool hasChartConfidentialityCodes = codesForAllCharts.HasItems();
                bool hasDocumentCodes = codesForAllDocuments.HasItems();

                //no need to call confidentiality classes
                if (toBeRemoved || hasChartConfidentialityCodes || hasDocumentCodes)
                {
                    // Checks run patient, then chart, then document; the first one that fails adds
                    // the item and moves on, so an item is added at most once.
                    foreach (T item in list)
                    {
                        if (findByMPIIDRequest)
                        {
                            long mpiID = getMPIID(item);

                            if (mpiIdsToRemove.Contains(mpiID))
                            {
                                itemstoRemove.Add(item);
                                continue;
                            }
                        }

                        if (findByChartIDRequest)
                        {
                            long mpi = getMPIID(item);
                            long chartID = getChartID(item);

                            // A chart with no entry is not removed by this check.
                            if (codesForAllCharts.ContainsKey(chartID))
                            {
                                //check if a user has a non vip code that doesn't belong on a chart. If yes remove a chart
                                if (codesForAllCharts[chartID].Any(code => !codesForCurrentUser.Contains(code)))
                                {
                                    itemstoRemove.Add(item);
                                    continue;
                                }
                            }
                        }

                        if (findByDocumentIDRequest)
                        {
                            // The document check is last, so it needs no continue after adding the
                            // item.
                            long docID = getDocumentID(item);
                            if (codesForAllDocuments.ContainsKey(docID))
                            {
                                //check if a user has a non vip code that doesn't belong on a document. If yes, remove a document
                                if (codesForAllDocuments[docID].Any(code => !codesForCurrentUser.Contains(code)))
                                {
                                    itemstoRemove.Add(item);
                                }
                            }
                        }
                    }

                    // Another pass after all the items are filtered.
                    itemstoRemove.Action(i =>
                    {
                        // Removal happens only after the loop has finished, so the list is not
                        // changed while foreach is enumerating it; each removal adds one to the
                        // count.
                        list.Remove(i);
                        filterCount++;
                    });
                }
            }

            return filterCount;
        }

        /// <summary>
        /// Bookmarks carry all three keys themselves, so patient, chart and document checks all
        /// run.
        /// </summary>
        public static long FilterBookmarks(Session session, BookmarkList list)
        {
            return ApplyConfidentialityCodes
                   (
                       session: session,
                       list: list,
                       getMPIID: (c) => c.MPIID,
                       getChartID: (c) => c.ChartID,
                       getDocumentID: (d) => d.DocumentID
                   );
        }

        public static long FilterBurnErrors(Session session, BurnErrorList list)
        {
            return ApplyConfidentialityCodes
                   (
                       session: session,
                       list: list,
                       getMPIID: (c) => c.MPIID,
                       getChartID: (c) => c.ChartID,
                       getDocumentID: (d) => d.DocumentID
                   );
        }

        /// <summary>
        /// Access requests are checked by patient and chart only; the null document extractor turns
        /// off the document check.
        /// </summary>
        public static long FilterChartAccessRequests(Session session, ChartAccessRequestList list)
        {
            return ApplyConfidentialityCodes
                   (
                       session: session,
                       list: list,
                       getMPIID: (c) => c.MPIID,
                       getChartID: (c) => c.ChartID,
                       getDocumentID: null
                   );
        }

        /// <summary>
        /// Only Documents and PatientsChartsandDocuments are handled; any other filter type throws
        /// NotImplementedException.
        /// </summary>
        public static long FilterChartHolds(Session session, ChartHoldList list, ConfidentialityFilterType filterType)
        {
            switch (filterType)
            {
                case ConfidentialityFilterType.Documents:
                    return ApplyConfidentialityCodes(session: session,
                                       list: list,
                                       getMPIID: null,
                                       getChartID: null,
                                       getDocumentID: (d) => d.DocumentID);
                case ConfidentialityFilterType.PatientsChartsandDocuments:
                    return ApplyConfidentialityCodes(session: session,
                                       list: list,
                                       getMPIID: (c) => c.MPIID,
                                       getChartID: (c) => c.ChartID,
                                       getDocumentID: (d) => d.DocumentID);
                default:
                    throw new System.NotImplementedException();
            }
        }

        public static long FilterChartlessDocuments(Session session, DocumentList list)
        {
            // Chartless documents are fetched in one call for the distinct document IDs and keyed
            // by ID, so the patient extractor below can find each document's MPIID.
            Dictionary<long, ChartlessDocument> chartlessDocuments = ChartlessDocument.GetChartlessDocuments(session, list.Select(d => d.ID).Distinct()).ToDictionary(d => d.ID);

            return ApplyConfidentialityCodes(session: session,
                               list: list,
                               getMPIID: (d) => chartlessDocuments[d.ID].MPIID,
                               getChartID: null,
                               getDocumentID: (d) => d.ID);
        }

        /// <summary>
        /// Chart notes hold only a chart ID, so for the patient-checking filter types the charts
        /// are loaded first and the MPIID is read from them.
        /// </summary>
        public static long FilterChartNotes(Session session, ChartNoteList list, ConfidentialityFilterType filterType)
        {
            Dictionary<long, Chart> charts;
            switch (filterType)
            {
                case ConfidentialityFilterType.PatientsandCharts:
                    charts = Chart.GetChartsNoMRControlSys(session, list.Select(c => c.ChartID).Distinct())
                                  .ToDictionary(c => c.ID);

                    // The count is added to the list's own running total rather than replacing it.
                    list.ConfidentialItemsFiltered += ApplyConfidentialityCodes(session: session,
                                       list: list,
                                       getMPIID: (c) => charts[c.ChartID].MPIID,
                                       getChartID: (c) => c.ChartID,
                                       getDocumentID: null);
                    break;
                case ConfidentialityFilterType.PatientsChartsandDocuments:
                    charts = Chart.GetChartsNoMRControlSys(session, list.Select(c => c.ChartID).Distinct())
                                  .ToDictionary(c => c.ID);

                    list.ConfidentialItemsFiltered += ApplyConfidentialityCodes(session: session,
                                       list: list,
                                       getMPIID: (c) => charts[c.ChartID].MPIID,
                                       getChartID: (c) => c.ChartID,
                                       getDocumentID: (d) => d.DocumentID);
                    break;
                case ConfidentialityFilterType.Documents:
                    list.ConfidentialItemsFiltered += ApplyConfidentialityCodes(session: session,
                                       list: list,
                                       getMPIID: null,
                                       getChartID: null,
                                       getDocumentID: (d) => d.DocumentID);
                    break;
                default:
                    throw new System.NotImplementedException();
            }

            // Returns the list's accumulated total, so a list filtered twice reports both passes
            // together.
            return list.ConfidentialItemsFiltered;
        }

        /// <summary>
        /// A chart's own ID serves as its chart key, and the result is added to the list's running
        /// total.
        /// </summary>
        public static long FilterCharts(Session session, ChartList list)
        {
            list.ConfidentialItemsFiltered += ApplyConfidentialityCodes(session: session,
                               list: list,
                               getMPIID: (c) => c.MPIID,
                               getChartID: (c) => c.ID,
                               getDocumentID: null);

            return list.ConfidentialItemsFiltered;
        }

        public static long FilterCorrectionTasks(Session session, CorrectionTaskList list, ConfidentialityFilterType filterType)
        {
            switch (filterType)
            {
                case ConfidentialityFilterType.Documents:
                    return ApplyConfidentialityCodes(session: session,
                                       list: list,
                                       getMPIID: null,
                                       getChartID: null,
                                       getDocumentID: (c) => c.DocumentID);
                case ConfidentialityFilterType.PatientsChartsandDocuments:
                    // Charts are loaded only in this branch, because the Documents branch never
                    // needs an MPIID.
                    Dictionary<long, Chart> charts = Chart.GetChartsNoMRControlSys(session, list.Select(c => c.ChartID).Distinct())
                                  .ToDictionary(c => c.ID);

                    return ApplyConfidentialityCodes(session: session,
                                       list: list,
                                       getMPIID: (c) => charts[c.ChartID].MPIID,
                                       getChartID: (c) => c.ChartID,
                                       getDocumentID: (d) => d.DocumentID);
                default:
                    throw new System.NotImplementedException();
            }
        }

        public static long FilterDeficiencies(Session session, IList<IDeficiency> list, ConfidentialityFilterType filterType)
        {
            switch (filterType)
            {
                case ConfidentialityFilterType.Documents:
                    return ApplyConfidentialityCodes(session: session,
                                       list: list,
                                       getMPIID: null,
                                       getChartID: null,
                                       getDocumentID: (d) => d is DocumentDeficiency ? ((DocumentDeficiency)d).DocumentID : 0);
                case ConfidentialityFilterType.PatientsChartsandDocuments:
                    Dictionary<long, Chart> charts = Chart.GetChartsNoMRControlSys(session, list.Select(c => c.ChartID).Distinct())
                                  .ToDictionary(c => c.ID);

                    return ApplyConfidentialityCodes(session: session,
                                       list: list,
                                       getMPIID: (c) => charts[c.ChartID].MPIID,
                                       getChartID: (c) => c.ChartID,
                                       getDocumentID: (d) => d is DocumentDeficiency ? ((DocumentDeficiency)d).DocumentID : 0);
                default:
                    throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Documents are checked by their own ID only, and the count is added to the list's running
        /// total.
        /// </summary>
        public static long FilterDocuments(Session session, MedicalRecordsDocumentList list)
        {
            list.ConfidentialItemsFiltered += ApplyConfidentialityCodes(session: session,
                               list: list,
                               getMPIID: null,
                               getChartID: null,
                               getDocumentID: (d) => d.ID);

            return list.ConfidentialItemsFiltered;
        }

        public static long FilterDocument(Session session, Document document)
        {
            // The document is wrapped in a one-item list, so the result is 1 if it is blocked and
            // 0 otherwise; the caller's object itself is not changed.
            List<Document> Itemlist = new List<Document>() { document };

            return ApplyConfidentialityCodes(session: session,
                               list: Itemlist,
                               getMPIID: null,
                               getChartID: null,
                               getDocumentID: (d) => d.ID);
        }

        public static long FilterPhysicianAccessRequests(Session session, ConsultingPhysicianAccessRequestList list)
        {
            return ApplyConfidentialityCodes
                   (
                       session: session,
                       list: list,
                       getMPIID: (c) => c.MPIID,
                       getChartID: (c) => c.ChartID,
                       getDocumentID: null
                   );
        }

        /// <summary>
        /// A query's document ID comes from its Deficiency, and is 0 when that deficiency is not a
        /// DocumentDeficiency.
        /// </summary>
        public static long FilterPhysicianQueries(Session session, PhysicianQueryList list, ConfidentialityFilterType filterType)
        {
            switch (filterType)
            {
                case ConfidentialityFilterType.Documents:
                    return ApplyConfidentialityCodes(session: session,
                                       list: list,
                                       getMPIID: null,
                                       getChartID: null,
                                       getDocumentID: (d) => d.Deficiency is DocumentDeficiency ? ((DocumentDeficiency)d.Deficiency).DocumentID : 0);
                case ConfidentialityFilterType.PatientsChartsandDocuments:
                    return ApplyConfidentialityCodes(session: session,
                                       list: list,
                                       getMPIID: (c) => c.MPIID,
                                       getChartID: (c) => c.ChartID,
                                       getDocumentID: (d) => d.Deficiency is DocumentDeficiency ? ((DocumentDeficiency)d.Deficiency).DocumentID : 0);
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
