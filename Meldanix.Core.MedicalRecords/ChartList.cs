using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Data.Legacy;
using Meldanix.Core.Healthcare;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// List data object to hold multiple chart objects
    /// </summary>
    public class ChartList : DataObjectList<Chart>
    {
        private long? _searchResultCount;

        /// <summary>
        /// Gets or sets the number of confidential items filtered.
        /// </summary>
        public long ConfidentialItemsFiltered { get; set; }

        /// <summary>
        /// Gets or sets whether the list is truncated.
        /// </summary>
        internal bool IsTruncated { get; set; }

        /// <summary>
        /// Gets or sets the total number of search item returned.
        /// </summary>
        /// <value>
        /// The found search result count.
        /// </value>
        internal long SearchResultsCount
        {
            get
            {
                // A value that has been set, zero included, takes precedence over the number of
                // items actually held in the list.
                if (_searchResultCount.HasValue && _searchResultCount.HasValue)
                {
                    //Return the count of search results if set in the method
                    return _searchResultCount.Value;
                }
                //otherwise return the count of objects in the ChartList
                return Count;
            }

            set { _searchResultCount = value; }
        }

        /// <summary>
        /// Gets the charts for facility.
        /// </summary>
        /// <example> ChartList.GetChartsForFacility(42); </example>
        /// <returns>
        /// <see cref="ChartList"/>
        /// </returns>
        public ChartList GetChartsForFacility(long facilityID)
        {
            ChartList retval = new ChartList();

            // The result is a new list that holds the same Chart instances, so changing a chart
            // through it also changes it here.
            retval.AddRange(FindAll(chart => chart.FacilityNumber == facilityID));

            return retval;
        }

        /// <summary>
        /// Gets the charts with discharged dates within the defined range
        /// using a list of charts.
        /// Both toDate and fromDate are inclusive.
        /// </summary>
        /// <param name="fromDate">The from date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns></returns>
        public ChartList GetChartsForDischargeDateRange(DateTime? fromDate, DateTime? toDate)
        {
            // At least one bound is required. When only one is given, the range is open on the
            // other side.
            if (toDate == null && fromDate == null)
            {
                throw new ArgumentException("Must supply either toDate or fromDate");
            }

            var retval = new ChartList();

            retval.AddRange(FindAll(chart =>
            {
                bool result = false;

                // Charts with no discharge date never match, whatever bounds are given.
                if (chart.DischargeDate.IsBelviZaNull() == false)
                {
                    if (fromDate != null && toDate != null)
                    {
                        // toDate is made inclusive by comparing against midnight at the start of
                        // the following day, so a chart discharged at 23:59 on the toDate day is
                        // kept. fromDate is compared as given, so any time-of-day it carries is
                        // honoured.
                        result = chart.DischargeDate >= fromDate && chart.DischargeDate < toDate.Value.AddDays(1);
                    }
                    else if (fromDate != null)
                    {
                        result = chart.DischargeDate >= fromDate;
                    }
                    else
                    {
                        result = chart.DischargeDate < toDate.Value.AddDays(1);
                    }
                }
                return result;
            }));

            return retval;
        }

        /// <summary>
        /// Applies the work rule.
        /// </summary>
        /// <example> myList.ApplyWorkRule(myRule); </example>
        /// <param name="rule">The rule.</param>
        /// <returns>
        /// <see cref="ChartList"/>
        /// </returns>
        public ChartList ApplyWorkRule(AnalystWorkRule rule)
        {
            return ApplyWorkRule(rule, true);
        }

        /// <summary>
        /// Linq function; Apply work rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <param name="applySort">Whether or not to apply sort.</param>
        /// <returns><see cref="ChartList"/></returns>
        public ChartList ApplyWorkRule(AnalystWorkRule rule, Boolean applySort)
        {
            ChartList retval = new ChartList();

            // Charts are kept in list order, and the result is a new list that shares the same
            // Chart instances.
            for (int i = 0; i < Count; i++)
            {
                Chart chart = this[i];

                bool include = false;

                // The rule type is only checked while iterating. An empty list therefore returns
                // an empty result even when the rule type is invalid.
                switch (rule.Type)
                {
                    case WorkRuleType.Facility:
                        include = (rule.FacilityID == chart.FacilityNumber);
                        break;

                    case WorkRuleType.FacilityAdmit:
                        include = (rule.FacilityID == chart.FacilityNumber &&
                                   rule.AdmitTypeID == chart.AdmitTypeID);
                        break;

                    case WorkRuleType.FacilityDept:
                        include = (rule.FacilityID == chart.FacilityNumber &&
                                   rule.DepartmentID == chart.DepartmentNumber);
                        break;

                    // An unknown rule type throws on the first chart, and no partial result is
                    // returned.
                    default:
                        throw new MedicalRecordsException("Invalid work rule type.");
                }

                if (include)
                {
                    retval.Add(chart);
                }
            }

            if (applySort == true)
            {
                retval.Sort(rule.SortType);
            }

            return retval;
        }

        /// <summary>
        /// Applies the sort.
        /// </summary>
        /// <param name="order">The order.</param>
        /// <returns>
        /// <see cref="ChartList"/>
        /// </returns>
        public ChartList ApplySort(WorkOrder order)
        {
            // The current list keeps its order; only the clone is sorted.
            ChartList retval = (ChartList)this.Clone();
            retval.Sort(order);
            return retval;
        }

        /// <summary>
        /// Gets the chart ids.
        /// </summary>
        /// <returns>
        /// List of the chart IDs
        /// </returns>
        public List<long> GetChartIDs()
        {
            return (from chart in this
                    select chart.ID).ToList();
        }

        #region Private Sort Methods

        /// <summary>
        /// Sorts object using the specified order
        /// </summary>
        /// <param name="order"><see cref="WorkOrder"/></param>
        private void Sort(WorkOrder order)
        {
            // A WorkOrder value with no case here leaves the order unchanged, and no error is
            // raised.
            switch (order)
            {
                case WorkOrder.FirstAvailable:
                    // List<T>.Sort is not stable, so charts that compare equal (same discharge
                    // date or length of stay) can come out in any order.
                    Sort(new FirstAvailableComparer());
                    break;
                case WorkOrder.OldestDischargeDate:
                    Sort(new OldestDischargeComparer());
                    break;
                case WorkOrder.LongestLengthOfStay:
                    Sort(new LongestLengthOfStayComparer());
                    break;
                case WorkOrder.ShortestLengthOfStay:
                    Sort(new ShortestLengthOfStayComparer());
                    break;

            }
        }

        /// <summary>
        /// Sorts newest discharge date first, with null charts placed last.
        /// </summary>
        private class FirstAvailableComparer : IComparer<Chart>
        {
            public int Compare(Chart x, Chart y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return 1;
                }


                if (y == null)
                {
                    return -1;
                }

                return -1 * DateTime.Compare(x.DischargeDate, y.DischargeDate);
            }
        }

        /// <summary>
        /// Sorts oldest discharge date first, with null charts placed first.
        /// </summary>
        private class OldestDischargeComparer : IComparer<Chart>
        {
            public int Compare(Chart x, Chart y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }


                if (y == null)
                {
                    return 1;
                }

                return DateTime.Compare(x.DischargeDate, y.DischargeDate);
            }
        }

        /// <summary>
        /// Sorts longest stay first. Null charts go first, so they come before every real chart.
        /// </summary>
        private class LongestLengthOfStayComparer : IComparer<Chart>
        {
            public int Compare(Chart x, Chart y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                // An equal LengthOfStay returns 0 here, and Sort may put those charts in either
                // order.
                if (x.LengthOfStay == y.LengthOfStay)
                {
                    return 0;
                }
                else if (x.LengthOfStay > y.LengthOfStay)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }

        /// <summary>
        /// Sorts shortest stay first, with null charts placed last.
        /// </summary>
        private class ShortestLengthOfStayComparer : IComparer<Chart>
        {
            public int Compare(Chart x, Chart y)
            {
                if (x == null && y == null)
                {
                    return 0;
                }

                if (x == null)
                {
                    return 1;
                }

                if (y == null)
                {
                    return -1;
                }

                if (x.LengthOfStay == y.LengthOfStay)
                {
                    return 0;
                }
                else if (x.LengthOfStay > y.LengthOfStay)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        }
        #endregion

        /// <summary>
        /// Remove chart objects that have a QueueID or CodingWorkflowQueueID = 0.
        /// This is to prevent returning the default chart for the current user's logged in facility.
        /// </summary>
        internal void RemoveDefaultCodingChart(Session session)
        {
            Chart chart = null;

            // Which queue column counts as "default" depends on whether the session runs workflow
            // coding.
            if (WorkflowUtility.IsWorkflowCodingSystem(session) == true)
            {
                chart = this.FirstOrDefault(c => c.CodingWorkflowQueueID == 0);
            }
            else
            {
                chart = this.FirstOrDefault(c => c.QueueID == 0);
            }

            // FirstOrDefault finds only the first match, so only one zero-queue chart is removed
            // per call.
            if (chart != null)
            {
                Remove(chart);
            }
        }

        /// <summary>
        /// Get a Chart List for a specific queue
        /// </summary>
        /// <param name="session">Session object from the WF application</param>
        /// <param name="queueID">foreign key to the queue table</param>
        /// <returns>A populated ChartList object</returns>
        public ChartList GetChartsByWFItemnum(Session session, long queueID)
        {
            ChartDataAccess ChartList = new ChartDataAccess(session);
            return ChartList.GetChartsByWFItemnum(queueID);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartList"/> class.
        /// </summary>
        /// <param name="charts">The charts.</param>
        /// <returns>
        /// <see cref="ChartList"/>
        /// </returns>
        public ChartList(System.Collections.Generic.IEnumerable<Chart> charts)
            : base(charts) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartList"/> class.
        /// </summary>
        /// <returns>
        /// <see cref="ChartList"/>
        /// </returns>
        public ChartList() { }

        #region ROI

        /// <summary>
        /// Gets a list of chart objects based on MRN number
        /// This method applies ROI security and returns only the charts authorized to this session user
        /// </summary>
        /// <param name="session">An active session object</param>
        /// <param name="mrnNumbers">Required: IList of Medical Record Numbers</param>
        /// <param name="securityApplied">True if Security was applied to remove unauthorized charts from the result set</param>
        /// <returns>ChartList object of the authorized charts</returns>
        public static ChartList GetROIAuthorizedChartsByMRN(Session session, IEnumerable<long> mrnNumbers, out bool securityApplied)
        {
            Guard.VerifyArgumentNotNull(mrnNumbers, "mpiNumbers");

            ChartDataAccess roiDA = new ChartDataAccess(session);

            ChartList roiCharts;

            // Every chart for the MRNs is loaded without security, then trimmed below. The caller
            // must not use the list before filtering.
            roiCharts = roiDA.GetChartsByMRNNoSecurity(mrnNumbers);

            //Remove unauthorized charts
            roiCharts.FilterROIAuthorizedCharts(session, out securityApplied);

            return roiCharts;
        }

        /// <summary>
        /// Gets a list of chart objects based on Chart ID
        /// This method applies ROI security and returns only the charts authorized to this session user
        /// </summary>
        /// <param name="session">An active session object</param>
        /// <param name="accountNumber">Required: Chart Account Number (The user facing account number that does not get mapped by TIW</param>
        /// <param name="securityApplied">True if Security was applied to remove unauthorized charts from the result set</param>
        /// <returns>ChartList object of the authorized charts</returns>
        public static ChartList GetROIAuthorizedChartsByChartNumber(Session session, string accountNumber, out bool securityApplied)
        {
            Guard.StringIsNotNullOrWhitespace(accountNumber, "accountNumber");

            // With case-insensitive chart fields, the lookup uses the upper-cased number.
            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableCaseInsensitiveChartFields)
            {
                accountNumber = accountNumber.ToUpper();
            }

            ChartList roiCharts;

            roiCharts = ChartIdentifier.FromChartIDNumberNoMRControlSys(session, accountNumber);

            //Remove unauthorized charts
            roiCharts.FilterROIAuthorizedCharts(session, out securityApplied);

            return roiCharts;
        }

        /// <summary>
        /// Filters out charts that the current users does not have access to. This method
        /// also checks for WorkList Authorization and works for default codin WF and 
        /// Code WF.
        /// </summary>
        /// <param name="session">The current user session</param>
        public void FilterROIAuthorizedCharts(Session session)
        {
            bool securityApplied;
            FilterROIAuthorizedCharts(session, out securityApplied);
        }

        /// <summary>
        /// Filters out charts that the current users does not have access to. This method
        /// also checks for WorkList Authorization and works for default codin WF and 
        /// Code WF.
        /// </summary>
        /// <param name="session">The current user session</param>
        /// <param name="securityApplied">outputs whether or not security was applied for restricted charts</param>
        public void FilterROIAuthorizedCharts(Session session, out bool securityApplied)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            // Stays false when every chart is authorized, and also when the list is empty.
            securityApplied = false;

            //get authorized faculties and charts
            ILookup<long, MedicalFacility> authorizedFacilities =
                MedicalFacility.GetAuthorizedFacilities(session).ToLookup(f => f.ID);

            ILookup<long, ChartAccess> facilityAccessCharts =
                ChartAccess.GetChartAccessForUser(session).ToLookup(p => p.ChartID);

            //collection of charts to exclude
            ChartList chartsToRemove = new ChartList();

            //Now Process the collection as necessary
            foreach (Chart chart in this)
            {
                bool userHasChartAccess = false;

                //faculty check
                // If we find the chart in the access table OR the chart is not confidential and associated to an authorized facility
                // then we don't need to filter. This check will work for both Default Coding WF and Code WF. We call up to the
                // code WF tables to check chart access and the call to default MR will timeout gracefully (empty list).
                if (facilityAccessCharts.Contains(chart.ID))
                {
                    userHasChartAccess = true;
                }
                else
                {
                    // Without a grant, VIP charts are always removed. Other charts need an
                    // authorized facility.
                    if (chart.IsVIP == false && authorizedFacilities.Contains(chart.FacilityNumber))
                    {
                        userHasChartAccess = true;
                    }
                }
                if (userHasChartAccess == false)
                {
                    securityApplied = true;
                    // Charts are collected and removed after the loop, because removing inside the
                    // foreach would invalidate the enumerator.
                    chartsToRemove.Add(chart);
                }
            }

            //remove the collected charts
            chartsToRemove.Action(c => Remove(c));
        }
        #endregion
    }
}
