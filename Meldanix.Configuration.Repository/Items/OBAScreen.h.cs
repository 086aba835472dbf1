/*
 * Models an OBA screen inside an application, with a display name, a route and at most one layout
 * of each allowed kind beneath it. CreateAsync creates the screen under an application and sets
 * both properties afterwards. Validation checks the display name, then checks the route for
 * emptiness, for format and for clashes with sibling screens, stopping at the first route problem
 * it finds. IsRouteInUseAsync does the clash check by loading the parent application's screens and
 * comparing their routes.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.OnBaseApps;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Represents an OBA Screen
    /// </summary>
    [OBAComponentAttribute("29e7bd87-7778-4223-87ae-dae9182bfcff", typeof(OBAScreenProperties))]
    public class OBAScreen : OBAComponentBase<OBAScreenProperties>, IUserGroupAccess, IOBARoutable
    {
        /// <summary>
        /// Obsolete with the error flag; instances are not built with new.
        /// </summary>
        [System.Obsolete("You must use RepositoryItemFactory.CreateAsync to create this item", true)]
        public OBAScreen(Repository repository, Meldanix.Common.Core.Repository.RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData) { }
        #region Property bindings

        /// <summary>
        /// Contains the DataObject property bindings for the OBA Screen object
        /// </summary>
        public class BindingEventArgs : Helpers.RepositoryItemBindingEventArgs
        {
            /// <summary>
            /// Static event args handed to the setters below, one per bound property.
            /// </summary>
            public static readonly PropertyChangedEventArgs DisplayName = Helpers.PropertyHelper.CreateEventArg<OBAScreen, string>(o => o.DisplayName);
            public static readonly PropertyChangedEventArgs Route = Helpers.PropertyHelper.CreateEventArg<OBAScreen, string>(o => o.Route);
        }

        /// <summary>
        /// Gets or sets the display name of the application
        /// </summary>
        public string DisplayName
        {
            get => GetComponentPropertyAsString(OBAScreenProperties.DisplayName);
            set => SetDataObjectProperty(this.DisplayName, value, System.StringComparison.CurrentCulture, (v) => AddOrUpdateComponentProperty(OBAScreenProperties.DisplayName, v), BindingEventArgs.DisplayName);
        }

        /// <summary>
        /// Gets or sets the route for the OBA screen
        /// </summary>
        public string Route
        {
            get => GetComponentPropertyAsString(OBAScreenProperties.Route);
            // The setter does no format check; ValidateOverrideAsync checks the route.
            set => SetDataObjectProperty(this.Route, value, System.StringComparison.CurrentCulture, (v) => AddOrUpdateComponentProperty(OBAScreenProperties.Route, v), BindingEventArgs.Route);
        }
        #endregion
        /// <summary>
        /// Declares at most one quick access layout and at most one master-detail-with-sources
        /// layout.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<(System.Type type, int max)> AllowedChildTypes => new List<(Type type, int upperLimit)>()
        {
            (type : typeof(OBAQuickAccessLayout), upperLimit : 1),
            (type : typeof(OBAMasterDetailWithSourcesLayout), upperLimit : 1)
        };
        public static async Task<bool> IsRouteInUseAsync(Repository repository, RepositoryItem ignoreItem, OBAComponentBase parent, string route, CancellationToken cancellation)
        {
            // The parent is cast to OBAApplication, so callers must pass the application that owns
            // the screens.
            var screens = await ((OBAApplication)(object)parent).GetScreensAsync(cancellation);
            foreach (var screen in screens)
            {
                // string.Equals here is ordinal and case-sensitive, and two null routes count as
                // equal; the entry that is reference-identical to ignoreItem is skipped so a
                // screen is not compared with itself. Example: routes "home" and "Home" do not
                // clash.
                if (string.Equals(screen.Route, route) && !ReferenceEquals(screen, ignoreItem))
                {
                    return true;
                }
            }
            return false;
        }
        public static async Task<OBAScreen> CreateAsync(Repository repository,
            OBAApplication application,
            string systemName,
            string displayName,
            string route,
            CancellationToken cancellation)
        {
            var screenGuid = Guid.NewGuid();
            // Unlike the layout and card types, which pass their parent's RootComponentID, the
            // screen passes the application's own ID.
            var screen = await CreateBaseComponentAsync<OBAScreen>(repository, application, application.ID, screenGuid, "29e7bd87-7778-4223-87ae-dae9182bfcff", systemName, cancellation);

            screen.DisplayName = displayName;
            screen.Route = route;

            return screen;
        }
        /// <summary>
        /// Gets an enumerable collection of the layout components of the given type underneath this screen
        /// </summary>
        /// <typeparam name="T">The layout component type</typeparam>
        /// <returns>An enumerable collection of the layouts of that type under this screen</returns>
        public async Task<IEnumerable<T>> GetLayoutAsync<T>() where T : OBAComponentBase
        {
            // Calls the base child lookup without a cancellation token.
            return await GetChildComponentsAsync<T>();
        }
        protected override Task<Common.Core.Workflow.Tasks.IValidationResult> ValidateOverrideAsync(Interfaces.IValidateSettings settings, CancellationToken cancellation)
        {
            ValidationResultImpl result = new ValidationResultImpl();

            if (StringUtils.IsNullOrEmpty(DisplayName))
            {
                result.AddIssue(new ValidationIssueImpl
                (
                    ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_TITLE_EMPTY"),
                    Common.Core.Repository.ValidationIssueSeverity.Error,
                    nameof(DisplayName)
                ));
            }
            // The route checks form an else-if chain: an empty route skips the format and clash
            // checks, and a badly formed one skips the clash check, so at most one route issue is
            // added.
            if (StringUtils.IsNullOrEmpty(Route))
            {
                result.AddIssue(new ValidationIssueImpl
                (
                    ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_ROUTE_EMPTY"),
                    Common.Core.Repository.ValidationIssueSeverity.Error,
                    nameof(Route)
                ));
            }
            else if (!Regex.IsMatch(Route, "^[a-z0-9\\-_]+$"))
            {
                // The pattern allows only lowercase ASCII letters, digits, hyphen and underscore,
                // with at least one character: "my_screen-2" passes, while "MyScreen" and "my
                // screen" fail.
                result.AddIssue(new ValidationIssueImpl
                (
                    ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_SIMPLE_ROUTE_INVALID"),
                    Common.Core.Repository.ValidationIssueSeverity.Error,
                    nameof(Route)
                ));
            }
            else if (IsRouteInUseAsync(this.Repository, this, GetParentComponentAsync().Result, Route, cancellation).Result)
            {
                // Reached only for a non-empty, well-formed route; the parent component is loaded
                // and passed as the application whose screens are compared against this one.
                result.AddIssue(new ValidationIssueImpl
                (
                    ValidationCategories.OBAConfigurationIssue,
                    Strings.GetString("STR_OS_OBA_SIMPLE_ROUTE_IN_USE"),
                    Common.Core.Repository.ValidationIssueSeverity.Error,
                    nameof(Route)
                ));
            }
            // The display name issue and the route issue are independent, so up to two issues can
            // come back.
            return System.Threading.Tasks.Task.FromResult(result as Common.Core.Workflow.Tasks.IValidationResult);
        }
    }
}
