/*
 * Represents one WorkView application as a repository item that sits over a single rmapplication
 * data row. Scalar settings are read from and written to that row, and each write raises a cached
 * property-changed argument. Classes, filter bars, mobile apps and user groups are not stored on
 * the row; they are reached through the repository's RelationshipManager under the application's
 * relationship keys. Each synchronous property wraps its async counterpart through
 * AsyncUtils.RunSynchronously. The attach, detach and move methods first change a relationship and
 * then fire the matching event manager. Dependency gathering combines the row's ID columns with
 * class IDs parsed out of the user-identity and security-attribute address strings.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;

using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.WorkView;

using FenteLor;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.WorkView;

using Meldanix.Logging;

using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Enums;
using Meldanix.Configuration.Repository.Server;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// The three data-object attributes tie the defaultcatalogid, calendarid and defaultfilterid
    /// columns to the ValueList, WFCalendar and WVFilter item types. These are the same types
    /// passed to GetDataObjectPropertyAsItemID in the matching ID properties below.
    /// </summary>
    [RepositoryItem(RepositoryItemType.WVApplication)]
    [RepositoryItemDataObject(typeof(rmapplication), "defaultcatalogid", RepositoryItemType.ValueList)]
    [RepositoryItemDataObject(typeof(rmapplication), "calendarid", RepositoryItemType.WFCalendar)]
    [RepositoryItemDataObject(typeof(rmapplication), "defaultfilterid", RepositoryItemType.WVFilter)]
    public class WVApplication
        : RepositoryItem<rmapplication>, IUserGroupAccessWithRights, ISupportWorkViewEvents, IWVApplication
    {
        /// <summary>
        /// Marking the constructor obsolete with error set to true turns any direct new into a
        /// compile error. Instances come from RepositoryItemFactory.CreateAsync, as CreateAsync
        /// below does. The base class receives the ID and name column identifiers together with the
        /// accessor delegates declared just below.
        /// </summary>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public WVApplication(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData,
                rmapplication.Columns.RMAPPLICATIONID,
                rmapplication.Columns.RMAPPLICATIONNAME,
                fnGetID, fnSetID,
                fnGetName, fnSetName)
        {
        }

        /// <summary>
        /// These four static accessors let the generic base class read and write the ID and name on
        /// an rmapplication without knowing its field names.
        /// </summary>
        private static readonly Func<rmapplication, long> fnGetID = o => o.rmapplicationid;
        private static readonly Action<rmapplication, long> fnSetID = (o, v) => o.rmapplicationid = v;
        private static readonly Func<rmapplication, string> fnGetName = o => o.rmapplicationname;
        private static readonly Action<rmapplication, string> fnSetName = (o, v) => o.rmapplicationname = v;

        #region Binding Event Args

        /// <summary>
        /// Each field holds one prebuilt PropertyChangedEventArgs. Setters pass it to
        /// SetDataObjectProperty or OnPropertyChanged, so no new argument object is built for each
        /// change.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            static public readonly System.ComponentModel.PropertyChangedEventArgs DefaultFilterID = PropertyHelper.CreateEventArg<WVApplication, ItemID>(o => o.DefaultFilterID);
            static public readonly System.ComponentModel.PropertyChangedEventArgs UserDefinedFilterBarID = PropertyHelper.CreateEventArg<WVApplication, ItemID>(o => o.UserDefinedFilterBarID);
            static public readonly System.ComponentModel.PropertyChangedEventArgs DefaultCatalogID = PropertyHelper.CreateEventArg<WVApplication, ItemID>(o => o.DefaultCatalogID);
            static public readonly System.ComponentModel.PropertyChangedEventArgs CalendarID = PropertyHelper.CreateEventArg<WVApplication, ItemID>(o => o.CalendarID);
            static public readonly System.ComponentModel.PropertyChangedEventArgs KeepMaxRecentViews = PropertyHelper.CreateEventArg<WVApplication, long>(o => o.KeepMaxRecentViews);
            static public readonly System.ComponentModel.PropertyChangedEventArgs KeepMaxFavorites = PropertyHelper.CreateEventArg<WVApplication, long>(o => o.KeepMaxFavorites);
            static public readonly System.ComponentModel.PropertyChangedEventArgs UserIdentity = PropertyHelper.CreateEventArg<WVApplication, string>(o => o.UserIdentity);
        }

        #endregion // Binding Event Args

        #region Class Data

        /// <summary>
        /// Holds a class's position on the application's layout. That position is stored as an
        /// Element in the data of the class relationship entry, not on the class itself.
        /// </summary>
        public class ClassData
        {
            public ClassData()
            {
            }

            public ClassData(double xPos, double yPos)
            {
                XPos = xPos;
                YPos = yPos;
            }

            /// <summary>
            /// Reads the stored X and Y through Convert.ToInt64, so the position always holds whole
            /// numbers even though the properties are doubles.
            /// </summary>
            internal ClassData(Element elem)
            {
                XPos = Convert.ToInt64(elem["X"]);
                YPos = Convert.ToInt64(elem["Y"]);
            }

            public double XPos { get; set; }

            public double YPos { get; set; }

            /// <summary>
            /// Builds a new Position element for a fresh relationship entry. Each coordinate is
            /// rounded by Convert.ToInt64, which rounds halves to even: 70.5 becomes 70 and 71.5
            /// becomes 72.
            /// </summary>
            internal Element ToElement()
            {
                return new Element("Position")
                {
                    ["X"] = Convert.ToInt64(XPos),
                    ["Y"] = Convert.ToInt64(YPos)
                };
            }

            /// <summary>
            /// Writes the rounded coordinates into an existing element instead of creating a new
            /// one, so the element already held by the relationship is kept.
            /// </summary>
            internal void UpdateElement(Element element)
            {
                element["X"] = Convert.ToInt64(XPos);
                element["Y"] = Convert.ToInt64(YPos);
            }

            /// <summary>
            /// Compares the positions after rounding, so 70.4 and 69.6 both become 70 and count as
            /// equal.
            /// </summary>
            public bool Equals(ClassData other)
            {
                return Convert.ToInt64(XPos) == Convert.ToInt64(other.XPos)
                    && Convert.ToInt64(YPos) == Convert.ToInt64(other.YPos);
            }
        }

        #endregion // Class Data

        #region Properties

        #region Classes

        public IEnumerable<WVClass> Classes
        {
            get
            {
                // This is the synchronous form of GetClassesAsync, and it runs with no
                // cancellation.
                return AsyncUtils.RunSynchronously(() => GetClassesAsync(CancellationToken.None));
            }
        }

        public Task<IEnumerable<WVClass>> GetClassesAsync(CancellationToken cancellation = default(CancellationToken))
        {
            // Returns the class children recorded under the application's Class relationship key,
            // in the order the relationship manager holds them. MoveClassToIndexAsync and
            // ReSequenceClassesAsync change that order.
            return Repository.RelationshipManager.GetChildrenAsync<WVClass>(this, RelationshipKeys.WorkView.Application.Class, cancellation);
        }

        #endregion Classes

        #region Default Filter

        public ItemID DefaultFilterID
        {
            get
            {
                // Converts the raw defaultfilterid column into an ItemID of type WVFilter. The
                // matching setter stores the value back only through SetDataObjectProperty, which
                // receives the current value, the new value, a write-back lambda and the
                // DefaultFilterID change argument.
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WVFilter, dataObject.defaultfilterid);
            }
            set
            {
                SetDataObjectProperty(dataObject.defaultfilterid, value, v => dataObject.defaultfilterid = v,
                    BindingEventArgs.DefaultFilterID);
            }
        }

        public WVFilter DefaultFilter
        {
            get
            {
                // Resolves the ID to a filter item each time it is read, so a change to
                // DefaultFilterID shows up on the next read.
                return WVFilter.FromID(Repository, DefaultFilterID);
            }
        }

        #endregion Default Filter

        #region Default Catalog

        public ItemID DefaultCatalogID
        {
            get
            {
                // Same pattern as DefaultFilterID, but the column is typed as a ValueList item.
                return GetDataObjectPropertyAsItemID(RepositoryItemType.ValueList, dataObject.defaultcatalogid);
            }
            set
            {
                SetDataObjectProperty(dataObject.defaultcatalogid, value, v => dataObject.defaultcatalogid = v,
                    BindingEventArgs.DefaultCatalogID);
            }
        }

        #endregion Default Catalog

        #region Filters

        public IEnumerable<WVFilter> Filters
        {
            get
            {
                return AsyncUtils.RunSynchronously(() => GetFiltersAsync(CancellationToken.None));
            }
        }

        /// <summary>
        /// Awaits each class's filters one class at a time and appends them in class order. An
        /// application with no classes yields an empty list.
        /// </summary>
        public async Task<IEnumerable<WVFilter>> GetFiltersAsync(CancellationToken cancellation)
        {
            List<WVFilter> list = new List<WVFilter>();

            IEnumerable<WVClass> classes = await GetClassesAsync(cancellation);
            foreach (var cls in classes)
            {
                list.AddRange(await cls.GetFiltersAsync(cancellation));
            }

            return list;
        }

        #endregion Filters

        #region FilterBars

        public IEnumerable<WVFilterBar> FilterBars
        {
            get
            {
                return AsyncUtils.RunSynchronously(() => GetFilterBarsAsync(CancellationToken.None));
            }
        }

        public Task<IEnumerable<WVFilterBar>> GetFilterBarsAsync(CancellationToken cancellation)
        {
            return Repository.RelationshipManager.GetChildrenAsync<WVFilterBar>(this, RelationshipKeys.WorkView.Application.FilterBar, cancellation);
        }

        #endregion FilterBars

        #region MobileApps

        /// <summary>
        /// Loads the mobile-app children under the MobileApp key. When a filter is given, it awaits
        /// the filter on each app in turn and keeps the original order of the apps it accepts. With
        /// no filter, the loaded sequence is returned as it is.
        /// </summary>
        public async Task<IEnumerable<WVMobileApp>> GetMobileAppsAsync(Func<WVMobileApp, Task<bool>> filter = null, CancellationToken cancellation = default(CancellationToken))
        {
            IEnumerable<WVMobileApp> allApps = await this.Repository.RelationshipManager.GetChildrenAsync<WVMobileApp>(this, RelationshipKeys.WorkView.Application.MobileApp, cancellation)
                .ConfigureAwait(false);

            if (filter != null)
            {
                List<WVMobileApp> filteredApps = new List<WVMobileApp>();
                foreach (var app in allApps)
                {
                    if (await filter(app).ConfigureAwait(false))
                        filteredApps.Add(app);
                }
                return filteredApps;
            }

            return allApps;
        }

        #endregion MobileApps

        #region Actions

        public IEnumerable<WVAction> Actions
        {
            get
            {
                return AsyncUtils.RunSynchronously(() => GetActionsAsync(CancellationToken.None));
            }
        }

        /// <summary>
        /// Treats every descendant of the application as a WVAction. Cast is deferred, so a
        /// descendant of another type throws InvalidCastException only when the result is
        /// enumerated.
        /// </summary>
        public async Task<IEnumerable<WVAction>> GetActionsAsync(CancellationToken cancellation)
        {
            var actions = await GetDecendantsAsync(cancellation);
            return actions.Cast<WVAction>();
        }

        #endregion Actions

        #region User Defined FilterBar

        /// <summary>
        /// No column backs this property. The value is whichever filter bar carries
        /// IsApplicationDefault, and the first such bar found wins. ItemID.None is returned when no
        /// bar carries the flag.
        /// </summary>
        public ItemID UserDefinedFilterBarID
        {
            get
            {
                foreach (WVFilterBar filterBar in FilterBars)
                {
                    if (filterBar.IsApplicationDefault)
                        return filterBar.ID;
                }

                return ItemID.None;
            }
            // Sets IsApplicationDefault to true on the bar whose ID matches and to false on every
            // other bar, so at most the matching bar stays flagged. Assigning an ID that no bar
            // has clears the flag on all bars. The change notification is raised only when at
            // least one bar's flag actually flipped.
            set
            {
                bool changed = false;
                foreach (WVFilterBar filterBar in FilterBars)
                {
                    bool shouldBeSelected = filterBar.ID == value;
                    if (filterBar.IsApplicationDefault != shouldBeSelected)
                    {
                        filterBar.IsApplicationDefault = shouldBeSelected;
                        changed = true;
                    }
                }

                if (changed)
                    OnPropertyChanged(BindingEventArgs.UserDefinedFilterBarID);
            }
        }

        #endregion User Defined FilterBar

        #region Calendar

        public ItemID CalendarID
        {
            get
            {
                // Converts the calendarid column into an ItemID of type WFCalendar, the same way
                // DefaultFilterID does.
                return GetDataObjectPropertyAsItemID(RepositoryItemType.WFCalendar, dataObject.calendarid);
            }
            set
            {
                SetDataObjectProperty(dataObject.calendarid, value, v => dataObject.calendarid = v,
                    BindingEventArgs.CalendarID);
            }
        }

        public WVCalendarView Calendar
        {
            get
            {
                // Synchronous lookup of the calendar view for the current CalendarID.
                // GetCalendarAsync below does the same lookup without blocking.
                return WVCalendarView.FromID(Repository, CalendarID);
            }
        }

        public Task<WVCalendarView> GetCalendarAsync()
        {
            return WVCalendarView.FromIDAsync(this.Repository, this.CalendarID);
        }

        #endregion Calendar

        #region KeepMax Recent/Fav

        public long KeepMaxRecentViews
        {
            get
            {
                // Maps to the maxhistory column, which CreateAsync sets to 10 for a new
                // application.
                return dataObject.maxhistory;
            }
            set
            {
                SetDataObjectProperty(dataObject.maxhistory, value, v => dataObject.maxhistory = v,
                    BindingEventArgs.KeepMaxRecentViews);
            }
        }

        public long KeepMaxFavorites
        {
            get
            {
                // Maps to the maxfavorites column, which CreateAsync also sets to 10.
                return dataObject.maxfavorites;
            }
            set
            {
                SetDataObjectProperty(dataObject.maxfavorites, value, v => dataObject.maxfavorites = v,
                    BindingEventArgs.KeepMaxFavorites);
            }
        }

        #endregion KeepMax Recent/Fav

        #region UserGroupsWithAccess

        public IEnumerable<UserGroupWithRights> UserGroupsWithAccess
        {
            get
            {
                return AsyncUtils.RunSynchronously(() => GetUserGroupsWithAccessAsync(CancellationToken.None));
            }
        }

        /// <summary>
        /// A user-group child can carry either an Element with a Rights entry or a
        /// UserGroupWithRights, the form AttachUserGroupAsync stores. An Element is turned into a
        /// UserGroupWithRights and written back onto the child value before being added. Any other
        /// data type makes the cast throw InvalidCastException.
        /// </summary>
        public async Task<IEnumerable<UserGroupWithRights>> GetUserGroupsWithAccessAsync(CancellationToken cancellation)
        {
            List<UserGroupWithRights> resultList = new List<UserGroupWithRights>();

            var childValues = await Repository.RelationshipManager.GetChildrenValuesAsync(this, RelationshipKeys.WorkView.Application.UserGroup, cancellation);
            foreach (var childValue in childValues)
            {
                if (childValue.Data is Element element)
                {
                    long rights = Convert.ToInt64(element["Rights"]);
                    childValue.Data = new UserGroupWithRights(childValue.Item as UserGroup, rights, this);
                }

                resultList.Add((UserGroupWithRights)childValue.Data);
            }

            return resultList;
        }

        #endregion UserGroupsWithAccess

        #region User Name

        public string UserIdentity
        {
            get
            {
                return dataObject.useridentity;
            }
            set
            {
                // Uses a current-culture comparison to decide whether the identity string changed,
                // so the change event is raised only when the two strings compare as different
                // under that culture.
                SetDataObjectProperty(dataObject.useridentity, value, StringComparison.CurrentCulture,
                    v => dataObject.useridentity = v, BindingEventArgs.UserIdentity);
            }
        }

        #endregion User Name

        public bool IsPasswordProtected
        {
            get
            {
            // Reads the UserPasswordProtected bit from the flags column.
            // UpdateApplicationFlagsFromServer refreshes that column.
            return Meldanix.Common.FlagUtility.IsFlagSet(dataObject.flags, ApplicationFlags.UserPasswordProtected);
            }
        }

        #endregion // Properties

        #region Events

        /// <summary>
        /// Triggered after a class is attached. 
        /// Note that this can only trigger from changes on this repository
        /// and will NOT automatically update when changed in another repository.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVClassEventArgs> ClassAttachedEvent
        {
            get
            {
                // Each event property returns the manager registered under its EventTypes key. All
                // of these events are fired by this class's own attach, detach and move methods.
                return GetEventManager<WVClassEventArgs>(EventTypes.ClassAttached);
            }
        }

        /// <summary>
        /// Triggered after a class is detached.
        /// Note that this can only trigger from changes on this repository
        /// and will NOT automatically update when changed in another repository.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVClassEventArgs> ClassDetachedEvent
        {
            get
            {
                return GetEventManager<WVClassEventArgs>(EventTypes.ClassDetached);
            }
        }

        /// <summary>
        /// Triggered after a class in the app has been sequenced (moved). 
        /// Note that this can only trigger from changes on this repository
        /// and will NOT automatically update when changed in another repository.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<EventArgs> ClassSequenceChangedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(EventTypes.ClassSequenceChanged);
            }
        }

        /// <summary>
        /// Fired by MoveFilterBarToIndexAsync, and only when the relationship manager reports that
        /// the move took place.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<EventArgs> FilterBarsChangedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(EventTypes.FilterBarsChanged);
            }
        }

        /// <summary>
        /// Uses the MobileAppAttached key even though the property names a page.
        /// AttachMobileAppAsync fires it after the relationship is added.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVMobileAppEventArgs> MobilePageAttachedEvent
        {
            get
            {
                return GetEventManager<WVMobileAppEventArgs>(EventTypes.MobileAppAttached);
            }
        }

        public RepositoryItemWeakAsyncEventManager<WVMobileAppEventArgs> MobilePageDetachedEvent
        {
            get
            {
                return GetEventManager<WVMobileAppEventArgs>(EventTypes.MobileAppDetached);
            }
        }

        /// <summary>
        /// Fired through the public MobileAppStatusChanged method with EventArgs.Empty.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<EventArgs> MobileAppStatusChangedEvent
        {
            get
            {
                return GetEventManager<EventArgs>(EventTypes.MobileAppStatusChanged);
            }
        }

        /// <summary>
        /// Each static field takes a key from RegisterRepositoryItemEvent during type
        /// initialization. GetEventManager uses these keys to find the weak async event manager for
        /// each event.
        /// </summary>
        static private class EventTypes
        {
            public readonly static int ClassAttached = RegisterRepositoryItemEvent();
            public readonly static int ClassDetached = RegisterRepositoryItemEvent();
            public readonly static int ClassSequenceChanged = RegisterRepositoryItemEvent();
            public readonly static int FilterBarsChanged = RegisterRepositoryItemEvent();
            public readonly static int MobileAppAttached = RegisterRepositoryItemEvent();
            public readonly static int MobileAppDetached = RegisterRepositoryItemEvent();
            public readonly static int MobileAppStatusChanged = RegisterRepositoryItemEvent();
        }
        #endregion Events

        #region Methods

        #region Read

        /// <summary>
        /// Checks the repository to see if the name already is used by another RepositoryItem with the
        /// given item type.
        /// </summary>
        /// <param name="name">The name to check.</param>
        /// <param name="ignoreItem">Ignoring a value of null will check the repository against any item
        /// that is not this (in the case of checking for a change in an item name).</param>
        /// <returns>True if the name exists in the repository, false otherwise.</returns>
        public static async Task<bool> IsNameInUseAsync(Repository repository, RepositoryItem ignoreItem, string name, CancellationToken cancellation)
        {
            // Looks up every application item with the given name.
            RepositoryItem[] items = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.WVApplication, cancellation);

            // Returns true if at least one match is not the ignored item. For example, when the
            // only match has the same ID as ignoreItem, the result is false, so renaming an item
            // to its own name is allowed.
            return (items.Length > 0) && (ignoreItem == null || items.Any(o => o.ID != ignoreItem.ID));
        }

        /// <summary>
        /// Gets the index of the class within this application.
        /// </summary>
        public int GetClassIndex(WVClass cls)
        {
            return Repository.RelationshipManager.IndexOf(this, cls, RelationshipKeys.WorkView.Application.Class);
        }

        public ClassData GetClassData(WVClass cls)
        {
            // Synchronous wrapper around GetClassDataAsync.
            return AsyncUtils.RunSynchronously(() => GetClassDataAsync(cls));
        }

        public async Task<ClassData> GetClassDataAsync(WVClass cls)
        {
            // Note: This will not be null, because it is getting the related
            // child, not the actual child.
            ClassData data = null;
            // Runs with CancellationToken.None. When the stored data is not an Element, the method
            // returns null rather than a ClassData.
            var childValue = await Repository.RelationshipManager.GetChildValueAsync(this, cls, RelationshipKeys.WorkView.Application.Class, CancellationToken.None);
            if (childValue.Data is Element element)
            {
                data = new ClassData(element);
            }

            return data;
        }

        /// <summary>
        /// Reads the stored position from the class's relationship element and compares the stored
        /// whole-number X with the requested double. For example, a request of 70.4 against a
        /// stored 70 counts as a change. On a change it writes the new X into the element, keeps Y
        /// as it was, and records a SetClassPositionOnLayoutCommand carrying the rounded X. The
        /// method depends on the class already being attached, because the element must exist.
        /// </summary>
        public void SetClassXPosition(WVClass cls, double x)
        {
            var childElement = Repository.RelationshipManager.GetChildValue(this, cls, RelationshipKeys.WorkView.Application.Class).Data as Element;
            long currentX = Convert.ToInt64(childElement["X"]);
            long currentY = Convert.ToInt64(childElement["Y"]);

            if (currentX != x)
            {
                childElement["X"] = x;
                childElement["Y"] = currentY;

                AsyncUtils.RunSynchronously(() => Repository.AddCommandAsync(new SetClassPositionOnLayoutCommand(Repository, this, cls, Convert.ToInt64(x), currentY), CancellationToken.None));
            }
        }

        /// <summary>
        /// Mirrors SetClassXPosition for Y. It keeps the stored X and records a command only when Y
        /// differs.
        /// </summary>
        public void SetClassYPosition(WVClass cls, double y)
        {
            var childElement = Repository.RelationshipManager.GetChildValue(this, cls, RelationshipKeys.WorkView.Application.Class).Data as Element;
            long currentX = Convert.ToInt64(childElement["X"]);
            long currentY = Convert.ToInt64(childElement["Y"]);

            if (currentY != y)
            {
                childElement["X"] = currentX;
                childElement["Y"] = y;

                AsyncUtils.RunSynchronously(() => Repository.AddCommandAsync(new SetClassPositionOnLayoutCommand(Repository, this, cls, currentX, Convert.ToInt64(y)), CancellationToken.None));
            }
        }


        /// <summary>
        /// Gets all WVApplications in the given repository.
        /// </summary>
        public static IEnumerable<WVApplication> GetApplications(Repository repository)
        {
            return AsyncUtils.RunSynchronously(() => GetApplicationsAsync(repository, CancellationToken.None));
        }

        /// <summary>
        /// Gets all WVApplications in the given repository.
        /// </summary>
        public static Task<RepositoryItemList<WVApplication>> GetApplicationsAsync(Repository repository, CancellationToken cancellation)
        {
            return repository.GetAllItemsAsync<WVApplication>(RepositoryItemType.WVApplication, cancellation);
        }

        /// <summary>
        /// Gets a WVApplication from the repository by id.
        /// </summary>
        public static WVApplication FromID(Repository repository, ItemID id)
        {
            return AsyncUtils.RunSynchronously(() => FromIDAsync(repository, id));
        }

        /// <summary>
        /// This overload passes no cancellation token, while the one below forwards the caller's
        /// token.
        /// </summary>
        public static Task<WVApplication> FromIDAsync(Repository repository, ItemID id)
        {
            return repository.TryGetRepositoryItemAsync<WVApplication>(id);
        }

        public static Task<WVApplication> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation)
        {
            return repository.TryGetRepositoryItemAsync<WVApplication>(id, cancellation);
        }

        public static Task<WVApplication> FromNameAsync(Repository repository, string name, CancellationToken cancellation)
        {
            // Returns the first application with that name.
            return repository.TryGetFirstItemAsync<WVApplication>(name, RepositoryItemType.WVApplication, cancellation);
        }

        public void UpdateApplicationFlagsFromServer()
        {
            // Works only when the repository is a ServerRepository, because the cast throws
            // InvalidCastException for any other repository type. It replaces the whole flags
            // value, which IsPasswordProtected reads.
            dataObject.flags = ((ServerRepository)Repository).GetApplicationFlags(ID.DatabaseID);
        }

        #endregion // Read

        #region Create / Delete

        /// <summary>
        /// Builds the data row with a newly allocated ID, the given name, and defaults of 10 for
        /// both favorites and recent views. The item is created through the factory, marked created
        /// with OnCreated, and only then added to the repository.
        /// </summary>
        internal static async Task<WVApplication> CreateAsync(Repository repository, string name, CancellationToken cancellation)
        {
            var itemData = new RepositoryItemData();

            var dataObject = new rmapplication
            {
                rmapplicationid = repository.AllocateNewID(RepositoryItemType.WVApplication),
                rmapplicationname = name,
                maxfavorites = 10,
                maxhistory = 10
            };
            itemData.AddDataObject(dataObject);

            var app = await RepositoryItemFactory.CreateAsync<WVApplication>(repository, RepositoryItemType.WVApplication, itemData, cancellation);
            app.OnCreated();
            await repository.AddRepositoryItemAsync(app);

            return app;
        }

        /// <summary>
        /// Removes the children before the application itself, in this order: each class, each
        /// filter bar, and each mobile app. Once all of them are gone, the application is removed
        /// from the repository.
        /// </summary>
        internal static async Task DeleteAsync(WVApplication application, CancellationToken cancellation)
        {
            Repository repository = application.Repository;

            // Delete all the classes in the application.
            var classes = await application.GetClassesAsync(cancellation);
            foreach (WVClass cls in classes)
            {
                await WVClass.DeleteAsync(application, cls);
            }

            var filterBars = await application.GetFilterBarsAsync(cancellation);
            foreach (var filterBar in filterBars)
            {
                // The false argument is passed through unchanged to WVFilterBar.DeleteAsync.
                await WVFilterBar.DeleteAsync(filterBar, false);
            }

            // Called with no filter, so every mobile app child is deleted.
            var mobileApps = await application.GetMobileAppsAsync(cancellation: cancellation);
            foreach (var mobileApp in mobileApps)
            {
                await WVMobileApp.DeleteAsync(mobileApp);
            }

            // Lastly, delete the application.
            await repository.RemoveRepositoryItemAsync(application, cancellation);
        }

        #endregion // Create / Delete

        #region Attach

        /// <summary>
        /// The class must belong to this repository and must not already be attached. A failure of
        /// either check throws before any event is fired. The relationship is added with a (0,0)
        /// Position element first, so that SetClassXPosition and SetClassYPosition find X and Y to
        /// compare against.
        /// </summary>
        internal async Task AttachClassAsync(WVClass cls, Point? positionOnLayout = null)
        {
            ClassData data = new ClassData(0, 0);

            if (cls.Repository != Repository)
                throw new ArgumentException($"Class {cls.ToString()} is not in the same repository as application {ToString()}");

            if (!await Repository.RelationshipManager.TryAddChildAsync(this, cls, RelationshipKeys.WorkView.Application.Class, data.ToElement(), CancellationToken.None))
                throw new Exception($"Cannot insert duplicate Class {cls.Name} in application {Name} ");

            double xpos, ypos;
            if (positionOnLayout.HasValue)
            {
                xpos = positionOnLayout.Value.X;
                ypos = positionOnLayout.Value.Y;
            }
            else
            {
                // Without an explicit position, the grid slot comes from the number of new classes
                // in the application.
                GetGraphicalLayoutPositionForNewClass(out xpos, out ypos);
            }
            // X and Y are set separately. When both differ from (0,0), two position commands are
            // recorded.
            SetClassXPosition(cls, xpos);
            SetClassYPosition(cls, ypos);

            await ClassAttachedEvent.FireEventAsync(this, new WVClassEventArgs(this, cls));
        }

        internal async Task DetachClassAsync(WVClass cls)
        {
            // Throws when the relationship manager reports that no matching child was removed. In
            // that case no detach event is fired.
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, cls, RelationshipKeys.WorkView.Application.Class, CancellationToken.None))
                throw new Exception($"Application {Name} does not contain the class {cls.Name}");

            await ClassDetachedEvent.FireEventAsync(this, new WVClassEventArgs(this, cls));
        }

        public Task MobileAppStatusChanged()
        {
            return MobileAppStatusChangedEvent.FireEventAsync(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Same checks as AttachClassAsync, but the relationship entry carries no position data.
        /// </summary>
        internal async Task AttachMobileAppAsync(WVMobileApp mobileApp, CancellationToken cancellation)
        {
            if (mobileApp.Repository != Repository)
                throw new ArgumentException($"Mobile App {mobileApp.ToString()} is not in the same repository as application {ToString()}");
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, mobileApp, RelationshipKeys.WorkView.Application.MobileApp, cancellation))
                throw new Exception($"Cannot insert duplicate Mobile App {mobileApp.Name} in application {Name} ");

            await MobilePageAttachedEvent.FireEventAsync(this, new WVMobileAppEventArgs(this, mobileApp));
        }

        /// <summary>
        /// The detach event fires only after the relationship is removed.
        /// </summary>
        internal async Task DetachMobileAppAsync(WVMobileApp mobileApp, CancellationToken cancellation)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, mobileApp, RelationshipKeys.WorkView.Application.MobileApp, cancellation))
                throw new Exception($"Application {Name} does not contain the mobile app {mobileApp.Name}");

            await MobilePageDetachedEvent.FireEventAsync(this, new WVMobileAppEventArgs(this, mobileApp));
        }

        /// <summary>
        /// Stores a UserGroupWithRights as the relationship data, which
        /// GetUserGroupsWithAccessAsync then returns without conversion. A duplicate throws
        /// ArgumentException. The plain UserGroupAttached event is raised synchronously only after
        /// a successful add.
        /// </summary>
        internal async Task AttachUserGroupAsync(UserGroup userGroup, long rights)
        {
            if (Repository != userGroup.Repository)
                throw new ArgumentException($"User Group {userGroup.Name} does not belong in the same repository as Application {Name}");
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.WorkView.Application.UserGroup,
                new UserGroupWithRights(userGroup, rights, this), CancellationToken.None))
                throw new ArgumentException($"Application {Name} already contains User Group {userGroup.Name}");

            OnUserGroupAttached(userGroup);
        }

        /// <summary>
        /// Throws when the group is not attached. Otherwise it raises UserGroupDetached.
        /// </summary>
        internal async Task DetachUserGroupAsync(UserGroup userGroup)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.WorkView.Application.UserGroup, CancellationToken.None))
                throw new ArgumentException($"Application {Name} does not contain User Group {userGroup.Name}");

            OnUserGroupDetached(userGroup);
        }

        #endregion // Attach

        #region Data

        // Move a class within the application to a new position in the collection of classes.
        internal async Task MoveClassToIndexAsync(WVClass cls, int toIndex)
        {
            // Fires ClassSequenceChangedEvent only when the relationship manager reports that the
            // order changed.
            if (await Repository.RelationshipManager.MoveToIndexAsync(this, cls, toIndex, RelationshipKeys.WorkView.Application.Class, CancellationToken.None))
            {
                await ClassSequenceChangedEvent.FireEventAsync(this, EventArgs.Empty);
            }
        }

        // Move all classes to have their index based off of the index in the given array.
        internal async Task ReSequenceClassesAsync(IEnumerable<WVClass> classes)
        {
            // The order of the classes passed in becomes the new order. As with single moves, the
            // sequence event fires only when the manager reports a change.
            if (await Repository.RelationshipManager.ReSequenceChildItemsAsync(this, classes, RelationshipKeys.WorkView.Application.Class, CancellationToken.None))
            {
                await ClassSequenceChangedEvent.FireEventAsync(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets the index of the filterBar within this application.
        /// </summary>
        public int GetFilterBarIndex(WVFilterBar filterBar)
        {
            // Returns the position of the filter bar under the FilterBar relationship key.
            return Repository.RelationshipManager.IndexOf(this, filterBar, RelationshipKeys.WorkView.Application.FilterBar);
        }

        internal async Task MoveFilterBarToIndexAsync(WVFilterBar filterBar, int toIndex)
        {
            if (await Repository.RelationshipManager.MoveToIndexAsync(this, filterBar, toIndex, RelationshipKeys.WorkView.Application.FilterBar, CancellationToken.None))
                await FilterBarsChangedEvent.FireEventAsync(this, EventArgs.Empty);
        }

        /// <summary>
        /// Collects the IDs this application refers to and skips any that are ItemID.None. The
        /// HashSet keeps a filter or calendar referenced in two places only once. Reading
        /// UserDefinedFilterBarID enumerates all filter bars to find the flagged one.
        /// </summary>
        protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation)
        {
            var dependecies = new HashSet<ItemID>();

            if (CalendarID != ItemID.None)
                dependecies.Add(CalendarID);
            if (DefaultFilterID != ItemID.None)
                dependecies.Add(DefaultFilterID);
            if (UserDefinedFilterBarID != ItemID.None)
                dependecies.Add(UserDefinedFilterBarID);
            if (DefaultCatalogID != ItemID.None)
                dependecies.Add(DefaultCatalogID);

            CollectionUtils.AddRange(dependecies, await GetDependenciesFromSecurityAttributesAsync(cancellation));

            return dependecies;
        }

        /// <summary>
        /// Gathers the relationship-key item IDs named by three kinds of address strings: the
        /// application's UserIdentity, each class's security-attribute data address, and the values
        /// of user security attributes whose token names those class attributes use. Every address
        /// is first turned into a numeric address by the owning class and then split into IDs.
        /// </summary>
        public async Task<IEnumerable<ItemID>> GetDependenciesFromSecurityAttributesAsync(CancellationToken cancellation)
        {
            HashSet<ItemID> dependencies = new HashSet<ItemID>();

            // App & Class security attributes
            WVClass identityClass = null;
            if (!string.IsNullOrWhiteSpace(UserIdentity))
            {
                // The identity is cut at the first ':' and then split at the first '.'. For
                // example, "Cls.Attr:rest" becomes "Cls.Attr", which gives class "Cls" and
                // attribute list "Attr". An identity with no '.' contributes nothing, and
                // identityClass stays null.
                var address = UserIdentity;

                int apostrophePos = address.IndexOf(':');
                if (apostrophePos != -1) // Neon address
                {
                    address = address.Substring(0, apostrophePos);
                }

                int dotPos = address.IndexOf('.');
                if (dotPos != -1)
                {
                    string className = address.Substring(0, dotPos);
                    string classAttribList = address.Substring(dotPos + 1);

                    if (!string.IsNullOrWhiteSpace(className))
                    {
                        IEnumerable<WVClass> classes = await GetClassesAsync(cancellation);
                        // Class names are matched ignoring case under the current culture. The
                        // first match is used.
                        identityClass = classes.FirstOrDefault(o => string.Equals(o.Name, className, StringComparison.CurrentCultureIgnoreCase));
                    }

                    if ((identityClass != null) && (!string.IsNullOrWhiteSpace(classAttribList)))
                    {
                        foreach (long id in RepositoryUtils.ConvertStringToDataAddress(await identityClass.ToNumericAddressAsync(classAttribList, false), false))
                        {
                            dependencies.Add(new ItemID(RepositoryItemType.RelationshipKey, id));
                        }
                    }
                }
            }

            // Token names are gathered into a set, so each distinct token is looked up only once
            // in the user-attribute pass below.
            HashSet<string> tokenNameList = new HashSet<string>();
            foreach (WVClass cls in Classes)
            {
                var securityAttributes = cls.RepositoryItemData.GetDataObjects<rmclasssecurityattribute>();
                foreach (var securityAttribute in securityAttributes)
                {
                    tokenNameList.Add(securityAttribute.tokenname);

                    // Unlike the identity, the data address is not split at '.'. Everything before
                    // the first ':' is handed to the class for conversion, and a prefix that is
                    // empty or whitespace, as in ":x", is skipped.
                    if (!string.IsNullOrWhiteSpace(securityAttribute.dataaddress))
                    {
                        var address = securityAttribute.dataaddress;
                        int apostrophePos = address.IndexOf(':');
                        if (apostrophePos != -1) // Neon address
                        {
                            address = address.Substring(0, apostrophePos);
                            if (string.IsNullOrWhiteSpace(address))
                            {
                                continue;
                            }
                        }

                        var value = await cls.ToNumericAddressAsync(address, false);
                        // An empty numeric address means no IDs are added for this attribute.
                        if (!string.IsNullOrWhiteSpace(value))
                        {
                            foreach (long id in RepositoryUtils.ConvertStringToDataAddress(value, false))
                            {
                                dependencies.Add(new ItemID(RepositoryItemType.RelationshipKey, id));
                            }
                        }
                    }
                }
            }

            // User Security Attributes
            foreach (string tokenName in tokenNameList)
            {
                // Fetches every user security attribute that carries this token name.
                var userSecurityAttributeTokenList = await Repository.TryGetItemsAsync<WVUserGroupSecurityAttribute>(tokenName, RepositoryItemType.WVUserSecurityAttribute, cancellation);
                if (userSecurityAttributeTokenList.Length > 0)
                {
                    foreach (WVUserGroupSecurityAttribute userSecurityAttrib in userSecurityAttributeTokenList)
                    {
                        string attribList = userSecurityAttrib.Value;
                        if (!string.IsNullOrWhiteSpace(attribList))
                        {
                            // A value without '.' cannot name a class and is skipped.
                            int dotPos = attribList.IndexOf('.');
                            if (dotPos != -1)
                            {
                                WVClass cls = null;
                                // A value starting with ~Identity resolves against the class found
                                // from UserIdentity. When no identity class was found, the value
                                // is skipped.
                                if (attribList.StartsWith("~Identity"))
                                {
                                    if (identityClass == null)
                                        continue;

                                    cls = identityClass;
                                }
                                else
                                {
                                    IEnumerable<WVClass> classes = await GetClassesAsync(cancellation);
                                    string className = attribList.Substring(0, dotPos);
                                    cls = classes.FirstOrDefault(o => string.Equals(o.Name, className, StringComparison.CurrentCultureIgnoreCase));
                                }

                                if (cls != null)
                                {
                                    // Here the class name is split off at the first '.' first, and
                                    // the remainder is then cut at ':'. For example,
                                    // "Cls.Attr:rest" leaves "Attr" for the class to convert.
                                    attribList = attribList.Substring(dotPos + 1);

                                    int apostrophePos = attribList.IndexOf(':');
                                    if (apostrophePos != -1) // Neon address
                                    {
                                        attribList = attribList.Substring(0, apostrophePos);
                                    }

                                    if (!string.IsNullOrWhiteSpace(attribList))
                                    {
                                        foreach (long id in RepositoryUtils.ConvertStringToDataAddress(await cls.ToNumericAddressAsync(attribList, false), false))
                                        {
                                            dependencies.Add(new ItemID(RepositoryItemType.RelationshipKey, id));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return dependencies;
        }

        /// <summary>
        /// Places new classes on a grid three columns wide with 420 units between slots, starting
        /// at (70,70). The count of new classes mod 3 picks the column and the count div 3 picks
        /// the row. For example, 4 gives column 1 and row 1, which is (490,490), and 5 gives
        /// (910,490).
        /// </summary>
        private void GetGraphicalLayoutPositionForNewClass(out double xpos, out double ypos)
        {
            int numNew = Classes.Count(o => o.IsNew == true);
            int posX = numNew / 3;
            int posY = numNew % 3;

            xpos = 70 + 420 * posY;
            ypos = 70 + 420 * posX;
        }

        #endregion // Data

        #region Clone

        /// <summary>
        /// Maps each relationship kind to the matching children. Classes can be filtered by their
        /// external and script flags, actions can be filtered to those that run a Unity script, and
        /// mobile apps are treated as subviews. Any relationship type not listed returns an empty
        /// sequence.
        /// </summary>
        public override async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
        {
            IEnumerable<IRepositoryItem> items = Enumerable.Empty<IRepositoryItem>();

            switch (relationshipType)
            {
                case RepositoryItemRelationshipType.Parent:
                    items = await GetClassesAsync(cancellation);
                    break;
                case RepositoryItemRelationshipType.ParentWithWorkflowArtifact:
                    items = (await GetClassesAsync(cancellation)).Where(o => o.IsExternalClass && o.IsUnityScriptFilledExternal);
                    break;
                case RepositoryItemRelationshipType.ParentWithNoWorkflowArtifact:
                    items = (await GetClassesAsync(cancellation)).Where(o => o.IsExternalClass == false);
                    break;
                case RepositoryItemRelationshipType.FilterSource:
                    items = await GetFiltersAsync(cancellation);
                    break;
                case RepositoryItemRelationshipType.Alert:
                    items = await GetFilterBarsAsync(cancellation);
                    break;
                case RepositoryItemRelationshipType.IntegrationDependency:
                    items = await GetActionsAsync(cancellation);
                    break;
                case RepositoryItemRelationshipType.IntegrationDependencyWithWorkflowArtifact:
                    items = (await GetActionsAsync(cancellation)).Where(o => o.ActionType == WVActionType.ExecuteUnityScript);
                    break;
                case RepositoryItemRelationshipType.Subview:
                    items = await GetMobileAppsAsync(cancellation: cancellation);
                    break;
            }

            return items;
        }

        protected override Task OnModifiedExistingItemOverrideAsync(RepositoryItem.ChangeType changeType, string propertyName, CancellationToken cancellation)
        {
            // Every modification of an existing application, whatever its change type or property
            // name, is passed to the repository as one UpdateApplicationCommand built from the
            // current item.
            return Repository.ExecuteCommandAsync(new UpdateApplicationCommand(this), cancellation);
        }

        #endregion // Clone

        #region IUserGroupAccessWithRights

        /// <summary>
        /// The explicit interface member forwards to the public synchronous property.
        /// </summary>
        IEnumerable<UserGroupWithRights> IUserGroupAccessWithRights.UserGroupsWithAccess
        {
            get
            {
                return UserGroupsWithAccess;
            }
        }

        /// <summary>
        /// These are ordinary .NET events raised synchronously on the calling thread, unlike the
        /// weak async event managers above.
        /// </summary>
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;
        protected void OnUserGroupAttached(UserGroup userGroup)
        {
            UserGroupAttached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
        }

        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;
        protected void OnUserGroupDetached(UserGroup userGroup)
        {
            UserGroupDetached?.Invoke(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
        }

        #endregion

        #region ISupportWorkViewEvents

        /// <summary>
        /// The application supports exactly two WorkView event types, Create and Delete, both with
        /// WorkflowEventSource.None.
        /// </summary>
        private static WorkViewSupportedEventType[] _supportedEvents = new WorkViewSupportedEventType[] {
            new WorkViewSupportedEventType(Meldanix.WorkView.EventType.Create, Meldanix.Workflow.WorkflowEventSource.None, true, false),
            new WorkViewSupportedEventType(Meldanix.WorkView.EventType.Delete, Meldanix.Workflow.WorkflowEventSource.None, true, false)
        };

        public IEnumerable<WorkViewSupportedEventType> SupportedEventTypes { get { return _supportedEvents; } }

        public Task<IEnumerable<WFEvent>> GetWorkflowEventsAsync(CancellationToken cancellation)
        {
            // Workflow events are found as parents of the application with item type WFEvent.
            return GetParentsAsync<WFEvent>(cancellation, RepositoryItemType.WFEvent);
        }

        /// <summary>
        /// This is a lazy iterator, so the project lookups run only when the sequence is
        /// enumerated. A script whose project cannot be found is left out. The active flag passed
        /// on is whether the script's status equals 1.
        /// </summary>
        public IEnumerable<WVUnityScriptHookInfo> UnityScriptEvents
        {
            get
            {
                foreach (var script in GetDataObjects<rmunityscript>())
                {
                    var project = UnityProject.FromID(Repository, new ItemID(RepositoryItemType.UnityProject, script.projectid));
                    if (project != null)
                    {
                        yield return new WVUnityScriptHookInfo(project, script.status == 1, (UnityScriptType)(int)script.scripttype);
                    }
                }
            }
        }

        public Meldanix.Workflow.WorkflowEventSource WorkflowEventSource
        {
            get
            {
                return Meldanix.Workflow.WorkflowEventSource.None;
            }
        }

        /// <summary>
        /// Delegates to RepositoryUtils with this application as the event source.
        /// </summary>
        public Task SetUnityScriptEventActiveStatusAsync(UnityScriptType scriptType, bool setActive, CancellationToken cancellation)
        {
            return RepositoryUtils.SetWVEventSourceScriptHookActiveStatusAsync(this, scriptType, setActive, cancellation);
        }

        public Task DeleteUnityScriptEventAsync(UnityScriptType scriptType, long projectId, CancellationToken cancellation)
        {
            // The data object to remove is matched by project ID only, and the first match is
            // taken. The script type is passed only to the hook deletion that follows.
            rmunityscript dataObjectToDelete = GetDataObjects<rmunityscript>().Where(x => x.projectid == projectId).FirstOrDefault();
            RepositoryItemData.RemoveDataObject(dataObjectToDelete);

            return RepositoryUtils.DeleteUnityScriptEventHook(this, scriptType, cancellation);
        }

        #endregion // ISupportWorkViewEvents

        #endregion // Methods

        #region IWVApplication

        /// <summary>
        /// Satisfies the interface by calling the public method with its default cancellation
        /// token.
        /// </summary>
        async Task<IEnumerable<IWVClass>> IWVApplication.GetClassesAsync()
        {
            return await GetClassesAsync();
        }

        #endregion // IWVApplication
    }
}
