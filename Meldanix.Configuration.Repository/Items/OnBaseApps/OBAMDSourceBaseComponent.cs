using System;

using System.Collections.Generic;

using System.Linq;

using System.Threading;

using System.Threading.Tasks;

using System.Text.RegularExpressions;

using System.ComponentModel;

using System.Linq.Expressions;

using System.Reflection;

using Meldanix.Common;

using Meldanix.Common.Core;

using Meldanix.Common.Core.Repository;

using Meldanix.Configuration;

using Meldanix.Configuration.Repository.Commands;

using Meldanix.Configuration.Repository.Items.Interfaces;

using Meldanix.OnBaseApps;

using Meldanix.Unity;

using Meldanix.Configuration.Repository.Items.Helpers;

namespace Meldanix.Configuration.Repository.Items.OnBaseApps
{
  /// <summary>
  /// The base class for all OBA Source repository items.
  /// </summary>
  /// <typeparam name="TEnum">The type of the enum.</typeparam>
  /// <seealso cref="OBAComponentBase" />
  public class OBAMDSourceBaseComponent<TEnum> : OBAComponentBase<TEnum>
  {
    /// <summary>
    /// Shared by every closed generic type of this class. It is filled on first access to
    /// SourceComponentTypeGuids.
    /// </summary>
    private static List<Guid> _sourceComponentTypeGuids;

    /// <summary>
    /// The generic ctor to use for all OBA Sources Components.
    /// </summary>
    /// <param name="repository">The repository.</param>
    /// <param name="itemType">Type of the item.</param>
    /// <param name="itemData">The item data.</param>
    [Obsolete(@"You must use RepositoryItemFactory.CreateAsync to create this item", true)]
    public OBAMDSourceBaseComponent(Repository repository, RepositoryItemType itemType, RepositoryItemData itemData) : base(repository, itemType, itemData)
    {
    }

    #region Public Static Properties

