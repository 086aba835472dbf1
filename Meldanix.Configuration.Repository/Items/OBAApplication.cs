using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.OnBaseApps;
using Meldanix.OnBaseApps.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Object representing an OBA Application.
    /// </summary>
    [RepositoryItem(RepositoryItemType.OBAApplication)]
    [OBAComponent("922990fd-9c5f-4aa0-a811-682c70e1eb14", typeof(OBAApplicationProperties))]
    public class OBAApplication : OBAComponentBase<OBAApplicationProperties>, IUserGroupAccess, IOBARoutable
    {
        /// <summary>
        /// Create a new OBAApplication object with the specified indexing name - this is required by the RepositoryItem factory's CreateItem method
        /// </summary>
        /// <param name="repository">Repository in which to create this object</param>
        /// <param name="itemType">Item Type of this object</param>
        /// <param name="itemData">Item data for the OBAApplication object that we're creating</param>
        [Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAApplication(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData)
            : base(repository, itemType, itemData)
        {
        }

        /// <summary>
        /// Gets and sets the display name for the application.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // A property that was never stored reads as an empty string.
                return GetComponentPropertyAsString(OBAApplicationProperties.DisplayName, true, true);
            }
            set
            {
                SetDataObjectProperty(DisplayName, value, StringComparison.CurrentCulture,
                    fnSetValue: ((v) => AddOrUpdateComponentProperty(OBAApplicationProperties.DisplayName, v)),
                    BindingEventArgs.DisplayName);
            }
        }

        /// <summary>
        /// The ItemID of the Screen to load when the app is first loaded (default is 0)
        /// </summary>
        public ItemID BootStrapScreenId
        {
            get
            {
                return GetComponentPropertyAsItemID(OBAApplicationProperties.StartScreenItemID, RepositoryItemType.OBAProperties);
            }
            set
            {
                // The current ID is turned into its Int64 property value before comparison, so the
                // change check and the stored value both use that form.
                SetDataObjectProperty(Utility.GetItemIDAsInt64PropertyValue(BootStrapScreenId), value,
                    fnSetValue: ((v) => AddOrUpdateComponentProperty(OBAApplicationProperties.StartScreenItemID, v)), BindingEventArgs.BootStrapScreenId);
            }
        }

        /// <summary>
        /// All screens associated to this application.
        /// </summary>
        public IEnumerable<OBAScreen> Screens
        {
            get
            {
                // Blocks on the async call, and the cancellation token passed is default, so this
                // read cannot be cancelled.
                return GetScreensAsync(default).Result;
            }
        }

        /// <summary>
        /// The route to use for accessing the application.
        /// </summary>
        public string Route
        {
            get
            {
                return GetComponentPropertyAsString(OBAApplicationProperties.Route, true, true);
            }
            set
            {
                SetDataObjectProperty(Route, value, StringComparison.CurrentCulture,
                    fnSetValue: ((v) => AddOrUpdateComponentProperty(OBAApplicationProperties.Route, v)),
                    BindingEventArgs.Route);
            }
        }

        /// <summary>
        /// The theme primary color for the application.
        /// </summary>
        public string ThemePrimaryColor
        {
            get
            {
                return GetComponentPropertyAsString(OBAApplicationProperties.ThemePrimaryColor, true, true);
            }
            set
            {
                SetDataObjectProperty(ThemePrimaryColor, value, StringComparison.CurrentCulture,
                    fnSetValue: ((v) => AddOrUpdateComponentProperty(OBAApplicationProperties.ThemePrimaryColor, v)),
                    BindingEventArgs.ThemePrimaryColor);
            }
        }

        /// <summary>
        /// The theme font color for the application.
        /// </summary>
        public string ThemeFontColor
        {
            get
            {
                return GetComponentPropertyAsString(OBAApplicationProperties.ThemeFontColor, true, true);
            }
            set
            {
                SetDataObjectProperty(ThemeFontColor, value, StringComparison.CurrentCulture,
                    fnSetValue: ((v) => AddOrUpdateComponentProperty(OBAApplicationProperties.ThemeFontColor, v)),
                    BindingEventArgs.ThemeFontColor);
            }
        }

        /// <summary>
        /// The icon path for the application.
        /// </summary>
        public string Icon
        {
            get
            {
                return GetComponentPropertyAsString(OBAApplicationProperties.AppIconPath, true, true);
            }
            set
            {
                SetDataObjectProperty(Icon, value, StringComparison.CurrentCulture,
                    fnSetValue: ((v) => AddOrUpdateComponentProperty(OBAApplicationProperties.AppIconPath, v)),
                    BindingEventArgs.Icon);
            }
        }

        /// <summary>
        /// The allowed child types of the OBAApplication object.
        /// </summary>
        public override IEnumerable<(Type type, int max)> AllowedChildTypes
        {
            get
            {
                return new List<(Type type, int priority)>
                {
                    (typeof(OBAScreen), (int)InsertionPriority.Layout),
                };
            }
        }

        /// <summary>
        /// Binding EventArguments for OBAApplication elements.
        /// </summary>
        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Binding for the DisplayName property.
            /// </summary>
            public static readonly PropertyChangedEventArgs DisplayName = PropertyHelper.CreateEventArg<OBAApplication, string>(o => o.DisplayName);

            /// <summary>
            /// Binding for the Route property.
            /// </summary>
            public static readonly PropertyChangedEventArgs Route = PropertyHelper.CreateEventArg<OBAApplication, string>(o => o.Route);

            /// <summary>
            /// Binding for the BootStrapScreenId property.
            /// </summary>
            public static readonly PropertyChangedEventArgs BootStrapScreenId = PropertyHelper.CreateEventArg<OBAApplication, ItemID>(o => o.BootStrapScreenId);

            /// <summary>
            /// Binding for the ThemePrimaryColor property.
            /// </summary>
            public static readonly PropertyChangedEventArgs ThemePrimaryColor = PropertyHelper.CreateEventArg<OBAApplication, string>(o => o.ThemePrimaryColor);

            /// <summary>
            /// Binding for the ThemeFontColor property.
            /// </summary>
            public static readonly PropertyChangedEventArgs ThemeFontColor = PropertyHelper.CreateEventArg<OBAApplication, string>(o => o.ThemeFontColor);

            /// <summary>
            /// Binding for the Icon property.
            /// </summary>
            public static readonly PropertyChangedEventArgs Icon = PropertyHelper.CreateEventArg<OBAApplication, string>(o => o.Icon);
        }

        /// <summary>
        /// Retrieves all OBA applications within the repository.
        /// </summary>
        /// <param name="repository">The repository to retrieve all OBA applications from.</param>
        /// <param name="cancellation">Used to cancel the operation.</param>
        /// <returns>All OBAApplication objects within the repository.</returns>
        public static async Task<IEnumerable<OBAApplication>> GetOBAApplicationsAsync(Repository repository, CancellationToken cancellation)
        {
            Predicate<OBAComponentBase> pred = delegate (OBAComponentBase o)
            {
                bool res;
                // Matches the component GUID in this class's OBAComponent attribute, so every item
                // this predicate selects is an OBAApplication and the Cast below succeeds.
                res = o.ComponentType == "922990fd-9c5f-4aa0-a811-682c70e1eb14";
                return res;
            };

            // The cancellation token is not passed on to the repository query, so cancelling does
            // not stop this scan.
            var items = await repository.GetAllItemsAsync<OBAComponentBase>(RepositoryItemType.OBAProperties, pred);

            return items.Cast<OBAApplication>();
        }

        /// <summary>
        /// Checks a specified route to see if it's already being used by any objects within the repository.
        /// </summary>
        /// <param name="repository">The repository to search for uses of the route.</param>
        /// <param name="ignoreItem">An item to ignore the check for. (used to ignore a perspective route use by itself, for example)</param>
        /// <param name="parent">The parent component of the item being checked.</param>
        /// <param name="route">The route(s) to check for use.</param>
        /// <param name="cancellation">Used to cancel the operation.</param>
        /// <returns>True if any of the routes provided are already in use.</returns>
        public static async Task<bool> IsRouteInUseAsync(Repository repository, RepositoryItem ignoreItem, OBAComponentBase parent, string route, CancellationToken cancellation)
        {
            foreach (var app in await GetOBAApplicationsAsync(repository, cancellation))
            {
                // The comparison is ordinal and case-sensitive, and the ignored item is matched by
                // reference. An application therefore never conflicts with its own route. The
                // parent argument is not used in this check.
                if (app.Route == route && app != ignoreItem)
                {
                    // Has a matching route-> in use
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Retrieves all screens within the OBAApplication.
        /// </summary>
        /// <param name="cancellation">Used to cancel the operation.</param>
        /// <returns>All OBA Screens within this application.</returns>
        public async Task<IEnumerable<OBAScreen>> GetScreensAsync(CancellationToken cancellation)
        {
            Predicate<OBAComponentBase> pred = delegate (OBAComponentBase o)
            {
                // This GUID is the OBAScreen component type, and the ParentID test keeps only
                // direct children. This lets the Cast to OBAScreen below succeed.
                return (o.ComponentType == "29e7bd87-7778-4223-87ae-dae9182bfcff") && (o.ParentID == this.ID);
            };

            var items = await Repository.GetAllItemsAsync<OBAComponentBase>(RepositoryItemType.OBAProperties, pred);
            return items.Cast<OBAScreen>();
        }

        /// <summary>
        /// Gets all screens with a specific layout type (for example, only screens within this application with an OBALayoutSingleComponent layout will be returned).
        /// </summary>
        /// <returns>A list of screens with the given layout type.</returns>
        public async Task<IEnumerable<OBAScreen>> GetScreensWithLayoutTypeAsync<T>() where T : OBAComponentBase
        {
            var screens = new List<OBAScreen>();
            // Goes through the blocking Screens property and then awaits each screen's layout
            // query one at a time, so the cost is one layout query per screen.
            foreach (var screen in this.Screens)
            {
                // A screen is kept if it has at least one layout of type T. Its other layouts are
                // not checked.
                if ((await screen.GetLayoutAsync<T>()).FirstOrDefault() != null)
                {
                    screens.Add(screen);
                }
            }

            return screens;
        }

        /// <summary>
        /// Creates an OBAApplication.
        /// </summary>
        /// <param name="repository">The repository to create this application in.</param>
        /// <param name="systemName">The system name for the application.</param>
        /// <param name="displayName">The display name for the application.</param>
        /// <param name="route">The route to use for this application within the URL.</param>
        /// <param name="themePrimaryColor">Primary color theme for the application.</param>
        /// <param name="themeFontColor">Font color theme for the application.</param>
        /// <param name="cancellation">Used to cancel the operation.</param>
        /// <returns>The new OBAApplication.</returns>
        public static async Task<OBAApplication> CreateAsync(Repository repository, string systemName, string displayName, string route, string themePrimaryColor, string themeFontColor, CancellationToken cancellation = default(CancellationToken))
        {
            // An application is a root component, so it has no parent and no root GUID. The four
            // property setters run only after the base component exists, because each one writes a
            // component property of that item.
            var app = await CreateBaseComponentAsync<OBAApplication>(repository, null, null, Guid.NewGuid(), "922990fd-9c5f-4aa0-a811-682c70e1eb14", systemName, cancellation).ConfigureAwait(false);
            app.DisplayName = displayName;
            app.Route = route;
            app.ThemePrimaryColor = themePrimaryColor;
            app.ThemeFontColor = themeFontColor;
            return app;
        }

        internal async Task DetachUserGroupAsync(UserGroup userGroup)
        {
            // A false result means no such relationship existed. That case becomes an exception,
            // and the detached event is not raised.
            var success = await this.Repository.RelationshipManager.RemoveChildAsync(this, userGroup, RelationshipKeys.WorkView.Application.UserGroup, CancellationToken.None);

            if (!success)
            {
                throw new ArgumentException(string.Format("Application {0} does not contain User Group {1}", this.Name, userGroup.Name));
            }

            // Raised only after the relationship has been removed.
            OnUserGroupDetached(userGroup);
        }

        /// <summary>
        /// Overriden method to validate this object.
        /// </summary>
        /// <param name="settings">The object containing options that the validation method should run with.</param>
        /// <param name="cancellation">Used to cancel the operation.</param>
        /// <returns>A Task whose Result will contain the validation result for the repository item.</returns>
        protected override Task<Meldanix.Common.Core.Workflow.Tasks.IValidationResult> ValidateOverrideAsync(IValidateSettings settings, CancellationToken cancellation)
        {
            var result = new ValidationResultImpl();

            // Reading DisplayName throws if the property was never stored, so this check only
            // catches a value that is stored but empty.
            if (StringUtils.IsNullOrEmpty(DisplayName))
            {
                result.AddIssue(
                    new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue, 
                    Strings.GetString("STR_OS_OBA_TITLE_EMPTY"), 
                    ValidationIssueSeverity.Error,
                    "DisplayName"));
            }

            if (StringUtils.IsNullOrEmpty(Route))
            {
                result.AddIssue(
                    new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue, 
                    Strings.GetString("STR_OS_OBA_ROUTE_EMPTY"),
                    ValidationIssueSeverity.Error,
                    "Route"));
            }
            else
            {
                // Example: "sales-app_2" passes, while "Sales App" fails because of the upper case
                // letter and the space. Uniqueness is only checked once the format is valid.
                if (!Regex.IsMatch(Route, "^[a-z0-9\\-_]+$"))
                {
                    result.AddIssue(
                        new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue, 
                        Strings.GetString("STR_OS_OBA_SIMPLE_ROUTE_INVALID"),
                        ValidationIssueSeverity.Error,
                        "Route"));
                }
                else if (IsRouteInUseAsync(this.Repository, this, this.GetParentComponentAsync(default(CancellationToken)).Result, Route, cancellation).Result)
                {
                    result.AddIssue(
                        new ValidationIssueImpl(ValidationCategories.OBAConfigurationIssue, 
                        Strings.GetString("STR_OS_OBA_SIMPLE_ROUTE_IN_USE"),
                        ValidationIssueSeverity.Error,
                        "Route"));
                }
            }

            // All of the work above runs synchronously, so the finished result is wrapped in a
            // completed task.
            return Task.FromResult<Meldanix.Common.Core.Workflow.Tasks.IValidationResult>(result);
        }
    }
}
