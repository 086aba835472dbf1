/*
 * Wraps a timerinfo data object as a repository item and exposes its schedule columns as typed
 * properties. Each setter goes through SetDataObjectProperty with the matching entry from the
 * nested BindingEventArgs. Timer windows are child timerwindow data objects: they are loaded
 * lazily into _windowList, replaced by clones in SetWindowsAsync, and written back into the item
 * data only in OnBeforeSerializeAsync. Notifications are not in the data object; they are children
 * under a relationship key, read through the relationship manager and sent as an ID array when a
 * command is serialized. Create, delete and modify paths each queue a repository command after the
 * in-memory change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers; //Don't remove, used only if [BindingEventArgs] present.
using Meldanix.WorkView;
using FenteLor;
using Meldanix.Data;

using OnBaseItems = Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Keyed by timerinfonum and named by timerinfoname, per the base constructor call. All state
    /// lives in the timerinfo data object except the cached window list.
    /// </summary>
    [RepositoryItemAttribute(RepositoryItemType.WVTimer)]
    public class WVTimer : RepositoryItem<timerinfo>
    {
        #region public properties

        /// <summary>
        /// Stored as a long column and cast to the enum on read. The setter widens the enum back to
        /// long before it is compared and stored.
        /// </summary>
        public WVTimerType TimerType
        {
            get
            {
                return (WVTimerType)dataObject.timertype;
            }
            set
            {
                SetDataObjectProperty(
                    dataObject.timertype,
                    (long)value,
                    v => dataObject.timertype = v,
                    BindingEventArgs.TimerType
                );
            }
        }

        /// <summary>
        /// Same long-backed enum pattern as TimerType, over the dayofweek column.
        /// </summary>
        public WVTimerDaysOfWeek DaysOfWeek
        {
            get
            {
                return (WVTimerDaysOfWeek)dataObject.dayofweek;
            }
            set
            {
                SetDataObjectProperty(
                    dataObject.dayofweek,
                    (long)value,
                    v => dataObject.dayofweek = v,
                    BindingEventArgs.DaysOfWeek
                );
            }
        }

        /// <summary>
        /// Returns the stored value as is. A value on the BelviZaEmptyTime day marks an unset
        /// expiry; see IsNullExperationDate.
        /// </summary>
        public DateTime ExperationDate
        {
            get
            {
                return dataObject.expiredate;
            }
            set
            {
                DateTime date = value;

                // Any other date is pushed to 23:59:59 of its own day, so a value at 10:15 on some
                // day is stored as 23:59:59 on that day. The empty marker keeps its own time.
                if (date.Date != (BelviZaEmptyTime.Value).Date)
                {
                    date = new DateTime(value.Year, value.Month, value.Day, 23, 59, 59);
                }

                SetDataObjectProperty(
                    dataObject.expiredate,
                    date,
                    v => dataObject.expiredate = v,
                    BindingEventArgs.ExperationDate
                );
            }
        }

        /// <summary>
        /// Raw count in intervalcount, paired with the unit in IntervalType. CreateAsync starts it
        /// at 1.
        /// </summary>
        public long Interval
        {
            get
            {
                return dataObject.intervalcount;
            }
            set
            {
                SetDataObjectProperty(
                    dataObject.intervalcount,
                    value,
                    v => dataObject.intervalcount = v,
                    BindingEventArgs.Interval
                );
            }
        }

        public WVTimerIntervalType IntervalType
        {
            get
            {
                return (WVTimerIntervalType)dataObject.intervalunit;
            }
            set
            {
                SetDataObjectProperty(
                    dataObject.intervalunit,
                    (long)value,
                    v => dataObject.intervalunit = v,
                    BindingEventArgs.IntervalType
                );
            }
        }

        /// <summary>
        /// The time of day is packed into one integer as hours*100+minutes, so 14:35 is stored as
        /// 1435.
        /// </summary>
        public DateTime CertainTime
        {
            get
            {
                // Decoding splits the packed value: 1435 / 100 gives 14 hours and 1435 % 100 gives
                // 35 minutes. The date part is fixed at year 1, month 1, day 1 and seconds are 0.
                int hours = (int)(dataObject.timertime / 100);
                int minutes = (int)(dataObject.timertime % 100);
                return new DateTime(1, 1, 1, hours, minutes, 0);
            }
            set
            {
                // Seconds and the date part of the incoming value are dropped, so 09:07:45 on any
                // day becomes 907.
                long time = value.Hour * 100;
                time += value.Minute;

                SetDataObjectProperty(
                    dataObject.timertime,
                    time,
                    v => dataObject.timertime = v,
                    BindingEventArgs.CertainTime
                );
            }
        }

        /// <summary>
        /// Raw timerday column, passed through with no range check.
        /// </summary>
        public long CertainTimeDay
        {
            get { return dataObject.timerday; }
            set
            {
                SetDataObjectProperty(dataObject.timerday,
                                      value,
                                      v => dataObject.timerday = v,
                                      BindingEventArgs.CertainTimeDay);
            }
        }

        /// <summary>
        /// Same long-backed enum pattern over timermonth.
        /// </summary>
        public WVTimerMonth CertainTimeMonth
        {
            get { return (WVTimerMonth)dataObject.timermonth; }
            set
            {
                SetDataObjectProperty(dataObject.timermonth,
                                      (long)value,
                                      v => dataObject.timermonth = v,
                                      BindingEventArgs.CertainTimeMonth);
            }
        }

        /// <summary>
        /// Raw timeryear column, passed through with no range check.
        /// </summary>
        public long CertainTimeYear
        {
            get { return dataObject.timeryear; }
            set
            {
                SetDataObjectProperty(dataObject.timeryear,
                                      value,
                                      v => dataObject.timeryear = v,
                                      BindingEventArgs.CertainTimeYear);
            }
        }

        /// <summary>
        /// Same long-backed enum pattern over timeradjustment.
        /// </summary>
        public WVTimerAdjustmentType AdjustmentType
        {
            get { return (WVTimerAdjustmentType)dataObject.timeradjustment; }
            set
            {
                SetDataObjectProperty(dataObject.timeradjustment,
                                      (long)value,
                                      v => dataObject.timeradjustment = v,
                                      BindingEventArgs.AdjustmentType);
            }
        }

        /// <summary>
        /// Blocking wrapper over GetNotificationsAsync with no cancellation. The BindingEventArgs
        /// selector and GetDependenciesOverrideAsync use this synchronous form.
        /// </summary>
        public IEnumerable<WVNotification> Notifications
        {
            get
            {
                return AsyncUtils.RunSynchronously(() => GetNotificationsAsync(CancellationToken.None));
            }
        }

        /// <summary>
        /// Notifications are children of this timer under the Timer.Notification relationship key.
        /// The result therefore comes from the relationship manager, not from the data object.
        /// </summary>
        public async Task<IEnumerable<WVNotification>> GetNotificationsAsync(CancellationToken cancellation)
        {
            return await Repository.RelationshipManager.GetChildrenAsync<WVNotification>(
                this,
                RelationshipKeys.WorkView.Timer.Notification,
                cancellation
            );
        }

        /// <summary>
        /// Built on first read from the timerwindow data objects attached to this item, each
        /// wrapped in a WVTimerWindow. The same list is returned until SetWindowsAsync replaces it
        /// or RefreshDataObjectAsync clears it.
        /// </summary>
        public IEnumerable<WVTimerWindow> Windows
        {
            get
            {
                // Double Checked Locking... Love it when the .NET CLR Guys get NT Threading right. ;)
                if (_windowList == null)
                {
                    lock (dgx)
                    {
                        // The second null check inside the lock stops two threads that both saw
                        // null from building the list twice.
                        if (_windowList == null)
                        {
                            var dbWindows = GetDataObjects<timerwindow>();
                            var windows = dbWindows.Select(o => new WVTimerWindow(Repository, o));
                            // Materialized so the lazy Select runs once and repeated reads return
                            // the same wrapper instances.
                            _windowList = new List<WVTimerWindow>(windows);
                        }
                    }
                }
                return _windowList;
            }
        }

        /// <summary>
        /// True when the date falls on the BelviZaEmptyTime day. Only the date part is compared, so
        /// the time of day is ignored.
        /// </summary>
        public static bool IsNullExperationDate(DateTime date)
        {
            return (BelviZaEmptyTime.Value).Date == date.Date;
        }

        #endregion public properties

        #region public static methods

        /// <summary>
        /// Every timer in the repository, found by the generic lookup by item type.
        /// </summary>
        public static Task<RepositoryItemList<WVTimer>> GetTimersAsync(Repository repository)
        {
            return repository.GetAllItemsAsync<WVTimer>(RepositoryItemType.WVTimer);
        }

        /// <summary>
        /// Returns null instead of throwing when TryGetRepositoryItem finds no matching timer.
        /// </summary>
        public static WVTimer FromID(Repository repository, ItemID id)
        {
            WVTimer timer;
            if (repository.TryGetRepositoryItem(id, out timer))
            {
                return timer;
            }

            return null;
        }

        /// <summary>
        /// Builds the initial timerinfo row: a new ID from the repository, the given name, type and
        /// unit 0, interval 1 and the empty expiry marker.
        /// </summary>
        public static async Task<WVTimer> CreateAsync(Repository repository, string name, CancellationToken cancellation)
        {
            RepositoryItemData itemData = new RepositoryItemData();
            itemData.AddDataObject(
                new timerinfo()
                {
                    timerinfonum = repository.AllocateNewID(RepositoryItemType.WVTimer),
                    timerinfoname = name,
                    timertype = 0,
                    intervalcount = 1,
                    intervalunit = 0,
                    expiredate = BelviZaEmptyTime.Value
                });

            // The factory builds the item because calling the public constructor directly is a
            // compile error.
            WVTimer timer = await Helpers.RepositoryItemFactory.CreateAsync<WVTimer>(repository, RepositoryItemType.WVTimer, itemData, cancellation);

            // OnCreated runs before the timer is added to the repository, and the create command
            // is queued last, once the repository holds it.
            timer.OnCreated();

            await repository.AddRepositoryItemAsync(timer);
            await timer.AddCreateItemRepositoryCommandAsync();

            return timer;
        }

        /// <summary>
        /// Removes the timer from the repository first, then queues the delete command.
        /// Notifications and windows are not touched here.
        /// </summary>
        public static async Task DeleteAsync(WVTimer timer)
        {
            await timer.Repository.RemoveRepositoryItemAsync(timer);
            await timer.AddDeleteItemRepositoryCommandAsync();
        }

        #endregion public static methods

        #region public methods

        /// <summary>
        /// Stores clones, so later edits to the caller's window objects do not reach this timer.
        /// The list becomes data objects only when OnBeforeSerializeAsync runs.
        /// </summary>
        public Task SetWindowsAsync(IEnumerable<WVTimerWindow> windowList, CancellationToken cancellation)
        {
            // An empty sequence yields an empty list, not null. At serialize time it still clears
            // all timerwindow data objects.
            _windowList = windowList.Select(o => o.Clone()).ToList();

            return OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.Windows.PropertyName, cancellation);
        }

        /// <summary>
        /// Replaces rather than merges: all existing notification children are removed, then each
        /// given notification is added in order, and one modified notification follows for the
        /// whole set.
        /// </summary>
        public async Task SetNotificationsAsync(IEnumerable<WVNotification> notificationList, CancellationToken cancellation)
        {
            // Notifications have no data object in WorkView, they are relationship items in OnBase Configuration.
            await Repository.RelationshipManager.RemoveAllChildrenAsync(this, RelationshipKeys.WorkView.Timer.Notification);
            foreach (var child in notificationList)
            {
                await Repository.RelationshipManager.AddChildAsync(this, child, RelationshipKeys.WorkView.Timer.Notification, cancellation);
            }

            await OnModifiedAsync(ChangeType.Unknown, BindingEventArgs.Notifications.PropertyName, cancellation);
        }

        #endregion public methods

        #region protected methods

        /// <summary>
        /// Any change to an existing timer queues an update command, whatever the property.
        /// changeType and propertyName are not used.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(
            ChangeType changeType,
            string propertyName,
            CancellationToken cancellation)
        {
            return AddUpdateItemRepositoryCommandAsync();
        }

        /// <summary>
        /// Sends the data objects plus the current notification IDs as an Int64 array under
        /// NotificationIDs, because notifications are not part of the data objects.
        /// </summary>
        protected override async Task<bool> CommandSerializeOverrideAsync(ClientRepositoryCommandData command, CancellationToken cancellation)
        {
            await command.AddDataObjectsAsync(this);

            command.SetProperty("NotificationIDs", (await GetNotificationsAsync(cancellation)).Select(o => Utility.GetItemIDAsInt64PropertyValue(o.ID)).ToArray());

            return true;
        }

        /// <summary>
        /// Any date column still on DateTime's default day (year 1) is replaced with the
        /// BelviZaEmptyTime marker. Unset dates are then written the same way CreateAsync writes an
        /// unset expiry.
        /// </summary>
        protected internal override Task OnBeforeSerializeAsync(CancellationToken cancellation)
        {
            var dtDefault = new DateTime(1, 1, 1);

            if (dataObject.timeofday.Date == dtDefault.Date)
            {
                dataObject.timeofday = BelviZaEmptyTime.Value;
            }

            if (dataObject.lastrun.Date == dtDefault.Date)
            {
                dataObject.lastrun = BelviZaEmptyTime.Value;
            }

            if (dataObject.expiredate.Date == dtDefault.Date)
            {
                dataObject.expiredate = BelviZaEmptyTime.Value;
            }

            if (dataObject.createdate.Date == dtDefault.Date)
            {
                dataObject.createdate = BelviZaEmptyTime.Value;
            }

            if (dataObject.lastreset.Date == dtDefault.Date)
            {
                dataObject.lastreset = BelviZaEmptyTime.Value;
            }

            // Null means windows were neither read nor set since the last refresh, so the stored
            // timerwindow objects are left as they are. Otherwise they are rebuilt from the list.
            if (_windowList != null)
            {
                RemoveDataObjectsOfType<timerwindow>();
                foreach (var window in _windowList)
                {
                    // Adds the wrapper's own data object, so the clones stored by SetWindowsAsync
                    // become the serialized windows.
                    AddDataObject(window.dataObject);
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Dependencies are the IDs of the related notifications, read through the blocking
        /// Notifications property.
        /// </summary>
        protected override Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            return Task.FromResult(Notifications.Select(o => o.ID));
        }

        #endregion protected methods

        #region internal methods

        /// <summary>
        /// After the base reloads the item data, the cached window list is dropped so the next
        /// Windows read rebuilds it from the new timerwindow objects.
        /// </summary>
        internal override async Task RefreshDataObjectAsync(RepositoryItemData itemData)
        {
            await base.RefreshDataObjectAsync(itemData);
            _windowList = null;
        }

        #endregion internal methods

        #region private vars

        /// <summary>
        /// Null until Windows first runs or SetWindowsAsync assigns it, and reset to null by
        /// RefreshDataObjectAsync. Null also tells OnBeforeSerializeAsync to leave window data
        /// objects alone.
        /// </summary>
        private List<WVTimerWindow> _windowList;

        #endregion private vars

        #region private constructors

        /// <summary>
        /// Obsolete with the error flag, so a direct call fails to compile and CreateAsync goes
        /// through the factory. The base receives the ID and name columns and the accessor
        /// delegates below.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVTimer(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(
                repository,
                itemType,
                itemData,
                timerinfo.Columns.TIMERINFONUM,
                timerinfo.Columns.TIMERINFONAME,
                fnGetID,
                fnSetID,
                fnGetName,
                fnSetName)
        {
        }

        #endregion private constructors

        #region private properties

        /// <summary>
        /// Accessors the base uses to read and write the ID and name on a timerinfo object.
        /// </summary>
        private static readonly Func<timerinfo, long> fnGetID
            = (o) => { return o.timerinfonum; };

        private static readonly Action<timerinfo, long> fnSetID
            = (o, v) => { o.timerinfonum = v; };

        private static readonly Func<timerinfo, string> fnGetName
            = (o) => { return o.timerinfoname; };

        private static readonly Action<timerinfo, string> fnSetName
            = (o, v) => { o.timerinfoname = v; };
        #endregion private properties

        #region BindingEventArgs

        /// <summary>
        /// Cached change-event arguments, one per bindable property, passed to
        /// SetDataObjectProperty and OnModifiedAsync. Each carries the property name taken from its
        /// selector.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            #region public

            #region WVTimerType

            public static readonly System.ComponentModel.PropertyChangedEventArgs TimerType
                = PropertyHelper.CreateEventArg<WVTimer, WVTimerType>(o => o.TimerType);
            #endregion

            #region DaysOfWeek

            public static readonly System.ComponentModel.PropertyChangedEventArgs DaysOfWeek
                = PropertyHelper.CreateEventArg<WVTimer, WVTimerDaysOfWeek>(o => o.DaysOfWeek);
            #endregion

            #region ExperationDate

            public static readonly System.ComponentModel.PropertyChangedEventArgs ExperationDate
                = PropertyHelper.CreateEventArg<WVTimer, DateTime>(o => o.ExperationDate);
            #endregion

            #region Interval

            public static readonly System.ComponentModel.PropertyChangedEventArgs Interval
                = PropertyHelper.CreateEventArg<WVTimer, long>(o => o.Interval);
            #endregion

            #region IntervalType

            public static readonly System.ComponentModel.PropertyChangedEventArgs IntervalType
                = PropertyHelper.CreateEventArg<WVTimer, WVTimerIntervalType>(o => o.IntervalType);
            #endregion

            #region CertainTime

            public static readonly System.ComponentModel.PropertyChangedEventArgs CertainTime
                = PropertyHelper.CreateEventArg<WVTimer, DateTime>(o => o.CertainTime);
            #endregion

            #region CertainTimeDay

            public static readonly System.ComponentModel.PropertyChangedEventArgs CertainTimeDay
                = PropertyHelper.CreateEventArg<WVTimer, long>(o => o.CertainTimeDay);
            #endregion

            #region CertainTimeMonth

            public static readonly System.ComponentModel.PropertyChangedEventArgs CertainTimeMonth
                = PropertyHelper.CreateEventArg<WVTimer, WVTimerMonth>(o => o.CertainTimeMonth);
            #endregion

            #region CertainTimeYear

            public static readonly System.ComponentModel.PropertyChangedEventArgs CertainTimeYear
                = PropertyHelper.CreateEventArg<WVTimer, long>(o => o.CertainTimeYear);
            #endregion

            #region AdjustmentType

            public static readonly System.ComponentModel.PropertyChangedEventArgs AdjustmentType
                = PropertyHelper.CreateEventArg<WVTimer, WVTimerAdjustmentType>(o => o.AdjustmentType);
            #endregion

            #region Windows

            public static readonly System.ComponentModel.PropertyChangedEventArgs Windows
                = PropertyHelper.CreateEventArg<WVTimer, IEnumerable<WVTimerWindow>>(o => o.Windows);
            #endregion

            #region Notifications

            public static readonly System.ComponentModel.PropertyChangedEventArgs Notifications
                = PropertyHelper.CreateEventArg<WVTimer, IEnumerable<WVNotification>>(o => o.Notifications);
            #endregion

            #endregion public

            #region protected & private
            #endregion protected & private
        }
        #endregion
    }
}
