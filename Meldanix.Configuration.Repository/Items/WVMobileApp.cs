/*
 * Represents one version of a mobile app under a repository application. The app row holds the
 * name, the owning application id and a flags word, while most settings are kept as separate
 * property rows in a dictionary keyed by MobileAppProperty. Getters read that dictionary, setters
 * write back through setMobileAppProperty, and OnBeforeSerializeAsync swaps the stored property
 * rows for the dictionary's contents. Versions of one app share an AppGuid and differ by
 * AppVersion; the active, draft and published states are cached in fields loaded from the flags
 * and resynced on refresh. Creation, copying and versioning run through createAsync and
 * CopyInternalAsync, and pages are child relationships whose data element holds each page's layout
 * position and size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands.WorkView;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Configuration.Repository.Events.WorkView;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Configuration.Repository.Items.WorkView;
using Meldanix.Data;
using Meldanix.Logging;
using FenteLor;
using Schema = FenteLor;
using Meldanix.Types;
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items
{

    [RepositoryItem(RepositoryItemType.WVMobileApp)]
    [RepositoryItemDataObject(typeof(rmmobileapp), "mobileappid", RepositoryItemType.WVMobileApp)]
    [RepositoryItemDataObject(typeof(rmmobileapp), "rmapplicationid", RepositoryItemType.Application)]
    [RepositoryItemDataObject(typeof(rmmobileappprop), "mobileapppropid", RepositoryItemType.WVMobileAppProperty)]
    [RepositoryItemDataObject(typeof(rmmobileappprop), "mobileappid", RepositoryItemType.WVMobileApp)]
    [RepositoryItemScopedTo(RepositoryItemType.Application)]
    public partial class WVMobileApp : RepositoryItem<rmmobileapp>,
        IUserGroupAccess,
        IWVApplicationScope,
        IItemDocumentation,
        IUpdateAfterCopy,
        ILockable
    {
        /// <summary>
        /// Holds one cached PropertyChangedEventArgs per bindable property, built from property
        /// expressions. Setters and the status helpers raise notifications with them, and
        /// OnModifiedExistingItemOverrideAsync compares incoming property names against them.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public BindingEventArgs() { }
            public static readonly PropertyChangedEventArgs Theme = PropertyHelper.CreateEventArg<WVMobileApp, MobileTheme>(o => o.Theme);
            public static readonly PropertyChangedEventArgs AppTitle = PropertyHelper.CreateEventArg<WVMobileApp, String>(o => o.AppTitle);
            public static readonly PropertyChangedEventArgs ThemePrimaryColor = PropertyHelper.CreateEventArg<WVMobileApp, String>(o => o.ThemePrimaryColor);
            public static readonly PropertyChangedEventArgs ThemeSecondaryColor = PropertyHelper.CreateEventArg<WVMobileApp, String>(o => o.ThemeSecondaryColor);
            public static readonly PropertyChangedEventArgs ThemeAccentColor = PropertyHelper.CreateEventArg<WVMobileApp, String>(o => o.ThemeAccentColor);
            public static readonly PropertyChangedEventArgs ThemeFontColor = PropertyHelper.CreateEventArg<WVMobileApp, String>(o => o.ThemeFontColor);
            public static readonly PropertyChangedEventArgs ResponsiveAppsApi = PropertyHelper.CreateEventArg<WVMobileApp, String>(o => o.ResponsiveAppsApi);
            public static readonly PropertyChangedEventArgs Image = PropertyHelper.CreateEventArg<WVMobileApp, String>(o => o.Image);
            public static readonly PropertyChangedEventArgs AppVersion = PropertyHelper.CreateEventArg<WVMobileApp, long>(o => o.AppVersion);
            public static readonly PropertyChangedEventArgs AppGuid = PropertyHelper.CreateEventArg<WVMobileApp, Guid>(o => o.AppGuid);
            public static readonly PropertyChangedEventArgs IsActive = PropertyHelper.CreateEventArg<WVMobileApp, Boolean>(o => o.IsActive);
            public static readonly PropertyChangedEventArgs IsDraft = PropertyHelper.CreateEventArg<WVMobileApp, Boolean>(o => o.IsDraft);
            public static readonly PropertyChangedEventArgs IsPublished = PropertyHelper.CreateEventArg<WVMobileApp, Boolean>(o => o.IsPublished);
            public static readonly PropertyChangedEventArgs ShowInAppList = PropertyHelper.CreateEventArg<WVMobileApp, Boolean>(o => o.ShowInAppList);
        }

        #region Member Variables

        /// <summary>
        /// Filled by initializeProperties on initialize and on refresh. Every string-backed
        /// property reads and writes through it, and OnBeforeSerializeAsync turns its values back
        /// into the stored rmmobileappprop rows.
        /// </summary>
        private Dictionary<MobileAppProperty, WVMobileAppProperty> _propToValue;

        /// <summary>
        /// Cached copies of the Active, Draft and Published flag bits, loaded in InitializeAsync
        /// and updatePublishStates. The ClientOnly status helpers change these fields without
        /// touching dataObject.flags.
        /// </summary>
        private Boolean _isActive;
        private Boolean _isDraft;
        private Boolean _isPublished;

        /// <summary>
        /// Also listed among the reserved names, so no app may be named exactly this value; the
        /// comparison ignores case.
        /// </summary>
        public const String WORKVIEWFILESPREVIEWSUFFIX_URL = "_preview";

        /// <summary>
        /// Accessors the base class uses to read and write the id and name columns of the
        /// rmmobileapp row.
        /// </summary>
        private static readonly Func<rmmobileapp, Int64> fnGetID = o => o.mobileappid;
        private static readonly Action<rmmobileapp, Int64> fnSetID = (o, v) => { o.mobileappid = v; };
        private static readonly Func<rmmobileapp, String> fnGetName = o => o.mobileappname;
        private static readonly Action<rmmobileapp, String> fnSetName = (o, v) => { o.mobileappname = v; };

        /// <summary>
        /// Names rejected by isNameReserved, matched against the whole name with invariant culture
        /// and ignoring case. "Workview" is rejected, while "myworkview" is accepted.
        /// </summary>
        private static List<String> _reservedNamesList =
                   new List<String>()
                   {
                "workview",
                "package",
                WORKVIEWFILESPREVIEWSUFFIX_URL,
                "meldanix",
                   };

        /// <summary>
        /// Property types that copyPropertiesFrom walks; each is a standard value with no linked
        /// repository item type. A property type missing from this list is not carried over by
        /// copyPropertiesFrom.
        /// </summary>
        private static readonly IReadOnlyList<WVPropertyInfo<MobileAppProperty>> _basicProperties =
                   new List<WVPropertyInfo<MobileAppProperty>>()
                   {
                new WVPropertyInfo<MobileAppProperty>(MobileAppProperty.Image, WVPropertyInfo<MobileAppProperty>.PropertyValueType.Standard, RepositoryItemType.None),
                new WVPropertyInfo<MobileAppProperty>(MobileAppProperty.Title, WVPropertyInfo<MobileAppProperty>.PropertyValueType.Standard, RepositoryItemType.None),
                new WVPropertyInfo<MobileAppProperty>(MobileAppProperty.Type, WVPropertyInfo<MobileAppProperty>.PropertyValueType.Standard, RepositoryItemType.None),
                new WVPropertyInfo<MobileAppProperty>(MobileAppProperty.PrimaryColor, WVPropertyInfo<MobileAppProperty>.PropertyValueType.Standard, RepositoryItemType.None),
                new WVPropertyInfo<MobileAppProperty>(MobileAppProperty.AccentColor, WVPropertyInfo<MobileAppProperty>.PropertyValueType.Standard, RepositoryItemType.None),
                new WVPropertyInfo<MobileAppProperty>(MobileAppProperty.FontColor, WVPropertyInfo<MobileAppProperty>.PropertyValueType.Standard, RepositoryItemType.None),
                new WVPropertyInfo<MobileAppProperty>(MobileAppProperty.Description, WVPropertyInfo<MobileAppProperty>.PropertyValueType.Standard, RepositoryItemType.None),
                new WVPropertyInfo<MobileAppProperty>(MobileAppProperty.ResponsiveAppsApi, WVPropertyInfo<MobileAppProperty>.PropertyValueType.Standard, RepositoryItemType.None),
                new WVPropertyInfo<MobileAppProperty>(MobileAppProperty.Id, WVPropertyInfo<MobileAppProperty>.PropertyValueType.Standard, RepositoryItemType.None),
                new WVPropertyInfo<MobileAppProperty>(MobileAppProperty.Version, WVPropertyInfo<MobileAppProperty>.PropertyValueType.Standard, RepositoryItemType.None),
                new WVPropertyInfo<MobileAppProperty>(MobileAppProperty.SecondaryColor, WVPropertyInfo<MobileAppProperty>.PropertyValueType.Standard, RepositoryItemType.None),
                   };
        #endregion

        /// <summary>
        /// Yields the entries of _basicProperties in list order and is the only source
        /// copyPropertiesFrom iterates.
        /// </summary>
        private static IEnumerable<WVPropertyInfo<MobileAppProperty>> getAllMobileAppPropertyInfos()
        {
            foreach (var i in _basicProperties)
                yield return i;
        }

        /// <summary>
        /// Gives the mobile component of each page a route, a route URL and a full relative URL.
        /// The home page, which is the first child page, gets "home" and "/home", and other pages
        /// are named after their component. Pages with no component are skipped. Route values are
        /// overwritten on every call.
        /// </summary>
        public static async Task GenerateRoutesAsync(WVMobileApp mobileApplication)
        {
            var homePage = await mobileApplication.GetHomePageAsync(CancellationToken.None).ConfigureAwait(false);
            // Falls back to the repository-wide WorkView default when the app has no API value,
            // before any routes are built.
            if (StringUtils.IsNullOrEmpty(mobileApplication.ResponsiveAppsApi))
                mobileApplication.ResponsiveAppsApi = mobileApplication.Repository.WorkViewGlobals.DefaultResponsiveAppsApi;

            foreach (var page in await mobileApplication.GetPagesAsync(CancellationToken.None))
            {
                var mobileComponent = await page.GetMobileComponentAsync(CancellationToken.None).ConfigureAwait(false);
                if (mobileComponent == null)
                    continue;

                String route;
                String routeUrl;
                // Compared by ID, so the page that GetHomePageAsync returns (the first in
                // relationship order) is treated as home.
                if (page.ID == homePage.ID)
                {
                    route = "home";
                    routeUrl = "/home";
                }
                else
                {
                    // Non-home pages route by component name; generatedPageRouteUrlAsync adds an
                    // object id segment when the page has attributes.
                    route = mobileComponent.Name;
                    routeUrl = await generatedPageRouteUrlAsync(page, mobileComponent).ConfigureAwait(false);
                }

                // Derived from the component type, the app name and the route URL, so the three
                // values assigned below stay consistent with each other.
                String relativeUrl = WVMobileComponent.GetRelativeUrlIncludingAppNameAndRoute(mobileComponent.MobileComponentType, mobileApplication.Name, routeUrl);
                mobileComponent.Route = route;
                mobileComponent.RouteUrl = routeUrl;
                mobileComponent.RelativeUrlIncludingAppNameAndRoute = relativeUrl;
            }
        }

        /// <summary>
        /// Builds "/" plus the component name and appends "/:objectid" when the page has
        /// attributes. For a component named Orders on a page with attributes, the result is
        /// "/Orders/:objectid"; without attributes it is "/Orders".
        /// </summary>
        private static async Task<String> generatedPageRouteUrlAsync(WVMobileAppPage page, WVMobileComponent mobileComponent)
        {
            String routeUrl = String.Format("/{0}", mobileComponent.Name);
            if (await page.DoesPageHaveAttributes().ConfigureAwait(false))
                routeUrl = String.Format("{0}/:objectid", routeUrl);

            return routeUrl;
        }

        /// <summary>
        /// Passes the base class the id and name column names and the accessor delegates, so it can
        /// handle those two columns on the rmmobileapp row.
        /// </summary>
        public WVMobileApp(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData,
                   (String)(DatabaseColumn)rmmobileapp.Columns.MOBILEAPPID,
                   (String)(DatabaseColumn)rmmobileapp.Columns.MOBILEAPPNAME,
                   fnGetID, fnSetID, fnGetName, fnSetName)
        {
        }

        #region Events

        /// <summary>
        /// Event managers looked up by the ids registered in EventTypes. AttachMobilePageAsync and
        /// DetachMobilePageAsync fire the first two.
        /// </summary>
        public RepositoryItemWeakAsyncEventManager<WVMobilePageEventArgs> MobilePageAttachedEvent
        {
            get { return GetEventManager<WVMobilePageEventArgs>(EventTypes.MobilePageAttached); }
        }
        public RepositoryItemWeakAsyncEventManager<WVMobilePageEventArgs> MobilePageDetachedEvent
        {
            get { return GetEventManager<WVMobilePageEventArgs>(EventTypes.MobilePageDetached); }
        }
        public RepositoryItemWeakAsyncEventManager<EventArgs> MobileAppLockedStateChangedEvent
        {
            get { return GetEventManager<EventArgs>(EventTypes.MobileAppLocked); }
        }

        /// <summary>
        /// Raises MobileAppLockedStateChangedEvent with this app as the sender and empty args.
        /// </summary>
        public async Task OnMobileAppLockedStateChangedAsync(CancellationToken cancellation = default)
        {
            await MobileAppLockedStateChangedEvent.FireEventAsync(this, new EventArgs()).ConfigureAwait(false);
        }

        #endregion

        #region DatabaseColumns
        /// <summary>
        /// True when the repository's lock manager reports this item as locked. TryCheckOut takes
        /// that lock and CheckInAsync releases it.
        /// </summary>
        public Boolean IsCheckedOutByCurrentUser
        {
            get { return Repository.LockManager.IsLocked(this); }
        }

        /// <summary>
        /// Stored as text under the Id key and parsed on every read, so the value must be set
        /// before it is read. All versions of one app share it, and GetAllVersionsOfAppAsync groups
        /// versions by it.
        /// </summary>
        public Guid AppGuid
        {
            get { return Guid.Parse(getMobileAppPropertyAsString(MobileAppProperty.Id)); }
            private set
            {
                // Old and new text are compared ignoring case, so a Guid whose text differs only
                // in letter case is not written again.
                SetDataObjectProperty(Convert.ToString(getMobileAppPropertyAsString(MobileAppProperty.Id)),
                                      Convert.ToString(value),
                                      StringComparison.InvariantCultureIgnoreCase,
                                      (v) => { setMobileAppProperty(MobileAppProperty.Id, v.ToString()); },
                                      BindingEventArgs.AppGuid);
            }
        }

        /// <summary>
        /// Stored as text under the Version key. Convert.ToInt64 of a null string returns 0, so an
        /// app with no stored version reads as version 0.
        /// </summary>
        public Int64 AppVersion
        {
            get { return Convert.ToInt64(getMobileAppPropertyAsString(MobileAppProperty.Version)); }
            private set
            {
                SetDataObjectProperty(Convert.ToInt64(getMobileAppPropertyAsString(MobileAppProperty.Version)),
                                      value,
                                      (v) => { setMobileAppProperty(MobileAppProperty.Version, v.ToString()); },
                                      BindingEventArgs.AppVersion);
            }
        }

        /// <summary>
        /// The status properties are read-only here. They change through the ClientOnly helpers and
        /// updatePublishStates.
        /// </summary>
        public Boolean IsActive
        {
            get { return _isActive; }
        }

        public Boolean IsDraft
        {
            get { return _isDraft; }
        }

        public Boolean IsPublished
        {
            get { return _isPublished; }
        }

        /// <summary>
        /// Unlike the other settings, this is a bit in the rmmobileapp flags column rather than a
        /// property row, and the setter changes only that bit.
        /// </summary>
        public Boolean ShowInAppList
        {
            get { return dataObject.flags.IsFlagSet(MobileAppFlags.ShowInAppList); }
            set
            {
                SetDataObjectFlagsProperty<MobileAppFlags>(
                    dataObject.flags, MobileAppFlags.ShowInAppList, value,
                    (v) => { dataObject.flags = v; },
                    BindingEventArgs.ShowInAppList);
            }
        }

        /// <summary>
        /// The theme enum is stored as its numeric value in text under the Type key; a missing
        /// value reads as 0 cast to MobileTheme.
        /// </summary>
        public MobileTheme Theme
        {
            get { return (MobileTheme)Convert.ToInt64(getMobileAppPropertyAsString(MobileAppProperty.Type)); }
            set
            {
                SetDataObjectProperty(Convert.ToInt64(getMobileAppPropertyAsString(MobileAppProperty.Type)),
                                      (long)value,
                                      (v) => { setMobileAppProperty(MobileAppProperty.Type, v.ToString()); },
                                      BindingEventArgs.Theme);
            }
        }
        public String ThemePrimaryColor
        {
            get { return getMobileAppPropertyAsString(MobileAppProperty.PrimaryColor); }
            set
            {
                // isValidThemeColor checks length only: "#1A2B3C" and "" pass, while "#FFF" makes
                // the setter throw before anything is stored. The later comparison is
                // culture-sensitive and case-sensitive, so a change in letter case alone is
                // written.
                if (!isValidThemeColor(value))
                    throw new Exception("Invalid color.");

                SetDataObjectProperty(ThemePrimaryColor, value, StringComparison.CurrentCulture,
                                      (v) => { setMobileAppProperty(MobileAppProperty.PrimaryColor, v); },
                                      BindingEventArgs.ThemePrimaryColor);
            }
        }

        /// <summary>
        /// Same length check and storage as ThemePrimaryColor, under the SecondaryColor key.
        /// </summary>
        public String ThemeSecondaryColor
        {
            get { return getMobileAppPropertyAsString(MobileAppProperty.SecondaryColor); }
            set
            {
                if (!isValidThemeColor(value))
                    throw new Exception("Invalid color.");

                SetDataObjectProperty(ThemeSecondaryColor, value, StringComparison.CurrentCulture,
                                      (v) => { setMobileAppProperty(MobileAppProperty.SecondaryColor, v); },
                                      BindingEventArgs.ThemeSecondaryColor);
            }
        }

        /// <summary>
        /// Same length check and storage as ThemePrimaryColor, under the AccentColor key.
        /// </summary>
        public String ThemeAccentColor
        {
            get { return getMobileAppPropertyAsString(MobileAppProperty.AccentColor); }
            set
            {
                if (!isValidThemeColor(value))
                    throw new Exception("Invalid color.");

                SetDataObjectProperty(ThemeAccentColor, value, StringComparison.CurrentCulture,
                                      (v) => { setMobileAppProperty(MobileAppProperty.AccentColor, v); },
                                      BindingEventArgs.ThemeAccentColor);
            }
        }

        /// <summary>
        /// Same length check and storage as ThemePrimaryColor, under the FontColor key.
        /// </summary>
        public String ThemeFontColor
        {
            get { return getMobileAppPropertyAsString(MobileAppProperty.FontColor); }
            set
            {
                if (!isValidThemeColor(value))
                    throw new Exception("Invalid color.");

                SetDataObjectProperty(ThemeFontColor, value, StringComparison.CurrentCulture,
                                      (v) => { setMobileAppProperty(MobileAppProperty.FontColor, v); },
                                      BindingEventArgs.ThemeFontColor);
            }
        }

        /// <summary>
        /// createAsync sets this to the repository default, and GenerateRoutesAsync refills it from
        /// that default when it is empty.
        /// </summary>
        public String ResponsiveAppsApi
        {
            get { return getMobileAppPropertyAsString(MobileAppProperty.ResponsiveAppsApi); }
            set { SetDataObjectProperty(ResponsiveAppsApi, value, StringComparison.CurrentCulture,
                                      (v) => { setMobileAppProperty(MobileAppProperty.ResponsiveAppsApi, v); },
                                      BindingEventArgs.ResponsiveAppsApi);
            }
        }

        /// <summary>
        /// Display title kept apart from the item name; CopyInternalAsync passes it to the copy
        /// unchanged.
        /// </summary>
        public String AppTitle
        {
            get { return getMobileAppPropertyAsString(MobileAppProperty.Title); }
            set
            {
                SetDataObjectProperty(AppTitle, value, StringComparison.CurrentCulture,
                                      (v) => { setMobileAppProperty(MobileAppProperty.Title, v); },
                                      BindingEventArgs.AppTitle);
            }
        }

        /// <summary>
        /// Icon name stored under the Image key, the same key getMobileAppImage searches for among
        /// the stored rows.
        /// </summary>
        public String Image
        {
            get { return getMobileAppPropertyAsString(MobileAppProperty.Image); }
            set
            {
                SetDataObjectProperty(Image, value, StringComparison.CurrentCulture,
                                      (v) => { setMobileAppProperty(MobileAppProperty.Image, v); },
                                      BindingEventArgs.Image);
            }
        }
        #endregion DatabaseColumns

        #region IWVApplicationScope Implementation
        /// <summary>
        /// Turns the rmapplicationid column into an ItemID of type Application; this app is scoped
        /// to that single application.
        /// </summary>
        public ItemID ApplicationID => GetDataObjectPropertyAsItemID(RepositoryItemType.Application, dataObject.rmapplicationid);

        /// <summary>
        /// Wraps the single ApplicationID in an already-completed task.
        /// </summary>
        public Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation = default) =>
            Task.FromResult(new ScopedToIdList(ApplicationID));

        #endregion

        public WVResource ApplicationImageID
        {
            get
            {
                return null;
            }
            set
            {
                Schema.rmmobileappprop iconProperty = getMobileAppImage();
            }
        }

        /// <summary>
        /// The stored row of the app's Image property, or null when the app has none.
        /// </summary>
        private Schema.rmmobileappprop getMobileAppImage()
        {
            // Reads the item's stored rmmobileappprop data objects directly rather than the
            // _propToValue dictionary. FirstOrDefault yields null when no row carries the Image
            // key.
            return GetDataObjects<Schema.rmmobileappprop>()
                .FirstOrDefault(o => o.mobileappproperty == (long)MobileAppProperty.Image);
        }

        /// <summary>
        /// Runs a whole copy through one WVCopyContext. CopyInternalAsync builds the app and its
        /// pages, FinshCopyAsync completes the context, and then every item the context lists for
        /// update runs UpdateCopiedItemAsync. Related on-demand items for this ID are fetched
        /// first, before anything is read for copying.
        /// </summary>
        private async Task<WVMobileApp> copyAsync(WVApplication toApplication, String name, Guid appGuid, CopyOptions options)
        {
            await Repository.EnsureRelatedOnDemandRepositoryItemRetrievedAsync(ID);
            var context = new WVCopyContext();
            // GetOrAdd keys the copy by this source app in the context, and the factory runs
            // CopyInternalAsync with that same context.
            var copiedApp = (WVMobileApp)await context.GetOrAdd(this, () => CopyInternalAsync(toApplication, name, appGuid, options, context)).ConfigureAwait(false);
            await context.FinshCopyAsync().ConfigureAwait(false);
            List<Task> tasks = new List<Task>();
            foreach (var i in context.ItemsToUpdate)
            {
                // The update tasks are started together and awaited with Task.WhenAll, so these
                // updates may run overlapping.
                tasks.Add(i.UpdateCopiedItemAsync(Repository, context));
            }

            await Task.WhenAll(tasks).ConfigureAwait(false);
            return copiedApp;
        }

        /// <summary>
        /// Builds the copy as a new item with the same theme, title and image and the given name
        /// and guid. It then copies the flags with the status bits cleared, the documentation, the
        /// remaining properties and user group access, and, when CopyPages is set, every page
        /// through the context. createAsync fixes the version at 1, so callers that need another
        /// version set it afterwards.
        /// </summary>
        internal async Task<WVMobileApp> CopyInternalAsync(WVApplication toApplication, String name, Guid appGuid, CopyOptions options, WVCopyContext context)
        {
            // Carries the source theme type and colors into createAsync, which writes them onto
            // the new app.
            var newThemeObj = new WVTheme(Theme, "", ThemePrimaryColor, ThemeSecondaryColor, ThemeAccentColor, ThemeFontColor);
            WVMobileApp newApp = await createAsync(toApplication, name, AppTitle, Image, newThemeObj, appGuid).ConfigureAwait(false);
            // Every flag bit is copied first (for example ShowInAppList), and then Active, Draft
            // and Published are cleared, so the copy starts with none of those states.
            newApp.dataObject.flags = dataObject.flags;
            newApp.dataObject.flags = newApp.dataObject.flags.SetFlag(MobileAppFlags.Active | MobileAppFlags.Draft | MobileAppFlags.Published, false);

            await InternalCopyDocumentationToAsync(newApp).ConfigureAwait(false);

            // Runs after createAsync, so source values replace the ones createAsync wrote. A
            // property the source lacks keeps its createAsync value.
            newApp.copyPropertiesFrom(this);

            var userGroups = await GetUserGroupsWithAccessAsync().ConfigureAwait(false);
            foreach (var i in userGroups)
                await newApp.AttachUserGroupAsync(i).ConfigureAwait(false);

            // Page copies are started one after another without being awaited individually, then
            // awaited together.
            List<Task<RepositoryItem>> pageTasks = new List<Task<RepositoryItem>>();
            //Copy pages if desired
            if (options.CopyPages)
            {
                var appPages = await GetPagesAsync().ConfigureAwait(false);
                foreach (var childPage in appPages)
                {
                    pageTasks.Add(context.GetOrAdd(childPage, () => childPage.CopyInternalAsync(newApp, options, context)));
                }
            }

            await Task.WhenAll(pageTasks).ConfigureAwait(false);
            return newApp;
        }

        /// <summary>
        /// Copies the source's property values by type and skips Version and Id, so the copy keeps
        /// the version and guid it got at creation.
        /// </summary>
        private void copyPropertiesFrom(WVMobileApp fromMobileApp)
        {
            foreach (var i in getAllMobileAppPropertyInfos())
            {
                if (i.PropertyType == MobileAppProperty.Version || i.PropertyType == MobileAppProperty.Id)
                    continue;
                WVMobileAppProperty prop = fromMobileApp.getMobileAppProperty(i.PropertyType);

                if (prop != null)
                    setMobileAppProperty(i.PropertyType, prop.AppPropertyValue);
            }
        }

        /// <summary>
        /// Called through the copy context after copying. When CopyChildSequenceAsync reports that
        /// the page order must be set, an UpdatePageSequenceCommand for this app is run.
        /// </summary>
        public async Task UpdateCopiedItemAsync(Repository copiedFromRepository, WVCopyContext context)
        {
            bool addSequenceCommand = await context.CopyChildSequenceAsync(RelationshipKeys.WorkView.MobileApp.MobileAppPage, this).ConfigureAwait(false);
            if (addSequenceCommand)
                await Repository.ExecuteCommandAsync(new UpdatePageSequenceCommand(this)).ConfigureAwait(false);
        }

        /// <summary>
        /// Shared step for InitializeAsync and OnRepositoryItemRefreshedOverrideAsync that rebuilds
        /// the property dictionary from the stored rows.
        /// </summary>
        private void onInitializeOrRefresh()
        {
            initializeProperties();
        }

        private void initializeProperties()
        {
            // Starts from a new dictionary, so rows that are gone since the last load disappear.
            // Rows are read in property-type order; when two rows carry the same type, the one
            // enumerated later replaces the earlier one.
            _propToValue = new Dictionary<MobileAppProperty, WVMobileAppProperty>();
            var dataObjects = GetDataObjects<FenteLor.rmmobileappprop>().OrderBy(o => o.mobileappproperty);
            foreach (var i in dataObjects)
            {
                var prop = new WVMobileAppProperty(Repository, i);
                if (_propToValue.ContainsKey(prop.AppPropertyType))
                    _propToValue[prop.AppPropertyType] = prop;
                else
                    _propToValue.Add(prop.AppPropertyType, prop);
            }
        }

        /// <summary>
        /// Asks the lock manager to lock this app for check-out; status reports the outcome.
        /// </summary>
        public Boolean TryCheckOut(out LockStatus status)
        {
            return Repository.LockManager.TryLock(this, out status);
        }

        /// <summary>
        /// Check-in needs the lock to be held and no descendant (pages, components and their
        /// children) to have unsaved changes. Only then is the lock released; otherwise
        /// InvalidOperationException is thrown and the lock stays.
        /// </summary>
        public async Task CheckInAsync(CancellationToken cancellation = default)
        {
            if (!Repository.LockManager.IsLocked(this))
                throw new InvalidOperationException("Mobile app is not checked out by current user.");

            if ((await GetDecendantsAsync(cancellation)).Any(o => o.IsDirty))
                throw new InvalidOperationException("Mobile app contains unsaved changes.");

            Repository.LockManager.Unlock(this);
        }

        protected override async Task<IEnumerable<ItemID>> GetDependenciesOverrideAsync(CancellationToken cancellation = default)
        {
            HashSet<ItemID> dependencies = new HashSet<ItemID>();

            await ConsiderDeleteDependenciesAsync(this).ConfigureAwait(false);

            // Normally report we would need to check for some resources,
            // but a mobile app should not have any
            return dependencies;
        }

        /// <summary>
        /// Returns if we should consider the app a dependency
        /// </summary>
        public static Task<Boolean> ConsiderDeleteDependenciesAsync(WVMobileApp app)
        {
            // Draft or active versions count. A version that is only published, or has no status
            // set, yields false.
            return Task.FromResult(app.IsDraft || app.IsActive);
        }

        /// <summary>
        /// Returns if user is allowed to edit a mobile app.
        /// </summary>
        public static async Task<Boolean> AllowEditsAsync(WVMobileApp app)
        {
            var parentApplication = await app.GetApplicationAsync().ConfigureAwait(false);
            return AllowEdits(app, parentApplication);
        }

        /// <summary>
        /// Returns if user is allowed to edit a mobile app.
        /// </summary>
        public static Boolean AllowEdits(WVMobileApp app, WVApplication parentApplication)
        {
            // Edits need an existing app and parent application, a parent that is not password
            // protected, this version being the draft, and either a held lock or an app never
            // saved. For example, an unsaved draft is editable without a lock, while a saved draft
            // needs TryCheckOut first.
            return app != null && parentApplication != null && !parentApplication.IsPasswordProtected && app.IsDraft && (app.IsCheckedOutByCurrentUser || !app.ID.IsSaved);
        }

        /// <summary>
        /// Copies app into new version
        /// Clears the draft, active and published flags on the copy
        /// </summary>
        public async Task<WVMobileApp> CreateNewVersionAsync()
        {
            // The new number is one more than the highest AppVersion among the versions sharing
            // this AppGuid. With versions 1 and 3 present, the copy becomes version 4.
            var parentApplication = await GetApplicationAsync().ConfigureAwait(false);
            var name = await GetNameAsync().ConfigureAwait(false);
            var version = await getMaxVersionAsync().ConfigureAwait(false);
            var newVersionNumber = version + 1;

            // All four options are enabled. This class reads only CopyPages, and the page copies
            // receive the same options object.
            CopyOptions options = new CopyOptions();
            options.CopyChildComponents = true;
            options.CopyFloatingActionButtons = true;
            options.CopyOperations = true;
            options.CopyPages = true;
            // The copy keeps this app's Name and AppGuid, so it joins the same version group.
            // isNameInUseAsync does not count another version with the same guid as a clash.
            var newApp = await copyAsync(parentApplication, Name, AppGuid, options).ConfigureAwait(false);
            // Set after copying, because createAsync fixed the version at 1 and copyPropertiesFrom
            // leaves Version alone.
            newApp.AppVersion = newVersionNumber;
            return newApp;
        }

        public async Task<Boolean> GetContainsChangesAsync(CancellationToken cancellation = default)
        {
            // An unsaved or dirty app is reported at once; descendants are loaded and checked only
            // when that cheaper test is false.
            bool retVal = !ID.IsSaved || IsDirty;

            if (!retVal)
            {
                retVal = (await GetDecendantsAsync(cancellation).ConfigureAwait(false)).Any(o => o.IsDirty);
            }

            return retVal;
        }

        /// <summary>
        /// Adds one extra level to the base result: the descendants of any component or floating
        /// action button found there. HashSets drop items reached by both paths.
        /// </summary>
        protected override async Task<IEnumerable<RepositoryItem>> GetDecendantsOverrideAsync(CancellationToken cancellation)
        {
            // Get children of children
            var baseItems = (await base.GetDecendantsOverrideAsync(cancellation).ConfigureAwait(false)).ToHashSet();
            var allItems = new HashSet<RepositoryItem>();
            foreach (var i in baseItems)
            {
                if (i is WVMobileComponent || i is WVMobileFloatingActionButton)
                    allItems.AddRange(await i.GetDecendantsAsync(cancellation).ConfigureAwait(false));
            }

            allItems.AddRange(baseItems);

            return allItems;
        }

        /// <summary>
        /// Formats the name, " v" and the version, for example "Expenses v3".
        /// </summary>
        public async Task<String> GetVersionStringAsync(CancellationToken cancellation = default)
        {
            var name = await GetNameAsync().ConfigureAwait(false);
            return String.Format("{0} v{1}", name, AppVersion);
        }

        #region Status state helper functions

        /// <summary>
        /// Makes this version the active one among all versions sharing its AppGuid: this version
        /// gets true and every other one false. Only the cached field changes, not the stored
        /// flags. The parent application's MobileAppStatusChanged runs once, and only when firing
        /// is requested and at least one version changed.
        /// </summary>
        public async Task SetAsActiveClientOnlyAsync(bool fireStatusChangedEvent = true)
        {
            var statusChanged = false;

            foreach (var appVersion in await GetAllVersionsOfAppAsync().ConfigureAwait(false))
            {
                var isActiveVal = false;
                if (appVersion == this)
                {
                    isActiveVal = true;
                }

                // The boolean result of SetDataObjectProperty is what marks statusChanged.
                if (appVersion.SetDataObjectProperty(appVersion._isActive, isActiveVal, (v) => { appVersion._isActive = v; },
                                              BindingEventArgs.IsActive))
                {
                    statusChanged = true;
                }
            }

            if (fireStatusChangedEvent && statusChanged)
                await (await GetApplicationAsync().ConfigureAwait(false)).MobileAppStatusChanged().ConfigureAwait(false);
        }

        /// <summary>
        /// Same pattern as SetAsActiveClientOnlyAsync, for the draft state across the AppGuid
        /// group.
        /// </summary>
        public async Task SetAsDraftClientOnlyAsync(bool fireStatusChangedEvent = true)
        {
            var statusChanged = false;

            foreach (var appVersion in await GetAllVersionsOfAppAsync().ConfigureAwait(false))
            {
                var isValDraftVal = false;
                if (appVersion == this)
                {
                    isValDraftVal = true;
                }

                if (appVersion.SetDataObjectProperty(appVersion._isDraft, isValDraftVal, (v) => { appVersion._isDraft = v; },
                                              BindingEventArgs.IsDraft))
                {
                    statusChanged = true;
                }
            }

            if (fireStatusChangedEvent && statusChanged)
                await (await GetApplicationAsync().ConfigureAwait(false)).MobileAppStatusChanged().ConfigureAwait(false);
        }

        /// <summary>
        /// Unlike active and draft, published is set only on this version; other versions keep
        /// their published state.
        /// </summary>
        public async Task SetAsPublishedClientOnly(bool fireStatusChangedEvent = true)
        {
            var statusChanged = false;
            if (SetDataObjectProperty(_isPublished, true, (v) => { _isPublished = v; },
                                      BindingEventArgs.IsPublished))
            {
                statusChanged = true;
            }

            if (fireStatusChangedEvent && statusChanged)
                await (await GetApplicationAsync().ConfigureAwait(false)).MobileAppStatusChanged().ConfigureAwait(false);
        }

        #endregion

        /// <summary>
        /// Accepts the empty string, which clears a color, or any value exactly seven characters
        /// long, the length of "#FFFFFF".
        /// </summary>
        private bool isValidThemeColor(string color)
        {
            return color == String.Empty || //Valid to remove something
                   color.Length == "#FFFFFF".Length; // One byte for each character
        }

        /// <summary>
        /// Keeps only the pages flagged IsTopLevelPage, in page order.
        /// </summary>
        public async Task<IEnumerable<WVMobileAppPage>> GetTopLevelPagesAsync()
        {
            return (await GetPagesAsync(CancellationToken.None).ConfigureAwait(false)).Where(o => o.IsTopLevelPage);
        }

        public async Task MovePageToIndexAsync(WVMobileAppPage childPage, int toIndex)
        {
            await Repository.RelationshipManager.MoveToIndexAsync(this, childPage, toIndex, RelationshipKeys.WorkView.MobileApp.MobileAppPage, CancellationToken.None).ConfigureAwait(false);
        }

        #region RepositoryItem Implementation
        /// <summary>
        /// The property dictionary is built and the three status fields are read from the stored
        /// flags before the base initialization runs.
        /// </summary>
        protected internal override Task InitializeAsync(CancellationToken cancellation = default)
        {
            onInitializeOrRefresh();
            _isActive = dataObject.flags.IsFlagSet(MobileAppFlags.Active);
            _isDraft = dataObject.flags.IsFlagSet(MobileAppFlags.Draft);
            _isPublished = dataObject.flags.IsFlagSet(MobileAppFlags.Published);
            return base.InitializeAsync(cancellation);
        }

        /// <summary>
        /// Scans every mobile app in the repository and keeps those with this AppGuid, including
        /// this app itself, so the cost grows with the total number of mobile apps. Reading AppGuid
        /// on each app requires its Id property to be set.
        /// </summary>
        public async Task<List<WVMobileApp>> GetAllVersionsOfAppAsync()
        {
            var appVersions = new List<WVMobileApp>();
            var apps = await Repository.GetAllItemsAsync<WVMobileApp>(RepositoryItemType.WVMobileApp).ConfigureAwait(false);

            foreach (var app in apps)
            {
                if (app.AppGuid == AppGuid)
                {
                    appVersions.Add(app);
                }
            }

            return appVersions;
        }

        /// <summary>
        /// Returns the first group member whose AppVersion equals version, or null when none does.
        /// </summary>
        public async Task<WVMobileApp> GetSpecificVersionOfAppAsync(long version, CancellationToken cancellation = default)
        {
            var allVersionsOfApp = await GetAllVersionsOfAppAsync().ConfigureAwait(false);
            foreach (var app in allVersionsOfApp)
            {
                if (app.AppVersion == version)
                {
                    return app;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first version in the group whose cached draft field is set, or null.
        /// </summary>
        public async Task<WVMobileApp> GetDraftVersionAsync()
        {
            var allVersionsOfApp = await GetAllVersionsOfAppAsync().ConfigureAwait(false);
            foreach (var app in allVersionsOfApp)
            {
                if (app.IsDraft)
                {
                    return app;
                }
            }

            return null;
        }

        /// <summary>
        /// Starts from 0. This app is itself in the group, so the result is at least its own
        /// version.
        /// </summary>
        private async Task<long> getMaxVersionAsync()
        {
            long maxVersion = 0;
            var allVersionsOfApp = await GetAllVersionsOfAppAsync().ConfigureAwait(false);
            foreach (var app in allVersionsOfApp)
            {
                maxVersion = Math.Max(maxVersion, app.AppVersion);
            }

            return maxVersion;
        }

        /// <summary>
        /// Returns null when TryGetRepositoryItem finds no item for the id.
        /// </summary>
        public static WVMobileApp FromID(Repository repository, ItemID id)
        {
            if (repository.TryGetRepositoryItem<WVMobileApp>(id, out var retVal))
                return retVal;
            return null;
        }

        public static Task<WVMobileApp> FromIDAsync(Repository repository, ItemID id, CancellationToken cancellation = default)
        {
            return repository.TryGetRepositoryItemAsync<WVMobileApp>(id, cancellation);
        }

        /// <summary>
        /// Returns the first mobile app with the given name, or null. Versions of one app share a
        /// name, so this may return any of them.
        /// </summary>
        public static WVMobileApp FromName(Repository repository, String name)
        {
            if (repository.TryGetFirstItem<WVMobileApp>(name, RepositoryItemType.WVMobileApp, out var retVal))
                return retVal;
            return null;
        }

        /// <summary>
        /// Changes to the three status properties are not recorded as update commands; any other
        /// property change queues an update command for this item.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync(ChangeType changeType, String propertyName, CancellationToken cancellation = default)
        {
            if (String.Equals(propertyName, BindingEventArgs.IsActive.PropertyName, StringComparison.Ordinal) ||
                String.Equals(propertyName, BindingEventArgs.IsDraft.PropertyName, StringComparison.Ordinal) ||
                String.Equals(propertyName, BindingEventArgs.IsPublished.PropertyName, StringComparison.Ordinal))
                return Task.CompletedTask;

            return AddUpdateItemRepositoryCommandAsync();
        }

        protected internal override Task OnBeforeSerializeAsync(CancellationToken cancellation = default)
        {
            // Skipped when the dictionary was never built, which leaves the stored rows untouched.
            // Otherwise every stored property row is replaced by the rows held in _propToValue.
            if (_propToValue != null)
            {
                RemoveDataObjectsOfType<rmmobileappprop>();
                foreach (var i in _propToValue.Values.Select(o => o.dataObject))
                {
                    // Trailing whitespace is trimmed before storing, and the null-conditional
                    // keeps a null value null instead of throwing.
                    i.value = i.value?.TrimEnd();
                    AddDataObject(i);
                }
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Resolves the owning application from ApplicationID.
        /// </summary>
        public Task<WVApplication> GetApplicationAsync(CancellationToken cancellation = default)
        {
            return WVApplication.FromIDAsync(Repository, ApplicationID, cancellation);
        }
        /// <summary>
        /// Explicit interface implementation that checks the ApplicationIDs sequence, which holds
        /// only ApplicationID.
        /// </summary>
        bool IWVApplicationScope.IsScopedTo(ItemID applicationId) => ApplicationIDs.Any(o => o == applicationId);

        #endregion

        #region Create/Delete/Get Item Functions

        /// <summary>
        /// Public entry point. The new app gets a fresh guid and version 1, then a
        /// SetMobileAppAsDraftCommand runs and the draft state is set locally; no other version
        /// shares a fresh guid.
        /// </summary>
        public static async Task<WVMobileApp> CreateAsync(WVApplication application, String name, String displayName, String iconName, WVTheme theme,  CancellationToken cancellation = default)
        {
            var newApp = await createAsync(application, name, displayName, iconName, theme, Guid.NewGuid(), cancellation).ConfigureAwait(false);
            await newApp.Repository.ExecuteCommandAsync(new SetMobileAppAsDraftCommand(newApp, 0)).ConfigureAwait(false);
            await newApp.SetAsDraftClientOnlyAsync();
            return newApp;
        }

        /// <summary>
        /// Builds the rmmobileapp row with a newly allocated id and zero flags, has the factory
        /// create the item, and then sets the theme, colors, image, guid, API, version and title.
        /// Only afterwards is the item added to the repository, attached to the application,
        /// recorded with a create command and attached to the lock manager.
        /// </summary>
        private static async Task<WVMobileApp> createAsync(WVApplication application, String name, String displayName, String iconName, WVTheme theme, Guid appGuid, CancellationToken cancellation = default)
        {
            var repository = application.Repository;
            var dataObject = new rmmobileapp
            {
                mobileappid = repository.AllocateNewID(RepositoryItemType.WVMobileApp),
                mobileappname = name,
                rmapplicationid = application.DatabaseID,
                flags = 0
            };
            var itemData = new RepositoryItemData();
            itemData.AddDataObject(dataObject);
            var newMobileApp = await RepositoryItemFactory.CreateAsync<WVMobileApp>(repository, RepositoryItemType.WVMobileApp, itemData, cancellation).ConfigureAwait(false);
            newMobileApp.OnCreated();

            newMobileApp.Theme = theme.ThemeType;
            // Colors go through the validating setters, so each hex string must come out empty or
            // seven characters long, or the setter throws.
            newMobileApp.ThemePrimaryColor = WVTheme.ToHexString(theme.PrimaryColor, false);
            newMobileApp.ThemeSecondaryColor = WVTheme.ToHexString(theme.SecondaryColor, false);
            newMobileApp.ThemeFontColor = WVTheme.ToHexString(theme.FontColor, false);
            newMobileApp.ThemeAccentColor = WVTheme.ToHexString(theme.AccentColor, false);
            newMobileApp.Image = iconName;
            newMobileApp.AppGuid = appGuid;
            newMobileApp.ResponsiveAppsApi = repository.WorkViewGlobals.DefaultResponsiveAppsApi;
            newMobileApp.AppVersion = 1;
            newMobileApp.AppTitle = displayName;

            await repository.AddRepositoryItemAsync(newMobileApp).ConfigureAwait(false);
            await application.AttachMobileAppAsync(newMobileApp, cancellation).ConfigureAwait(false);

            newMobileApp.AddCreateItemRepositoryCommand();

            repository.LockManager.Attach(newMobileApp);

            return newMobileApp;
        }

        /// <summary>
        /// A null app is ignored. The parent and pages are read up front. The delete command is
        /// queued before the app is detached, each page is then deleted in turn, and the item is
        /// removed from the repository last.
        /// </summary>
        public static async Task DeleteAsync(WVMobileApp wvmobileapp)
        {
            if (wvmobileapp == null)
            {
                return;
            }

            var parentApplication = await wvmobileapp.GetApplicationAsync().ConfigureAwait(false);
            var appPages = await wvmobileapp.GetPagesAsync().ConfigureAwait(false);
            var repository = wvmobileapp.Repository;

            await wvmobileapp.AddDeleteItemRepositoryCommandAsync(parentApplication).ConfigureAwait(false);
            await parentApplication.DetachMobileAppAsync(wvmobileapp, CancellationToken.None).ConfigureAwait(false);

            foreach (var appPage in appPages)
            {
                await WVMobileAppPage.DeleteAsync(appPage).ConfigureAwait(false);
            }

            await repository.RemoveRepositoryItemAsync(wvmobileapp).ConfigureAwait(false);
        }

        #endregion

        #region Helper Functions
        /// <summary>
        /// Checks in a fixed order and returns the first failure: renaming an active app, a
        /// reserved name, then a name used by a different app. Null means the name is acceptable.
        /// </summary>
        public static async Task<ErrorInfo<NameValidationErrors>> GetNameValidationErrorAsync(Repository repository, RepositoryItem ignoreItem, String name, CancellationToken cancellation = default)
        {
            WVMobileApp ignoreMobileApp = ignoreItem as WVMobileApp;
            // Applies only when ignoreItem is an active mobile app, whatever the new name is.
            if (ignoreMobileApp != null && ignoreMobileApp.IsActive)
                return new ErrorInfo<NameValidationErrors>(NameValidationErrors.Active, Meldanix.Localization.Strings.GetString("STR_OS_CANNOT_CHANGE_ACTIVE_APP_NAME"));
            else if (isNameReserved(name))
                return new ErrorInfo<NameValidationErrors>(NameValidationErrors.Reserved, Meldanix.Localization.Strings.GetString("STR_OS_NAME_RESERVED", name));
            else if (await isNameInUseAsync(repository, ignoreItem, name, cancellation).ConfigureAwait(false))
                return new ErrorInfo<NameValidationErrors>(NameValidationErrors.InUse, Meldanix.Localization.Strings.GetString("STR_OS_THE_NAME_IS_ALREADY_IN_USE", name));

            return null;
        }

        /// <summary>
        /// Whole-name match only: "Package" is rejected, while "package2" is not.
        /// </summary>
        private static Boolean isNameReserved(String name)
        {
            foreach (var i in _reservedNamesList)
            {
                if (String.Equals(name, i, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }

            return false;
        }
        /// <summary>
        /// A name clashes when some app with it differs from ignoreItem in both ID and AppGuid, so
        /// versions of the same app may share the name. When ignoreItem is null, any app with the
        /// name counts. Each match and ignoreItem are cast to WVMobileApp for the guid check.
        /// </summary>
        private static async Task<Boolean> isNameInUseAsync(Repository repository, RepositoryItem ignoreItem, String name, CancellationToken cancellation = default)
        {
            var items = await repository.TryGetItemsAsync<RepositoryItem>(name, RepositoryItemType.WVMobileApp, cancellation).ConfigureAwait(false);

            return items.Length > 0 && (ignoreItem == null || items.Any(o => o.ID != ignoreItem.ID && ((WVMobileApp)o).AppGuid != ((WVMobileApp)ignoreItem).AppGuid));
        }

        #endregion

        #region Mobile App Property Helpers

        /// <summary>
        /// Returns null when the type has no entry; the dictionary must already be built.
        /// </summary>
        private WVMobileAppProperty getMobileAppProperty(MobileAppProperty property)
        {
            WVMobileAppProperty retVal = null;
            _propToValue.TryGetValue(property, out retVal);
            return retVal;
        }

        /// <summary>
        /// A missing property reads as null, which the numeric getters turn into 0.
        /// </summary>
        private String getMobileAppPropertyAsString(MobileAppProperty property)
        {
            WVMobileAppProperty retVal = getMobileAppProperty(property);

            if (retVal != null)
                return retVal.AppPropertyValue;

            return null;
        }

        /// <summary>
        /// An existing entry is updated in place, even to an empty value. A missing entry gets a
        /// new row with a newly allocated id only when the value is non-empty, so clearing an
        /// absent property adds nothing. New rows reach storage through OnBeforeSerializeAsync.
        /// </summary>
        private void setMobileAppProperty(MobileAppProperty property, String value)
        {
            WVMobileAppProperty dataObject = null;
            if (_propToValue.TryGetValue(property, out dataObject))
            {
                dataObject.AppPropertyValue = value;
            }
            else if (String.IsNullOrEmpty(value) == false)
            {
                FenteLor.rmmobileappprop newDO = new FenteLor.rmmobileappprop();
                // Links the new row to this app's database id.
                newDO.mobileappid = ID.DatabaseID;
                newDO.mobileapppropid = Repository.AllocateNewID(RepositoryItemType.WVMobileAppProperty);
                newDO.mobileappproperty = (int)property;
                newDO.value = value;
                dataObject = new WVMobileAppProperty(Repository, newDO);

                _propToValue.Add(property, dataObject);
            }
        }

        #endregion

        #region Pages
        /// <summary>
        /// Returns the page children in relationship order under the MobileAppPage key.
        /// </summary>
        public Task<IEnumerable<WVMobileAppPage>> GetPagesAsync(CancellationToken cancellation = default) =>
            Repository.RelationshipManager.GetChildrenAsync<WVMobileAppPage>(this, RelationshipKeys.WorkView.MobileApp.MobileAppPage, cancellation);

        /// <summary>
        /// The home page is the first page in that order, or null when the app has no pages.
        /// </summary>
        public async Task<WVMobileAppPage> GetHomePageAsync(CancellationToken cancellation = default)
        {
            var mobilePages = await GetPagesAsync(cancellation).ConfigureAwait(false);
            return mobilePages.FirstOrDefault();
        }

        /// <summary>
        /// Adds the page as a child with a zeroed Position element, then sets its layout. A missing
        /// position defaults to 0,0 and a missing size to 150 by 100. A page from another
        /// repository, or one already attached, throws. The attached event fires last.
        /// </summary>
        internal async Task AttachMobilePageAsync(WVMobileAppPage page, Point? pointOnLayout, System.Windows.Size? sizeOnLayout)
        {
            var data = new MobileAppPageData(0, 0, 0, 0);
            if (page.Repository != Repository)
                throw new ArgumentException($"MobileAppPage {page.ToString()} is not in the same repository as MobileApp {this.ToString()}");

            if (!await Repository.RelationshipManager.TryAddChildAsync(this, page, RelationshipKeys.WorkView.MobileApp.MobileAppPage, data.ToElement()).ConfigureAwait(false))
                throw new Exception($"Cannot insert duplicate MobileAppPage {page.Name} in MobileApp {this.Name}");

            long xPos;
            long yPos;
            if (pointOnLayout.HasValue)
            {
                // Casting the double coordinates to long truncates toward zero, so 12.9 becomes
                // 12.
                xPos = (long)pointOnLayout.Value.X;
                yPos = (long)pointOnLayout.Value.Y;
            }
            else
            {
                xPos = 0;
                yPos = 0;
            }

            long width;
            long height;
            if (sizeOnLayout.HasValue)
            {
                width = (long)sizeOnLayout.Value.Width;
                height = (long)sizeOnLayout.Value.Height;
            }
            else
            {
                width = 150;
                height = 100;
            }

            // The child data starts zeroed, so any nonzero value here counts as a change and
            // queues a SetPagePositionOnLayoutCommand.
            await UpdatePageLayoutInfoAsync(page, xPos, yPos, width, height).ConfigureAwait(false);

            await MobilePageAttachedEvent.FireEventAsync(this, new WVMobilePageEventArgs(this, page)).ConfigureAwait(false);
        }

        /// <summary>
        /// Each argument left null keeps its current value. The child's data element is replaced
        /// and a position command added only when at least one value differs. For example, passing
        /// only a newWidth equal to the current width does nothing.
        /// </summary>
        public async Task UpdatePageLayoutInfoAsync(WVMobileAppPage page, long? newXPos = null, long? newYPos = null,
                                         long? newWidth = null, long? newHeight = null)
        {
            var child = await Repository.RelationshipManager.GetChildValueAsync(this, page, RelationshipKeys.WorkView.MobileApp.MobileAppPage).ConfigureAwait(false);
            MobileAppPageData data = new MobileAppPageData((Element)child.Data);

            Boolean changed = false;
            if (newXPos.HasValue && newXPos.Value != data.XPos)
            {
                data.XPos = newXPos.Value;
                changed = true;
            }
            if (newYPos.HasValue && newYPos.Value != data.YPos)
            {
                data.YPos = newYPos.Value;
                changed = true;
            }
            if (newWidth.HasValue && newWidth.Value != data.Width)
            {
                data.Width = newWidth.Value;
                changed = true;
            }
            if (newHeight.HasValue && newHeight.Value != data.Height)
            {
                data.Height = newHeight.Value;
                changed = true;
            }

            if (changed)
            {
                child.Data = data.ToElement();
                await Repository.AddCommandAsync(new SetPagePositionOnLayoutCommand(Repository, this, page, data.XPos, data.YPos, data.Width, data.Height), CancellationToken.None).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns null when the child's data is not an Element.
        /// </summary>
        public async Task<MobileAppPageData> GetMobileAppPageDataAsync(WVMobileAppPage page)
        {
            MobileAppPageData retVal = null;
            var child = await Repository.RelationshipManager.GetChildValueAsync(this, page, RelationshipKeys.WorkView.MobileApp.MobileAppPage).ConfigureAwait(false);
            var elem = child.Data as Element;
            if (elem != null)
                retVal = new MobileAppPageData(elem);

            return retVal;
        }

        /// <summary>
        /// Removes the page relationship, throwing when the page was not a child, then fires the
        /// detached event.
        /// </summary>
        internal async Task DetachMobilePageAsync(WVMobileAppPage page)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, page, RelationshipKeys.WorkView.MobileApp.MobileAppPage).ConfigureAwait(false))
                throw new Exception($"MobileApp {this.Name} does not contain the MobileAppPage {page.Name}");

            await MobilePageDetachedEvent.FireEventAsync(this, new WVMobilePageEventArgs(this, page)).ConfigureAwait(false);
        }

        /// <summary>
        /// Collects every component on every page through each page's GetAllComponentsOnPageAsync.
        /// </summary>
        public async Task<IEnumerable<WVMobileComponent>> GetAllAppComponentsAsync()
        {
            List<WVMobileComponent> appComponents = new List<WVMobileComponent>();

            var appPages = await GetPagesAsync().ConfigureAwait(false);
            foreach (var appPage in appPages)
            {
                appComponents.AddRange(await appPage.GetAllComponentsOnPageAsync().ConfigureAwait(false));
            }

            return appComponents;
        }

        /// <summary>
        /// Collects only each page's own mobile component, one entry per page in page order; a page
        /// without a component contributes null.
        /// </summary>
        public async Task<IEnumerable<WVMobileComponent>> GetPageComponentsAsync()
        {
            List<WVMobileComponent> appComponents = new List<WVMobileComponent>();

            var appPages = await GetPagesAsync().ConfigureAwait(false);
            foreach (var appPage in appPages)
            {
                appComponents.Add(await appPage.GetMobileComponentAsync().ConfigureAwait(false));
            }

            return appComponents;
        }

        /// <summary>
        /// Chooses which parts a copy brings along. Only CopyPages is read in this class, and the
        /// whole object is passed on to page copies.
        /// </summary>
        public class CopyOptions
        {
            public Boolean CopyOperations { get; set; }
            public Boolean CopyChildComponents { get; set; }
            public Boolean CopyPages { get; set; }
            public Boolean CopyFloatingActionButtons { get; set; }
        }

        /// <summary>
        /// Layout position and size of a page within the app, stored as a Position element on the
        /// page relationship.
        /// </summary>
        public class MobileAppPageData
        {
            public MobileAppPageData(long xPos, long yPos, long width, long height)
            {
                XPos = xPos;
                YPos = yPos;
                Width = width;
                Height = height;
            }

            /// <summary>
            /// Reads the four keys that ToElement and UpdateElement write.
            /// </summary>
            internal MobileAppPageData(Types.Element elem)
            {
                XPos = Convert.ToInt64(elem["XPos"]);
                YPos = Convert.ToInt64(elem["YPos"]);
                Width = Convert.ToInt64(elem["Width"]);
                Height = Convert.ToInt64(elem["Height"]);
            }

            public long XPos { get; set; }
            public long YPos { get; set; }
            public long Width { get; set; }
            public long Height { get; set; }

            /// <summary>
            /// Writes an element in the same shape the element constructor reads back.
            /// </summary>
            internal Element ToElement()
            {
                return new Element("Position")
                {
                    ["XPos"] = Convert.ToInt64(XPos),
                    ["YPos"] = Convert.ToInt64(YPos),
                    ["Width"] = Convert.ToInt64(Width),
                    ["Height"] = Convert.ToInt64(Height),
                };
            }

            internal void UpdateElement(Types.Element element)
            {
                element["XPos"] = Convert.ToInt64(XPos);
                element["YPos"] = Convert.ToInt64(YPos);
                element["Width"] = Convert.ToInt64(Width);
                element["Height"] = Convert.ToInt64(Height);
            }

            /// <summary>
            /// Compares all four values. The class neither implements IEquatable nor overrides
            /// object.Equals, so collections and == use reference equality instead.
            /// </summary>
            public bool Equals(MobileAppPageData other)
            {
                return (Convert.ToInt64(XPos) == Convert.ToInt64(other.XPos) &&
                        Convert.ToInt64(YPos) == Convert.ToInt64(other.YPos) &&
                        Convert.ToInt64(Width) == Convert.ToInt64(other.Width) &&
                        Convert.ToInt64(Height) == Convert.ToInt64(other.Height));
            }
        }

        #endregion

        /// <summary>
        /// Only the MobileAppComponent relationship yields items, namely each page's own component
        /// from GetPageComponentsAsync; any other type gives an empty sequence.
        /// </summary>
        public override async Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation = default)
        {
            var retVal = Enumerable.Empty<IRepositoryItem>();
            if (relationshipType == RepositoryItemRelationshipType.MobileAppComponent)
            {
                retVal = await GetPageComponentsAsync().ConfigureAwait(false);
            }

            return retVal;
        }

        #region On Item Refreshed
        /// <summary>
        /// The status fields are synced from the refreshed flags before the property dictionary is
        /// rebuilt.
        /// </summary>
        protected override Task OnRepositoryItemRefreshedOverrideAsync()
        {
            updatePublishStates();
            onInitializeOrRefresh();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Copies each status bit from the stored flags into its cached field, raising a
        /// notification for each field that differs. When any field changed, the parent's
        /// MobileAppStatusChanged is started without being awaited.
        /// </summary>
        private void updatePublishStates()
        {
            Boolean changed = false;
            if (SetDataObjectProperty(_isPublished, dataObject.flags.IsFlagSet(MobileAppFlags.Published), (v) => { _isPublished = v; }, BindingEventArgs.IsPublished))
                changed = true;
            if (SetDataObjectProperty(_isActive, dataObject.flags.IsFlagSet(MobileAppFlags.Active), (v) => { _isActive = v; }, BindingEventArgs.IsActive))
                changed = true;
            if (SetDataObjectProperty(_isDraft, dataObject.flags.IsFlagSet(MobileAppFlags.Draft), (v) => { _isDraft = v; }, BindingEventArgs.IsDraft))
                changed = true;

            if (changed)
                AsyncUtils.RunAndDontWait(async () => await (await GetApplicationAsync()).MobileAppStatusChanged().ConfigureAwait(false));
        }
        #endregion

        #region IWVApplicationScope Implementation
        /// <summary>
        /// True when no Application parent is listed for this item.
        /// </summary>
        public Boolean IsOrphaned()
        {
            return !GetParents(RepositoryItemType.Application).Any();
        }
        /// <summary>
        /// A one-element sequence holding ApplicationID.
        /// </summary>
        public IEnumerable<ItemID> ApplicationIDs => ApplicationID.AsEnumerable();

        /// <summary>
        /// Blocks on GetApplicationAsync and yields that application, or an empty sequence when the
        /// result is null.
        /// </summary>
        public IEnumerable<WVApplication> Applications =>
            AsyncUtils.RunSynchronously(() => GetApplicationAsync())?.AsEnumerable() ?? Enumerable.Empty<WVApplication>();

        /// <summary>
        /// Direct comparison with the single owning application id.
        /// </summary>
        public bool IsScopedTo(ItemID applicationId)
        {
            return ApplicationID == applicationId;
        }
        #endregion

        #region IUserGroupAccess Implementation
        public Task<IEnumerable<UserGroup>> GetUserGroupsWithAccessAsync(CancellationToken cancellation = default) =>
            Repository.RelationshipManager.GetChildrenAsync<UserGroup>(this, RelationshipKeys.WorkView.MobileApp.UserGroup, cancellation);

        /// <summary>
        /// Throws for a group from another repository or one already attached. On success, a
        /// command records the addition and UserGroupAttached fires.
        /// </summary>
        public async Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation = default)
        {

            if (this.Repository != userGroup.Repository)
                throw new ArgumentException($"User Group {userGroup.Name} does not belong in the same repository as Mobile App {this.Name}");

            if (!await Repository.RelationshipManager.TryAddChildAsync(this, userGroup, RelationshipKeys.WorkView.MobileApp.UserGroup, cancellation))
                throw new ArgumentException($"Mobile App {this.Name} already contains User Group {userGroup.Name}");

            await AddAddUserGroupToItemRepositoryCommandAsync(userGroup, cancellation).ConfigureAwait(false);
            OnUserGroupAttached(userGroup);
        }

        /// <summary>
        /// Throws when the group is not attached; otherwise a removal command is queued and
        /// UserGroupDetached fires.
        /// </summary>
        public async Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation = default)
        {
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.WorkView.MobileApp.UserGroup, cancellation))
                throw new ArgumentException($"Mobile App {this.Name} does not contain User Group {userGroup.Name}");

            await AddRemoveUserGroupFromItemRepositoryCommandAsync(userGroup, cancellation).ConfigureAwait(false);
            OnUserGroupDetached(userGroup);
        }

        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupAttached;
        /// <summary>
        /// Raises the event synchronously on the calling thread, and only when there are
        /// subscribers.
        /// </summary>
        protected void OnUserGroupAttached(UserGroup userGroup)
        {
            if (UserGroupAttached != null)
                UserGroupAttached(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
        }
        public event EventHandler<RepositoryItemEventArgs<UserGroup>> UserGroupDetached;
        protected void OnUserGroupDetached(UserGroup userGroup)
        {
            if (UserGroupDetached != null)
                UserGroupDetached(this, new RepositoryItemEventArgs<UserGroup>(userGroup));
        }


        #endregion

        /// <summary>
        /// Same single application id as ApplicationIDs.
        /// </summary>
        public IEnumerable<ItemID> ScopedTo => ApplicationIDs;

        /// <summary>
        /// Each event id comes from RegisterRepositoryItemEvent when this nested class is
        /// initialized, and the Events region maps the ids to event managers.
        /// </summary>
        private static class EventTypes
        {
            public static readonly int MobilePageAttached = RegisterRepositoryItemEvent(),
                                 MobilePageDetached = RegisterRepositoryItemEvent(),
                                 MobileAppLocked = RegisterRepositoryItemEvent(),
                                 MobileAppUnlocked = RegisterRepositoryItemEvent();
        }
    }
}