    /// <summary>
    /// Get a list of all available OBA Source component type GUIDs.
    /// </summary>
    public static List<Guid> SourceComponentTypeGuids
    {
      get
      {
        // Built once, then the cached list is returned as is. Changes callers make to the returned
        // list also change the cache.
        if (_sourceComponentTypeGuids == null)
        {
          _sourceComponentTypeGuids = new List<Guid>();
          // Scans only the executing assembly. Source types defined in other assemblies are not
          // included.
          Type[] assemblyTypes = Assembly.GetExecutingAssembly().GetTypes();
          foreach (var source in assemblyTypes)
          {
            // IsAssignableFrom is also true for IOBASource itself and for abstract types, so any
            // of these that carry the attribute are listed too.
            if (typeof(IOBASource).IsAssignableFrom(source))
            {
              Attribute[] attributes = Attribute.GetCustomAttributes(source);
              foreach (var attr in attributes)
              {
                // Every OBAComponentAttribute on a type adds its GUID, and duplicates are not
                // removed.
                if (attr is OBAComponentAttribute)
                {
                  _sourceComponentTypeGuids.Add(((OBAComponentAttribute)attr).ComponentType);
                }
              }
            }
          }
        }
        return _sourceComponentTypeGuids;
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the name for OBA Source in all views of the application.
    /// </summary>
    /// <value>
    /// The name for OBA Source in all views of the application.
    /// </value>
    public string DisplayName
    {
      // Looked up through the TEnum member named DISPLAY_NAME. The two boolean arguments are
      // passed through to GetComponentPropertyAsString.
      get { return GetComponentPropertyAsString(this.ConvertTEnumToOBAMDSourceBaseProperty(OBAMDSourceBaseProperties.DISPLAY_NAME), true, true); }
      set { this.SetDataObjectProperty(this.DisplayName, value, StringComparison.CurrentCulture, v => this.AddOrUpdateComponentProperty(this.ConvertTEnumToOBAMDSourceBaseProperty(OBAMDSourceBaseProperties.DISPLAY_NAME), v), OBAMDSourceBaseComponent<TEnum>.BindingEventArgs.DisplayName); }
    }

    /// <summary>
    /// Gets or sets the route for OBA Source.
    /// </summary>
    /// <value>
    /// The route for OBA Source.
    /// </value>
    public string Route
    {
      get { return GetComponentPropertyAsString(this.ConvertTEnumToOBAMDSourceBaseProperty(OBAMDSourceBaseProperties.ROUTE), true, true); }
      // The new value is stored without any pattern check. Callers check it against RouteRegex and
      // IsRouteInUseAsync themselves.
      set { this.SetDataObjectProperty(this.Route, value, StringComparison.CurrentCulture, v => this.AddOrUpdateComponentProperty(this.ConvertTEnumToOBAMDSourceBaseProperty(OBAMDSourceBaseProperties.ROUTE), v), OBAMDSourceBaseComponent<TEnum>.BindingEventArgs.Route); }
    }

    /// <summary>
    /// Gets or sets the Help Text for OBA Source.
    /// </summary>
    /// <value>
    /// The Help Text for OBA Source.
    /// </value>
    public string HelpText
    {
      get { return GetComponentPropertyAsString(this.ConvertTEnumToOBAMDSourceBaseProperty(OBAMDSourceBaseProperties.HELP_TEXT), true, true); }
      set
      {
        // The raw value is compared with the current text. The stored text is passed through
        // CleanHelpTextString first.
        this.SetDataObjectProperty(this.HelpText, value, StringComparison.CurrentCulture, v => this.AddOrUpdateComponentProperty(this.ConvertTEnumToOBAMDSourceBaseProperty(OBAMDSourceBaseProperties.HELP_TEXT), OBAStringUtils.CleanHelpTextString(v)), OBAMDSourceBaseComponent<TEnum>.BindingEventArgs.HelpText);
      }
    }
    #endregion

    #region Public Task Properties

    /// <summary>
    /// Gets or sets boolean value on showing adhoc workflow tasks.
    /// </summary>
    /// <value><see langword="true" /> if showing workflow adhoc tasks; otherwise, <see langword="false" />.</value>
    public bool DisplayWorkflowAdhocTasks
    {
      get { return GetComponentPropertyAsBool(this.ConvertTEnumToOBAMDSourceBaseProperty(OBAMDSourceBaseProperties.WF_ADHOC_TASK_DISPLAY)); }
      // Bool overload of SetDataObjectProperty, so a notification is raised only when the value
      // actually flips.
      set { this.SetDataObjectProperty(this.DisplayWorkflowAdhocTasks, value, v => this.AddOrUpdateComponentProperty(this.ConvertTEnumToOBAMDSourceBaseProperty(OBAMDSourceBaseProperties.WF_ADHOC_TASK_DISPLAY), v), OBAMDSourceBaseComponent<TEnum>.BindingEventArgs.DisplayWorkflowAdhocTasks); }
    }

    /// <summary>
    /// Gets or sets boolean value on showing system workflow tasks.
    /// </summary>
    /// <value><see langword="true" /> if showing workflow system tasks; otherwise, <see langword="false" />.</value>
    public bool DisplayWorkflowSystemTasks
    {
      get { return GetComponentPropertyAsBool(this.ConvertTEnumToOBAMDSourceBaseProperty(OBAMDSourceBaseProperties.WF_SYSTEM_TASK_DISPLAY)); }
      set { this.SetDataObjectProperty(this.DisplayWorkflowSystemTasks, value, v => this.AddOrUpdateComponentProperty(this.ConvertTEnumToOBAMDSourceBaseProperty(OBAMDSourceBaseProperties.WF_SYSTEM_TASK_DISPLAY), v), OBAMDSourceBaseComponent<TEnum>.BindingEventArgs.DisplayWorkflowSystemTasks); }
    }
    #endregion

    #region Public Static Methods

    /// <summary>
    /// Determines whether the specified route value is used directly by another repository item.
    /// </summary>
    /// <param name="repository">The repository.</param>
    /// <param name="ignoreItem">The repository item that should be ignored.</param>
    /// <param name="parent">The parent source group.</param>
    /// <param name="route">The route.</param>
    /// <param name="cancellation">The cancellation token.</param>
    ///
    /// <returns>
    /// Returns Task that is true if the specified route value is used directly by another repositoryItem; otherwise false.
    /// </returns>
    /// <remarks>
    /// <paramref name="parent"></paramref> is the repository item whos routes we want to check the sibblings for. Typically it's `this.parent``.
    /// <paramref name="ignoreItem"></paramref> is the repository item we don't want to check (very generally `this`).
    /// </remarks>
    public static async Task<bool> IsRouteInUseAsync(Repository repository, RepositoryItem ignoreItem, OBAComponentBase parent, string route, CancellationToken cancellation)
    {
      // parent must be an OBAMDSourceGroup, or this cast throws InvalidCastException. Siblings are
      // found through the group's ParentID, which is looked up as an OBAMDSourceGroupGroup, and
      // that group's GetSourcesAsync.
      var sourceGroup = (OBAMDSourceGroup)parent;
      var allSourceGroups = await (await repository.TryGetRepositoryItemAsync<OBAMDSourceGroupGroup>(sourceGroup.ParentID)).GetSourcesAsync(cancellation);

      foreach (var source in allSourceGroups)
      {
        // Route is compared with ==, which is ordinal and case-sensitive. ignoreItem is matched by
        // reference, so the item being edited does not collide with itself.
        if (((source as IOBARoutable)?.Route == route) && (source != ignoreItem))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Determines whether the specified route value does not match the pattern ^[a-z0-9\-_]+$.
    /// </summary>
    /// <param name="route">The route.</param>
    public static bool IsRouteValid(string route)
    {
      return !Regex.IsMatch(route, @"^[a-z0-9\-_]+$");
    }

    /// <summary>
    /// Checks the licensing bits in the database to determine if OBA Sources are licensed
    /// </summary>
    public static bool IsLicensedInRepository()
    {
      return false;
    }
    #endregion

    /// <summary>
    /// Generic helper to convert from the common properties type to the type that is
    /// associated with the child class.
    /// </summary>
    /// <param name="prop">The OBA Source property.</param>
    private TEnum ConvertTEnumToOBAMDSourceBaseProperty(OBAMDSourceBaseProperties prop)
    {
      // Maps by member name. TEnum must define DISPLAY_NAME, ROUTE, HELP_TEXT,
      // WF_ADHOC_TASK_DISPLAY and WF_SYSTEM_TASK_DISPLAY, or Enum.Parse throws ArgumentException.
      return (TEnum)Enum.Parse(typeof(TEnum), prop.ToString());
    }
    #region - Property Bindings -
    /// <summary>
    /// Used to generate PropertyChangedEventArgs for properties in this OBAMDSourceBaseComponent.
    /// </summary>
    public class BindingEventArgs : RepositoryItemBindingEventArgs
    {
      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the OBAMDSourceBaseComponent.DisplayName.
      /// </summary>
      public static readonly PropertyChangedEventArgs DisplayName = PropertyHelper.CreateEventArg<OBAMDSourceBaseComponent<TEnum>, string>(o => o.DisplayName);

      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the OBAMDSourceBaseComponent.Route.
      /// </summary>
      public static readonly PropertyChangedEventArgs Route = PropertyHelper.CreateEventArg<OBAMDSourceBaseComponent<TEnum>, string>(o => o.Route);

      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the OBAMDSourceBaseComponent.HelpText.
      /// </summary>
      public static readonly PropertyChangedEventArgs HelpText = PropertyHelper.CreateEventArg<OBAMDSourceBaseComponent<TEnum>, string>(o => o.HelpText);

      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the OBAMDSourceBaseComponent.DisplayWorkflowAdhocTasks.
      /// </summary>
      public static readonly PropertyChangedEventArgs DisplayWorkflowAdhocTasks = PropertyHelper.CreateEventArg<OBAMDSourceBaseComponent<TEnum>, bool>(o => o.DisplayWorkflowAdhocTasks);

      /// <summary>
      /// Used to generate PropertyChangedEventArgs for the OBAMDSourceBaseComponent.DisplayWorkflowSystemTasks.
      /// </summary>
      public static readonly PropertyChangedEventArgs DisplayWorkflowSystemTasks = PropertyHelper.CreateEventArg<OBAMDSourceBaseComponent<TEnum>, bool>(o => o.DisplayWorkflowSystemTasks);

    }
    #endregion
  }
}
