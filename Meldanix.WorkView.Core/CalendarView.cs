/*
 * Exposes one stored calendar view row through read-only properties and looks up the filters tied
 * to it. Column values come straight from the wrapped data object. Localization and filter lookups
 * go through the provider access held by the helper passed in at construction. The data source
 * name kept here is used only for the localized name; the GetFilters overloads take their data
 * source from their arguments.
 */
#region Using Directives


using Meldanix;
using Meldanix.Common;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Types;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;

#endregion

namespace Meldanix.WorkView.Core
{
  public class CalendarView : BasicDataObjectContainer<rmcalendarview>, ICalendarView
  {
    #region Constructors

    internal CalendarView(string dataSourceName, rmcalendarview dataObject, IDataObjectHelper dataObjectHelper) : base(dataObject)
    {
      // Both checks run before any state is set, so a blank data source name or a null helper
      // fails construction.
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

      DataSourceName = dataSourceName;
      DataObjectHelper = dataObjectHelper;
    }
    #endregion

    #region Private Members

    private IDataObjectHelper DataObjectHelper { get; }

    private IProviderAccess ProviderAccess
    {
      get
      {
        return DataObjectHelper.ProviderAccess;
      }
    }

    private ILocalizedConfigItemProvider LocalizedConfigItemProvider
    {
      get
      {
        return DataObjectHelper.LocalizedConfigItemProvider;
      }
    }

    private IApplicationProvider ApplicationProvider
    {
      get { return ProviderAccess.ApplicationProvider; }
    }

    private IFilterProvider FilterProvider
    {
      get { return ProviderAccess.FilterProvider; }
    }
    #endregion

    #region ICalendarView Members

    public string DataSourceName
    {
      get;
      private set;
    }

    [DatabaseColumn("calendarviewid")]
    public long ID
    {
      get { return DataObject.calendarviewid; }
    }

    [DatabaseColumn("calendarname")]
    public string Name
    {
      get { return DataObject.calendarname; }
    }

    [DatabaseColumn("defaultperiod")]
    public CalendarPeriod DefaultPeriod
    {
      // The stored number is cast straight to the enum, so a value with no matching member still
      // casts and yields an unnamed CalendarPeriod.
      get { return (CalendarPeriod)DataObject.defaultperiod; }
    }

    [DatabaseColumn("usernum")]
    public long UserNum
    {
      get { return DataObject.usernum; }
    }

    public string NameLocalized
    {
      get
      {
        // Looks up a translation by this view's data source and ID; when none exists, the plain
        // stored name is returned.
        ILocalizedConfigItem li = LocalizedConfigItemProvider.GetLocalizedName(DataSourceName, ConfigurationItemType.CalendarView, ID);
        if (li != null)
        {
          return li.TranslatedValue;
        }

        return Name;
      }

    }
    #endregion

    #region Methods

    public ICoreObjectList<IFilter> GetFilters(string dataSourceName, IUser user)
    {
      return FilterProvider.GetFiltersForCalendarView(dataSourceName, user, ID);
    }
    /// <summary>
    /// Uses the session's data source and user, not the DataSourceName held by this view.
    /// </summary>
    public ICoreObjectList<IFilter> GetFilters(ISession session)
    {
      return this.GetFilters(session.DataSourceName, session.User);
    }
    #endregion
  }
}
