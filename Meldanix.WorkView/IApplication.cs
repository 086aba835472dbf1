/*
 * Describes a WorkView application and the rmapplication data it holds, with its classes, filters,
 * scripts and active mobile apps. Most settings are read-only; only DefaultCatalogID, MaxFavorites
 * and MaxHistory can be set. The calendar view, filter bars and user-defined filters come from
 * method calls that take a session, and filter bars can also be asked for by user.
 */
using FenteLor;

namespace Meldanix.WorkView
{
  public interface IApplication :
    ICoreObjectIndexedById,
    ICoreObjectIndexedByName,
    IDataObjectContainer<rmapplication>
  {
    string DataSourceName { get; }

    long CalendarID { get; }

    long CommonScriptID { get; }

    long DefaultCatalogID { get; set; }

    long DefaultFilterID { get; }

    long FilterBarPosition { get; }

    long FilterBarWidth { get; }

    /// <summary>
    /// Flags is a raw long here, not a typed flag enum.
    /// </summary>
    long Flags { get; }

    string GlobalID { get; }

    string GroupName { get; }

    long MaxFavorites { get; set; }

    long MaxHistory { get; set; }

    string NameLocalized { get; }

    RegisteredApplicationFlags RegisteredApplications { get; }

    long TrackChanges { get; }

    long TrackMemoChanges { get; }

    string UserIdentity { get; }

    long VbScriptID { get; }

    bool IsRegisteredForAppEnabler { get; }

    ICoreObjectList<IClass> Classes { get; }

    ICoreObjectList<IFilter> Filters { get; }

    ICoreObjectList<IUnityScript> UnityScripts { get; }
    ICoreObjectList<IMobileApp> ActiveMobileApps { get; }

    ICalendarView GetCalendarView(ISession session);

    ICoreObjectList<IFilterBar> GetFilterBars(ISession session);

    ICoreObjectList<IFilterBar> GetFilterBars(IUser user);

    /// <summary>
    /// Takes a session, unlike the Filters property, which takes nothing.
    /// </summary>
    ICoreObjectList<IFilter> GetFilters(ISession session);

    ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSections();

    IFilterBar GetUserDefinedFilterBar(ISession session);

    ICoreObjectList<IFilter> GetUserDefinedFilters(ISession session);
  }
}
