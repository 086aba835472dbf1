/*
 * Base of the medical records contexts, each a strategy that decides whether the session user may
 * open a chart. Every lookup loads charts through the data layer and passes each one to the
 * virtual applyAccessRights, which subclasses override to set Chart.AccessRights, usually through
 * grantAccess; the base version changes nothing. GetContext maps a context type to a subclass, and
 * GetMedRecContext maps a privilege to one after checking that privilege. The static
 * ApplyAccessRights holds the shared rule chain, with private helpers for facility treatment
 * rights, covering group practice physicians, consulting access, HIM grants and location
 * membership.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;

using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Healthcare;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    internal abstract class MedicalRecordsContext
    {
        /// <summary>
        /// The session used by every data access call, whose user ID the rules check; replacing it
        /// through Session affects only later calls.
        /// </summary>
        private Session _session;
        private bool _external;

        public MedicalRecordsContext(Session session)
        {
            _session = session;
        }

        // *************************** public members ***************************

        public Session Session
        {
            get { return _session; }
            set { _session = value; }
        }

        public bool External
        {
            get { return _external; }
            set { _external = value; }
        }

        /// <summary>
        /// Loads without extended properties. The return value of applyAccessRights is ignored, so
        /// the only effect is whatever it sets on this chart object; a missing chart comes back as
        /// null.
        /// </summary>
        public virtual Chart GetChart(long chartID)
        {
            ChartDataAccess da = new ChartDataAccess(_session);
            Chart chart = da.GetChart(chartID);

            if (chart != null)
            {
                applyAccessRights(chart);
            }

            return chart;
        }

        /// <summary>
        /// The parameters argument is ignored. The call goes through the virtual GetChart(long), so
        /// a subclass override of that method applies here too.
        /// </summary>
        public virtual Chart GetChart(long chartID, Object parameters)
        {
            return this.GetChart(chartID);
        }

        /// <summary>
        /// Works like GetChart(long) but asks the data layer for extended properties; subclasses
        /// that override GetChart(long) do not affect this path.
        /// </summary>
        public virtual Chart GetChartWithExtendedProperties(long chartID)
        {
            ChartDataAccess da = new ChartDataAccess(_session);
            Chart chart = da.GetChart(chartID, true);

            if (chart != null)
            {
                applyAccessRights(chart);
            }

            return chart;
        }

        /// <summary>
        /// Looks the chart up by name and assigning authority through Chart.GetChart rather than
        /// ChartDataAccess; several subclasses override this to return null.
        /// </summary>
        public virtual Chart GetChart(string chartName, string assigningAuthority)
        {
            Chart chart = Chart.GetChart(_session, chartName, assigningAuthority);

            if (chart != null)
            {
                applyAccessRights(chart);
            }

            return chart;
        }

        public virtual ChartList GetCharts(string lastName, string firstName)
        {
            ChartDataAccess da = new ChartDataAccess(_session);
            return this.applyAccessRights(da.GetCharts(lastName, firstName));
        }

        /// <summary>
        /// A call with a long and two bools binds to this overload rather than the four-parameter
        /// one below, because C# prefers the candidate that needs no default argument; pass
        /// ignoreSecurity explicitly to reach the other overload.
        /// </summary>
        public virtual ChartList GetChartsForMR(long medicalRecordID, bool extendedProps, bool ignoreSecurity)
        {
            ChartDataAccess da = new ChartDataAccess(_session);
            return this.applyAccessRights(da.GetChartsForMR(medicalRecordID, extendedProps, ignoreSecurity));
        }

        /// <summary>
        /// The charts of a medical record. With allowDuplicateMRNs also the charts of the other
        /// medical records that carry the same medical record number (at other assigning
        /// authorities); with allowAllMRs the charts of every medical control system, not only the
        /// MRMS ones. Access rights are applied as for the other chart lists.
        /// </summary>
        public ChartList GetChartsForMR(long medicalRecordID, bool allowDuplicateMRNs, bool allowAllMRs, bool ignoreSecurity = false)
        {
            // The given ID always comes first. With allowDuplicateMRNs, records sharing its number
            // follow: ID 10 whose number is also held by records 17 and 23 gives [10, 17, 23],
            // since the Where drops 10 from the lookup result.
            var medicalRecordIDs = new List<long> { medicalRecordID };
            if (allowDuplicateMRNs)
            {
                MedicalRecord medicalRecord = MedicalRecord.FromID(_session, medicalRecordID);
                // A missing record or a blank number skips the duplicate lookup, leaving only the
                // given ID.
                if (medicalRecord != null && !string.IsNullOrWhiteSpace(medicalRecord.MedicalRecordNumber))
                {
                    medicalRecordIDs.AddRange(MedicalRecord.FromMedicalRecordNumber(_session, medicalRecord.MedicalRecordNumber)
                        .Select(mr => mr.ID).Where(id => id != medicalRecordID));
                }
            }

            ChartDataAccess da = new ChartDataAccess(_session);
            var charts = new ChartList();
            // With allowAllMRs there is one call for all IDs and ignoreSecurity is not passed on;
            // otherwise each ID is queried on its own with ignoreSecurity passed through.
            if (allowAllMRs)
            {
                charts.AddRange(da.GetChartsByMRNNoSecurity(medicalRecordIDs));
            }
            else
            {
                foreach (long id in medicalRecordIDs)
                {
                    charts.AddRange(da.GetChartsForMR(id, ignoreSecurity));
                }
            }
            // The combined list goes through the virtual applyAccessRights, so subclass rules hold
            // here even though this method is not virtual and cannot be overridden.
            return this.applyAccessRights(charts);
        }

        public virtual ChartList GetChartsForMR(string medicalRecordNumber)
        {
            ChartDataAccess da = new ChartDataAccess(_session);
            return this.applyAccessRights(da.GetChartsForMR(medicalRecordNumber));
        }

        public virtual ChartList GetChartsForMPI(string MasterPatientIndexNumber)
        {
            ChartDataAccess da = new ChartDataAccess(_session);
            return this.applyAccessRights(da.GetChartsForMPI(MasterPatientIndexNumber));
        }

        /// <summary>
        /// Only ever sets AccessRights to true. Denial comes from leaving the flag alone or, in
        /// ApplyAccessRights and NoAccessContext, from setting it to false.
        /// </summary>
        protected virtual Chart grantAccess(Chart chart)
        {
            chart.AccessRights = true;

            return chart;
        }

        /// <summary>
        /// Default rule: the chart is returned untouched, so a context that does not override this
        /// grants and denies nothing.
        /// </summary>
        protected virtual Chart applyAccessRights(Chart chart)
        {
            return chart;
        }

        /// <summary>
        /// Applies the single-chart rule to each chart in place and returns the same list; the list
        /// must not be null.
        /// </summary>
        protected virtual ChartList applyAccessRights(ChartList charts)
        {
            for (int i = 0; i < charts.Count; i++)
            {
                Chart chart = charts[i];
                this.applyAccessRights(chart);
            }

            return charts;
        }



        // *********************************  internal members *********************************

        internal Chart GrantAccess(Chart chart)
        {
            // Runs the context's own applyAccessRights, so the chart is opened only if that
            // context's rules allow it.
            return this.applyAccessRights(chart);
        }

        internal ChartList GrantAccess(ChartList charts)
        {
            return this.applyAccessRights(charts);
        }

        // ******************************* static members *****************************************

        /// <summary>
        /// The context of a caller that works in no particular medical records context: the record
        /// viewing one, whose access rules hold for any user.
        /// </summary>
        public static MedicalRecordsContext GetContext(Session session)
        {
            // Equivalent to asking for RecordViewing, so a MedicalRecordViewingContext is
            // returned.
            return GetContext(session, MedicalRecordsContextType.RecordViewing);
        }

        public static MedicalRecordsContext GetContext(Session session, MedicalRecordsContextType type)
        {
            MedicalRecordsContext mrContext = null;

            // Each call builds a new context. Several types share one class: AdHocSearch,
            // ChartSearch and DeficiencySearch all give an AdHocSearchContext. A type not listed
            // throws MedicalRecordsException instead of returning null.
            switch (type)
            {
                case MedicalRecordsContextType.AnalysisAdmin:
                case MedicalRecordsContextType.CompletionAdmin:
                case MedicalRecordsContextType.ReanalysisAdmin:
                case MedicalRecordsContextType.SystemAdmin:
                    mrContext = new AdministrationContext(session);
                    break;
                case MedicalRecordsContextType.AnalysisAdminView:
                    mrContext = new AnalysisAdministrationContext(session);
                    break;
                case MedicalRecordsContextType.CodingAdminView:
                    mrContext = new CodingAdministrationContext(session);
                    break;
                case MedicalRecordsContextType.PhysicianAdminView:
                    mrContext = new PhysicianAdministrationContext(session);
                    break;
                case MedicalRecordsContextType.AdHocSearch:
                case MedicalRecordsContextType.InternalMailAdHocSearch:
                case MedicalRecordsContextType.WorkflowQueueAdHocSearch:
                    mrContext = new AdHocSearchContext(session);
                    break;
                case MedicalRecordsContextType.Analysis:
                case MedicalRecordsContextType.SpecialProcessing:
                    mrContext = new AnalysisContext(session);
                    break;
                case MedicalRecordsContextType.AnalystReviewNotes:
                    mrContext = new AnalystReviewNotesContext(session);
                    break;
                case MedicalRecordsContextType.Coding:
                    mrContext = new CodingContext(session);
                    break;
                case MedicalRecordsContextType.Reanalysis:
                    mrContext = new ReanalysisContext(session);
                    break;
                case MedicalRecordsContextType.ReanalysisDeficiencyView:
                    mrContext = new ReanalysisDeficiencyViewContext(session);
                    break;
                case MedicalRecordsContextType.RecordViewing:
                    mrContext = new MedicalRecordViewingContext(session);
                    break;
                case MedicalRecordsContextType.WorkflowQueue:
                    mrContext = new WorkflowQueueContext(session);
                    break;
                case MedicalRecordsContextType.FullAccess:
                    mrContext = new FullAccessContext(session);
                    break;
                case MedicalRecordsContextType.ChartSearch:
                case MedicalRecordsContextType.PatientSearch:
                case MedicalRecordsContextType.DeficiencySearch:
                case MedicalRecordsContextType.CombinedViewSearch:
                    mrContext = new AdHocSearchContext(session);
                    break;
                case MedicalRecordsContextType.Completion:
                case MedicalRecordsContextType.StalledCompletion:
                    mrContext = new CompletionContext(session);
                    break;
                default:
                    throw new MedicalRecordsException("Unrecognized MedicalRecordsContextType");
            }

            return mrContext;
        }

        /// <summary>
        /// Returns whether the user passes the shared access rules, but never sets AccessRights to
        /// true itself: it clears the flag on a non-null chart and leaves granting to the caller,
        /// as AdHocSearchContext does. A null chart returns false with nothing changed.
        /// </summary>
        protected static bool ApplyAccessRights(Session session, Chart chart)
        {
            bool hasAccess = false;

            try
            {
                if (chart != null)
                {
                    // Cleared first so that a chart failing every rule is left closed even if it
                    // was loaded open.
                    chart.AccessRights = false;

                    long logUserID = session.User.ID;
                    // Filled by the first group practice lookup and passed by ref, so later
                    // lookups in this evaluation reuse the same list.
                    PhysicianList physList = null;
                    // Collects covering physicians found on a closed chart who are its admitting
                    // or attending physician; they are checked later for an HIM grant.
                    PhysicianList closedViewPhysList = new PhysicianList();


                    // True when the chart's facility is among the session user's authorized
                    // facilities; only such users reach the admin, unit and treatment checks.
                    bool isAuthorizedFacilityUser = (MedicalFacility.GetAuthorizedFacilities(session).Find(chart.FacilityNumber) != null ? true : false);

                    // RULE 3: If they are a physician assigned to the account (AR72) they have access.
                    // RULE 4: If they are the physician assigned to the patient (GA84) they have full access.
                    // RULE 5: If they are a coder or an analyst they have access.
                    // RULE 9: If they have an MR Admin privilege for the facility
                    // RULE 10: If patient belongs to the user's default or last active location, they have access.

                    if (!chart.IsVIP)
                    {
                        // VIP charts skip this whole block, including the admitting, attending and
                        // primary care checks. They can pass only through the consulting, HIM
                        // grant, chart-related and chart primary care rules below.
                        MasterPatientIndex mpi = MasterPatientIndex.FromID(session, chart.MPIID);

                        // The first match wins and the later branches are skipped.
                        if (logUserID.Equals(chart.AdmittingPhysicianID) ||
                        logUserID.Equals(chart.AttendingPhysicianID))
                        {
                            hasAccess = true;
                        }
                        else if (mpi != null && logUserID.Equals(mpi.PrimaryCarePhysicianID))
                        {
                            hasAccess = true;
                        }
                        else if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.ViewAllCharts))
                        {
                            hasAccess = true;
                        }
                        else if (isAuthorizedFacilityUser)
                        {
                            // RULE 9: User has MR Admin privilege

                            if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.MedicalRecordsAdministrator))
                            {
                                hasAccess = true;
                            }
                            else
                            {
                                // Unit checking narrows access only when unit-based security is on
                                // and the user has at least one assigned unit; a user with no
                                // units passes. For example, units {3, 5} allow a chart in unit 5
                                // but not one in unit 8.
                                bool isValidUnitAccess = true;

                                if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableUnitBasedSecurity)
                                {
                                    MedicalUnitList unitIDs = MedicalUnit.GetAssignedMedicalUnits(session);
                                    if (unitIDs.Count > 0)
                                    {
                                        isValidUnitAccess = (unitIDs.Find(chart.DefaultUnitNumber) != null);
                                    }
                                }

                                if (isValidUnitAccess)
                                {
                                    // On open charts, facility treatment rights alone are enough;
                                    // otherwise a covering group practice physician must be
                                    // assigned to the chart.
                                    if (chart.IsActive)
                                    {
                                        if (hasUserPrivilegeToTreat(session, chart, logUserID))
                                        {
                                            hasAccess = true;
                                        }
                                        else
                                        {
                                            if (getGroupPracticePhysicians(session, chart, logUserID, ref physList).Count > 0)
                                            {
                                                hasAccess = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // closed chart -- , allows cross facility coverage

                                        if (hasUserPrivilegeToTreat(session, chart, logUserID))
                                        {
                                            // Closed charts need treatment rights at the facility
                                            // and then a covering physician. Access is given here
                                            // only when that physician is the patient's primary
                                            // care physician; admitting or attending matches wait
                                            // for the HIM check.
                                            PhysicianList closedPhysList = getGroupPracticePhysicians(session, chart, logUserID, ref physList);

                                            if (closedPhysList.Count > 0)
                                            {
                                                // A null patient index skips the primary care match
                                                // and falls through to collecting admitting or
                                                // attending physicians.
                                                if (mpi != null && closedPhysList.Find(mpi.PrimaryCarePhysicianID) != null)
                                                {
                                                    hasAccess = true;
                                                }
                                                else
                                                {
                                                    for (int i = 0; i < closedPhysList.Count; i++)
                                                    {
                                                        Physician p = closedPhysList[i];
                                                        if (p.UserID.Equals(chart.AdmittingPhysicianID) ||
                                                            p.UserID.Equals(chart.AttendingPhysicianID))
                                                        {
                                                            closedViewPhysList.Add(p);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Reached by VIP charts and by any non-VIP chart not yet opened; physList may
                    // already be filled, which saves a second group practice lookup.
                    if (!hasAccess)
                    {
                        // RULES for external / consulting users  and MR Admins

                        if (getConsultingGroupPracticePhysicians(session, chart, logUserID, ref physList).Count > 0)
                        {
                            hasAccess = true;
                        }
                        else if (checkHIMGrantedAccess(session, chart, logUserID) == true)
                        {
                            // rule 8 if the user has access granted by HIM
                            hasAccess = true;
                        }
                        else if (checkHIMGrantedAccess(session, chart, closedViewPhysList) == true)
                        {
                            // rule 8 if the user has access granted by HIM to a physician who is coverage for
                            // the other physician of assigned to the chart, in other words a new kind of consulting provider
                            // that gets access

                            hasAccess = true;
                        }
                        else if (!chart.IsVIP && checkBelongsToMedLocation(session, chart, logUserID) == true)
                        {
                            // If they belong to the Location (GA42) and the stored locations on the recordcharts table equal the
                            // last active location, the chart provider has access

                            hasAccess = true;
                        }
                        else
                        {
                            // RULE 6: The chart assigned to the User (just like a PC work basket)
                            // RULE 7: If they are a physician assigned to the account (PHY) they have access
                            if (chart.IsChartRelated(logUserID))
                            {
                                hasAccess = true;
                            }
                            // Checked after IsChartRelated without an else, so either match opens
                            // the chart; this compares the chart's own primary care field, not the
                            // patient index's.
                            if (chart.PrimaryCarePhysicianID == logUserID)
                            {
                                hasAccess = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The logged error leaves the result at whatever hasAccess held; setting the local
                // chart to null does not reach the caller's reference.
                ErrorViewerWriter.Write(e);
                chart = null;
            }

            return hasAccess;
        }




        /// <summary>
        /// True when at least one user group and facility row exists for the user and the chart's
        /// facility.
        /// </summary>
        private static bool hasUserPrivilegeToTreat(Session session, Chart chart, long userID)
        {
            bool retVal = false;

            // [facility + 4050]
            if (UserGroupXFacility.GetUserGroupXFacilities(session, userID, chart.FacilityNumber).Count > 0)
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Returns the covering physicians, other than the user, who are the chart's attending,
        /// admitting or patient primary care physician and who have treatment rights at its
        /// facility. Example: user 7 covers physicians 7, 12 and 15, and attending 12 has rights,
        /// giving [12]. groupPhysicians is loaded on first use and handed back through ref.
        /// </summary>
        private static PhysicianList getGroupPracticePhysicians(Session session, Chart chart, long userID, ref PhysicianList groupPhysicians)
        {
            PhysicianList retVal = new PhysicianList();

            if (groupPhysicians == null)
            {
                // Only the first lookup loads the list; a caller passing a filled list gets no
                // reload.
                groupPhysicians = getAllGroupPracticePhysicians(session, userID);
            }

            // The patient index is loaded again here rather than reused from ApplyAccessRights; a
            // missing index just drops the primary care match.
            MasterPatientIndex mpi = MasterPatientIndex.FromID(session, chart.MPIID);

            for (int i = 0; i < groupPhysicians.Count; i++)
            {
                Physician p = groupPhysicians[i];

                // The user is skipped because their own assignment was already checked directly in
                // ApplyAccessRights.
                if (!p.UserID.Equals(userID))
                {
                    if (p.UserID.Equals(chart.AttendingPhysicianID) ||
                                p.UserID.Equals(chart.AdmittingPhysicianID) ||
                                (mpi != null && p.UserID.Equals(mpi.PrimaryCarePhysicianID)))
                    {
                        if (hasUserPrivilegeToTreat(session, chart, p.UserID))
                        {
                            retVal.Add(p);
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the covering physicians, the user included, who appear in the chart's consulting
        /// physician access list. Each is added at most once because the inner loop stops at its
        /// first match, and an empty group list skips the query.
        /// </summary>
        private static PhysicianList getConsultingGroupPracticePhysicians(Session session, Chart chart, long userID, ref PhysicianList groupPhysicians)
        {
            PhysicianList retVal = new PhysicianList();

            if (groupPhysicians == null)
            {
                groupPhysicians = getAllGroupPracticePhysicians(session, userID);
            }

            if (groupPhysicians.Count > 0)
            {
                DataAccess da = new DataAccess(session);

                ConsultingPhysicianAccessList consultingAccesList = da.GetConsultingPhysicianAccessList(0, chart.ID);

                // if a group practice physician is found in the consulting physician access list
                for (int i = 0; i < groupPhysicians.Count; i++)
                {
                    Physician p = groupPhysicians[i];
                    for (int j = 0; j < consultingAccesList.Count; j++)
                    {
                        if (consultingAccesList[j].ConsultingPhysicianID == p.UserID)
                        {
                            retVal.Add(p);
                            break;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// A user with no physician record gets an empty list, so the group practice and consulting
        /// rules can never match for them. Otherwise the user's covered physicians for chart
        /// viewing are returned, with the user added when absent.
        /// </summary>
        private static PhysicianList getAllGroupPracticePhysicians(Session session, long userID)
        {
            Physician provider = Physician.FromID(session, userID, true);

            if (provider == null)
            {
                return new PhysicianList();
            }

            PhysicianList retVal = provider.GetCoveredPhysForViewCharts(session);

            if (retVal.Find(userID) == null)
            {
                Physician p = Physician.FromID(session, userID, true);
                if (p != null)
                {
                    retVal.Add(p);
                }
            }

            return retVal;
        }

        /// <summary>
        /// True when any HIM chart access row exists for this chart and user.
        /// </summary>
        private static bool checkHIMGrantedAccess(Session session, Chart chart, long userID)
        {
            ChartAccessDataAccess da = new ChartAccessDataAccess(session);

            return da.GetChartAccess(chart.ID, userID).Count > 0;
        }

        /// <summary>
        /// Runs the same check for a list of physicians by user ID in one query. A null or empty
        /// list returns false without querying, which is the case for VIP and open charts, since
        /// only the closed chart branch fills the list.
        /// </summary>
        private static bool checkHIMGrantedAccess(Session session, Chart chart, PhysicianList physList)
        {
            if (physList == null || physList.Count == 0)
            {
                return false;
            }

            ChartAccessDataAccess da = new ChartAccessDataAccess(session);

            return da.GetChartAccess(chart.ID, EnumerableUtils.Convert(physList, (Physician physician) => physician.UserID)).Count > 0;
        }

        /// <summary>
        /// True at the first of the user's medical locations whose facility and department both
        /// equal the chart's; a user with no locations gets false.
        /// </summary>
        private static bool checkBelongsToMedLocation(Session session, Chart chart, long userID)
        {
            bool retVal = false;

            MedicalLocationDataAccess locAccess = new MedicalLocationDataAccess(session);

            MedicalLocationList locations = locAccess.ForUserID(userID);

            // service area = facility
            // med location = department
            for (int i = 0; i < locations.Count; i++)
            {
                MedicalLocation medLoc = locations[i];

                if (medLoc.FacilityID == chart.FacilityNumber && medLoc.DepartmentID == chart.DepartmentNumber)
                {
                    retVal = true;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Maps a privilege to a context after checking that the session holds it. Unlike
        /// GetContext, it returns null rather than throwing when the privilege is missing or not
        /// mapped.
        /// </summary>
        internal static MedicalRecordsContext GetMedRecContext(Session session, MedicalRecordsPrivilegeType privilege)
        {
            MedicalRecordsContext ctxt = null;

            switch (privilege)
            {
                case MedicalRecordsPrivilegeType.DoAnalysis:
                    if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.DoAnalysis))
                    {
                        ctxt = new AnalysisContext(session);
                    }
                    break;
                case MedicalRecordsPrivilegeType.DoReanalysis:
                    if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.DoReanalysis))
                    {
                        ctxt = new ReanalysisContext(session);
                    }
                    break;
                case MedicalRecordsPrivilegeType.DoCompletion:
                    if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.DoCompletion))
                    {
                        ctxt = new CompletionContext(session);
                    }
                    break;
                case MedicalRecordsPrivilegeType.ViewAllCharts:
                case MedicalRecordsPrivilegeType.ViewAssignedUnits:
                    // ViewAllCharts and ViewAssignedUnits both require ViewAssignedUnits here, so
                    // a session holding only ViewAllCharts gets null.
                    if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.ViewAssignedUnits))
                    {
                        ctxt = new AdHocSearchContext(session);
                    }
                    break;
                case MedicalRecordsPrivilegeType.DoCoding:
                    if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.DoCoding))
                    {
                        ctxt = new CodingContext(session);
                    }
                    break;
                case MedicalRecordsPrivilegeType.CompletionAdministrator:
                    if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CompletionAdministrator))
                    {
                        ctxt = new AdministrationContext(session);
                    }
                    break;
                case MedicalRecordsPrivilegeType.AnalysisAdministrator:
                    if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.AnalysisAdministrator))
                    {
                        ctxt = new AdministrationContext(session);
                    }
                    break;
                case MedicalRecordsPrivilegeType.AnalysisDirector:
                    if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.AnalysisDirector))
                    {
                        ctxt = new AnalysisAdministrationContext(session);
                    }
                    break;
                case MedicalRecordsPrivilegeType.CodingDirector:
                    if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.CodingDirector))
                    {
                        ctxt = new CodingAdministrationContext(session);
                    }
                    break;
                case MedicalRecordsPrivilegeType.QADirector:
                    if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.QADirector))
                    {
                        ctxt = new QAContext(session);
                    }
                    break;
                case MedicalRecordsPrivilegeType.UnitSecretary:
                    if (Privilege.HasPrivilege(session, MedicalRecordsPrivilegeType.UnitSecretary))
                    {
                        ctxt = new UnitContext(session);
                    }
                    break;
                // The last four mappings create their context without any privilege check.
                case MedicalRecordsPrivilegeType.RecordViewing:
                    ctxt = new MedicalRecordViewingContext(session);
                    break;
                case MedicalRecordsPrivilegeType.WorkBasketView:
                    ctxt = new WorkflowQueueContext(session);
                    break;
                case MedicalRecordsPrivilegeType.DoInternalMailRouting:
                    ctxt = new InternalMailContext(session);
                    break;
                case MedicalRecordsPrivilegeType.NoRecordAccess:
                    // NoRecordAccess gives a context that denies every chart, rather than null.
                    ctxt = new NoAccessContext(session);
                    break;
            }

            return ctxt;
        }
    }
}
