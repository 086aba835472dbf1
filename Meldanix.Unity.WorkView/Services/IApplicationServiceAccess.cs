namespace Meldanix.Unity.WorkView.Services
{
  /// <summary>
  /// Semi-internal interface for getting WorkView configuration information from the ApplicationService class that ships with the SDK.
  /// </summary>
  internal interface IApplicationServiceAccess
  {
    /// <summary>Gets the list of all actions.</summary>
    /// <param name="Application">The current WorkView application.</param>
    /// <returns>The list of actions in the current configuration.</returns>
    ActionList GetActions(Application Application);

    /// <summary>Gets the list of all classes.</summary>
    /// <param name="WorkViewApplication">The current WorkView application.</param>
    /// <returns>The list of classes in the current configuration.</returns>
    ClassList GetClasses(Application WorkViewApplication);

    /// <summary>Gets the default catalog.</summary>
    /// <param name="Application">The current WorkView application.</param>
    /// <returns>The default full text catalog in the current configuration.</returns>
    FullTextCatalog GetDefaultCatalog(Application Application);

    /// <summary>Gets the list of all filters.</summary>
    /// <param name="Application">The current WorkView application.</param>
    /// <returns>The list of filters in the current configuration.</returns>
    FilterList GetFilters(Application Application);

    /// <summary>Gets the list of classes that are enabled for a catalog.</summary>
    /// <param name="Catalog">The catalog to reference for available classes.</param>
    /// <returns>The list of classes that are full text enabled for a catalog.</returns>
    ClassList GetFullTextClasses(FullTextCatalog Catalog);
  }
}
