/*
 * Provides static operations for chart and document deficiencies: it looks them up, assigns
 * signers and reanalysts, marks and clears stat, deletes them and builds deficiency type lists and
 * display names. It also holds a small wrapper instance around one IDeficiency that orders by
 * medical record number. Most lookups create a DocumentDeficiencyDataAccess or
 * ChartDeficiencyDataAccess over the given Session and return its list. The view methods merge
 * document and chart lists, sort them and narrow them to the session user's authorized facilities.
 * Mutating methods load each item through GetDeficiency, check its status and assignment, change
 * fields, then save it and write DeficiencyTransactionLog rows. Most batch methods return per-item
 * failure reasons instead of stopping at the first rejected item.
 */
using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.Serialization;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using Meldanix.Logging;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Business class wrapper representing an abstraction of Chart and Document deficiencies
    /// </summary>
    public class Deficiency : IComparable<Deficiency>
    {
        /// <summary>
        /// The property names a serialized deficiency carries (see DeficiencySerializer).
        /// </summary>
        public static class ColumnName
        {
            /// <summary>
            /// Key name for the deficiency identifier in serialized data.
            /// </summary>
            public const string ID = "ID";
            /// <summary>
            /// The same text as the literal "Type" key that GetDeficiencyTypesForDeficiencyCreator
            /// writes and GetDeficiencyNoteTypes reads back, although those methods use the literal
            /// and not this constant.
            /// </summary>
            public const string Type = "Type";
        }

        /// <summary>
        /// The wrapped deficiency that the instance members read; CompareTo dereferences it, so it
        /// must be set before instances are compared.
        /// </summary>
        private IDeficiency _deficiency;

        /// <summary>
        /// Leaves the wrapped deficiency null; the IDeficiency property must be assigned before
        /// CompareTo is used.
        /// </summary>
        public Deficiency()
        {
        }

        public Deficiency(IDeficiency deficiency)
        {
            // Stores the given reference as it is, with no null check.
            _deficiency = deficiency;
        }

        /// <summary>
        /// Returns an instance of Medical.Records.Deficiency.
        /// </summary>
        public IDeficiency IDeficiency
        {
            // Exposes the backing field directly, with no validation or change tracking in either
            // accessor.
            get { return _deficiency; }
            set { _deficiency = value; }
        }

        /// <summary>
        /// Returns the number of Chart and Document Deficiencies
        /// for which a user is authorized.
        /// </summary>
        /// <param name="session">The session context for accessing OnBase.</param>
        /// <param name="privilegeType">The privilege type used to count the deficiencies.</param>
        /// <param name="isProxy">
        /// <see langword="true"/> to get the proxy count; otherwise, false.
        /// </param>
        /// <returns>The number of document and chart deficiencies to which a physician is assigned.</returns>
        public static long GetCount(Session session, MedicalRecordsPrivilegeType privilegeType, bool isProxy)
        {
            // Counts for the signed-in user by passing session.User.ID to the overload below.
            return GetCount(session, privilegeType, session.User.ID, isProxy);
        }

        /// <summary>
        /// Returns the number of Chart and Document Deficiencies
        /// for which a user is authorized.
        /// </summary>
        /// <param name="session">The session context for accessing OnBase.</param>
        /// <param name="privilegeType">The privilege type used to count the deficiencies.</param>
        /// <param name="userID">The user id for which to get a count.</param>
        /// <param name="isProxy">
        /// <see langword="true"/> to get the proxy count; otherwise, false.
        /// </param>
        /// <returns>Number of document and chart deficiencies for the given physician.</returns>
        public static long GetCount(Session session, MedicalRecordsPrivilegeType privilegeType, long userID, bool isProxy)
        {
            // A new data-access object is built on every call, and all three filters go to
            // GetDeficiencyCount unchanged.
            DeficiencyDataAccess dataAccess = new DeficiencyDataAccess(session);
            return dataAccess.GetDeficiencyCount(privilegeType, userID, isProxy);
        }

        /// <summary>
        /// Gets the document deficiencies for the given physician user name, optionally filtered
        /// by MRN, chart, deficiency and location.
        /// </summary>
        public static DocumentDeficiencyList GetDocumentDeficienciesForIntegrationByPhysician(Session session, string physicianUserName, string mrn = "", string chartIDNumber = "", long deficiencyID = -1, string deficiencyLocation = "")
        {
            // The optional filter defaults are forwarded unchanged; how an empty string or -1 is
            // read is decided inside the data access layer, not here.
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return (dataAccess.GetDeficienciesForIntegrationByPhysician(physicianUserName, mrn, chartIDNumber, deficiencyID, deficiencyLocation));
        }

        /// <summary>
        /// Gets the document deficiencies for the given document.
        /// </summary>
        public static DocumentDeficiencyList GetDocumentDeficiencies(Session session, long documentId)
        {
            // Returns every document deficiency recorded against this one document ID, with no
            // status or type filter added here.
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return (dataAccess.GetDeficienciesForDocument(documentId));
        }

        /// <summary>
        /// Returns a DocumentDeficiencyList of Document Deficiencies for the given hashtable of
        /// parameters.
        /// </summary>
        /// <available>
        /// <release>4</release>
        /// <version>3.1.0</version>
        /// </available>
        /// <param name="requestInfo">Hastable of parameters that are used to do a search.</param>
        /// <returns>A deficiency list.</returns>
        public static DocumentDeficiencyList GetDocumentDeficiencies(Session session, Hashtable requestInfo)
        {
            // The hashtable is passed through untouched, so its keys and value types must match
            // what DocumentDeficiencyDataAccess.GetDeficiencies expects.
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return (dataAccess.GetDeficiencies(requestInfo));
        }

        /// <summary>
        /// Gets the current document type deficiencies for the given physicians.
        /// </summary>
        /// <param name="isProxy">Determines if the request is for proxy.</param>
        /// <returns>A list containing deficiency objects.</returns>
        public static DocumentDeficiencyList GetDocumentDeficiencies(Session session, PhysicianList physicians, bool isProxy)
        {
            // Reads from the deficiency view for the whole physician list; isProxy selects the
            // proxy form of that query inside the data access layer.
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return (dataAccess.GetDeficiencyViewDeficiencies(physicians, isProxy));
        }

        /// <summary>
        /// Same input as the view overload above, but reads the Epic view;
        /// GetDeficienciesForDeficiencyView merges these results after removing IDs it already
        /// holds.
        /// </summary>
        public static DocumentDeficiencyList GetEpicDocumentDeficiencies(Session session, PhysicianList physicians, bool isProxy)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetEpicDeficiencyViewDeficiencies(physicians, isProxy);
        }

        /// <summary>
        /// The type filter is applied by the data access query rather than in memory.
        /// </summary>
        public static DocumentDeficiencyList GetDeficienciesForDocument(Session session, long documentId, DeficiencyType defType)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetDeficienciesOfTypeForDocument(documentId, defType);
        }

        /// <summary>
        /// Returns a list of deficiencies related to the documentIDs parameter
        /// </summary>
        public static DocumentDeficiencyList GetDeficienciesForDocumentIDs(Session session, IEnumerable<long> docIDs)
        {
            // The ID sequence is handed to the data access layer as it is, so a lazily built
            // sequence is enumerated there.
            var dataAccess = new DocumentDeficiencyDataAccess(session);
            return dataAccess.GetDeficienciesForDocumentIDs(docIDs);
        }

        /// <summary>
        /// Gets the physician query deficiencies for the given document.
        /// </summary>
        public static DocumentDeficiencyList GetPhysicianQueryDeficienciesForDocument(Session session, long documentId)
        {
            var dataAccess = new DocumentDeficiencyDataAccess(session);
            // Physician queries are taken here as the MissingForm deficiencies that have
            // IsPhysicianQuery set; for example, three MissingForm rows of which one is a query
            // give a one-item list.
            var result = dataAccess.GetDeficienciesOfTypeForDocument(documentId, DeficiencyType.MissingForm).Where(dfcy => dfcy.IsPhysicianQuery);
            // ToList runs the deferred Where once, before the results are wrapped in a new
            // DocumentDeficiencyList.
            return new DocumentDeficiencyList(result.ToList());
        }
        /// <summary>
        /// Get the pending document type deficiencies that are physician query type based on the given list of chartIDs.
        /// </summary>
        public static DocumentDeficiencyList GetPendingPhysicianQueryDeficienciesForCharts(Session session, List<long> chartIDs)
        {
            var dataAccess = new DocumentDeficiencyDataAccess(session);
            // Same in-memory filter as above, applied to the pending MissingForm deficiencies of
            // all the given charts together.
            var result = dataAccess.GetPendingMissingFormDeficienciesForCharts(chartIDs).Where(dfcy => dfcy.IsPhysicianQuery);
            return new DocumentDeficiencyList(result.ToList());
        }

        /// <summary>
        /// Get a list chart type deficiencies from the database for the given physician user name.
        /// </summary>
        public static ChartDeficiencyList GetChartDeficienciesForIntegrationByPhysician(
            Session session,
            string physicianUserName,
            string mrn = "",
            string chartIDNumber = "",
            long deficiencyID = -1,
            string deficiencyLocation = ""
        )
        {
            // Chart-side counterpart of the integration lookup; the same defaults are forwarded
            // unchanged to ChartDeficiencyDataAccess.
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return (dataAccess.GetChartDeficienciesForIntegrationByPhysician(physicianUserName, mrn, chartIDNumber, deficiencyID, deficiencyLocation));
        }

        /// <summary>
        /// Returns a ChartDeficiencyList of Chart Deficiencies for the given hashtable of
        /// parameters.
        /// </summary>
        /// <available>
        /// <release>4</release>
        /// <version>3.1.0</version>
        /// </available>
        /// <param name="requestInfo">Hastable of parameters that are used to do a search.</param>
        /// <returns>A deficiency list.</returns>
        public static ChartDeficiencyList GetChartDeficiencies(Session session, Hashtable requestInfo)
        {
            // As with the document overload, the hashtable's keys are interpreted by the chart
            // data access layer.
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            return (dataAccess.GetDeficiencies(requestInfo));
        }

        /// <summary>
        /// Get a list of chart type deficiencies from the database for the given physician user name.
        /// </summary>
        public static ChartDeficiencyList GetChartDeficiencies(Session session, PhysicianList physicians, bool isExternal, bool isProxy)
        {
            ChartDeficiencyList deficiencies = null;
            ChartDeficiencyDataAccess dataAccess = new ChartDeficiencyDataAccess(session);
            // isExternal picks the external deficiency view query; both branches receive the same
            // physicians and isProxy flag.
            if (isExternal)
            {
                deficiencies = dataAccess.GetExternalDeficiencyViewDeficiencies(physicians, isProxy);
            }
            else
            {
                deficiencies = dataAccess.GetDeficiencyViewDeficiencies(physicians, isProxy);
            }
            return deficiencies;
        }

        public static DocumentDeficiencyList GetDocumentDeficienciesByType(Session session, PhysicianList physList, DeficiencyType defType, bool isProxy)
        {
            DocumentDeficiencyDataAccess dataAccess = new DocumentDeficiencyDataAccess(session);
            // Like GetDocumentDeficiencies for physicians, but the data access query also limits
            // the result to one deficiency type.
            return dataAccess.GetDeficiencyViewDeficiencies(physList, defType, isProxy);
        }

        internal static MultiComparison<IDeficiency> GetDeficiencyComparisonForSortColumns(SortColumnList sortColumns, String dataSourceName)
        {
            // Each sort column becomes a chart-metadata comparison built from its Field and
            // IsAscending; MultiComparison combines them in the order of sortColumns.
            return MultiComparison<IDeficiency>.GetComparisonForSortColumns<IDeficiency>(
                sortColumns,
                column => GetChartMetaDataComparison(dataSourceName, column.Field, column.IsAscending)
            );
        }

        /// <summary>
        /// Gets a list of all Chart and Document deficiencies for the given physician.
        /// </summary>
        /// <available>12.1</available>
        /// <param name="physicianID">The list of deficiencies for this physician.</param>
        /// <returns>A List of Deficiency objects.</returns>
        public static List<IDeficiency> GetDeficienciesForDeficiencyView(Session session, long physicianID, bool includeEpicDeficiencies = false)
        {
            // Starts empty so that the -1 branch still has a list to append to when the user
            // covers for nobody.
            PhysicianList physList = new PhysicianList();

            // -1 means the session user's own view: the current physician plus every physician
            // returned as covered for, rather than a single physician.
            if (physicianID == -1)
            {
                Physician currentPhysician = Physician.FromID(session, session.User.ID, true);
                PhysicianList cover = currentPhysician.GetCoverForPhysicians(session, true);
                // GetCoverForPhysicians can return null; in that case the list holds only the
                // current physician.
                if (cover != null)
                {
                    physList = (PhysicianList)cover.Clone();
                }

                // The current physician is appended after any covered physicians, whether or not a
                // cover list was found.
                physList.Add(currentPhysician);
            }
            else
            {
                List<long> currentPhysicianID = new List<long>();
                currentPhysicianID.Add(physicianID);
                // Any other ID is wrapped in a one-item list and resolved through GetPhysicians.
                physList = Physician.GetPhysicians(session, currentPhysicianID);
            }

            // Both lookups pass isProxy false; charts are read with isExternal true, so the chart
            // part comes from the external deficiency view.
            var docDeficiencies = GetDocumentDeficiencies(session, physList, false);
            // View overrides are registered for these documents before the list is returned, so
            // the caller's later document access passes the View privilege checks.
            overrideDocumentSecurity(session, docDeficiencies);
            var chartDeficiencies = GetChartDeficiencies(session, physList, true, false);

            var deficiencies = new List<IDeficiency>();
            // Document deficiencies go in before chart deficiencies; the Sort below decides the
            // final order.
            deficiencies.AddRange(docDeficiencies.Cast<IDeficiency>());
            deficiencies.AddRange(chartDeficiencies.Cast<IDeficiency>());
            if (includeEpicDeficiencies)
            {
                var epicDocDeficiencies = Deficiency.GetEpicDocumentDeficiencies(session, physList, false);
                overrideDocumentSecurity(session, epicDocDeficiencies);
                // Epic results are de-duplicated against the regular document deficiencies by ID;
                // for example, regular IDs {5, 7} and Epic IDs {7, 9} add only 9.
                var docDefIDs = new HashSet<long>(docDeficiencies.Select(d => d.ID));

                deficiencies.AddRange(epicDocDeficiencies.Where (d => !docDefIDs.Contains(d.ID)).Cast<IDeficiency>());
            }
            // DeficiencyStatComparer sets the display order of the merged list before any
            // filtering.
            deficiencies.Sort(new DeficiencyStatComparer());

            // A request for any ID other than the session user's own, which includes -1 unless the
            // user's ID is -1, is narrowed to the facilities the session user may access.
            if (physicianID != session.User.ID)
            {
                return filterDeficienciesForUserFacility(session, deficiencies, session.User.ID);
            }

            return deficiencies;
        }
        /// <summary>
        /// For every deficiency, asks session security to skip View privilege checks on its
        /// document and, when present, its related document; the returned keys are added to the
        /// session's security map list rather than being disposed here.
        /// </summary>
        private static void overrideDocumentSecurity(Session session, DocumentDeficiencyList documentDeficiencies)
        {
            foreach (DocumentDeficiency deficiency in documentDeficiencies)
            {
                // flag any document specified in the document deficiency to override doc security
                IDisposable overrideKey = null;
                overrideKey = session.Security.OverrideDocumentPrivilegeChecks(deficiency.DocumentID, DocumentPrivilege.View);
                session.Security.AddKeyToSecurityMapList(overrideKey);

                // flag the related document if one is necessary
                if (deficiency.RelatedDocumentID > 0)
                {
                    // RelatedDocumentID is used only when it is greater than zero, so zero or a
                    // negative value adds no second override.
                    overrideKey = session.Security.OverrideDocumentPrivilegeChecks(deficiency.RelatedDocumentID, DocumentPrivilege.View);
                    session.Security.AddKeyToSecurityMapList(overrideKey);
                }
            }
        }
        /// <summary>
        /// Gets a list of all Chart and Document deficiencies for the given physician.
        /// </summary>
        /// <available>12.1</available>
        /// <param name="physicianID">The list of deficiencies for this physician.</param>
        /// <returns>A List of Deficiency objects.</returns>
        public static List<IDeficiency> GetDeficienciesForProxyDeficiencyView(Session session, long physicianID)
        {
            var currentPhysicians = new PhysicianList();
            // Unlike the non-proxy view, this always works on exactly one physician, the one
            // given, with no cover list.
            currentPhysicians.Add(Physician.FromID(session, physicianID, true));

            // Both lookups pass isProxy true, and charts again come from the external view.
            var documentDeficiencies = GetDocumentDeficiencies(session, currentPhysicians, true);
            overrideDocumentSecurity(session, documentDeficiencies);
            ChartDeficiencyList chartDeficiencies = GetChartDeficiencies(session, currentPhysicians, true, true);

            var deficiencies = new List<IDeficiency>();
            deficiencies.AddRange(documentDeficiencies);
            deficiencies.AddRange(chartDeficiencies);
            // The merged list is sorted before filtering, and the filter keeps that order.
            deficiencies.Sort(new DeficiencyStatComparer());


            // The proxy view is filtered to the session user's facilities in every case, whichever
            // physician was asked for.
            return filterDeficienciesForUserFacility(session, deficiencies, session.User.ID);
        }

        private static List<IDeficiency> filterDeficienciesForUserFacility(Session session, List<IDeficiency> deficiencies, long userID)
        {
            // Authorized facilities are fetched once and reused for every deficiency in the list.
            MedicalFacilityList authorizedFacilities = MedicalFacility.GetAuthorizedFacilities(session, userID);

            List<IDeficiency> filteredList = new List<IDeficiency>();
            // A deficiency is kept when Find locates its FacilityID among the authorized
            // facilities; the input list is not changed and a new list is returned.
            filteredList.AddRange(deficiencies.Where(deficiency => authorizedFacilities.Find(deficiency.FacilityID) != null));

            return filteredList;
        }

        /// <summary>
        /// Saves a document or chart deficiency and assigns it based on the
        /// given signer IDs
        /// </summary>
        public static IDeficiency Save(Session session,
            long deficiencyID,
            DeficiencyType defType,
            long primarySignerID,
            string message,
            bool resubmit)
        {
            // Shortest overload: passes no secondary signer, no procedure date and an empty
            // dictation job ID, so the primary signer goes through the resident check below.
            return Save(session, deficiencyID, defType, primarySignerID, null, message, null, string.Empty, resubmit);
        }
        public static IDeficiency Save(Session session,
            long deficiencyID,
            DeficiencyType defType,
            long primarySignerID,
            long secondarySignerID,
            string message,
            bool resubmit)
        {
            // With a secondary signer given, the main overload fills the physician slot and the
            // resident slot directly and skips the resident check.
            return Save(session, deficiencyID, defType, primarySignerID, secondarySignerID, message, null, string.Empty, resubmit);
        }
        public static IDeficiency Save(Session session,
            long deficiencyID,
            DeficiencyType defType,
            long primarySignerID,
            string message,
            DateTime procedureDate,
            bool resubmit)
        {
            // The procedure date is stored only when defType is a dictation type; for other types
            // it is ignored.
            return Save(session, deficiencyID, defType, primarySignerID, null, message, procedureDate, string.Empty, resubmit);
        }

        /// <summary>
        /// Saves a document or chart deficiency and assigns it based on the
        /// given signer IDs
        /// </summary>
        public static IDeficiency Save(Session session,
            long deficiencyID,
            DeficiencyType defType,
            long primarySignerID,
            long? secondarySignerID,
            string message,
            DateTime? procedureDate,
            string dictationJobID,
            bool resubmit)
        {
            IDeficiency deficiency = null;

            // Document types load through DocumentDeficiency; every other type loads through
            // ChartDeficiency.
            if (defType.IsDocumentDeficiency())
            {
                deficiency = DocumentDeficiency.GetDeficiency(session, deficiencyID);
            }
            else
            {
                deficiency = ChartDeficiency.GetDeficiency(session, deficiencyID);
            }

            // Only deficiencies whose status is modifiable are changed; any other status makes the
            // method throw a MedicalRecordsException with a localized message and save nothing.
            if (deficiency.Status.IsModifiable())
            {
                if (secondarySignerID != null)
                {
                    deficiency.PhysicianAssignedID = primarySignerID;
                    // The secondary signer goes into the resident slot without checking whether
                    // that user is a resident.
                    deficiency.ResidentAssignedID = (long)secondarySignerID;
                }
                else
                {
                    // With no secondary signer, a resident primary signer moves to the resident
                    // slot when the data source allows secondary-only deficiencies; for example,
                    // resident 12 with the setting on gives Resident 12 and Physician 0.
                    bool allowSecondaryOnly = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AllowSecondaryOnlyDeficiencies;
                    if (allowSecondaryOnly && Physician.FromID(session, primarySignerID, true).IsResident)
                    {
                        // make sure signatures get cleared to avoid foreign constraint when resident is not specified
                        deficiency.ResidentAssignedID = primarySignerID;
                        deficiency.PhysicianAssignedID = 0;
                    }
                    else
                    {
                        deficiency.PhysicianAssignedID = primarySignerID;
                        // Otherwise the primary signer is the physician and the resident slot is
                        // reset to 0, replacing any earlier resident.
                        deficiency.ResidentAssignedID = 0;
                    }
                }
                // The message is overwritten as given, including with null.
                deficiency.DeficiencyMessage = message;

                // Dictation types must have loaded as ChartDeficiency, because the cast below
                // fails for any other runtime type.
                if (defType.IsDictationDeficiency() && procedureDate != null)
                {
                    ((ChartDeficiency)deficiency).ProcedureDate = (DateTime)procedureDate;
                }

                // The job ID is written on every dictation save, so the shorter overloads replace
                // the loaded value with string.Empty.
                if (defType.IsDictationDeficiency())
                {
                    ((ChartDeficiency)deficiency).DictationJobID = dictationJobID;
                }

                // Resubmit and Save are the two ways the edited fields are persisted; the chosen
                // one is decided only by the caller's flag.
                if (resubmit)
                {
                    deficiency.Resubmit();
                }
                else
                {
                    deficiency.Save();
                }
            }
            else
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_ERROR_ON_SAVE_DEFICIENCY"));
            }

            return deficiency;
        }

        /// <summary>
        /// Gets an external chart deficiency with the specified ID from the database.
        /// This method does not add it to the cache in the session.
        /// </summary>
        public static IDeficiency GetExternalDeficiency(Session session, long deficiencyID)
        {
            // Delegates straight to ChartDeficiency, so only external chart deficiencies are found
            // here.
            return ChartDeficiency.GetExternalDeficiency(session, deficiencyID);
        }

        /// <summary>
        /// GetDeficiency
        /// </summary>
        public static IDeficiency GetDeficiency(Session session, long deficiencyID, DeficiencyType defType)
        {
            IDeficiency deficiency = null;

            // Document deficiencies load with their facility ID and chart deficiencies load with
            // their chart; either loader can return null, and callers below check for it before
            // use.
            if (defType.IsDocumentDeficiency())
            {
                deficiency = DocumentDeficiency.GetDeficiencyWithFacilityID(session, deficiencyID);
            }
            else
            {
                deficiency = ChartDeficiency.GetDeficiencyWithChart(session, deficiencyID);
            }

            return deficiency;
        }

        /// <summary>
        /// GetDeficiency
        /// </summary>
        public static IDeficiency GetDeficiencyWithChart(Session session, long deficiencyID, DeficiencyType defType)
        {
            IDeficiency deficiency = null;

            // Both branches load with the chart, which AssignDeficienciesToReanalyst needs because
            // it reads deficiency.Chart.Facility.
            if (defType.IsDocumentDeficiency())
            {
                deficiency = DocumentDeficiency.GetDeficiencyWithChart(session, deficiencyID);
            }
            else
            {
                deficiency = ChartDeficiency.GetDeficiencyWithChart(session, deficiencyID);
            }

            return deficiency;
        }

        /// <summary>
        /// Marks the given deficiency as stat
        /// </summary>
        public static void MarkDeficiencyStat(Session session, long deficiencyID, DeficiencyType defType, bool resubmitRejectedDeficiency)
        {
            IDeficiency deficiency = GetDeficiency(session, deficiencyID, defType);

            // An ID that is not found is ignored without an error.
            if (deficiency != null)
            {
                // The flag is passed on so MarkStat can decide whether a rejected deficiency is
                // resubmitted as well.
                deficiency.MarkStat(resubmitRejectedDeficiency);
            }
        }

        /// <summary>
        /// Clears the statted flag on a deficiency
        /// </summary>
        public static void ClearDeficiencyStat(Session session, long deficiencyID, DeficiencyType defType)
        {
            IDeficiency deficiency = GetDeficiency(session, deficiencyID, defType);

            // As with marking stat, a missing deficiency is ignored without an error.
            if (deficiency != null)
            {
                deficiency.ClearStat();
            }
        }

        /// <summary>
        /// Reassign a physician to the given list of deficiencies.  If any fail, the reason they failed will be returned.
        /// </summary>
        public static List<ChangeDeficiencyFailureReason> ReassignDeficiencies(Session session, IEnumerable<Tuple<long, DeficiencyType>> deficiencyIDs, long newPhysicianID)
        {
            // failures collects per-item rejections; affectedChartIDs can repeat a chart when
            // several deficiencies share it.
            var failures = new List<ChangeDeficiencyFailureReason>();
            var affectedChartIDs = new List<long>();
            foreach (var deficiencyIDAndTypePair in deficiencyIDs)
            {
                // External deficiency types are skipped without adding a failure, so they are
                // neither changed nor reported.
                if (!deficiencyIDAndTypePair.Item2.IsExternalDeficiency())
                {
                    IDeficiency deficiency = GetDeficiency(session, deficiencyIDAndTypePair.Item1, deficiencyIDAndTypePair.Item2);
                    if (deficiency == null)
                    {
                        failures.Add(new ChangeDeficiencyFailureReason(deficiencyIDAndTypePair.Item1, Strings.GetString("STR_RC_ASSIGN_DEFICIENCY_FAILED_NOT_FOUND")));
                        continue;
                    }
                    // Only New and Analyzed deficiencies can be reassigned; any other status is
                    // reported and the loop moves on.
                    if (deficiency.Status != DeficiencyStatus.New && deficiency.Status != DeficiencyStatus.Analyzed)
                    {
                        failures.Add(new ChangeDeficiencyFailureReason(deficiency, Strings.GetString("STR_RC_REASSIGN_DEFICIENCY_FAILED_STATUS")));
                        continue;
                    }
                    // A deficiency with a resident but no physician has no primary signer to
                    // replace, so it is reported rather than given a physician.
                    if (deficiency.PhysicianAssignedID == 0 && deficiency.ResidentAssignedID != 0)
                    {
                        failures.Add(new ChangeDeficiencyFailureReason(deficiency, Strings.GetString("STR_RC_REASSIGN_DEFICIENCY_FAILED_NO_PRIMARY_SIGNER")));
                        continue;
                    }

                    // Only the physician slot changes; the resident assignment stays as loaded.
                    deficiency.PhysicianAssignedID = newPhysicianID;
                    deficiency.Save();

                    // Chart IDs are collected here and logged after the loop, not once per
                    // deficiency.
                    affectedChartIDs.Add(deficiency.ChartID);
                }
            }

            //Log one transaction per unique chartID
            foreach (var chartID in affectedChartIDs.Distinct())
            {
                // One AssignToAdmin log entry per distinct chart; for example, two deficiencies on
                // chart 4 and one on chart 9 write two entries, and an exception in the loop above
                // prevents all of them.
                new DeficiencyTransactionLog(session, chartID, DeficiencyTransactionLogAction.AssignToAdmin).Save();
            }
            return failures;
        }

        /// <summary>
        /// Reassign the signer of a document deficiency that has been signed but not yet applied to the document due to a keyboard conflict issue.
        /// </summary>
        public static List<ChangeDeficiencyFailureReason> ReassignSignedDeficiency(Session session, Tuple<BurnFailureReason, long, DeficiencyType> burnError, long newPhysicianID, long newResidentID)
        {
            var failures = new List<ChangeDeficiencyFailureReason>();
            // The ID and type come from Item2 and Item3 of burnError, and the loaded result is
            // used as a DocumentDeficiency.
            var deficiency = GetDeficiency(session, burnError.Item2, burnError.Item3) as DocumentDeficiency;
            // Item1 chooses the repair; a reason not listed in the cases changes and saves
            // nothing.
            switch (burnError.Item1)
            {
                case BurnFailureReason.FailedVerificationResidentNotEditable:
                    // Only the physician assignment moves to the new physician; the completed IDs
                    // and the resident slots stay unchanged.
                    deficiency.PhysicianAssignedID = newPhysicianID;
                    deficiency.Save();
                    break;
                case BurnFailureReason.FailedVerificationResidentEnteredPhysician:
                    // Uses the same secondary-only rule as Save: if the new signer is a resident
                    // and the setting is on, the completion moves into the resident slots.
                    bool allowSecondaryOnly = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AllowSecondaryOnlyDeficiencies;
                    if (allowSecondaryOnly && Physician.FromID(session, newPhysicianID, true).IsResident)
                    {
                        // make sure signatures get cleared to avoid foreign constraint when resident is not specified
                        deficiency.ResidentAssignedID = newPhysicianID;
                        // Assigned and completed resident IDs are both set, and both physician IDs
                        // are cleared.
                        deficiency.ResidentCompletedID = newPhysicianID;
                        deficiency.PhysicianAssignedID = 0;
                        deficiency.PhysicianCompletedID = 0;
                        // An existing resident decision date is kept; only an empty one takes the
                        // physician's date before the physician date is reset.
                        if (BelviZaEmptyTime.IsBelviZaNull(deficiency.ResidentDecisionDate))
                        {
                            deficiency.ResidentDecisionDate = deficiency.PhysicianDecisionDate;
                        }
                        deficiency.PhysicianDecisionDate = BelviZaEmptyTime.Value;
                    }
                    else
                    {
                        // When the assigned physician is the one who completed it, the assignment
                        // moves to the new physician and the resident slots are cleared unless the
                        // deficiency is dual signature or dual-editable transcription; for
                        // example, assigned 5, completed 5, single signature gives resident 0 and
                        // 0, physician 9 and 9.
                        if (deficiency.PhysicianAssignedID == deficiency.PhysicianCompletedID)
                        {
                            if (deficiency.Type != DeficiencyType.DualSignature && !deficiency.IsDualEditableTranscription)
                            {
                                deficiency.ResidentAssignedID = 0;
                                deficiency.ResidentCompletedID = 0;
                            }
                            deficiency.PhysicianAssignedID = newPhysicianID;
                        }
                        else
                        {
                            // When the assigned and completing physicians differ, the physician
                            // assignment is kept and only the resident slots are cleared.
                            deficiency.ResidentAssignedID = 0;
                            deficiency.ResidentCompletedID = 0;
                        }
                        // In both branches the new physician is recorded as the completer.
                        deficiency.PhysicianCompletedID = newPhysicianID;
                    }
                    deficiency.Save();
                    break;
                case BurnFailureReason.ConflictingSecondaryEdit:
                    // docDef is the same object as deficiency; it is another name, not a copy.
                    var docDef = deficiency;
                    // A valid resident ID wins over the physician ID; either way the signer fills
                    // assigned and completed together, and the other role is cleared unless the
                    // deficiency is DualSignature.
                    if (newResidentID > 0 && Physician.FromID(session, newResidentID).IsResident)
                    {
                        docDef.ResidentAssignedID = newResidentID;
                        docDef.ResidentCompletedID = newResidentID;
                        if (docDef.Type != DeficiencyType.DualSignature)
                        {
                            docDef.PhysicianAssignedID = 0;
                            docDef.PhysicianCompletedID = 0;
                        }
                    }
                    else if(newPhysicianID > 0)
                    {
                        // The new physician ID is still checked for resident status, so a resident
                        // passed as the physician lands in the resident slots.
                        if (Physician.FromID(session, newPhysicianID).IsResident)
                        {
                            docDef.ResidentAssignedID = newPhysicianID;
                            docDef.ResidentCompletedID = newPhysicianID;
                            if (docDef.Type != DeficiencyType.DualSignature)
                            {
                                docDef.PhysicianAssignedID = 0;
                                docDef.PhysicianCompletedID = 0;
                            }
                        }
                        else
                        {
                            docDef.PhysicianAssignedID = newPhysicianID;
                            docDef.PhysicianCompletedID = newPhysicianID;
                            if (docDef.Type != DeficiencyType.DualSignature)
                            {
                                docDef.ResidentAssignedID = 0;
                                docDef.ResidentCompletedID = 0;
                            }
                        }
                    }

                    
                    // Save runs even when neither ID was positive, which leaves the loaded values
                    // unchanged.
                    docDef.Save();
                    break;
            }
            return failures;
        }

        public static List<IDeficiency> GetPendingDeficienciesForPhysician(Session session, long physicianID)
        {
            // Chart pending deficiencies come first, then document ones; the list is not sorted.
            var deficiencies = new List<IDeficiency>(ChartDeficiency.GetPendingDeficienciesForPhysician(session, physicianID));
            deficiencies.AddRange(DocumentDeficiency.GetPendingDeficienciesForPhysician(session, physicianID));
            return deficiencies;
        }

        /// <summary>
        /// Gets a list of all chart and document deficiencies.
        /// </summary>
        public static List<IDeficiency> GetDeficienciesForReanalysisDeficiencyView(Session session)
        {
            var deficiencies = new List<IDeficiency>();
            deficiencies.AddRange(ChartDeficiency.GetDeficienciesForReanalysisDeficiencyView(session));
            deficiencies.AddRange(DocumentDeficiency.GetDeficienciesForReanalysis(session));
            // DeficiencyReanalysisDeficiencyViewComparer sets the order before the empty check.
            deficiencies.Sort(new DeficiencyReanalysisDeficiencyViewComparer());
            // An empty list triggers one auto-assignment attempt, so the result then holds at most
            // the single deficiency that was assigned.
            if (deficiencies.Count == 0)
            {
                // Try to auto assign a deficiency for reanalysis
                IDeficiency deficiency = AutoAssignDeficiencyForReanalysis(session);
                if (deficiency != null)
                {
                    deficiencies.Add(deficiency);
                }
            }
            return deficiencies;
        }

        /// <summary>
        /// Gets a count of all chart and document deficiencies in review for reanalysis assigned to the user.
        /// </summary>
        public static long GetDeficienciesForReanalysisDeficiencyViewCount(Session session)
        {
            // The chart and document counts are added together; a deficiency in both would be
            // counted twice, since nothing de-duplicates them here.
            long numberOfDeficiencies = 0;
            numberOfDeficiencies += ChartDeficiency.GetDeficienciesForReanalysisDeficiencyViewCount(session);
            numberOfDeficiencies += DocumentDeficiency.GetDeficienciesForReanalysisCount(session);
            return numberOfDeficiencies;
        }

        /// <summary>
        /// Gets a count of all unassigned chart and document deficiencies in review for reanalysis.
        /// </summary>
        public static long GetUnassignedDeficienciesForReanalysisDeficiencyViewCount(Session session)
        {
            long numberOfDeficiencies = 0;
            numberOfDeficiencies += ChartDeficiency.GetUnassignedDeficienciesForReanalysisDeficiencyViewCount(session);
            numberOfDeficiencies += DocumentDeficiency.GetUnassignedDeficienciesForReanalysisCount(session);
            return numberOfDeficiencies;
        }

        /// <summary>
        /// Gets a list of all chart and document deficiencies in review for reanalysis for the specified chart.
        /// </summary>
        public static List<IDeficiency> GetDeficienciesForReanalysisDeficiencyView(Session session, long chartID)
        {
            var deficiencies = new List<IDeficiency>();
            deficiencies.AddRange(ChartDeficiency.GetDeficienciesForReanalysisDeficiencyView(session, chartID));
            deficiencies.AddRange(DocumentDeficiency.GetDeficienciesForReanalysis(session, chartID));
            deficiencies.Sort(new DeficiencyReanalysisDeficiencyViewComparer());
            // This per-chart overload also removes secure document deficiencies after sorting,
            // which the overload without a chart ID does not do.
            deficiencies.FilterSecureDocumentDeficiencies(session);
            return deficiencies;
        }
        
        /// <summary>
        /// Gets a count of all physician query deficiencies for a chart in the review for reanalysis list filtered by confidentiality.
        /// </summary>
        public static long GetPhysicianQueriesForChartCount(Session session, long chartID)
        {
            long count = 0;
            // When confidentiality codes are enforced, the full open and completed query lists are
            // loaded so they can be filtered before counting; otherwise the two cheaper count
            // queries are summed.
            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableConfidentialityCodesSecurity)
            {
                var pqs = new PhysicianQueryList();
                pqs.AddRange(DocumentDeficiency.GetPhysicianQueriesForChart(session, chartID));
                pqs.AddRange(CompletedDocumentDeficiency.GetPhysicianQueriesForChart(session, chartID));
                MRMConfidentialityHelper.FilterPhysicianQueries(session, pqs, ConfidentialityFilterType.Documents);
                count = pqs.Count;
            }
            else
            {
                count += DocumentDeficiency.GetPhysicianQueryCountForChart(session, chartID);
                count += CompletedDocumentDeficiency.GetPhysicianQueryCountForChart(session, chartID);
            }

            return count;
        }

        /// <summary>
        /// Gets a list of all physician query deficiencies for the specified chart.
        /// </summary>
        public static List<PhysicianQuery> GetPhysicianQueriesForChart(Session session, long chartID)
        {
            // Open and completed physician queries are merged and sorted with
            // PhysicianQueryComparer, with no confidentiality filter applied here.
            List<PhysicianQuery> pqs = new List<PhysicianQuery>();
            pqs.AddRange(DocumentDeficiency.GetPhysicianQueriesForChart(session, chartID));
            pqs.AddRange(CompletedDocumentDeficiency.GetPhysicianQueriesForChart(session, chartID));
            pqs.Sort(new PhysicianQueryComparer());
            return pqs;
        }

        /// <summary>
        /// Gets a deficiency in the reanalysis view from the database.
        /// </summary>
        /// <available>
        /// <release>6</release>
        /// <version>5.0.0</version>
        /// </available>
        /// <param name="deficiencyID">ID of the deficiency to get.</param>
        public static IDeficiency GetDeficiencyInReanalysisDeficiencyView(Session session, long deficiencyID)
        {
            // The chart lookup is tried first, and the document lookup is used only when it
            // returns null.
            if (ChartDeficiency.GetDeficiencyInReanalysisDeficiencyView(session, deficiencyID) != null)
            {
                return ChartDeficiency.GetDeficiencyInReanalysisDeficiencyView(session, deficiencyID);
            }

            return DocumentDeficiency.GetDeficiencyInReanalysisDeficiencyView(session, deficiencyID);
        }

        /// <summary>
        /// Checks for unassigned chart or document deficiencies for reanalysis for the given chart.
        /// The minimum privilege to query for this information is Check Out Charts
        /// </summary>
        public static bool HasUnassignedDeficiencies(Session session, long chartID)
        {
            // The || short-circuits, so the document count is queried only when the chart count is
            // zero.
            return (ChartDeficiency.GetUnassignedDeficiencyCount(session, chartID) > 0 ||
                    DocumentDeficiency.GetUnassignedDeficiencyCount(session, chartID) > 0);
        }

        public static List<ChangeDeficiencyFailureReason> UnassignDeficienciesForReanalysis(Session session, IEnumerable<Tuple<long, DeficiencyType>> deficiencyIDs)
        {
            var failures = new List<ChangeDeficiencyFailureReason>();
            foreach (var deficiencyIDAndTypePair in deficiencyIDs)
            {
                IDeficiency deficiency = GetDeficiency(session, deficiencyIDAndTypePair.Item1, deficiencyIDAndTypePair.Item2);
                // Only the reanalyst currently assigned, the session user, may unassign; otherwise
                // the failure names the current reanalyst, or holds null when that user is not in
                // the cache.
                if (deficiency.ReanalystID != session.User.ID)
                {
                    var displayName = GetDisplayName(session, deficiency.ReanalystID, null);
                    failures.Add(new ChangeDeficiencyFailureReason(deficiency, Strings.GetString("STR_RC_UNASSIGN_DEFICIENCY_FAILED_STATUS", displayName)));
                }
                else
                {
                    DeficiencyTransactionLog deficiencyTransaction = new DeficiencyTransactionLog(session, deficiency.ChartID, DeficiencyTransactionLogAction.UnassignReanalyst);
                    // The previous reanalyst is copied into ExtraInfo1 before ReassignReanalyst(0)
                    // clears the assignment, so the log keeps who was removed.
                    deficiencyTransaction.ExtraInfo1 = deficiency.ReanalystID;
                    deficiencyTransaction.DeficiencyID = deficiency.ID;
                    deficiency.ReassignReanalyst(0);
                    deficiencyTransaction.Save();
                }
            }
            return failures;
        }

        public static List<ChangeDeficiencyFailureReason> AssignDeficienciesToSelf(Session session, IEnumerable<Tuple<long, DeficiencyType>> deficiencyIDs)
        {
            var failures = new List<ChangeDeficiencyFailureReason>();

            foreach (var deficiencyIDAndTypePair in deficiencyIDs)
            {
                IDeficiency deficiency = GetDeficiency(session, deficiencyIDAndTypePair.Item1, deficiencyIDAndTypePair.Item2);
                // A deficiency assigned to anyone, the session user included, is rejected and the
                // current holder's name goes into the message.
                if (deficiency.ReanalystID != 0)
                {
                    failures.Add(new ChangeDeficiencyFailureReason(deficiency, Strings.GetString("STR_RC_ASSIGN_DEFICIENCY_FAILED_ALREADY_ASSIGNED", GetDisplayName(session, deficiency.ReanalystID, null))));
                    continue;
                }
                // Only AnalyzedForReanalysis and ReanalyzedForReanalysis deficiencies can be
                // taken; any other status is reported.
                if (deficiency.Status != DeficiencyStatus.AnalyzedForReanalysis && deficiency.Status != DeficiencyStatus.ReanalyzedForReanalysis)
                {
                    failures.Add(new ChangeDeficiencyFailureReason(deficiency, Strings.GetString("STR_RC_ASSIGN_DEFICIENCY_FAILED_STATUS", GetDisplayName(session, deficiency.ReanalystID, null))));
                    continue;
                }
                // The assignment is made first, and the AssignToReanalyst log records the session
                // user in ExtraInfo1.
                deficiency.ReassignReanalyst(session.User.ID);
                DeficiencyTransactionLog deficiencyTransaction = new DeficiencyTransactionLog(session, deficiency.ChartID, DeficiencyTransactionLogAction.AssignToReanalyst);
                deficiencyTransaction.ChartID = deficiency.ChartID;
                deficiencyTransaction.ExtraInfo1 = session.User.ID;
                deficiencyTransaction.DeficiencyID = deficiency.ID;
                deficiencyTransaction.Save();
            }
            return failures;
        }

        public static List<ChangeDeficiencyFailureReason> AssignDeficienciesToReanalyst(Session session, long reanalystID, IEnumerable<IDeficiency> deficiencyList)
        {
            var failures = new List<ChangeDeficiencyFailureReason>();
            // The target reanalyst's facilities are looked up once and used for the facility check
            // of every item.
            var authorizedFacilities = MedicalFacility.GetAuthorizedFacilities(session, reanalystID);
            foreach (var deficiencyIDAndTypePair in deficiencyList)
            {
                // Each item is reloaded with its chart from its ID and Type, so the passed objects
                // supply only those two values.
                IDeficiency deficiency = GetDeficiencyWithChart(session, deficiencyIDAndTypePair.ID, deficiencyIDAndTypePair.Type);
                if (deficiency == null)
                {
                    failures.Add(new ChangeDeficiencyFailureReason(deficiencyIDAndTypePair, Strings.GetString("STR_RC_ASSIGN_DEFICIENCY_FAILED_NOT_FOUND")));
                    continue;
                }
                // An item already held by this reanalyst is skipped without a failure or a log
                // entry.
                if (deficiency.ReanalystID == reanalystID)
                {
                    // deficiency is already assigned to current reanalyst, nothing left to do for this one
                    continue;
                }
                // VerifiedForReanalysis deficiencies cannot be moved to another reanalyst.
                if (deficiency.Status == DeficiencyStatus.VerifiedForReanalysis)
                {
                    failures.Add(new ChangeDeficiencyFailureReason(deficiency, Strings.GetString("STR_RC_ASSIGN_DEFICIENCY_FAILED_VERIFIED")));
                    continue;
                }
                // The deficiency's chart facility must be among the target reanalyst's authorized
                // facilities, not the session user's.
                if (!authorizedFacilities.Contains(deficiency.Chart.Facility))
                {
                    failures.Add(new ChangeDeficiencyFailureReason(deficiency, Strings.GetString("STR_RC_CHANGE_ANALYST_FAILED_FACILITY")));
                    continue;
                }

                deficiency.ReassignReanalyst(reanalystID);
                // This log records the chart and deficiency but sets no ExtraInfo1.
                DeficiencyTransactionLog deficiencyTransaction = new DeficiencyTransactionLog(session, deficiency.ChartID, DeficiencyTransactionLogAction.ReassignReanalystDeficiency);
                deficiencyTransaction.ChartID = deficiency.ChartID;
                deficiencyTransaction.DeficiencyID = deficiency.ID;
                deficiencyTransaction.Save();
            }
            return failures;
        }

        public static void UnassignDeficienciesFromReanalyst(Session session, IEnumerable<Tuple<long, DeficiencyType>> deficiencyIDs)
        {
            foreach (var deficiencyIDAndTypePair in deficiencyIDs)
            {
                IDeficiency deficiency = GetDeficiency(session, deficiencyIDAndTypePair.Item1, deficiencyIDAndTypePair.Item2);
                // Missing or already unassigned deficiencies are skipped without a report, and
                // nothing is returned to the caller.
                if (deficiency != null && deficiency.ReanalystID != 0)
                {
                    // The log object is built before the reanalyst is cleared and saved after it.
                    DeficiencyTransactionLog deficiencyTransaction = new DeficiencyTransactionLog(session, deficiency.ChartID, DeficiencyTransactionLogAction.UnassignedReanalystDeficiency);
                    deficiencyTransaction.ChartID = deficiency.ChartID;
                    deficiencyTransaction.DeficiencyID = deficiency.ID;
                    deficiency.ReassignReanalyst(0);
                    deficiencyTransaction.Save();
                }
            }
        }

        /// <summary>
        /// Assigns a deficiency the given user should only be used when reassigning.  When automatically
        /// assigning the user should be the current user.
        /// </summary>
        public static void AssignDeficiencyForReanalysis(Session session, IDeficiency deficiency, long userID, DeficiencyTransactionLogAction deficiencyAction)
        {
            // No privilege, status or facility check happens here; the caller must already have
            // validated the assignment.
            deficiency.ReassignReanalyst(userID);
            DeficiencyTransactionLog deficiencyTransaction = new DeficiencyTransactionLog(session, deficiency.ChartID, deficiencyAction);
            deficiencyTransaction.ChartID = deficiency.ChartID;
            deficiencyTransaction.ExtraInfo1 = userID;
            deficiencyTransaction.DeficiencyID = deficiency.ID;
            deficiencyTransaction.Save();
        }

        /// <summary>
        /// If auto assign deficiency for analysis is enabled then this method will essentially get the 
        /// next deficiency for reanalysis if there is one.
        /// </summary>
        public static IDeficiency AutoAssignDeficiencyForReanalysis(Session session)
        {
            // The privilege check comes before the setting is read, so a missing privilege is
            // reported whether or not auto-assign is enabled.
            Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.CheckoutCharts);
            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AutoAssignChartForAnalysis)
            {
                // When the setting is off, the method returns null and assigns nothing.
                return AssignNextDeficiencyForReanalysis(session);
            }

            return null;
        }

        /// <summary>
        /// Assigns the next deficiency for reanalysis, it does not matter if the deficiency is 
        /// being assigned to a user other than the current user this method will look up the
        /// next deficiency that still needs to be reanalyzed that is not assigned to anyone.
        /// </summary>
        public static IDeficiency AssignNextDeficiencyForReanalysis(Session session)
        {
            // Checks the privilege again for callers that come here directly rather than through
            // auto-assign.
            Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.CheckoutCharts);
            return assignDeficiencyForReanalysis(session);
        }

        /// <summary>
        /// One static lock for the whole process, so every session shares it when picking the next
        /// reanalysis deficiency.
        /// </summary>
        private static object _autoAssignReanalysisLock = new object();

        /// <summary>
        /// Assign deficiency for reanalysis.
        /// </summary>
        private static IDeficiency assignDeficiencyForReanalysis(Session session)
        {
            // The search and the assignment both run inside the lock, so two callers in this
            // process cannot take the same unassigned deficiency between finding it and assigning
            // it.
            lock (_autoAssignReanalysisLock)
            {
                ReanalysisDeficiencySearch search = new ReanalysisDeficiencySearch(session);
                IDeficiency deficiency = search.GetNextUnAssignedDeficiency();
                // When nothing is unassigned, the lock is released and null is returned.
                if (deficiency != null)
                {
                    Deficiency.AssignDeficiencyForReanalysis(session, deficiency, session.User.ID, DeficiencyTransactionLogAction.AssignToReanalyst);
                    return deficiency;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the display names of the deficiency types for the given data source.
        /// </summary>
        public static Dictionary<DeficiencyType, string> GetDeficiencyTypeDisplayNames(string datasourceName)
        {
            // The names are built by the loader and cached per data source under
            // DeficiencyTypesDisplayNames, so later calls for that data source reuse the stored
            // dictionary.
            return CoreUtility.GetDatasourceCollection(datasourceName, new DatasourceLoader<Dictionary<DeficiencyType, string>>
            (d =>
            {
                Dictionary<DeficiencyType, string> names = new Dictionary<DeficiencyType, string>();
                // Three types get fixed English labels; the rest come from external type settings
                // and localized note type names.
                names.Add(DeficiencyType.MissingDocument, "Missing Document");
                names.Add(DeficiencyType.Dictation, "Missing Dictation");
                names.Add(DeficiencyType.EditableTranscriptionDual, "Missing Dictation (Dual)");

                // External types are read for the outer datasourceName, while note types below use
                // the loader's argument d.
                var externalDeficiencyTypes = ExternalChartDeficiencyType.GetExternalChartDeficiencyTypes(datasourceName);

                foreach (ExternalChartDeficiencyType externalDeficiencyType in externalDeficiencyTypes)
                {
                    switch (externalDeficiencyType.Type)
                    {
                        case DeficiencyType.ExtMissingSignature:
                            // An external type with a configured display name uses it; otherwise a
                            // fixed English fallback is used.
                            if (!string.IsNullOrEmpty(externalDeficiencyType.DisplayName))
                            {
                                names.Add(DeficiencyType.ExtMissingSignature, externalDeficiencyType.DisplayName);
                            }
                            else
                            {
                                names.Add(DeficiencyType.ExtMissingSignature, "External Missing Signature");
                            }
                            break;

                        case DeficiencyType.ExtUnsignedOrder:
                            if (!string.IsNullOrEmpty(externalDeficiencyType.DisplayName))
                            {
                                names.Add(DeficiencyType.ExtUnsignedOrder, externalDeficiencyType.DisplayName);
                            }
                            else
                            {
                                names.Add(DeficiencyType.ExtUnsignedOrder, "External Unsigned Order");
                            }
                            break;
                    }
                }

                // Dictionary.Add throws on a duplicate key, so two note types of the same mapped
                // flavor, or a repeated external type, would make the loader throw.
                foreach (NoteType noteType in NoteType.GetNoteTypes(d))
                {
                    Meldanix.NoteTypeFlavor noteTypeFlavor = noteType.NoteFlavor;
                    switch (noteTypeFlavor)
                    {
                        case NoteTypeFlavor.IncompleteSignature:
                            names.Add(DeficiencyType.MissingSignature, noteType.NameLocalized);
                            break;

                        case NoteTypeFlavor.ChartComment:
                            // For ChartComment note types the mapping depends on the ID: 30
                            // becomes Diagnosis, 31 becomes HoldCommentOtherDeficiency, and any
                            // other ID adds nothing.
                            if (30 == noteType.ID)
                            {
                                names.Add(DeficiencyType.Diagnosis, noteType.NameLocalized);
                            }
                            if (31 == noteType.ID)
                            {
                                names.Add(DeficiencyType.HoldCommentOtherDeficiency, noteType.NameLocalized);
                            }
                            break;

                        case NoteTypeFlavor.MissingForm:
                            names.Add(DeficiencyType.MissingForm, noteType.NameLocalized);
                            break;

                        case NoteTypeFlavor.AutoComment:
                            names.Add(DeficiencyType.HoldCommentMissingInformationDeficiency, noteType.NameLocalized);
                            break;

                        case NoteTypeFlavor.EditableTranscription:
                            names.Add(DeficiencyType.EditableTranscription, noteType.NameLocalized);
                            break;

                        case NoteTypeFlavor.DualSignature:
                            names.Add(DeficiencyType.DualSignature, noteType.NameLocalized);
                            break;
                    }
                }

                return names;
            }),
                    CacheKey.DeficiencyTypesDisplayNames);
        }

        /// <summary>
        /// Returns an ElementList of deficiency types based on the deficiency context type
        /// </summary>
        internal static ElementList GetDeficiencyTypesForDeficiencyCreator(Session session, DeficiencyContextType deficiencyContextType)
        {
            // Each entry is an Element whose "Type" property holds the DeficiencyType cast to
            // long.
            ElementList deficiencyTypesForDeficiencyCreator = new ElementList("list");

            DeficiencyType[] deficiencyTypes;
            // Any context other than Document gets the ten candidate types; Document gets six,
            // leaving out Dictation, EditableTranscriptionDual, MissingDocument and MissingForm.
            if (deficiencyContextType != DeficiencyContextType.Document)
            {
                deficiencyTypes = new DeficiencyType[] {
                    DeficiencyType.MissingSignature,
                    DeficiencyType.DualSignature,
                    DeficiencyType.EditableTranscription,
                    DeficiencyType.Dictation,
                    DeficiencyType.EditableTranscriptionDual,
                    DeficiencyType.MissingDocument,
                    DeficiencyType.HoldCommentMissingInformationDeficiency,
                    DeficiencyType.MissingForm,
                    DeficiencyType.Diagnosis,
                    DeficiencyType.HoldCommentOtherDeficiency
                };
            }
            else
            {
                deficiencyTypes = new DeficiencyType[] {
                    DeficiencyType.MissingSignature,
                    DeficiencyType.DualSignature,
                    DeficiencyType.EditableTranscription,
                    DeficiencyType.HoldCommentMissingInformationDeficiency,
                    DeficiencyType.Diagnosis,
                    DeficiencyType.HoldCommentOtherDeficiency
                };
            }

            // The dual-signature setting is read once for the whole loop.
            bool isDualEnabled = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableDualSignatureResidentDeficiencies;
            foreach (DeficiencyType deficiencyType in deficiencyTypes)
            {
                switch (deficiencyType)
                {
                    // NotApplicable, BypassSignature and the external types are skipped, while a
                    // type not handled by any case throws, so any type added to the arrays above
                    // needs a case here.
                    case DeficiencyType.NotApplicable:
                    case DeficiencyType.BypassSignature:
                        continue;
                    case DeficiencyType.DualSignature:
                        // DualSignature is offered only when dual-signature resident deficiencies
                        // are enabled.
                        if (isDualEnabled)
                        {
                            Element deficiencyDataForType = new Element("element");
                            deficiencyDataForType.Properties.Add("Type", (long)deficiencyType);
                            deficiencyTypesForDeficiencyCreator.Add(deficiencyDataForType);
                        }
                        continue;
                    case DeficiencyType.MissingSignature:
                    case DeficiencyType.HoldCommentOtherDeficiency:
                    case DeficiencyType.MissingDocument:
                    case DeficiencyType.Diagnosis:
                    case DeficiencyType.MissingForm:
                    case DeficiencyType.HoldCommentMissingInformationDeficiency:
                        Element data = new Element("element");
                        data.Properties.Add("Type", (long)deficiencyType);
                        deficiencyTypesForDeficiencyCreator.Add(data);
                        continue;
                    case DeficiencyType.EditableTranscriptionDual:
                        // EditableTranscriptionDual needs both the dual setting and a
                        // transcription licence; for example, with dual off and a licence present,
                        // the Document context yields five types.
                        if (isDualEnabled && Privilege.IsTranscriptionLicensed(session))
                        {
                            Element transDef = new Element("element");
                            transDef.Properties.Add("Type", (long)deficiencyType);
                            deficiencyTypesForDeficiencyCreator.Add(transDef);
                        }
                        continue;
                    case DeficiencyType.Dictation:
                    case DeficiencyType.EditableTranscription:
                        // Dictation and EditableTranscription need only the transcription licence.
                        if (Privilege.IsTranscriptionLicensed(session))
                        {
                            Element transDef = new Element("element");
                            transDef.Properties.Add("Type", (long)deficiencyType);
                            deficiencyTypesForDeficiencyCreator.Add(transDef); 
                        }
                        continue;
                    case DeficiencyType.ExtMissingSignature:
                    case DeficiencyType.ExtUnsignedOrder:
                    case DeficiencyType.MissingInfoExternal:
                        continue;
                    default:
                        throw new MedicalRecordsException("Unknown DeficiencyType");
                }
            }

            return deficiencyTypesForDeficiencyCreator;
        }

        /// <summary>
        /// The session user's note types behind the deficiency types the deficiency creator offers
        /// in the context (see GetDeficiencyTypesForDeficiencyCreator), matched as the deficiency
        /// type display names match them.
        /// </summary>
        internal static List<NoteType> GetDeficiencyNoteTypes(Session session, DeficiencyContextType deficiencyContextType)
        {
            // Reads back the "Type" values stored as long and turns them into a set of offered
            // types for lookup.
            var offeredTypes = new HashSet<DeficiencyType>(GetDeficiencyTypesForDeficiencyCreator(session, deficiencyContextType)
                .Select(element => (DeficiencyType)Convert.ToInt64(element["Type"])));

            var noteTypes = new List<NoteType>();
            foreach (NoteType noteType in NoteType.GetNoteTypes(session))
            {
                DeficiencyType? deficiencyType = null;
                // Uses the same flavor-to-type mapping as the display names, including the
                // ChartComment IDs 30 and 31, and leaves the type null for anything else.
                switch (noteType.NoteFlavor)
                {
                    case NoteTypeFlavor.IncompleteSignature:
                        deficiencyType = DeficiencyType.MissingSignature;
                        break;
                    case NoteTypeFlavor.ChartComment:
                        if (30 == noteType.ID)
                        {
                            deficiencyType = DeficiencyType.Diagnosis;
                        }
                        if (31 == noteType.ID)
                        {
                            deficiencyType = DeficiencyType.HoldCommentOtherDeficiency;
                        }
                        break;
                    case NoteTypeFlavor.MissingForm:
                        deficiencyType = DeficiencyType.MissingForm;
                        break;
                    case NoteTypeFlavor.AutoComment:
                        deficiencyType = DeficiencyType.HoldCommentMissingInformationDeficiency;
                        break;
                    case NoteTypeFlavor.EditableTranscription:
                        deficiencyType = DeficiencyType.EditableTranscription;
                        break;
                    case NoteTypeFlavor.DualSignature:
                        deficiencyType = DeficiencyType.DualSignature;
                        break;
                }

                // A note type is kept only when it maps to a type and the creator offers that
                // type; several note types of one flavor are all kept, unlike in the display-name
                // dictionary.
                if (deficiencyType.HasValue && offeredTypes.Contains(deficiencyType.Value))
                {
                    noteTypes.Add(noteType);
                }
            }

            return noteTypes;
        }

        /// <summary>
        /// Attempts to get the display name from the databse.
        /// </summary>
        private static String GetDisplayName(Session session, long userID, string ifNullUser)
        {
            // Reads from the per-data-source cached user list rather than querying per call.
            UserInfo info = CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(userID);
            if (info == null)
            {
                // A user missing from the cache gives back the caller's fallback value, which is
                // null in every call in this class.
                return ifNullUser;
            }

            return info.DisplayName;
        }

        /// <summary>
        /// The returned delegate reads the metadata value of both items on every comparison; values
        /// that do not implement IComparable count as null.
        /// </summary>
        internal static Comparison<IDeficiency> GetChartMetaDataComparison(string dataSourceName, ChartMetaDataType chartMetaDataType, bool sortAscending)
        {
            Comparison<IDeficiency> comparison =
                (left, right) =>
                {
                    IComparable leftValue = left.GetChartMetaDataValue(dataSourceName, chartMetaDataType) as IComparable;
                    IComparable rightValue = right.GetChartMetaDataValue(dataSourceName, chartMetaDataType) as IComparable;

                    // Two null values are equal; a null left value sorts first when ascending and
                    // last when descending.
                    if (leftValue == null && rightValue == null)
                    {
                        return 0;
                    }
                    if (leftValue == null && rightValue != null)
                    {
                        return sortAscending == true ? -1 : 1;
                    }

                    // Otherwise the left value's CompareTo decides the order, and the result is
                    // negated for descending; for example, left "B" and right "A" give a positive
                    // result ascending and a negative one descending.
                    int result = leftValue.CompareTo(rightValue);
                    return sortAscending == true ? 1 * result : -1 * result;
                };
            return comparison;
        }

        /// <summary>
        /// Delete a list of deficiencies based on the given deficiency IDs
        /// </summary>
        public static List<DeleteDeficiencyFailureReason> DeleteDeficiencies(Session session, IEnumerable<Tuple<long, DeficiencyType>> deficiencyIDs, out long successCount)
        {
            // successCount counts only deletions where Delete returned true.
            successCount = 0;

            var failures = new List<DeleteDeficiencyFailureReason>();
            foreach (var deficiencyIDAndTypePair in deficiencyIDs)
            {
                IDeficiency deficiency = null;
                long deficiencyID = deficiencyIDAndTypePair.Item1;
                DeficiencyType deficiencyType = deficiencyIDAndTypePair.Item2;

                // Each item has its own try block, so one failure is logged and reported and the
                // loop continues with the next ID.
                try
                {
                    deficiency = GetDeficiency(session, deficiencyID, deficiencyType);
                    if (deficiency != null)
                    {
                        // A deficiency whose status is no longer modifiable is reported and left
                        // in place.
                        if (!deficiency.Status.IsModifiable())
                        {
                            ErrorViewerWriter.Write(-1, $"Failed to delete deficiency with ID = {deficiencyID}; The deficiency can no longer be modified.", LogLevel.Error);
                            failures.Add(new DeleteDeficiencyFailureReason(deficiency, deficiencyID, Strings.GetString("STR_RC_CANNOT_MODIFY_DEFICIENCY")));
                        }
                        else if (deficiency.Delete())
                        {
                            // Delete returning false counts as a failure with an unknown reason
                            // rather than an exception.
                            successCount++;
                        }
                        else
                        {
                            ErrorViewerWriter.Write(-1, $"Failed to delete deficiency with ID = {deficiencyID} for some unknown reason.", LogLevel.Error);
                            failures.Add(new DeleteDeficiencyFailureReason(deficiency, deficiencyID, Strings.GetString("STR_RC_UNKNOWN")));
                        }
                    }
                    else
                    {
                        ErrorViewerWriter.Write(-1, $"Failed to delete deficiency with ID = {deficiencyID}; could not locate the deficiency.", LogLevel.Error);
                        // The failure holds a null deficiency here, so deficiencyID is the only
                        // link back to the request.
                        failures.Add(new DeleteDeficiencyFailureReason(deficiency, deficiencyID, Strings.GetString("STR_RC_DEFICIENCY_ADMIN_DEFICIENCY_NOT_FOUND")));
                    }
                }
                catch (Exception ex)
                {
                    // Writes two log entries, a message with the ID and then the exception; the
                    // failure holds whatever was loaded before the error, which may be null.
                    ErrorViewerWriter.Write(-1, $"Failed to delete deficiency with ID = {deficiencyID}.", LogLevel.Error);
                    ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
                    failures.Add(new DeleteDeficiencyFailureReason(deficiency, deficiencyID, Strings.GetString("STR_RC_DELETE_DEFICIENCY_FAILED")));
                }
            }

            return failures;
        }

        /// <summary>
        /// Update existing documentID in the _DMM_DocInsertDef table to the new ChartID
        /// </summary>
        internal static void UpdateDocumentDeficiencyChartID(Session session, long documentID, long chartID)
        {
            DocumentDeficiencyDataAccess da = new DocumentDeficiencyDataAccess(session);
            // Forwards the document and new chart IDs to the data access layer without checking
            // that either exists.
            da.UpdateDocumentDeficiencyChartID(documentID, chartID);
        }

        /// <summary>
        /// IComparable implementation method.
        /// </summary>
        public int CompareTo(Deficiency other)
        {
            // Orders by comparing the other item's MedicalRecordNumber against this item's
            // MedicalRecordNumber; the other item and its IDeficiency must not be null, or this throws.
            return other.IDeficiency.MedicalRecordNumber.CompareTo(this.IDeficiency.MedicalRecordNumber);
        }

        /// <summary>
        /// GetDeficienciesFromChart
        /// </summary>
        public static List<IDeficiency> GetDeficienciesFromChart(Session session,
                                                          long chartID,
                                                          DeficiencyStatus deficiencyStatus,
                                                          MedicalRecordsPrivilegeType privilege,
                                                          bool isExternal,
                                                          bool isProxy,
                                                          object parameters)
        {
            // Defaults to the session user; the CompleteCharts branch below can replace it with an
            // impersonated user.
            long userID = session.User.ID;
            // The privilege is checked before any context or chart is loaded.
            Privilege.CheckPrivilege(session, privilege);
            MedicalRecordsContext context = MedicalRecordsContext.GetMedRecContext(session, privilege);

            Chart parentChart;
            //to minimize database queries and allow us to debug more easier, we will handle 'special' cases where we need to impersonate the user
            if (privilege == MedicalRecordsPrivilegeType.QAChartComplete)
            {
                // The QA privilege requires a QAType in parameters, which is passed into GetChart;
                // anything else throws an invalid option exception.
                if (parameters != null && parameters is QAType)
                {
                    parentChart = context.GetChart(chartID, parameters);
                }
                else
                {
                    throw new MedicalRecordsInvalidOptionException("Invalid parameters passed to GetDocsForChart for the QA privilege.");
                }
            }
            else if (privilege == MedicalRecordsPrivilegeType.CompleteCharts && parameters != null && parameters is long)
            {
                // A long parameter with CompleteCharts is the user to impersonate; the context
                // must be a CompletionContext or the cast throws.
                userID = (long)parameters;
                CompletionContext completeContext = (CompletionContext)context;
                completeContext.ImpersonateUserID = userID;
                parentChart = completeContext.GetChart(chartID);
                // The proxy flag is applied to the chart only in this impersonation branch.
                if (isProxy == true)
                {
                    parentChart.IsProxy = true;
                }
            }
            else if (privilege == MedicalRecordsPrivilegeType.AccessDeficiencyView && parameters != null && parameters is bool && ((bool)parameters) == true)
            {
                // AccessDeficiencyView with a true parameter reads the chart through the analyst
                // review notes context instead of the privilege context.
                parentChart = new AnalystReviewNotesContext(session).GetChart(chartID);
            }
            else
            {
                // Every other case, including CompleteCharts without a long parameter, uses the
                // privilege context with no impersonation set on it.
                parentChart = context.GetChart(chartID);
            }
            parentChart.External = isExternal;

            // Only CompleteCharts passes a user to impersonate; for example, parameters 77 gives
            // 77, a null parameter gives the session user's ID, and any other privilege gives 0.
            long impersonateID = privilege == MedicalRecordsPrivilegeType.CompleteCharts ? userID : 0;

            List<IDeficiency> deficiencies = parentChart.GetDeficiencies(deficiencyStatus, impersonateID, privilege, userID);
            // The confidentiality filter receives the result list, and that same list object is
            // then returned.
            MRMConfidentialityHelper.FilterDeficiencies(session, deficiencies, ConfidentialityFilterType.Documents);
            return deficiencies;
        }

        internal static List<IDeficiency> GetDeficienciesForAnalystReviewNotes(Session session, long chartID, bool isExternal)
        {
            // Uses the analyst review notes context with status Unknown, no impersonation and the
            // AccessDeficiencyView privilege, and applies no confidentiality filter here.
            Chart chart = new AnalystReviewNotesContext(session).GetChart(chartID);
            chart.External = isExternal;

            return chart.GetDeficiencies(DeficiencyStatus.Unknown, 0, MedicalRecordsPrivilegeType.AccessDeficiencyView, session.User.ID);
        }

        public static DocumentTypeList GetResidentSignatureDocumentTypes(Session session)
        {
            // The first call in a session builds the list of document types whose options enable
            // dual signature and caches it; later calls in the session find the key and skip the
            // rebuild.
            if (!session.Cache.ContainsKey(CacheKey.ResidentSignatureDocumentTypes))
            {
                DocumentTypeList residentSignatureTypes = new DocumentTypeList();

                foreach (DocumentType docType in DocumentType.GetDocumentTypes(session.DataSourceName))
                {
                    if (docType.Options.DualSignature)
                    {
                        residentSignatureTypes.Add(docType);
                    }
                }

                session.Cache.AddItem(CacheKey.ResidentSignatureDocumentTypes, residentSignatureTypes);
            }

            // Read back with as, so an item stored under this key that is not a DocumentTypeList
            // comes back as null.
            return session.Cache.GetItem(CacheKey.ResidentSignatureDocumentTypes) as DocumentTypeList;
        }

        internal static string GetDeficiencyTypeAbbreviation(DeficiencyType type, bool isPhysicianQuery)
        {
            // Maps each supported type to a localized label; MissingForm is labelled as a
            // physician query when the flag is set.
            switch (type)
            {
                case DeficiencyType.Diagnosis:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_DIAGNOSIS");
                case DeficiencyType.MissingSignature:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_SIGNATURE");
                case DeficiencyType.DualSignature:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_DUAL_SIGNATURE");
                case DeficiencyType.HoldCommentOtherDeficiency:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_OTHER");
                case DeficiencyType.HoldCommentMissingInformationDeficiency:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_MISSING_INFO");
                case DeficiencyType.MissingForm:
                    if (isPhysicianQuery)
                    {
                        return Strings.GetString("STR_RC_DEFICIENCY_TYPE_PHYSICIAN_QUERY");
                    }
                    else
                    {
                        return Strings.GetString("STR_RC_DEFICIENCY_TYPE_MISSING_FORM");
                    }
                case DeficiencyType.EditableTranscription:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_EDITABLE_TRANSCRIPTION");
                case DeficiencyType.MissingInfoExternal:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_EXTERNAL_MISSING_INFO");
                case DeficiencyType.ExtMissingSignature:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_EXTERNAL_MISSING_SIGNATURE");
                case DeficiencyType.ExtUnsignedOrder:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_EXTERNAL_UNSIGNED_ORDER");
                case DeficiencyType.MissingDocument:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_MISSING_DOCUMENT");
                case DeficiencyType.Dictation:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_DICTATION");
                case DeficiencyType.EditableTranscriptionDual:
                    return Strings.GetString("STR_RC_DEFICIENCY_TYPE_DUAL_DICTATION");
            }
            // Types without a case, such as NotApplicable and BypassSignature, end here and throw
            // an invalid option exception.
            throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_DEFICIENCY_TYPE_UNDEFINED"));
        }
    }
}
