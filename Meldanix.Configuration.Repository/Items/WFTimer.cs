/*
 * Wraps one lctimer data row as a workflow timer that belongs to a life cycle. It turns the row's
 * packed flags column and its days, hours and minutes columns into typed settings: timer type,
 * duration and unit, time of day, run days and options. Property setters write straight into the
 * row, raise property-change events and start OnModifiedAsync without awaiting it; the
 * OnModifiedExistingItemOverrideAsync override answers that with an UpdateTimerCommand. Each timer
 * owns one child task list, which InitializeAsync creates for unsaved timers, and a lazily built
 * execution-window list that a change callback keeps in step with the lctimerschedule rows. Other
 * members copy a timer into another life cycle, remap database IDs after a save, validate
 * settings, compare timers for diff and build the configuration report.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Commands.Workflow;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Diff;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>Represents a workflow timer in the repository.</summary>
    [RepositoryItem(RepositoryItemType.Timer)]
    [RepositoryItemScopedTo(RepositoryItemType.LifeCycle)]
    public class WFTimer : RepositoryItem<lctimer>, ILifeCycleScope, IConfigReportItem, IItemDocumentation, IItemConfigVersion
    {
        /// <summary>
        /// Define all properties or extension methods needed for this life cycle item to be generically accessed.
        /// </summary>
        #region Property Bag Items

        /// <summary>Event args for binding; useful for implementing INotifyPropertyChanged.</summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Creates a new BindingEventArgs.
            /// </summary>
            public BindingEventArgs()
                : base()
            {
            }

            /// <summary>
            /// All property bag items of a life cycle scope should be defined here.
            /// </summary>
            #region Property Bag Items

            public static readonly PropertyChangedEventArgs ContentTypeID = PropertyHelper.CreateEventArg((WFTimer o) => o.ContentTypeID);
            /// <summary>
            /// Each field is built once from a property lambda and passed to OnPropertyChanged or
            /// the SetData helpers so that bindings receive the property name. Some setters raise a
            /// field that names a broader property; for example, every ExecuteOnDays day setter
            /// raises ExecuteOnCertainDays.
            /// </summary>
            public static readonly PropertyChangedEventArgs TimerType = PropertyHelper.CreateEventArg((WFTimer o) => o.TimerType);
            public static readonly PropertyChangedEventArgs AtCertainTime = PropertyHelper.CreateEventArg((WFTimer o) => o.AtCertainTime);
            public static readonly PropertyChangedEventArgs Duration = PropertyHelper.CreateEventArg((WFTimer o) => o.Duration);
            public static readonly PropertyChangedEventArgs DurationType = PropertyHelper.CreateEventArg((WFTimer o) => o.DurationType);
            public static readonly PropertyChangedEventArgs FirstDocumentOnly = PropertyHelper.CreateEventArg((WFTimer o) => o.FirstDocumentOnly);
            public static readonly PropertyChangedEventArgs LogStartStop = PropertyHelper.CreateEventArg((WFTimer o) => o.LogStartStop);
            public static readonly PropertyChangedEventArgs RespectQueueSortOrder = PropertyHelper.CreateEventArg((WFTimer o) => o.RespectQueueSortOrder);
            public static readonly PropertyChangedEventArgs UseExecutionWindows = PropertyHelper.CreateEventArg((WFTimer o) => o.UseExecutionWindows);
            public static readonly PropertyChangedEventArgs StopWhenExecutionWindowEnds = PropertyHelper.CreateEventArg((WFTimer o) => o.StopWhenExecutionWindowEnds);
            public static readonly PropertyChangedEventArgs ExecutionWindows = PropertyHelper.CreateEventArg((WFTimer o) => o.ExecutionWindows);
            public static readonly PropertyChangedEventArgs ExecuteOnCertainDays = PropertyHelper.CreateEventArg((WFTimer o) => o.ExecuteOnCertainDays);
            public static readonly PropertyChangedEventArgs RespectOwnership = PropertyHelper.CreateEventArg((WFTimer o) => o.RespectOwnership);
            public static readonly PropertyChangedEventArgs IsRuleQueueTimer = PropertyHelper.CreateEventArg((WFTimer o) => o.IsRuleQueueTimer);
            /// <summary>
            /// Raised by OnAddedOrRemovedFromQueue, so bindings fetch a fresh NotifyTaskCompletion
            /// and recount the parents.
            /// </summary>
            public static readonly PropertyChangedEventArgs IsUsedInMultipleLocationsAsync = PropertyHelper.CreateEventArg((WFTimer o) => o.IsUsedInMultipleLocationsAsync);
            public static readonly PropertyChangedEventArgs IsUnitySchedulerTimer = PropertyHelper.CreateEventArg((WFTimer o) => o.IsUnitySchedulerTimer);
            public static readonly PropertyChangedEventArgs IsUnityTaskAfterTimeInQueue = PropertyHelper.CreateEventArg((WFTimer o) => o.IsUnityTaskAfterTimeInQueue);
            /// <summary>
            /// Raised when IsUnitySchedulerTimer is set and again after each repository save in
            /// OnRepositorySavedOverrideAsync.
            /// </summary>
            public static readonly PropertyChangedEventArgs WasUnitySchedulerTimerAsync = PropertyHelper.CreateEventArg((WFTimer o) => o.WasUnitySchedulerTimerAsync);


            #endregion
        }

        // timernum, timername
        private static readonly Func<lctimer, long> fnGetID = (o => o.timernum);

        /// <summary>
        /// These four delegates give the base class get and set access to the ID and name columns
        /// of the lctimer row. The constructor pairs them with the TIMERNUM and TIMERNAME column
        /// constants.
        /// </summary>
        private static readonly Action<lctimer, long> fnSetID = (o, v) => o.timernum = v;

        private static readonly Func<lctimer, string> fnGetName = (o => o.timername);

        private static readonly Action<lctimer, string> fnSetName = (o, v) => o.timername = v;


        #endregion

        /// <summary>
        /// Use RepositoryItemFactory.CreateAsync to create this item.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WFTimer(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData, lctimer.Columns.TIMERNUM, lctimer.Columns.TIMERNAME, fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// Gets the task list of this timer asynchronously.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The task list, or null if there isn't one.</returns>
        public async Task<WFTaskList> GetTaskListAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken))
        {
            // Only the first child under the Timer.TaskList relationship key is returned.
            // FirstOrDefault yields null when there is none, and CopyAsync, GetDiffChildrenAsync,
            // OnBeforeSerializeAsync and the report code all check for that.
            return (await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Timer.TaskList, cancellation).ConfigureAwait(false)).FirstOrDefault();
        }

        /// <summary>The parent life cycle for this scoped workflow item</summary>
        public WFLifeCycle LifeCycle
        {
            get
            {
                // No value is cached here, so every read calls WFLifeCycle.FromID again;
                // ContentTypeID reads it up to twice per call.
                return WFLifeCycle.FromID(Repository, LifeCycleID);
            }
        }

        /// <summary>
        /// Gets the life cycle parent asynchronously.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The parent life cycle for this scoped workflow item.</returns>
        public Task<WFLifeCycle> GetLifeCycleAsync(System.Threading.CancellationToken cancellation = default(System.Threading.CancellationToken))
        {
            // Async counterpart of LifeCycle, used by GetDurationTypeAsync, InitializeAsync and
            // the report code so they can await the lookup instead of blocking.
            return WFLifeCycle.FromIDAsync(Repository, LifeCycleID, cancellation);
        }

        /// <summary>The parent life cycle ID</summary>
        public ItemID LifeCycleID { get { return GetDataObjectPropertyAsItemID(RepositoryItemType.LifeCycle, dataObject.scope); } }

        /// <summary>The content type ID</summary>
        public ItemID ContentTypeID
        {
            get
            {
                // The life cycle's content type decides which item type the stored itemtypenum is
                // resolved as; a missing life cycle counts as Unassigned, which maps to Document.
                var workItemType = LifeCycle == null ? WorkItemType.Unassigned : LifeCycle.ContentType;
                RepositoryItemType itemNumberType = RepositoryItemType.None;
                // Example: in a Folder life cycle with itemtypenum 12, the number 12 is resolved
                // as a FolderType item. A content type not named in the switch leaves None, so the
                // getter returns All whatever is stored.
                switch (workItemType)
                {
                    case WorkItemType.Unassigned:
                        itemNumberType = RepositoryItemType.Document;
                        break;
                    case WorkItemType.Document:
                        itemNumberType = RepositoryItemType.DocumentType;
                        break;
                    case WorkItemType.Folder:
                        itemNumberType = RepositoryItemType.FolderType;
                        break;
                    case WorkItemType.WorkView:
                        itemNumberType = RepositoryItemType.WorkView;
                        break;
                }
                ItemID val = ItemID.All;
                // Zero in itemtypenum means no specific type is stored, so the result stays All.
                if (dataObject.itemtypenum != 0 && itemNumberType != RepositoryItemType.None)
                {
                    val = GetDataObjectPropertyAsItemID(itemNumberType, dataObject.itemtypenum);
                }
                // None from the lookup is shown as All as well, so this getter hands None to no
                // caller.
                return val == ItemID.None ? ItemID.All : val;
            }
            set
            {
                // Setting All stores None; a later read sees None and reports All again, so All
                // round-trips through the row.
                if (value == ItemID.All)
                    value = ItemID.None; //we don't support "All" in the database, it's always a specific type of item.

                SetDataObjectProperty(dataObject.itemtypenum, value, v => dataObject.itemtypenum = v, BindingEventArgs.ContentTypeID);
            }
        }

        /// <summary>Specifies the type of timer</summary>
        public TimerType TimerType
        {
            // EveryRule is tested before AfterTimeInQueue, so a row carrying both reads as Every.
            // A row with neither reads as AtCertainTime whatever else is set, including the
            // AtTimeRule bit or no type bit at all.
            get
            {
                //
                // Timer types
                //
                //                              AtCertainTime     Hours Minutes     Flags
                // WFT_ACTION_AT_TIME Timer     True             0..23    0..59     0
                // WFT_ACTION_AT_TIME rule      True             -1       -1        0
                // WFT_ACTION_DELAYED Timer     False            -1       -1        0
                // WFT_ACTION_DELAYED rule      False            -1       -1        0
                // WFT_ACTION_DELAYED_BUSDAYS   False            -1       -1        0x100000
                // WFT_ACTION_EVERY   Timer     False            -1       -1        0x200
                // WFT_ACTION_EVERY   rule      False            -1       -1        0x200 +
                //                                                                   0x400000

                if (dataObject.flags.IsFlagSet(TimerFlags.EveryRule))
                    return TimerType.Every;
                else if (dataObject.flags.IsFlagSet(TimerFlags.AfterTimeInQueue))
                    return TimerType.AfterTimeInQueue;

                // For AtCertainTime, the hours and minutes columns hold the time of day. These are
                // the same columns that Duration uses for hour and minute counts, so a value left
                // behind by a duration can fall outside the clock range.
                var hours = dataObject.hours;
                var minutes = dataObject.minutes;

                // Example: hours 36, left from a 36-hour duration, fails the 0..23 check. Unless
                // the timer is a Unity scheduler timer, the row is rewritten to 00:00 and both the
                // AtCertainTime and Duration bindings are notified, since both read these columns.
                if (hours < 0 || hours > 23 || minutes < 0 || minutes > 59)
                {
                    if (!IsUnitySchedulerTimer)
                    {
                        //for at certain time, reset back to zero
                        dataObject.hours = 0;
                        dataObject.minutes = 0;
                        OnPropertyChanged(BindingEventArgs.AtCertainTime);
                        OnPropertyChanged(BindingEventArgs.Duration);
                    }
                }

                // Reading the type as AtCertainTime also clears the UseExecSched bit through the
                // UseExecutionWindows setter, which raises that property's own event. So this
                // getter can change the row.
                UseExecutionWindows = false;
                return TimerType.AtCertainTime;
            }
            set
            {
                // The current type is read through the getter above, so this read alone may
                // already rewrite hours, minutes or UseExecSched before the new value is applied.
                TimerType t = TimerType;
                if (t != value)
                {
                    // The duration unit is saved only when leaving a type other than
                    // AtCertainTime. It is saved before any flag changes because DurationType is
                    // derived from the flags rewritten below.
                    if (t != TimerType.AtCertainTime)
                    {
                        // save the current duration type so that it doesn't change automatically when switching to/from AtCertainTime
                        _previousDurationType = DurationType;
                    }

                    // Afterwards exactly one of the three type bits is set. For values set here,
                    // the getter's priority order therefore never has to choose between two of
                    // them.
                    dataObject.flags = dataObject.flags.SetFlag(TimerFlags.AtTimeRule, value == TimerType.AtCertainTime);
                    dataObject.flags = dataObject.flags.SetFlag(TimerFlags.EveryRule, value == TimerType.Every);
                    dataObject.flags = dataObject.flags.SetFlag(TimerFlags.AfterTimeInQueue, value == TimerType.AfterTimeInQueue);

                    // Example: moving from Every in hours to AtCertainTime saves Hours, then
                    // clears every unit bit, so DurationType reads Unknown. Moving back to Every
                    // restores Hours from _previousDurationType.
                    if (value == TimerType.AtCertainTime)
                    {
                        //Clear the flags we don't support when AtCertainTime
                        dataObject.flags = dataObject.flags.SetFlag(TimerFlags.UnityScheduledTaskWorkBusinessDays | TimerFlags.DayRule | TimerFlags.DayWork | TimerFlags.HourRule | TimerFlags.HourWork | TimerFlags.MinuteRule | TimerFlags.MinuteWork, false);
                    }
                    else if (_previousDurationType != null)
                    {
                        // The restore goes through the DurationType setter, which rewrites the
                        // unit bits and then reassigns the count it read before the change.
                        DurationType = _previousDurationType.Value;
                    }
                    else
                    {
                        // With no saved unit, as for a timer that has only ever been
                        // AtCertainTime, the default is one day. DurationType first sets the Days
                        // bits, then Duration writes days 1 and zeroes hours and minutes, which
                        // overwrites the stored time of day.
                        DurationType = TimerDurationType.Days;
                        Duration = 1;
                    }

                    // The modify notification is started without being awaited, so the setter
                    // returns before the update command completes. The binding event is raised
                    // only when the type actually changed.
                    AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.TimerType.PropertyName));
                    OnPropertyChanged(BindingEventArgs.TimerType);
                }
            }
        }

        /// <summary>The time of day a timer will run</summary>
        public DateTime AtCertainTime
        {
            get
            {
                // ConvertToInt32 turns the stored column values into ints. Out-of-range values,
                // such as the -1 of the rule rows in the table above, read as midnight here
                // without the row being changed, unlike in the TimerType getter.
                var hour = Common.OnBaseUtility.ConvertToInt32(dataObject.hours);
                var minutes = Common.OnBaseUtility.ConvertToInt32(dataObject.minutes);
                if (hour < 0 || hour > 23 || minutes < 0 || minutes > 59)
                {
                    hour = 0;
                    minutes = 0;
                }

                // Only the time part matters. The date comes from BelviZaEmptyTime so that two
                // values with the same clock time always compare equal.
                return new DateTime(BelviZaEmptyTime.Value.Year, BelviZaEmptyTime.Value.Month, BelviZaEmptyTime.Value.Day, hour, minutes, 0);
            }
            set
            {
                // Only the hour and minute are kept; the date and seconds of the value are
                // dropped. The type bits are left alone, so setting a time does not by itself make
                // the timer AtCertainTime.
                dataObject.hours = value.Hour;
                dataObject.minutes = value.Minute;

                AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.AtCertainTime.PropertyName));
                OnPropertyChanged(BindingEventArgs.AtCertainTime);
            }
        }

        /// <summary>
        /// Controls which days the timer should run
        /// </summary>
        public ExecuteOnDays ExecuteOnCertainDays
        {
            get
            {
                // The wrapper is created lazily under a lock on dgx with a second null check, so
                // concurrent first readers share one instance. RefreshDataObjectAsync resets the
                // field to null so that a new wrapper is built.
                if (_executeOnCertainDays == null)
                {
                    lock (dgx)
                    {
                        if (_executeOnCertainDays == null)
                        {
                            // The wrapper stores only this timer and reads the row on every
                            // access, so one instance per timer is enough.
                            _executeOnCertainDays = new ExecuteOnDays(this);
                        }
                    }
                }
                return _executeOnCertainDays;
            }
        }
        /// <summary>The default duration for the timer</summary>
        public long Duration
        {
            get
            {
                long val = 0;
                // The unit from DurationType picks the column. BusinessDays and Days share the
                // days column, and Unknown gives 0. Example: Hours bits with hours 5 return 5,
                // while the same row with Minutes bits returns the minutes column instead.
                switch (DurationType)
                {
                    case TimerDurationType.BusinessDays:
                    case TimerDurationType.Days:
                        val = dataObject.days;
                        break;
                    case TimerDurationType.Hours:
                        val = dataObject.hours;
                        break;
                    case TimerDurationType.Minutes:
                        val = dataObject.minutes;
                        break;
                }
                return val;
            }
            set
            {
                // Comparing with the current value skips writes and notifications when nothing
                // changes. A write zeroes the other two columns so that only one column holds the
                // count. Example: in Minutes, setting 90 writes days 0, hours 0, minutes 90. Under
                // Unknown no column is written, but a nonzero value still raises the events.
                if (Duration != value)
                {
                    switch (DurationType)
                    {
                        case TimerDurationType.BusinessDays:
                        case TimerDurationType.Days:
                            dataObject.days = value; dataObject.hours = 0; dataObject.minutes = 0;
                            break;
                        case TimerDurationType.Hours:
                            dataObject.days = 0; dataObject.hours = value; dataObject.minutes = 0;
                            break;
                        case TimerDurationType.Minutes:
                            dataObject.days = 0; dataObject.hours = 0; dataObject.minutes = value;
                            break;
                    }

                    AsyncUtils.RunAndDontWait(() => OnModifiedAsync());
                    OnPropertyChanged(BindingEventArgs.Duration);
                }
            }
        }

        /// <summary>
        /// The default duration for the timer asynchronously.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The duration.</returns>
        public async Task<long> GetDurationAsync(System.Threading.CancellationToken cancellation)
        {
            // Uses the same column choice as the Duration getter, but the unit is awaited instead
            // of being run synchronously, so ValidateOverrideAsync can pass its cancellation
            // token.
            long val = 0;
            switch (await GetDurationTypeAsync(cancellation))
            {
                case TimerDurationType.BusinessDays:
                case TimerDurationType.Days:
                    val = dataObject.days;
                    break;
                case TimerDurationType.Hours:
                    val = dataObject.hours;
                    break;
                case TimerDurationType.Minutes:
                    val = dataObject.minutes;
                    break;
            }
            return val;
        }

        /// <summary>Whether timer is scheduled in minutes, days, hours, or days based on calendar</summary>
        public TimerDurationType DurationType
        {
            get
            {
                // RunSynchronously blocks on GetDurationTypeAsync, which only has to await when a
                // business-day bit is set and the life cycle must be fetched. Every Duration read
                // and write passes through here.
                return AsyncUtils.RunSynchronously(() =>
                    GetDurationTypeAsync(System.Threading.CancellationToken.None));
            }
            set
            {
                // The setter keeps the count while the unit changes. Example: Hours with hours 4
                // changed to Minutes saves 4 and swaps the bits, so Duration now reads the minutes
                // column. Assigning 4 then writes minutes 4 and zeroes hours.
                if (DurationType != value)
                {
                    // Save the current duration time
                    long duration = Duration;

                    // Reset the flags to zero
                    dataObject.flags = dataObject.flags.SetFlag(TimerFlags.UnityScheduledTaskWorkBusinessDays, value == TimerDurationType.BusinessDays);
                    // Both the Work and Rule bit of the chosen unit are set, and the other units'
                    // Work and Rule bits are cleared. So exactly one unit stays set, and
                    // GetDurationTypeAsync's priority order never meets a leftover unit. Setting
                    // Unknown clears all of them, and the restore that follows writes nothing.
                    dataObject.flags = dataObject.flags.SetFlag(TimerFlags.BusinessDayRule, value == TimerDurationType.BusinessDays);
                    dataObject.flags = dataObject.flags.SetFlag(TimerFlags.DayWork, value == TimerDurationType.Days);
                    dataObject.flags = dataObject.flags.SetFlag(TimerFlags.DayRule, value == TimerDurationType.Days);
                    dataObject.flags = dataObject.flags.SetFlag(TimerFlags.HourWork, value == TimerDurationType.Hours);
                    dataObject.flags = dataObject.flags.SetFlag(TimerFlags.HourRule, value == TimerDurationType.Hours);
                    dataObject.flags = dataObject.flags.SetFlag(TimerFlags.MinuteWork, value == TimerDurationType.Minutes);
                    dataObject.flags = dataObject.flags.SetFlag(TimerFlags.MinuteRule, value == TimerDurationType.Minutes);
                    AsyncUtils.RunAndDontWait(() => OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.DurationType.PropertyName));
                    OnPropertyChanged(BindingEventArgs.DurationType);

                    // Restore the old duration time
                    Duration = duration;
                }
            }
        }

        /// <summary>
        /// Whether timer is scheduled in minutes, days, hours, or days based on calendar asynchronously.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The duration type.</returns>
        public async Task<TimerDurationType> GetDurationTypeAsync(System.Threading.CancellationToken cancellation)
        {
            // Business-day bits are checked first and become BusinessDays only when the life cycle
            // has a calendar configured; with no calendar, or no life cycle, they fall back to
            // Days. The remaining checks go Days, Hours, Minutes in that order, and a row with no
            // unit bit, as after switching to AtCertainTime, is Unknown.
            if (dataObject.flags.IsFlagSet(TimerFlags.UnityScheduledTaskWorkBusinessDays) || dataObject.flags.IsFlagSet(TimerFlags.BusinessDayRule))
            {
                var lifeCycle = await GetLifeCycleAsync(cancellation);
                if (lifeCycle != null && lifeCycle.HasCalendarConfigured)
                {
                    return TimerDurationType.BusinessDays;
                }
                else
                {
                    return TimerDurationType.Days;
                }
            }
            else if (dataObject.flags.IsFlagSet(TimerFlags.DayWork) || dataObject.flags.IsFlagSet(TimerFlags.DayRule))
                return TimerDurationType.Days;
            else if (dataObject.flags.IsFlagSet(TimerFlags.HourWork) || dataObject.flags.IsFlagSet(TimerFlags.HourRule))
                return TimerDurationType.Hours;
            else if (dataObject.flags.IsFlagSet(TimerFlags.MinuteWork) || dataObject.flags.IsFlagSet(TimerFlags.MinuteRule))
                return TimerDurationType.Minutes;

            return TimerDurationType.Unknown;
        }

        /// <summary>The execution windows of this timer</summary>
        public TimerExecutionWindowList ExecutionWindows
        {
            get
            {
                // The list is built once from the lctimerschedule rows attached to this item, with
                // the same lock and double null check as ExecuteOnCertainDays.
                // RefreshDataObjectAsync drops it so it is rebuilt from fresh rows.
                if (_executionWindowList == null)
                {
                    lock (dgx)
                    {
                        if (_executionWindowList == null)
                        {
                            List<TimerExecutionWindow> items = new List<TimerExecutionWindow>();
                            foreach (var obj in GetDataObjects<lctimerschedule>())
                            {
                                // Each schedule row becomes one window bound to this timer.
                                items.Add(new TimerExecutionWindow(this, obj));
                            }

                            // The list receives NotifyOnExecutionWindowChangedAsync, so every
                            // change made through the list is written back into the item's
                            // schedule rows.
                            _executionWindowList = new TimerExecutionWindowList(items, NotifyOnExecutionWindowChangedAsync);
                        }
                    }
                }
                return _executionWindowList;
            }
        }

        private TimerExecutionWindowList _executionWindowList;

        /// <summary>Specifies whether timer only processes first item in queue and then exits</summary>
        public bool FirstDocumentOnly
        {
            // Each boolean option below maps to one bit of the flags column.
            // SetDataObjectFlagsProperty receives the current flags, the bit, the new value, a
            // writer for the row and the event to raise.
            get { return dataObject.flags.IsFlagSet(TimerFlags.FirstOnly); }
            set { this.SetDataObjectFlagsProperty(dataObject.flags, TimerFlags.FirstOnly, value, v => dataObject.flags = v, BindingEventArgs.FirstDocumentOnly); }
        }

        /// <summary>Gets or sets whether timer start and stop messages are logged</summary>
        public bool LogStartStop
        {
            // This option is stored in the DisableUnityNotificationAndErrorTracking bit, and the
            // config report prints that bit as it is.
            get { return dataObject.flags.IsFlagSet(TimerFlags.DisableUnityNotificationAndErrorTracking); }
            set { this.SetDataObjectFlagsProperty(dataObject.flags, TimerFlags.DisableUnityNotificationAndErrorTracking, value, v => dataObject.flags = v, BindingEventArgs.LogStartStop); }
        }

        /// <summary>Gets or sets whether timer uses the queue's sort order rather than OnBase's default</summary>
        public bool RespectQueueSortOrder
        {
            get { return dataObject.flags.IsFlagSet(TimerFlags.RespectSortOrder); }
            set { this.SetDataObjectFlagsProperty(dataObject.flags, TimerFlags.RespectSortOrder, value, v => dataObject.flags = v, BindingEventArgs.RespectQueueSortOrder); }
        }

        /// <summary>Gets or sets whether user role settings are applied to this timer</summary>
        public bool RespectOwnership
        {
            get { return dataObject.flags.IsFlagSet(TimerFlags.RespectOwnership); }
            set { this.SetDataObjectFlagsProperty(dataObject.flags, TimerFlags.RespectOwnership, value, v => dataObject.flags = v, BindingEventArgs.RespectOwnership); }
        }

        /// <summary>
        /// Specifies whether this timer is a Service Command's "Execute Clears Scoped Property Bag After All Items" timer.
        /// </summary>
        public bool ServiceExecuteClearsScopedPropertyBagAfterAllItems
        {
            // A set bit reads true. CreateAsync sets this bit on every new timer, and the config
            // report shows its inverse under the clear-after-each-item label.
            get { return dataObject.flags.IsFlagSet(TimerFlags.CleanupTempBlobLogging); }
            set { this.SetDataObjectFlagsProperty(dataObject.flags, TimerFlags.CleanupTempBlobLogging, value, v => dataObject.flags = v, BindingEventArgs.RespectOwnership); }
        }

        /// <summary>Specifies whether this timer is associated to a Library, Feature, Module, or Activity</summary>
        public bool IsUnitySchedulerTimer
        {
            get { return dataObject.flags.IsFlagSet(TimerFlags.UnityScheduledTaskWork); }
            set
            {
                // Besides its own event, this setter raises events for two properties that depend
                // on the bit; IsUnityTaskAfterTimeInQueue reads false whenever the bit is clear.
                this.SetDataObjectFlagsProperty(dataObject.flags, TimerFlags.UnityScheduledTaskWork, value, v => dataObject.flags = v, BindingEventArgs.IsUnitySchedulerTimer);
                OnPropertyChanged(BindingEventArgs.WasUnitySchedulerTimerAsync.PropertyName);
                OnPropertyChanged(BindingEventArgs.IsUnityTaskAfterTimeInQueue.PropertyName);
            }
        }

        /// <summary>
        /// Gets whether or not this timer was converted to the new scheduler timer through a Configuration Tool
        /// action/upgrade (only applicable to Rule Queue timers).
        /// </summary>
        public bool ConvertedToSchedulerTimer
        {
            get { return dataObject.flags.IsFlagSet(TimerFlags.ConvertedToScheduledTask); }
        }

        /// <summary>
        /// Gets whether or not this timer was a Library, Feature, Module, or Activity timer in the database; always completes with false.
        /// </summary>
        public NotifyTaskCompletion<bool> WasUnitySchedulerTimerAsync
        {
            get
            {
                return new NotifyTaskCompletion<bool>(false);
            }
        }

        /// <summary>
        /// Associates a task after this timer has been in the queue for a period of time.
        /// Only available in Library, Activity, Feature, or Module timers.
        /// </summary>
        public bool IsUnityTaskAfterTimeInQueue
        {
            get
            {
                // The after-time-in-queue bit only counts on Unity scheduler timers; on other
                // timers this reads false even when the bit is stored.
                if (IsUnitySchedulerTimer == false)
                    return false;
                else
                    return dataObject.flags.IsFlagSet(TimerFlags.UnityScheduledTaskWorkAfterTimeInQueue);
            }
            set
            {
                // Writes are ignored on timers that are not Unity scheduler timers. CopyAsync
                // therefore creates the copy with its scheduler setting through AddTimerCommand
                // before assigning this value.
                if (IsUnitySchedulerTimer == false)
                    return;

                this.SetDataObjectFlagsProperty(dataObject.flags, TimerFlags.UnityScheduledTaskWorkAfterTimeInQueue, value, v => dataObject.flags = v, BindingEventArgs.IsUnityTaskAfterTimeInQueue);

                // Turning the bit on while no unit bit is set gives the timer a Days unit. In
                // CopyAsync this runs before DurationType is copied, so the copied unit then
                // replaces this default.
                if (value == true && DurationType == TimerDurationType.Unknown)
                {
                    DurationType = TimerDurationType.Days;
                }
            }
        }

        /// <summary>Specifies whether timer should use execution window for determining start and stop times</summary>
        public bool UseExecutionWindows
        {
            // The TimerType getter clears this bit whenever the timer reads as AtCertainTime.
            get { return dataObject.flags.IsFlagSet(TimerFlags.UseExecSched); }
            set { this.SetDataObjectFlagsProperty(dataObject.flags, TimerFlags.UseExecSched, value, v => dataObject.flags = v, BindingEventArgs.UseExecutionWindows); }
        }

        /// <summary>Specifies whether to stop processing when selected window expires</summary>
        public bool StopWhenExecutionWindowEnds
        {
            get { return dataObject.flags.IsFlagSet(TimerFlags.StopAtEndExecSched); }
            set { this.SetDataObjectFlagsProperty(dataObject.flags, TimerFlags.StopAtEndExecSched, value, v => dataObject.flags = v, BindingEventArgs.StopWhenExecutionWindowEnds); }
        }

        /// <summary>Specifies whether the timer is a rule queue timer</summary>
        public bool IsRuleQueueTimer
        {
            // Read-only here; CreateAsync sets the TimerRuleTimerQueue bit when a rule queue timer
            // is created.
            get { return dataObject.flags.IsFlagSet(TimerFlags.TimerRuleTimerQueue); }
        }

        /// <summary>
        /// _previousDurationType lives only in memory and is not stored in the row. A newly loaded
        /// timer that leaves AtCertainTime therefore falls back to one day.
        /// </summary>
        private ExecuteOnDays _executeOnCertainDays = null;
        private TimerDurationType? _previousDurationType = null;

        /// <summary>
        /// Contains a list of helper methods for the days the timer should run
        /// </summary>
        public class ExecuteOnDays
        {
            /// <summary>
            /// The wrapper holds only the owning timer. Every day property reads and writes an
            /// ExecutesOnFlags bit in that timer's flags column, so changes reach the row at once.
            /// </summary>
            private WFTimer _timer;
            internal ExecuteOnDays(WFTimer timer)
            {
                _timer = timer;
            }

            /// <summary>Gets whether or not the timer will run on all days</summary>
            public bool EveryDay
            {
                get
                {
                    // True only when all seven day bits are set. A timer with no day set reads
                    // false here and also fails validation.
                    return this.Monday &&
                         this.Tuesday &&
                         this.Wednesday &&
                         this.Thursday &&
                         this.Friday &&
                         this.Saturday &&
                         this.Sunday;
                }
            }

            /// <summary>Gets or sets whether or not the timer will run on Monday</summary>
            public bool Monday
            {
                get { return _timer.dataObject.flags.IsFlagSet(ExecutesOnFlags.Monday); }
                // Every day setter raises ExecuteOnCertainDays rather than a per-day event, so
                // bindings re-read the whole wrapper.
                set { _timer.SetDataObjectFlagsProperty(_timer.dataObject.flags, ExecutesOnFlags.Monday, value, v => _timer.dataObject.flags = v, BindingEventArgs.ExecuteOnCertainDays); }
            }

            /// <summary>Gets or sets whether or not the timer will run on Tuesday</summary>
            public bool Tuesday
            {
                get { return _timer.dataObject.flags.IsFlagSet(ExecutesOnFlags.Tuesday); }
                set { _timer.SetDataObjectFlagsProperty(_timer.dataObject.flags, ExecutesOnFlags.Tuesday, value, v => _timer.dataObject.flags = v, BindingEventArgs.ExecuteOnCertainDays); }
            }

            /// <summary>Gets or sets whether or not the timer will run on Wednesday</summary>
            public bool Wednesday
            {
                get { return _timer.dataObject.flags.IsFlagSet(ExecutesOnFlags.Wednesday); }
                set { _timer.SetDataObjectFlagsProperty(_timer.dataObject.flags, ExecutesOnFlags.Wednesday, value, v => _timer.dataObject.flags = v, BindingEventArgs.ExecuteOnCertainDays); }
            }

            /// <summary>Gets or sets whether or not the timer will run on Thursday</summary>
            public bool Thursday
            {
                get { return _timer.dataObject.flags.IsFlagSet(ExecutesOnFlags.Thursday); }
                set { _timer.SetDataObjectFlagsProperty(_timer.dataObject.flags, ExecutesOnFlags.Thursday, value, v => _timer.dataObject.flags = v, BindingEventArgs.ExecuteOnCertainDays); }
            }

            /// <summary>Gets or sets whether or not the timer will run on Friday</summary>
            public bool Friday
            {
                get { return _timer.dataObject.flags.IsFlagSet(ExecutesOnFlags.Friday); }
                set { _timer.SetDataObjectFlagsProperty(_timer.dataObject.flags, ExecutesOnFlags.Friday, value, v => _timer.dataObject.flags = v, BindingEventArgs.ExecuteOnCertainDays); }
            }

            /// <summary>Gets or sets whether or not the timer will run on Saturday</summary>
            public bool Saturday
            {
                get { return _timer.dataObject.flags.IsFlagSet(ExecutesOnFlags.Saturday); }
                set { _timer.SetDataObjectFlagsProperty(_timer.dataObject.flags, ExecutesOnFlags.Saturday, value, v => _timer.dataObject.flags = v, BindingEventArgs.ExecuteOnCertainDays); }
            }

            /// <summary>Gets or sets whether or not the timer will run on Sunday</summary>
            public bool Sunday
            {
                get { return _timer.dataObject.flags.IsFlagSet(ExecutesOnFlags.Sunday); }
                set { _timer.SetDataObjectFlagsProperty(_timer.dataObject.flags, ExecutesOnFlags.Sunday, value, v => _timer.dataObject.flags = v, BindingEventArgs.ExecuteOnCertainDays); }
            }
        }

        /// <summary>Gets whether or not this item is used in multiple locations asynchronously.</summary>
        public NotifyTaskCompletion<bool> IsUsedInMultipleLocationsAsync => new NotifyTaskCompletion<bool>(GetIsUsedInMultipleLocationsAsync(CancellationToken.None));

        #region ILifeCycleScope

        /// <summary>
        /// Gets the physical repository items list for which this item is scoped to.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The set of repository items this item is scoped to</returns>
        public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation)
        {
            // A life cycle ID that is null or None gives an empty scope list; otherwise the list
            // holds just the parent life cycle.
            if (LifeCycleID != null && LifeCycleID != ItemID.None)
            {
                return Task.FromResult(new ScopedToIdList(LifeCycleID));
            }
            else
            {
                return Task.FromResult(ScopedToIdList.Empty);
            }
        }

        #endregion

        /// <summary>The scope type for this item</summary>
        public WFScopeType ScopeType
        {
            get { return WFScopeType.Item; }
        }

        /// <summary>Gets if this is the Generic Queue</summary>
        public bool IsGeneric
        {
            get
            {
                return LifeCycle.IsUnity;
            }
        }

        /// <summary>
        /// Gets whether or not this repository supports setting the 'created' and 'last modified' user/DateTime.
        /// </summary>
        public override Boolean SupportCreatedAndLastModifiedInfo
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the config version this item was configured with. If this value is zero, the configversion value is/wasn't stored in the database.
        /// </summary>
        public long ConfiguredWithVersion { get { return dataObject.configversion; } }

        /// <inheritdoc />
        protected internal override async Task InitializeAsync(CancellationToken cancellation)
        {
            // Saved timers skip the task list step and only record the scheduler bit before base
            // initialization.
            if (ID.IsSaved == false)
            {
                // brand new timer - make sure there is at least one child (the task list)
                var repository = Repository;

                // Checking for an existing child prevents a second task list when the relationship
                // is already there. A new list is created for this timer's life cycle and linked
                // under the Timer.TaskList key that GetTaskListAsync reads.
                if ((await Repository.RelationshipManager.GetChildrenAsync<WFTaskList>(this, RelationshipKeys.Workflow.Timer.TaskList, cancellation)).HasItems() == false)
                {
                    var lifeCycle = await GetLifeCycleAsync(cancellation);
                    var newTimerTL = await WFTaskList.CreateTimerWorkAsync(repository, lifeCycle, cancellation);
                    await repository.RelationshipManager.AddChildAsync(this, newTimerTL, RelationshipKeys.Workflow.Timer.TaskList, cancellation);
                }
            }

            // The scheduler bit as loaded is recorded here, before base initialization, and
            // recorded again after each save.
            _isUnitySchedulerTimerInDatabase = dataObject.flags.IsFlagSet(TimerFlags.UnityScheduledTaskWork);
            await base.InitializeAsync(cancellation);
        }

        private bool _isUnitySchedulerTimerInDatabase = false;

        #region Static Helpers

        /// <summary>
        /// Gets the WFTimer associated with the specified name with the given scope.
        /// </summary>
        /// <param name="repository">The repository instance.</param>
        /// <param name="scopedToItemID">The item scoped to.</param>
        /// <param name="name">The timer name.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>The requested item, if found; otherwise, null.</returns>
        public static Task<WFTimer> FromNameAsync(Repository repository, ItemID scopedToItemID, string name, System.Threading.CancellationToken cancellation)
        {
            // The lookup is by name within the given scope; per the doc above, null is returned
            // when no timer matches.
            return repository.TryGetFirstItemAsync<WFTimer>(name, RepositoryItemType.Timer, scopedToItemID, cancellation);
        }

        private async Task<bool> GetIsUsedInMultipleLocationsAsync(CancellationToken cancellation)
        {
            // Skip(1) leaves items only when there are at least two parents: one parent gives
            // false, two or more give true.
            return (await GetParentsAsync<RepositoryItem>(cancellation).ConfigureAwait(false)).Skip(1).HasItems();
        }

        #endregion

        #region Copy

        internal async Task<WFTimer> CopyAsync(WFLifeCycle toLifeCycle, CopyContext context)
        {
            // The copy's name is made unique within the target life cycle, starting from this
            // timer's name, and the named overload then does the copying.
            string name = await GetNameAsync();
            string newName = await CreateUniqueNameAsync(Repository, toLifeCycle, name, System.Threading.CancellationToken.None);
            return await CopyAsync(toLifeCycle, newName, context);
        }

        internal async Task<WFTimer> CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context)
        {
            // If this timer was already copied in this context, the earlier copy is returned, so a
            // timer reached twice during one copy run yields one new timer.
            if (context.TryGetNewItem(this, out WFTimer newObj))
            {
                return newObj;
            }

            // The new timer is created through AddTimerCommand with this timer's Unity scheduler
            // setting. That setting must be in place before the setters below, because
            // IsUnityTaskAfterTimeInQueue ignores writes on other timers.
            var addCmd = new AddTimerCommand(toLifeCycle, name, this.IsUnitySchedulerTimer, false);
            await Repository.ExecuteCommandAsync(addCmd, System.Threading.CancellationToken.None);

            // The source-to-copy mapping is registered before any child is copied, so later
            // lookups in the same context find the new timer.
            await context.AddAsync(this, addCmd.Timer, System.Threading.CancellationToken.None);

            // copy associated task list
            var timerTL = await GetTaskListAsync(System.Threading.CancellationToken.None);
            if (timerTL != null)
            {
                // The new timer's own task list is reused rather than a new one created. It is
                // mapped to the source list first, then SetFromAsync copies the source list's
                // content into it.
                var addTimerTL = await addCmd.Timer.GetTaskListAsync(System.Threading.CancellationToken.None);
                await context.AddAsync(timerTL, addTimerTL, System.Threading.CancellationToken.None);
                await addTimerTL.SetFromAsync(timerTL).ConfigureAwait(false);
            }

            WFTimer newTimer = addCmd.Timer;

            // Settings are copied in dependency order: the content type, then the type, because
            // the TimerType setter rewrites flags and defaults the unit, and then the unit and
            // count.
            newTimer.ContentTypeID = this.ContentTypeID;

            newTimer.TimerType = this.TimerType;
            if (this.IsUnitySchedulerTimer) // must set this before DurationType/Duration
            {
                // For scheduler timers the after-time-in-queue bit goes first, since turning it on
                // can default the unit to Days before the copied unit is applied.
                newTimer.IsUnityTaskAfterTimeInQueue = IsUnityTaskAfterTimeInQueue;
                newTimer.DurationType = this.DurationType;
                newTimer.Duration = this.Duration;
            }
            else switch (this.TimerType)
                {
                    case TimerType.Every:
                    case TimerType.AfterTimeInQueue:
                        {
                            newTimer.DurationType = this.DurationType;
                            newTimer.Duration = this.Duration;
                            break;
                        }
                    case TimerType.AtCertainTime:
                        {
                            // AtCertainTime copies the clock time and the seven day bits. No
                            // duration is copied in this branch, because hours and minutes hold
                            // the time.
                            newTimer.AtCertainTime = this.AtCertainTime;
                            newTimer.ExecuteOnCertainDays.Monday = this.ExecuteOnCertainDays.Monday;
                            newTimer.ExecuteOnCertainDays.Tuesday = this.ExecuteOnCertainDays.Tuesday;
                            newTimer.ExecuteOnCertainDays.Wednesday = this.ExecuteOnCertainDays.Wednesday;
                            newTimer.ExecuteOnCertainDays.Thursday = this.ExecuteOnCertainDays.Thursday;
                            newTimer.ExecuteOnCertainDays.Friday = this.ExecuteOnCertainDays.Friday;
                            newTimer.ExecuteOnCertainDays.Saturday = this.ExecuteOnCertainDays.Saturday;
                            newTimer.ExecuteOnCertainDays.Sunday = this.ExecuteOnCertainDays.Sunday;
                            break;
                        }
                }

            // After the setters, the masked unit bits are cleared on the copy and then set from
            // the source, so those bits match the source whatever the setters left. Example: a
            // source with only DayWork and DayRule among them leaves the copy with exactly those
            // two.
            const Int64 timerFlagsToCopy = (Int64)(TimerFlags.UnityScheduledTaskWorkBusinessDays |
                TimerFlags.DayWork | TimerFlags.DayRule |
                TimerFlags.HourWork | TimerFlags.HourRule |
                TimerFlags.MinuteWork | TimerFlags.MinuteRule);
            newTimer.dataObject.flags &= ~timerFlagsToCopy;
            newTimer.dataObject.flags |= dataObject.flags & timerFlagsToCopy;

            // Option bits are copied one at a time through their setters, so each one raises its
            // own event and modify notification.
            newTimer.FirstDocumentOnly = this.FirstDocumentOnly;
            newTimer.LogStartStop = this.LogStartStop;
            newTimer.RespectQueueSortOrder = this.RespectQueueSortOrder;
            newTimer.RespectOwnership = this.RespectOwnership;
            newTimer.ServiceExecuteClearsScopedPropertyBagAfterAllItems = ServiceExecuteClearsScopedPropertyBagAfterAllItems;
            newTimer.UseExecutionWindows = this.UseExecutionWindows;

            // Each window is cloned for the new timer and added through that timer's list, whose
            // callback writes the cloned schedule rows into the new timer.
            foreach (TimerExecutionWindow obj in this.ExecutionWindows)
            {
                await newTimer.ExecutionWindows.AddAsync(obj.Clone(newTimer), System.Threading.CancellationToken.None).ConfigureAwait(false);
            }

            // Documentation is copied last, after every setting is in place.
            await InternalCopyDocumentationToAsync(newTimer).ConfigureAwait(false);

            return newTimer;
        }
        #endregion

        internal void OnAddedOrRemovedFromQueue(WFQueue queue)
        {
            // Joining or leaving a queue changes the parent count, so the
            // IsUsedInMultipleLocationsAsync binding is refreshed.
            OnPropertyChanged(BindingEventArgs.IsUsedInMultipleLocationsAsync);
        }

        #region Create / Delete
        internal static async Task<WFTimer> CreateAsync(Repository repository, WFLifeCycle lifeCycle, string name, bool isUnitySchedulerTimer, bool isRuleQueueTimer, CancellationToken cancellation)
        {
            // The row gets a newly allocated timer ID, the given name and the life cycle's
            // database ID as its scope. Nothing here checks the name; IsNameInUseAsync is a
            // separate check.
            var o = new lctimer()
            {
                timernum = repository.AllocateNewID(RepositoryItemType.Timer),
                timername = name,
                scope = lifeCycle.ID.DatabaseID,
            };

            o.flags = o.flags.SetFlag(TimerFlags.UnityScheduledTaskWork, isUnitySchedulerTimer);
            // Every new timer starts with the CleanupTempBlobLogging and AtTimeRule bits, so it
            // reads as AtCertainTime. A rule queue timer also gets TimerRuleTimerQueue, the bit
            // that IsRuleQueueTimer reports.
            o.flags = o.flags.SetFlag(TimerFlags.CleanupTempBlobLogging, true);
            if (isRuleQueueTimer)
                o.flags |= (Int64)(TimerFlags.TimerRuleTimerQueue | TimerFlags.AtTimeRule);
            else
                o.flags |= (Int64)TimerFlags.AtTimeRule;

            var data = new RepositoryItemData();
            data.AddDataObject(o);

            // The item is built through RepositoryItemFactory, the route the constructor's
            // Obsolete error requires. It is added to the repository before OnCreated is raised.
            WFTimer timer = await RepositoryItemFactory.CreateAsync<WFTimer>(repository, RepositoryItemType.Timer, data, cancellation);
            await repository.AddRepositoryItemAsync(timer);
            timer.OnCreated();

            return timer;
        }

        internal static async Task DeleteAsync(WFTimer timer)
        {
            var repository = timer.Repository;
            // The task list is removed from the repository first, then the timer itself.
            await repository.RemoveRepositoryItemAsync(await timer.GetTaskListAsync(CancellationToken.None));

            await repository.RemoveRepositoryItemAsync(timer);
        }
        #endregion

        /// <summary>
        /// Internal. On repository save.
        /// </summary>
        /// <param name="postSaveCtx">The post save context.</param>
        protected override async Task OnRepositorySavedOverrideAsync(PostRepositorySaveContext postSaveCtx)
        {
            // After a save, the scope, action and item type columns are passed through
            // GetUpdatedDatabaseIDAsync, so they carry the database IDs the save produced.
            dataObject.scope = await GetUpdatedDatabaseIDAsync(RepositoryItemType.LifeCycle, dataObject.scope);
            dataObject.actionnum = await GetUpdatedDatabaseIDAsync(RepositoryItemType.DocumentAction, dataObject.actionnum);
            // ContentTypeID is read from the itemtypenum value not yet remapped, and only its Type
            // is used to pick which kind of ID to remap.
            dataObject.itemtypenum = await GetUpdatedDatabaseIDAsync(ContentTypeID.Type, dataObject.itemtypenum);
            // Every schedule row is pointed at this timer's current database ID, so the rows
            // follow any change to the timer's ID made by the save.
            foreach (lctimerschedule obj in GetDataObjects<lctimerschedule>())
            {
                obj.timernum = (long)ID.DatabaseID;
            }

            _isUnitySchedulerTimerInDatabase = dataObject.flags.IsFlagSet(TimerFlags.UnityScheduledTaskWork);
            OnPropertyChanged(BindingEventArgs.WasUnitySchedulerTimerAsync.PropertyName);

            // configversion is reset to 0 after a save; per ConfiguredWithVersion, zero means no
            // version is stored.
            dataObject.configversion = 0;
        }

        /// <summary>
        /// Performs a Diff comparison to this object.
        /// </summary>
        /// <param name="pathToThisItem">Path to this item</param>
        /// <param name="otherItemPath">The diff item to compare to this timer.</param>
        /// <returns>The diff result.</returns>
        protected override async Task<DiffResultType> DiffCompareImplAsync(RepositoryItem[] pathToThisItem, RepositoryPath otherItemPath)
        {
            // Names are compared in the current culture ignoring case, so Daily and DAILY match.
            // Only matching names go on to the setting comparison, which can still report
            // configuration differences.
            string name = this.DisplayName;
            string otherName = await otherItemPath.TargetRepositoryItem.GetDisplayNameAsync();
            if (String.Equals(name, otherName, StringComparison.CurrentCultureIgnoreCase) == false)
                return DiffResultType.NotEqual;
            else if (await ConfigReportSettingListComparer.CompareAsync(RepositoryPath.CreatePath(pathToThisItem, this), otherItemPath).ConfigureAwait(false) == false)
                return DiffResultType.EqualWithConfigurationDifferences;

            return DiffResultType.Equal;
        }

        /// <summary>
        /// Gets the list of child diff items for this timer.
        /// </summary>
        /// <param name="cancellation">The cancellation token</param>
        /// <returns>The timer's child diff items.</returns>
        protected internal override async Task<IEnumerable<DiffRepositoryChildItem>> GetDiffChildrenAsync(CancellationToken cancellation)
        {
            // The task list is the only diff child; a timer without one has no children.
            var children = new List<DiffRepositoryChildItem>();
            var taskList = await GetTaskListAsync(cancellation);
            if (taskList != null)
            {
                children.Add(new DiffRepositoryChildItem(taskList, DiffGroupKey.Timer_TaskList));
            }

            return children;
        }

        /// <inheritdoc />
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Each change to an existing timer runs an UpdateTimerCommand through the repository,
            // with the caller's cancellation token.
            return Repository.ExecuteCommandAsync(new UpdateTimerCommand(this), cancellation);
        }

        /// <summary>
        /// Gets a list of ItemIDs this WFTimer is dependent on to exist.
        /// </summary>
        /// <inheritdoc />
        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            // The content type is the only dependency collected; the HashSet is returned as a
            // plain sequence.
            HashSet<ItemID> deps = new HashSet<ItemID>();
            if (ContentTypeID != ItemID.None)
            {
                deps.Add(ContentTypeID);
            }

            return Task.FromResult((IEnumerable<ItemID>)deps);
        }

        internal override async Task RefreshDataObjectAsync(RepositoryItemData itemData)
        {
            await base.RefreshDataObjectAsync(itemData);
            // After the row data is replaced, both cached objects are dropped so the next read
            // rebuilds them. The window list was built from the old schedule rows.
            _executeOnCertainDays = null;
            _executionWindowList = null;
        }

        /// <inheritdoc />
        protected internal override async Task OnBeforeSerializeAsync(CancellationToken cancellation)
        {
            // Before serializing, the schedule rows are replaced with those held by the current
            // window list; reading ExecutionWindows builds the list first if it is not built yet.
            RemoveDataObjectsOfType<lctimerschedule>();
            AddDataObjects(ExecutionWindows.Select(o => o.DataObject));

            // Need to update element-based binary serialization fields
            WFTaskList taskList = await GetTaskListAsync(cancellation);
            if (taskList != null)
            {
                // actionnum is set to the task list's database ID; OnRepositorySavedOverrideAsync
                // later remaps it as a DocumentAction ID.
                dataObject.actionnum = taskList.ID.DatabaseID;
            }
        }

        private static Task<String> CreateUniqueNameAsync(Repository repository, WFLifeCycle lifeCycle, String startingName, CancellationToken cancellation)
        {
            // Names are made unique among timers of the target life cycle; a null life cycle
            // passes a null ID.
            return RepositoryUtils.CreateUniqueNameAsync(repository, RepositoryItemType.Timer, lifeCycle?.ID, 50, startingName, cancellation);
        }

        #region Validation

        public static async Task<bool> IsNameInUseAsync(Repository repository, IEnumerable<ItemID> lifeCycleIDList, RepositoryItem ignoreItem, string name, CancellationToken cancellation)
        {
            // The lookup covers every listed life cycle. Example: a single match that is
            // ignoreItem gives false, while any match with another ID gives true; with a null
            // ignoreItem, any match counts.
            var items = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.Timer, lifeCycleIDList, cancellation);
            return items.Length > 0 && (ignoreItem == null || items.Any(o => o.ID != ignoreItem.ID));
        }

        /// <summary>
        /// Validates the current state of the timer.
        /// </summary>
        /// <param name="settings">The validation settings.</param>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>A <see cref="IValidationResult"/> instance containing the validation results.</returns>
        protected override async Task<IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            // The rules depend on the timer kind. Scheduler timers need a duration only when
            // after-time-in-queue is on, and AtCertainTime needs a run day. Every, and the final
            // branch, which takes AfterTimeInQueue, need a nonzero duration and, with windows
            // turned on, at least one window.
            ValidationResultImpl result = new ValidationResultImpl();

            if (this.IsUnitySchedulerTimer == true)
            {
                // A zero count fails, and so does an Unknown unit, for which GetDurationAsync
                // returns 0.
                if (IsUnityTaskAfterTimeInQueue && await GetDurationAsync(cancellation) == 0)
                {
                    result.AddIssue(ValidationIssues.TimerNoDurationIssue.AfterValue);
                }
            }
            else if (TimerType == TimerType.AtCertainTime && IsUnitySchedulerTimer == false)
            {
                // Must have some days to execute on
                if (ExecuteOnCertainDays.Monday == false &&
                    ExecuteOnCertainDays.Tuesday == false &&
                    ExecuteOnCertainDays.Wednesday == false &&
                    ExecuteOnCertainDays.Thursday == false &&
                    ExecuteOnCertainDays.Friday == false &&
                    ExecuteOnCertainDays.Saturday == false &&
                    ExecuteOnCertainDays.Sunday == false)
                {
                    result.AddIssue(ValidationIssues.TimerNoDayToExecuteIssue.Value);
                }
            }
            else if (TimerType == TimerType.Every && IsUnitySchedulerTimer == false)
            {
                // Every uses the Every wording of the no-duration issue, and the final branch uses
                // the After wording.
                if (await GetDurationAsync(cancellation) == 0)
                {
                    result.AddIssue(ValidationIssues.TimerNoDurationIssue.EveryValue);
                }

                // Turning execution windows on with an empty list is an issue in this branch and
                // in the final one.
                if (UseExecutionWindows && !ExecutionWindows.HasItems())
                {
                    result.AddIssue(ValidationIssues.TimerNoExecutionWindowIssue.Value);
                }
            }
            else
            {
                if (await GetDurationAsync(cancellation) == 0)
                {
                    result.AddIssue(ValidationIssues.TimerNoDurationIssue.AfterValue);
                }

                if (UseExecutionWindows && !ExecutionWindows.HasItems())
                {
                    result.AddIssue(ValidationIssues.TimerNoExecutionWindowIssue.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Called by the window list after each change. The schedule rows are rebuilt from the list
        /// and bindings are notified. The returned task is the modify notification, so the list can
        /// await the update command.
        /// </summary>
        private Task NotifyOnExecutionWindowChangedAsync(CancellationToken cancellation)
        {
            RemoveDataObjectsOfType<lctimerschedule>();
            AddDataObjects(_executionWindowList.Select(o => o.DataObject));
            OnPropertyChanged(BindingEventArgs.ExecutionWindows);
            return OnModifiedAsync(cancellation: cancellation);
        }

        #endregion

        #region Orphaned

        /// <summary>
        /// Returns true if this repository item is not in any location that is not orphaned.
        /// </summary>
        /// <returns>True if no parent queue of this repository item is in use.</returns>

        public async Task<bool> IsOrphanedAsync()
        {
            // A timer with no parent queue counts as orphaned. The loop stops at the first queue
            // that is not orphaned.
            bool anyParentInUsed = false;
            foreach (var parent in await GetParentsAsync<WFQueue>(CancellationToken.None, RepositoryItemType.Queue))
            {
                if (await parent.IsOrphanedAsync() == false)
                {
                    anyParentInUsed = true;
                    break;
                }
            }
            return anyParentInUsed == false;
        }

        #endregion

        #region --- Explicit interface implementations ---

        async Task<ILifeCycleScope> ILifeCycleScope.CopyAsync(WFLifeCycle toLifeCycle, CopyContext context)
        {
            // Both explicit copies forward to the internal overloads and return the new timer as
            // the interface type.
            return await CopyAsync(toLifeCycle, context).ConfigureAwait(false);
        }

        async Task<ILifeCycleScope> ILifeCycleScope.CopyAsync(WFLifeCycle toLifeCycle, string name, CopyContext context)
        {
            return await CopyAsync(toLifeCycle, name, context).ConfigureAwait(false);
        }

        string IConfigReportItem.ItemType
        {
            // Uses the localized name of this item's repository item type.
            get { return this.RepositoryItemType.ToLocalizedString(); }
        }

        async Task<IEnumerable<ConfigReportSetting>> IConfigReportItem.GetSettingItemsAsync(RepositoryPath path, ConfigReportOptions options)
        {
            var settingsList = new List<ConfigReportSetting>(20);

            // The life cycle's content type selects a provider whose type name labels the content
            // type row; with no provider the label is empty. The same life cycle is later checked
            // for ownership support.
            WFLifeCycle lifeCycle = await GetLifeCycleAsync();
            IWFContentTypeProvider contentTypeProvider = null;
            this.Repository.WorkflowGlobals.TaskManagerService.TryGetContentTypeProvider(lifeCycle.ContentType, out contentTypeProvider);

            #region Documentation
            // Overview documentation

            if (options.IncludeOverviewItemDocumentation == true)
            {
                // Documentation text is added only when the options ask for it and the text is not
                // blank.
                string text = await GetDocumentationAsync(DocumentationType.Overview).ConfigureAwait(false);

                if (String.IsNullOrWhiteSpace(text) == false)
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OVERVIEW"), text));
            }

            // Details documentation

            if (options.IncludeDetailsItemDocumentation == true)
            {
                string text = await GetDocumentationAsync(DocumentationType.Details).ConfigureAwait(false);

                if (String.IsNullOrWhiteSpace(text) == false)
                    settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_DETAILS"), text));
            }
            #endregion

            // General

            settingsList.Add(await ConfigReportSettingNameValuePair.CreateAsync((contentTypeProvider != null ? contentTypeProvider.ContentTypeTypeName : String.Empty), Repository, ContentTypeID));

            // Timer

            if (IsUnitySchedulerTimer == true)
            {
                // Scheduler timers report a duration only when after-time-in-queue is on. The unit
                // picks the label, and an Unknown unit adds no row.
                if (IsUnityTaskAfterTimeInQueue == true)
                {
                    switch (DurationType)
                    {
                        case TimerDurationType.BusinessDays:
                            settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_AFTER_IN_QUEUE_BUSINESS_DAYS"), Duration.ToString()));
                            break;
                        case TimerDurationType.Days:
                            settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_AFTER_IN_QUEUE_DAYS"), Duration.ToString()));
                            break;
                        case TimerDurationType.Hours:
                            settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_AFTER_IN_QUEUE_HOURS"), Duration.ToString()));
                            break;
                        case TimerDurationType.Minutes:
                            settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_AFTER_IN_QUEUE_MINUTES"), Duration.ToString()));
                            break;
                    }
                }
            }
            else
            {
                // Other timers report by type: the clock time and seven day boxes for
                // AtCertainTime, or a count labeled by unit for Every and AfterTimeInQueue.
                switch (TimerType)
                {
                    case TimerType.AtCertainTime:
                        settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AT_CERTAIN_TIME"), AtCertainTime.ToShortTimeString()));
                        settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_MONDAY"), ExecuteOnCertainDays.Monday));
                        settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_TUESDAY"), ExecuteOnCertainDays.Tuesday));
                        settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WEDNESDAY"), ExecuteOnCertainDays.Wednesday));
                        settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_THURSDAY"), ExecuteOnCertainDays.Thursday));
                        settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_FRIDAY"), ExecuteOnCertainDays.Friday));
                        settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_SATURDAY"), ExecuteOnCertainDays.Saturday));
                        settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_SUNDAY"), ExecuteOnCertainDays.Sunday));
                        break;
                    case TimerType.Every:
                        // BusinessDays and Days get separate labels even though Duration reads the
                        // days column for both.
                        switch (DurationType)
                        {
                            case TimerDurationType.BusinessDays:
                                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_EVERY_BUSINESS_DAYS"), Duration.ToString()));
                                break;
                            case TimerDurationType.Days:
                                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_EVERY_DAYS"), Duration.ToString()));
                                break;
                            case TimerDurationType.Hours:
                                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_EVERY_HOURS"), Duration.ToString()));
                                break;
                            case TimerDurationType.Minutes:
                                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_EVERY_MINUTES"), Duration.ToString()));
                                break;
                        }
                        break;
                    case TimerType.AfterTimeInQueue:
                        switch (DurationType)
                        {
                            case TimerDurationType.BusinessDays:
                                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_AFTER_IN_QUEUE_BUSINESS_DAYS"), Duration.ToString()));
                                break;
                            case TimerDurationType.Days:
                                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_AFTER_IN_QUEUE_DAYS"), Duration.ToString()));
                                break;
                            case TimerDurationType.Hours:
                                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_AFTER_IN_QUEUE_HOURS"), Duration.ToString()));
                                break;
                            case TimerDurationType.Minutes:
                                settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_AFTER_IN_QUEUE_MINUTES"), Duration.ToString()));
                                break;
                        }
                        break;
                }
            }

            // Options

            var optionsSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_OPTIONS"));

            // Options are grouped in one section, added after the timer rows.
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_FIRST_ITEM_ONLY"), FirstDocumentOnly));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_LOG_START_SLASH_STOP"), LogStartStop));
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_RESPECT_QUEUE_SORT_ORDER"), RespectQueueSortOrder));
            // The respect-ownership box is listed only when the life cycle supports ownership.
            if (lifeCycle.SupportsOwnership)
            {
                optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_RESPECT_OWNERSHIP"), RespectOwnership));
            }

            // This box shows the inverse of the stored bit: a set bit appears unchecked.
            optionsSection.Items.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_CLR_SCOPED_PB_SRV_EACH_ITEM"), !ServiceExecuteClearsScopedPropertyBagAfterAllItems));

            settingsList.Add(optionsSection);
            // Execution windows are reported only for non-scheduler timers that use them. The
            // table is skipped when there are no windows, but the stop-at-end box is still shown.
            if (IsUnitySchedulerTimer == false && UseExecutionWindows)
            {
                if (ExecutionWindows.Any())
                {
                    ConfigReportSettingTable table = new ConfigReportSettingTable(Strings.GetString("STR_RC_EXECUTION_WINDOWS"), new[] { Strings.GetString("STR_RC_DAYS"), Strings.GetString("STR_RC_START"), Strings.GetString("STR_RC_END") });
                    foreach (var item in ExecutionWindows)
                    {
                        // Each row uses the window's own text for days, start and end.
                        table.AddRow(new[] { item.DaysToExecuteText, item.StartTimeText, item.EndTimeText });
                    }
                    settingsList.Add(table);
                }
                settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_STOP_IMMEDIATELY_AT_END"), StopWhenExecutionWindowEnds));
            }

            return settingsList;
        }

        async Task<IEnumerable<IConfigReportItem>> IConfigReportItem.GetChildReportItemsAsync(System.Threading.CancellationToken cancellation)
        {
            var taskList = await GetTaskListAsync(cancellation).ConfigureAwait(false);
            if (taskList != null)
            {
                // The task list is the timer's only child report item.
                return taskList.AsEnumerable();
            }

            // A timer without a task list has no child report items.
            return Enumerable.Empty<IConfigReportItem>();
        }
        #endregion
    }
}
