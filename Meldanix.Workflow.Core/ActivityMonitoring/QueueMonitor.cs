/*
 * Reports on one workflow queue for monitoring: item counts grouped by entry date, keyword value
 * or assignee, keyword totals, item age counts, the oldest entry date, threshold properties and,
 * over a time window, ad hoc tasks and source and destination queues. The constructor resolves the
 * queue once and sets HasPermissions. The data-reading methods check that flag and return an empty
 * or default result when it is false; GetMonitoringProperties checks for a queue instead.
 * Item-based reports build a query over all work items, add display and sort columns, then walk
 * the sorted results in a loop that closes a group each time the label changes. Sums are kept in
 * three running totals, chosen by keyword data type, and CreateDataPointForSum turns them into a
 * MonitorDataPoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;
using Microsoft.Extensions.Logging;
using Meldanix.Workflow.Data;
using Meldanix.Core;
using Meldanix.Localization;
using Meldanix.Keywords;

namespace Meldanix.Workflow.Core.ActivityMonitoring
{
    /// <summary>
    /// Each instance holds one resolved queue, and every report runs against it with the session
    /// the instance was built with.
    /// </summary>
    public class QueueMonitor
    {
        private readonly Workflow.Providers.IQueueProvider _queueProvider;
        /// <summary>
        /// Source of the time-window reports: ad hoc tasks, source queues and destination queues.
        /// </summary>
        private readonly IMonitoringDataAccess _monitoringDataAccess;
        private readonly Meldanix.Core.Session _session;
        /// <summary>
        /// Null only when the permission-respecting constructor found no accessible queue; QueueID
        /// then reports -1.
        /// </summary>
        private readonly IQueue _queue;
        /// <summary>
        /// Set once in the constructor and read by every data-reading method except
        /// GetMonitoringProperties.
        /// </summary>
        private bool _hasPermissions;

        #region Public Instance Methods
        /// <summary>
        /// Respects permissions by default, so a queue the user cannot see gives an instance with
        /// HasPermissions false rather than an exception.
        /// </summary>
        public QueueMonitor(Meldanix.Core.Session session, long queueID)
            : this(session, queueID, true)
        {
            Shared.Guard.DoNotVerify(session);
            Shared.Guard.DoNotVerify(queueID);
        }

        /// <summary>
        /// respectPermissions chooses how the queue is looked up: true uses the session-based
        /// GetQueue, false looks the queue up by data source name, and then an unknown queue throws
        /// InvalidOperationException.
        /// </summary>
        public QueueMonitor(Meldanix.Core.Session session, long queueID, bool respectPermissions)
        {
            Shared.Guard.DoNotVerify(session);
            Shared.Guard.DoNotVerify(queueID);

            this._session = session;
            this._queueProvider = ServiceProvider.GetRequiredService<Workflow.Providers.IQueueProvider>();
            this._monitoringDataAccess = ServiceProvider.GetRequiredService<IMonitoringDataAccess>();

            if (respectPermissions)
            {
                // HasPermissions starts true and is cleared only when the user-scoped lookup
                // returns null; that failure is logged with the user and queue IDs, not thrown.
                this.HasPermissions = true;
                this._queue = ServiceProvider.GetRequiredService<Workflow.Providers.IQueueProvider>().GetQueue(session, queueID);
                if (this._queue == null)
                {
                    this.HasPermissions = false;
                    ErrorViewerWriter.Write(0, string.Format("User {0} does not have permission to monitor queue {1}", session.User.ID, queueID), LogLevel.Error);
                }
            }
            else
            {
                this.HasPermissions = true;
                // This lookup takes only the data source name, so no user check is applied, and a
                // missing queue is a hard error on this path.
                this._queue = _queueProvider.GetQueue(session.DataSourceName, queueID);

                if (this._queue == null)
                {
                    throw new InvalidOperationException(string.Format("Queue {0} is not valid for monitoring", queueID));
                }
            }
        }

        /// <summary>
        /// -1 stands for no resolved queue; GetAgeCount passes this value on to the data access.
        /// </summary>
        public long QueueID
        {
            get
            {
                if (this._queue == null)
                {
                    return -1;
                }
                else
                {
                    return this._queue.ID;
                }
            }
        }

        public bool HasPermissions
        {
            get { return this._hasPermissions; }
            private set { this._hasPermissions = value; }
        }

        /// <summary>
        /// Returns only the threshold properties whose value, read as a long with default 0, is
        /// above zero; missing, zero or negative settings are left out. E.g. QueueHighWaterMark 500
        /// and QueueLowWaterMark 0 give one entry, QueueHighWaterMark mapped to "500".
        /// </summary>
        internal Dictionary<string, string> GetMonitoringProperties()
        {
            var returnValue = new Dictionary<string, string>();

            string[] monitoringProperties = new[] { "QueueHighWaterMark", "QueueLowWaterMark",
                                                    "HighWaterMarkAlert", "LowWaterMarkAlert",
                                                    "DocAgeWarning", "DocAgeAlert", "DocAgeToleranceWarning", "DocAgeToleranceAlert",
                                                    "DocAgeUnitsWarning", "DocAgeUnitsAlert",
                                                    "MaxKWSumWarn", "MaxKWSumAlert", "KWSumKeywordType" };

            if (this._queue != null)
            {
                foreach (var propertyName in monitoringProperties)
                {
                    var propertyValue = this._queue.Properties.GetPropertyAsLong(propertyName, 0);
                    if (propertyValue > 0)
                    {
                        returnValue.Add(propertyName, propertyValue.ToString());
                    }
                }
            }
            
            return returnValue;
        }

        /// <summary>
        /// maximumAge is in minutes and the cutoff comes from the data source clock, not the local
        /// one: with data source time 10:00 and maximumAge 90 the cutoff is 08:30. Unity life cycle
        /// queues count through GenericWFDataAccess with the session; other queues use WFDataAccess
        /// by data source name.
        /// </summary>
        internal long GetAgeCount(long maximumAge)
        {
            Shared.Guard.DoNotVerify(maximumAge);
            long returnValue = 0;
            if (this.HasPermissions)
            {
                var dsDateTime = DataSource.GetDataSourceTime(this._session.DataSourceName);
                var age = dsDateTime.AddMinutes(-maximumAge);

                if (this._queue.IsUnityLifeCycle)
                {
                    var dataAccess = new GenericWFDataAccess(this._session);
                    returnValue = dataAccess.GetAgeCount(age, this.QueueID);
                }
                else
                {
                    var dataAccess = new WFDataAccess(this._session.DataSourceName);
                    returnValue = dataAccess.GetAgeCount(age, this.QueueID);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sorts all work items by entry date, takes the first one and formats its date with
        /// ToShortDateString, which drops the time. Returns an empty string without permission, on
        /// an empty queue or when that item has no entry date.
        /// </summary>
        internal string GetOldestArrivalTime()
        {
            var returnValue = "";

            if (this.HasPermissions)
            {
                var query = new WorkItemQueryImplWrapper(this._session, _queue, new Workflow.WorkItemQuery.QueueQuerySettings() { ListType = QueueQueryListType.All });
                query.AddDisplayAttribute(DisplayItemAttribute.EntryDate);
                query.AddSortAttribute(DisplayItemAttribute.EntryDate);

                using (var sortQueueWorkItems = _queue.GetWorkItems(this._session, query))
                {
                    // Only the first item of the sort is read, and the cursor is disposed right
                    // after.
                    if (sortQueueWorkItems.MoveNext())
                    {
                        var wi = sortQueueWorkItems.Current;
                        if (wi != null && wi["EntryDate"] != null)
                        {
                            returnValue = ((DateTime)wi["EntryDate"]).ToShortDateString();
                        }
                    }
                }
            }

            return returnValue;
        }
        
        /// <summary>
        /// Counts work items per group. Returns an empty list without permission, and also for
        /// keyword grouping on a Unity life cycle queue whose items are neither Activity nor
        /// UserTask. Assignee counts come from GetMonitoringItemsAssignedTo. The other two modes
        /// rely on the query sorting by the grouping column so that equal labels arrive next to
        /// each other.
        /// </summary>
        public List<MonitorDataPoint> GetMonitoringItems(MonitorGroupBy monitorGroupBy, long keywordTypeID)
        {
            Shared.Guard.DoNotVerify(keywordTypeID);
            var monitoringItems = new List<MonitorDataPoint>();
            if (this.HasPermissions)
            {
                if (monitorGroupBy == MonitorGroupBy.keywordValue && this._queue != null && this._queue.IsUnityLifeCycle
                    && this._queue.WorkItemType != WorkItemType.Activity && this._queue.WorkItemType != WorkItemType.UserTask)
                {
                    return monitoringItems; //10.2.0.287 - cannot group keywords in non-work item queues
                }

                //get documents in the queue
                var query = new WorkItemQueryImplWrapper(this._session, _queue, new Workflow.WorkItemQuery.QueueQuerySettings() { ListType = QueueQueryListType.All });
                    
                if (monitorGroupBy == MonitorGroupBy.assignedTo)
                {
                    GetMonitoringItemsAssignedTo(ref query, ref monitoringItems);
                    return monitoringItems;
                }

                if (monitorGroupBy == MonitorGroupBy.keywordValue)
                {
                    //Check to see if it's a Float type, which can't be a group by item
                    IKeywordType keytype = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(this._session.DataSourceName).Find(keywordTypeID);
                    if (keytype.DataType == KeywordDataType.Float)
                    {
                        throw new Exception("Cannot group by float data type");
                    }
                    
                    // The keyword is the only display item, which the loop below reads with
                    // DisplayItems.First().
                    query.AddDisplayKeywordType(keywordTypeID);
                    query.AddSortKeywordType(keywordTypeID);
                }
                else if (monitorGroupBy == MonitorGroupBy.entryDate)
                {
                    // Entry date is shown and sorted; the loop then groups by the short date
                    // string, so items from the same day fall into one group.
                    query.AddDisplayAttribute(DisplayItemAttribute.EntryDate);
                    query.AddSortAttribute(DisplayItemAttribute.EntryDate);
                }

                using (var queueDocuments = _queue.GetWorkItems(this._session, query))
                {
                    var tempCounter = 0;
                    string tempLabel = "";
                    var firstPass = true;

                    // Control-break loop. With sorted labels A, A, B: the first A sets tempLabel
                    // to A with count 1, the second A makes the count 2, B differs so (A, 2) is
                    // emitted and counting restarts at B with 1, and after the loop (B, 1) is
                    // emitted. Items with an empty label are skipped and counted nowhere.
                    while (queueDocuments.MoveNext())
                    {
                        string currentItemValueString = string.Empty;

                        if (monitorGroupBy == MonitorGroupBy.entryDate)
                        {
                            var wi = queueDocuments.Current;
                            if (wi != null && wi["EntryDate"] != null)
                            {
                                currentItemValueString = ((DateTime)wi["EntryDate"]).ToShortDateString();
                            }
                        }
                        else
                        {
                            // For keyword grouping the first display item is the keyword column
                            // added above.
                            currentItemValueString = queueDocuments.Current.DisplayItems.First().Value;
                        }

                        if (currentItemValueString != string.Empty)
                        {
                            // A new label after the first counted item closes the previous group;
                            // the first item itself only sets the label.
                            if ((currentItemValueString != tempLabel) && (!firstPass))
                            {
                                var newPoint = new MonitorDataPoint(tempLabel, tempCounter);
                                monitoringItems.Add(newPoint);
                                tempLabel = currentItemValueString;
                                tempCounter = 1;
                            }
                            else
                            {
                                if (firstPass)
                                {
                                    tempLabel = currentItemValueString;
                                }

                                tempCounter++;
                                firstPass = false;
                            }
                        }
                    }

                    // firstPass still true means no item had a label, so no point is added and the
                    // list stays empty.
                    if (!firstPass)
                    {
                        var newPoint = new MonitorDataPoint(tempLabel, tempCounter);
                        monitoringItems.Add(newPoint);
                    }
                }
            }

            return monitoringItems;
        }

        /// <summary>
        /// Totals one keyword over all items in the queue. Returns null without permission, for a
        /// Unity life cycle queue whose items are neither Activity nor UserTask, or when the queue
        /// has no items. The keyword type is read from each display item, and the last one seen
        /// decides which total CreateDataPointForSum uses.
        /// </summary>
        internal MonitorDataPoint GetKeywordSum(long keywordTypeID)
        {
            Shared.Guard.DoNotVerify(keywordTypeID);
            MonitorDataPoint answer = null;
            if (this.HasPermissions)
            {
                if (this._queue != null && this._queue.IsUnityLifeCycle && this._queue.WorkItemType != WorkItemType.Activity
                    && this._queue.WorkItemType != WorkItemType.UserTask)
                {
                    return answer; //10.2.0.287 - cannot display keywords in non-work item queues
                }

                var query = new WorkItemQueryImplWrapper(this._session, _queue, new Workflow.WorkItemQuery.QueueQuerySettings() { ListType = QueueQueryListType.All });
                query.AddDisplayKeywordType(keywordTypeID);

                using (var queueDocuments = _queue.GetWorkItems(this._session, query))
                {
                    long longsum = 0;
                    // Starts empty here; AddKeywordToStringSum parses an empty total as 0, and
                    // CreateDataPointForSum reads an empty date total as 0.
                    string stringsum = "";
                    decimal decimalsum = 0;
                    IKeywordType kt = null;
                    while (queueDocuments.MoveNext())
                    {
                        var valueItem = queueDocuments.Current.DisplayItems.First();
                        kt = valueItem.KeywordType;
                        string strValue = GetKeywordValueAsString(valueItem, kt);
                        AddKeywordToSum(kt, strValue, ref decimalsum, ref longsum, ref stringsum);
                    }

                    // If the queue is empty, kt is still null and the answer stays null.
                    if (kt != null)
                    {
                        answer = CreateDataPointForSum(kt, decimalsum, longsum, stringsum);  
                    }
                }
            }

            return answer;
        }
        
        /// <summary>
        /// Sums the totalBy keyword per group. The total keyword is added first, so the loop reads
        /// it as DisplayItems.First(). A second display item, when present, holds the group value:
        /// a different group keyword or the entry date. Returned points carry the group as Label
        /// and the formatted total as FormattedValue.
        /// </summary>
        public List<MonitorDataPoint> GetMonitoringKeywordSum(MonitorGroupBy monitorGroupBy, long groupByKeyTypeID, long totalByKeyTypeID)
        {
            Shared.Guard.DoNotVerify(groupByKeyTypeID);
            Shared.Guard.DoNotVerify(totalByKeyTypeID);

            var monitoringItems = new List<MonitorDataPoint>();
            if (this.HasPermissions)
            {
                //get documents in the queue
                var totalKeyType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(this._session.DataSourceName).Find(totalByKeyTypeID);

                // The queue-type restriction applies when grouping by keyword or when the total
                // keyword type exists; grouping by date or assignee with an unknown total type
                // skips it.
                if (monitorGroupBy == MonitorGroupBy.keywordValue || totalKeyType != null)
                {
                    if (this._queue != null && this._queue.IsUnityLifeCycle && this._queue.WorkItemType != WorkItemType.Activity
                        && this._queue.WorkItemType != WorkItemType.UserTask)
                    {
                        return monitoringItems; //10.2.0.287 - cannot group or total keywords in non-work item queues
                    }
                }

                var query = new WorkItemQueryImplWrapper(this._session, _queue, new Workflow.WorkItemQuery.QueueQuerySettings() { ListType = QueueQueryListType.All });
                query.AddDisplayKeywordType(totalByKeyTypeID);

                if (monitorGroupBy == MonitorGroupBy.assignedTo)
                {
                    // Assignee grouping collects values per assignee instead of walking a sorted
                    // list.
                    GetMonitoringKeywordSumAssignedTo(ref query, ref monitoringItems);
                    return monitoringItems;
                }
                
                if (monitorGroupBy == MonitorGroupBy.keywordValue)
                {
                    //Cannot group by float keywords
                    var groupKeyType = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(this._session.DataSourceName).Find(groupByKeyTypeID);
                    if (groupKeyType.DataType == KeywordDataType.Float)
                    {
                        throw new Exception("Cannot group by float data type");
                    }
                    
                    // When group and total use the same keyword only one display column exists,
                    // and the loop then uses that column as the group value too.
                    if (totalByKeyTypeID != groupByKeyTypeID) //don't add same keywordtype twice
                    { 
                        query.AddDisplayKeywordType(groupByKeyTypeID);
                        query.AddSortKeywordType(groupByKeyTypeID);
                    }
                    else
                    { 
                        query.AddSortKeywordType(totalByKeyTypeID);
                    }
                }
                else if (monitorGroupBy == MonitorGroupBy.entryDate)
                {
                    query.AddDisplayAttribute(DisplayItemAttribute.EntryDate);
                    query.AddSortAttribute(DisplayItemAttribute.EntryDate);
                }
                                
                using (var queueDocuments = _queue.GetWorkItems(this._session, query))
                {
                    var tempLabel = string.Empty;
                    bool firstPass = true;

                    long longsum = 0;
                    string stringsum = "0";
                    decimal decimalsum = 0;
                    IKeywordType kt = null;
                    while (queueDocuments.MoveNext())
                    {
                        var valueItem = queueDocuments.Current.DisplayItems.First();
                        // Falls back to the total item when there is only one display column.
                        var groupItem = queueDocuments.Current.DisplayItems.Count() > 1 ? queueDocuments.Current.DisplayItems.ElementAt(1) : valueItem;
                       
                        // Items with an empty group value are left out of every total.
                        if (groupItem.Value == string.Empty)
                        {
                            continue;
                        }

                        kt = valueItem.KeywordType;
                        string strValue = groupItem.Value;

                        if (monitorGroupBy == MonitorGroupBy.entryDate)
                        {
                            // Entry dates are reduced to the day so items from the same day share
                            // a label; this needs the value to parse as a DateTime.
                            strValue = DateTime.Parse(strValue).ToShortDateString();
                        }

                        // On a label change the totals so far belong to tempLabel. The point is
                        // built, its formatted total moves from Label to FormattedValue, Label is
                        // set to the group, and the totals are reset before the current item is
                        // added. E.g. values 2 and 3 under X, then 5 under Y, give (X, 5) and (Y,
                        // 5).
                        if ((strValue != tempLabel) && (!firstPass))
                        {
                            var newPoint = CreateDataPointForSum(kt, decimalsum, longsum, stringsum);
                            newPoint.FormattedValue = newPoint.Label;
                            newPoint.Label = tempLabel;
                            monitoringItems.Add(newPoint);

                            tempLabel = strValue;
                            longsum = 0;
                            stringsum = "0";
                            decimalsum = 0;
                        }
                        else
                        {
                            if (firstPass)
                            {
                                tempLabel = strValue;
                            }
                            firstPass = false;
                        }

                        // Added after the group check, so the current item counts toward its own
                        // group and not the one just closed.
                        string currItemKeyValue = GetKeywordValueAsString(valueItem, kt);
                        AddKeywordToSum(kt, currItemKeyValue, ref decimalsum, ref longsum, ref stringsum);
                    }

                    // Closes the last group; skipped when no item had a group value.
                    if (!firstPass)
                    {
                        var newPoint = CreateDataPointForSum(kt, decimalsum, longsum, stringsum);
                        newPoint.FormattedValue = newPoint.Label;
                        newPoint.Label = tempLabel;
                        monitoringItems.Add(newPoint);
                    }
                }
            }

            return monitoringItems;
        }

        /// <summary>
        /// The window start comes from GetMinTime on the data source clock, and the data access
        /// does the counting; the result is empty without permission.
        /// </summary>
        internal Dictionary<ITaskList, long> GetAdhocTasksPerformed(TimeFrameUnits units, long timeFrame)
        {
            Shared.Guard.DoNotVerify(timeFrame);
            var returnValue = new Dictionary<ITaskList, long>();

            if (this.HasPermissions)
            {
                //get the minimum datetime for the timeframe
                var minTime = GetMinTime(units, timeFrame);

                returnValue = this._monitoringDataAccess.GetAdhocTasksPerformed(this._session.DataSourceName, this._queue.ID, minTime);
            }

            return returnValue;
        }

        /// <summary>
        /// Same window rule as GetAdhocTasksPerformed, asking for the queues the items came from.
        /// </summary>
        internal Dictionary<IQueue, long> GetSourceQueues(TimeFrameUnits units, long timeFrame)
        {
            Shared.Guard.DoNotVerify(timeFrame);
            var returnValue = new Dictionary<IQueue, long>();

            if (this.HasPermissions)
            {
                //get the minimum datetime for the timeframe
                var minTime = GetMinTime(units, timeFrame);

                returnValue = this._monitoringDataAccess.GetDocumentSourceQueues(this._session.DataSourceName, this._queue.ID, minTime);
            }

            return returnValue;
        }

        /// <summary>
        /// Same window rule, asking for the queues the items went to; without permission it returns
        /// an empty dictionary early.
        /// </summary>
        internal Dictionary<IQueue, long> GetDestinationQueues(TimeFrameUnits units, long timeFrame)
        {
            Shared.Guard.DoNotVerify(timeFrame);
            if (!this.HasPermissions)
            {
                return new Dictionary<IQueue, long>();
            }
            //get the minimum datetime for the timeframe
            var minTime = this.GetMinTime(units, timeFrame);
            return this._monitoringDataAccess.GetDocumentDestinationQueues(this._session.DataSourceName, this._queue.ID, minTime);
        }
        #endregion

        #region Private Instance Methods
        /// <summary>
        /// Counts items per assignee name from GetAssignmentNames. An item with several assignees
        /// is counted once under each, so the counts can add up to more than the item count. An
        /// item with none goes under the localized unassigned label.
        /// </summary>
        private void GetMonitoringItemsAssignedTo(ref WorkItemQueryImplWrapper query, ref List<MonitorDataPoint> monitoringItems)
        {
            Shared.Guard.DoNotVerify(query);
            Shared.Guard.DoNotVerify(monitoringItems);
            var monitoringItemsDict = new Dictionary<string, int>();

            const string unassignedKeyValue = "STR_RC_UNASSIGNED";
            string unassignedValue = Strings.GetString(unassignedKeyValue);
            
            // Seeded at 0 so the increment below never meets a missing key; removed afterwards if
            // it stays 0.
            monitoringItemsDict[unassignedValue] = 0;
            
            using (var queueDocuments = _queue.GetWorkItems(this._session, query))
            {
                while (queueDocuments.MoveNext())
                {
                    var currentItems = new List<string>(this._queue.GetAssignmentNames(this._session, queueDocuments.Current));
                    if (currentItems.HasItems())
                    {
                        foreach (var currentItem in currentItems)
                        {
                            if (monitoringItemsDict.ContainsKey(currentItem))
                            {
                                monitoringItemsDict[currentItem]++;
                            }
                            else
                            {
                                monitoringItemsDict[currentItem] = 1;
                            }
                        }
                    }
                    else
                    {
                        monitoringItemsDict[unassignedValue]++;
                    }
                }

                //if nothing is unassigned, don't display it
                if (monitoringItemsDict[unassignedValue] == 0)
                {
                    monitoringItemsDict.Remove(unassignedValue);
                }
            }

            // Each remaining name becomes one point with its count.
            foreach (var label in monitoringItemsDict.Keys)
            {
                var newPoint = new MonitorDataPoint(label, monitoringItemsDict[label]);
                monitoringItems.Add(newPoint);
            }
        }

        /// <summary>
        /// Groups the total keyword's display item by assignee, then sums each group. An item with
        /// several assignees adds its value to each of them; items with none go under the localized
        /// unassigned label.
        /// </summary>
        private void GetMonitoringKeywordSumAssignedTo(ref WorkItemQueryImplWrapper query, ref List<MonitorDataPoint> monitoringItems)
        {
            Shared.Guard.DoNotVerify(query);
            Shared.Guard.DoNotVerify(monitoringItems);

            var docsPerItem = new Dictionary<string, List<IWorkItemDisplayItem>>();

            const string unassignedKeyValue = "STR_RC_UNASSIGNED";
            string unassignedValue = Strings.GetString(unassignedKeyValue);

            docsPerItem[unassignedValue] = new List<IWorkItemDisplayItem>();

            using (var queueDocuments = _queue.GetWorkItems(this._session, query))
            {
                while (queueDocuments.MoveNext())
                {
                    // The query holds only the total keyword as a display item, so the first item
                    // is its value.
                    var valueItem = queueDocuments.Current.DisplayItems.First();
                    var currentItems = new List<string>(this._queue.GetAssignmentNames(this._session, queueDocuments.Current));
                    if (currentItems.HasItems())
                    {
                        foreach (var currentItem in currentItems)
                        {
                            if (docsPerItem.ContainsKey(currentItem))
                            {
                                docsPerItem[currentItem].Add(valueItem);
                            }
                            else
                            {
                                var newDocList = new List<IWorkItemDisplayItem>();
                                newDocList.Add(valueItem);
                                docsPerItem[currentItem] = newDocList;
                            }
                        }
                    }
                    else
                    {
                        docsPerItem[unassignedValue].Add(valueItem);
                    }
                }

                //if nothing is unassigned, don't display it
                if (docsPerItem[unassignedValue].Count == 0)
                {
                    docsPerItem.Remove(unassignedValue);
                }
            }

            // Every list left here has at least one item, because an empty unassigned list was
            // removed, so kt is set and each assignee yields a point.
            foreach (var label in docsPerItem.Keys)
            {
                long longsum = 0;
                string stringsum = "0";
                decimal decimalsum = 0;
                IKeywordType kt = null;
                foreach (var valueItem in (docsPerItem[label]))
                {
                    kt = valueItem.KeywordType;
                    string strValue = GetKeywordValueAsString(valueItem, kt);
                    AddKeywordToSum(kt, strValue, ref decimalsum, ref longsum, ref stringsum);
                }
                if (kt != null)
                {
                    var newPoint = CreateDataPointForSum(kt, decimalsum, longsum, stringsum);
                    newPoint.FormattedValue = newPoint.Label;
                    newPoint.Label = label;
                    monitoringItems.Add(newPoint);
                }
            }
        }

        /// <summary>
        /// Start of a look-back window on the data source clock. timeFrame is negated and added in
        /// the given unit, so hours with 3 at 14:00 gives 11:00. today ignores timeFrame and
        /// returns midnight of the data source date, and any other unit leaves the current time.
        /// </summary>
        private DateTime GetMinTime(TimeFrameUnits units, long timeFrame)
        {
            Shared.Guard.DoNotVerify(timeFrame);
            var returnValue = DataSource.GetDataSourceTime(this._session.DataSourceName);
            var timeFrameLong = -1 * timeFrame;

            switch (units)
            {
                case TimeFrameUnits.days:
                    returnValue = returnValue.AddDays(timeFrameLong);
                    break;
                case TimeFrameUnits.hours:
                    returnValue = returnValue.AddHours(timeFrameLong);
                    break;
                case TimeFrameUnits.minutes:
                    returnValue = returnValue.AddMinutes(timeFrameLong);
                    break;
                case TimeFrameUnits.today:
                    returnValue = returnValue.Date;
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Currency values are read as a typed decimal and turned into text with ToString. Every
        /// other type returns the raw display text, with null turned into an empty string so that
        /// AddKeywordToSum skips it.
        /// </summary>
        private string GetKeywordValueAsString(IWorkItemDisplayItem item, IKeywordType keyType)
        {
            Shared.Guard.DoNotVerify(item);
            Shared.Guard.DoNotVerify(keyType);
            if (item == null)
            {
                return "";
            }

            if (keyType.DataType == KeywordDataType.Currency)
            {
                return item.GetValue<decimal>().ToString();
            }
            else
            {
                if (item.Value == null)
                {
                    return "";
                }
                return item.Value;
            }
        }

        /// <summary>
        /// Sends one value to the running total for its data type: Number and Currency to
        /// decimalsum, the date and time types to stringsum, and Long to longsum. Other data types,
        /// a null type and empty values change nothing. Callers keep all three totals and let
        /// CreateDataPointForSum pick the one that matches the type.
        /// </summary>
        private void AddKeywordToSum(IKeywordType keyType, string keyValue, ref decimal decimalsum, ref long longsum, ref string stringsum)
        {
            Shared.Guard.DoNotVerify(keyType);
            Shared.Guard.DoNotVerify(keyValue);
            Shared.Guard.DoNotVerify(decimalsum);
            Shared.Guard.DoNotVerify(longsum);
            Shared.Guard.DoNotVerify(stringsum);

            //long sum = 0, string sum = "0", decimal sum = 0
            if (keyType == null || string.IsNullOrEmpty(keyValue))
            {
                return;
            }

            KeywordDataType datatype = keyType.DataType;
            switch (datatype)
            {
                case KeywordDataType.Number:
                case KeywordDataType.Currency:
                    decimalsum = AddKeywordToDecimalSum(decimalsum, keyType, keyValue);
                    break;
                case KeywordDataType.Date:
                case KeywordDataType.DateTime:
                case KeywordDataType.TimeOnly:
                case KeywordDataType.Time:
                    stringsum = AddKeywordToStringSum(stringsum, keyType, keyValue);
                    break;
                case KeywordDataType.Long:
                    longsum = AddKeywordToLongSum(longsum, keyType, keyValue);
                    break;
            }
        }

        /// <summary>
        /// A value that does not parse leaves toAdd at 0 and adds nothing: sum 10.5 with "2.25"
        /// gives 12.75, and with "abc" it stays 10.5. Parsing uses the current culture's number
        /// format.
        /// </summary>
        private decimal AddKeywordToDecimalSum(decimal sum, IKeywordType keyType, string keyValue)
        {
            Shared.Guard.DoNotVerify(sum);
            Shared.Guard.DoNotVerify(keyType);
            Shared.Guard.DoNotVerify(keyValue);
            decimal toAdd;
            if ((keyType.DataType == KeywordDataType.Number) || (keyType.DataType == KeywordDataType.Currency))
            {
                decimal.TryParse(keyValue, out toAdd);
            }
            else
            {
                throw new Exception("Invalid keyword data type!");
            }

            return sum + toAdd;
        }

        /// <summary>
        /// Same rule for Long keywords: unparsable text adds 0, so "7" onto 5 gives 12.
        /// </summary>
        private long AddKeywordToLongSum(long sum, IKeywordType keyType, string keyValue)
        {
            Shared.Guard.DoNotVerify(sum);
            Shared.Guard.DoNotVerify(keyType);
            Shared.Guard.DoNotVerify(keyValue);
            long toAdd;

            if (keyType.DataType == KeywordDataType.Long)
            {
                long.TryParse(keyValue, out toAdd);
            }
            else
            {
                throw new Exception("Invalid keyword data type!");
            }
            return toAdd + sum;
        }

        /// <summary>
        /// Keeps the running total as text. The total and the new value are both parsed as long,
        /// each counting as 0 when it does not parse, and the sum goes back as a string, so "4"
        /// onto "3" gives "7".
        /// </summary>
        private string AddKeywordToStringSum(string sum, IKeywordType keyType, string keyValue)
        {
            Shared.Guard.DoNotVerify(sum);
            Shared.Guard.DoNotVerify(keyType);
            Shared.Guard.DoNotVerify(keyValue);
            if ((keyType.DataType == KeywordDataType.Date) || (keyType.DataType == KeywordDataType.DateTime)
                || (keyType.DataType == KeywordDataType.TimeOnly) || (keyType.DataType == KeywordDataType.Time))
            {
                long toAdd, temp;
                long.TryParse(keyValue, out toAdd);
                long.TryParse(sum,out temp);
                return (temp + toAdd).ToString();
            }
            else
            {
                throw new Exception("Invalid keyword data type!");
            }
        }

        /// <summary>
        /// Builds the point from the total that matches the keyword's data type; a type outside the
        /// switch leaves Value at the point's default. Label is the currency-formatted decimal
        /// total for Currency and Value's text otherwise. The grouping callers move this Label to
        /// FormattedValue.
        /// </summary>
        private MonitorDataPoint CreateDataPointForSum(IKeywordType keyType, decimal decimalsum, long longsum, string stringsum)
        {
            Shared.Guard.DoNotVerify(keyType);
            Shared.Guard.DoNotVerify(decimalsum);
            Shared.Guard.DoNotVerify(longsum);
            Shared.Guard.DoNotVerify(stringsum);
            if (keyType == null)
            {
                throw new Exception("Invalid keyword type!");
            }

            var answer = new MonitorDataPoint();
            KeywordDataType datatype = keyType.DataType;
            switch (datatype)
            {
                case KeywordDataType.Long:
                    answer.Value = longsum;
                    break;
                case KeywordDataType.Date:
                case KeywordDataType.DateTime:
                case KeywordDataType.TimeOnly:
                case KeywordDataType.Time:
                    // An empty date total, such as GetKeywordSum's starting "", reads as 0 instead
                    // of reaching Convert.ToInt64.
                    if (StringUtils.IsNullOrEmpty(stringsum))
                    {
                        answer.Value = 0;
                    }
                    else
                    {
                        answer.Value = Convert.ToInt64(stringsum);
                    }
                    break;
                case KeywordDataType.Number:
                case KeywordDataType.Currency:
                    answer.Value = decimalsum;
                    break;
            }
            if (keyType.DataType == KeywordDataType.Currency)
            {
                // The cast assumes the keyword type is a concrete Meldanix.Common.Core.Keywords.KeywordType. Any
                // other implementation throws InvalidCastException.
                var currencyFormatData = ((Meldanix.Common.Core.Keywords.KeywordType)keyType).GetCurrencyFormat(this._session);
                answer.Label = CurrencyFormatUtility.GetString(currencyFormatData, decimalsum);
            }
            else
            {
                answer.Label = answer.Value.ToString();
            }
            return answer;
        }
        #endregion
    }
}
