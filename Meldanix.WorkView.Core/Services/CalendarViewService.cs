/*
 * Builds calendar events for a session's data source from its saved filters. The string entry
 * point loads every filter for the data source, turns a comma-separated ID list into a list, and
 * keeps only the matching filters. The enumerable overload then runs one date-bounded query per
 * filter, shapes the rows through ModelBuilder into a compressed model, and turns each returned
 * object into a CalendarEvent. A filter's first view attribute gives the event start; a second
 * Date or DateTime attribute, when present, gives the end. Events are merged across filters
 * without repeats.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using Meldanix.Common.Core.WorkView.Models.FilterModels;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
  /// <summary>
  /// Each call works only on locals and on the services passed to the constructor, which are never
  /// replaced after construction.
  /// </summary>
  internal class CalendarViewService
    : ICalendarViewService
  {
    /// <summary>
    /// Every dependency is checked for null before it is stored, so the other methods use the
    /// fields without further checks.
    /// </summary>
    public CalendarViewService(
      IProviderAccess providerAccess,
      IAttributeService attributeService,
      ICompositeKeyService compositeKeyService,
      ICoreAbsStrings coreAbsStrings,
      IFilterQueryService filterQueryService)
    {
      Guard.VerifyArgumentNotNull(providerAccess, nameof (providerAccess));
      Guard.VerifyArgumentNotNull(attributeService, nameof (attributeService));
      Guard.VerifyArgumentNotNull(compositeKeyService, nameof (compositeKeyService));
      Guard.VerifyArgumentNotNull(coreAbsStrings, nameof (coreAbsStrings));
      Guard.VerifyArgumentNotNull(filterQueryService, nameof (filterQueryService));
      _providerAccess = providerAccess;
      _attributeService = attributeService;
      _compositeKeyService = compositeKeyService;
      _coreAbsStrings = coreAbsStrings;
      _filterQueryService = filterQueryService;
    }

    /// <summary>
    /// Read from the provider access object on every use rather than cached in a field.
    /// </summary>
    private IFilterProvider FilterProvider
    {
      get { return _providerAccess.FilterProvider; }
    }

    /// <summary>
    /// The ID list looks like "FilterID:12,FilterID:15": every "FilterID:" prefix is removed,
    /// giving "12,15", which is split into "12" and "15". Split does not trim, so "12, 15" yields "
    /// 15", which matches no filter ID. An empty string gives an empty list, and the private
    /// overload then keeps every filter of the data source.
    /// </summary>
    public ICoreObjectList<ICalendarEvent> GetCalendarEvents(
      ISession session,
      DateTime startDate,
      DateTime endDate,
      string filterIdList)
    {
      Guard.VerifyArgumentNotNull(session, "session");
      Guard.StringIsNotNullOrWhitespace(session.DataSourceName, "DataSourceName");
      // All filters for the data source are loaded first; the ID list only narrows this set and
      // never adds filters from elsewhere.
      ICoreObjectList<IFilter> allFilters = FilterProvider.GetFilters(session.DataSourceName);
      List<string> filterIds = null;
      if (filterIdList.Length > 0) 
      {
        filterIdList = filterIdList.Replace("FilterID:", "");
        filterIds = new List<string>(filterIdList.Split(','));
      }
      else
      {
        filterIds = new List<string>();
      }

      return this.GetCalendarEvents(session, allFilters, startDate, endDate, filterIds);
    }


    /// <summary>
    /// This method uses GetCalendarEvents(Session session, DateTime startDate, DateTime endDate, IEnumerable&lt;IFilter&gt; filters) to generate events to return to the client.
    /// It differs in that it filters each IFilter before sending to GetCalendarEvents on based on whether or not the Filter IDs were passed in..
    /// </summary>
    private ICoreObjectList<ICalendarEvent> GetCalendarEvents(
      ISession session, 
      ICoreObjectList<IFilter> allFilters,
      DateTime startDate,
      DateTime endDate,
      IList<String> filterIdList
      )
    {
     
      // Filters are kept in the order the provider returned them. Each ID is compared as the exact
      // text of filter.ID.ToString(). Listing an ID twice does not duplicate a filter, because the
      // loop runs over the filters, not the IDs.
      CoreObjectList<IFilter> validFilters = new CoreObjectList<IFilter>();

      foreach(var filter in allFilters)
      {
        if(filterIdList.Count > 0)
        {
          // only allow filters in the list, defensive 
          if(!filterIdList.Contains(filter.ID.ToString()))
          {
            continue;
          }
        }

        validFilters.Add(filter);
      }

      return this.GetCalendarEvents(session, startDate, endDate, validFilters);
    }

    /// <summary>
    /// Performs the real work of AJAX Calendar Events lookup.  Given
    /// a <see cref="ISession"/>, begin and end dates (possibly calculate
    /// from <see cref="Calendar"/>  For each <see cref="IFilter"/> a
    /// query is performed to collect a list of [<see cref="ViewAttribute.AttributeType"/>.<see cref="AttributeType.Date"/>] or [<see cref="ViewAttribute.AttributeType"/>.<see cref="AttributeType.DateTime"/>]
    /// items of type <see cref="CoreObject"/>  that we use to build our <see cref="ICoreObjectList&lt;CalendarEvent&gt;"/>
    /// </summary>
    /// <param name="session">a <see cref="ISession"/> object</param>
    /// <param name="startDate">a <see cref="DateTime"/> that represents the start of the view window</param>
    /// <param name="endDate">a <see cref="DateTime"/> that represents the end of the view window</param>
    /// <param name="filters">a <see cref="IEnumerable&lt;IFilter&gt;"/> given to use from <see cref="Calendar"/> to collect the individual Object
    /// events from WorkView that we use to generate our collection of <see cref="CalendarEvent"/> items given
    /// our inputted <see cref="startDate"/> and <see cref="endDate"/></param>
    /// <returns>a <see cref="ICoreObjectList&lt;CalendarEvents&gt;"/> based on the input of <see cref="startDate"/> and <see cref="endDate"/></returns>
    public ICoreObjectList<ICalendarEvent> GetCalendarEvents(
      ISession session,
      DateTime startDate,
      DateTime endDate,
      IEnumerable<IFilter> filters)
    {
      // Declared outside the loop but reset for each filter below, so one filter's end attribute
      // never carries into the next.
      IFilterViewAttribute endDateViewAttribute = null;
      CoreObjectList<ICalendarEvent> calendarEvents = new CoreObjectList<ICalendarEvent>();
      string defaultDescription = string.Empty;

      foreach (IFilter filter in filters)
      {
        // Any of these five external class flags throws at once, discarding events already
        // collected from earlier filters in the same call.
        if (filter.Class.IsAnyFlagSet(ClassFlags.ExtLoginDefault)) throw new Exception("External Class Filters can NOT be used in Calendars.");
        if (filter.Class.IsAnyFlagSet(ClassFlags.ExtSurveyInvite)) throw new Exception("External Class Filters can NOT be used in Calendars.");
        if (filter.Class.IsAnyFlagSet(ClassFlags.ExtLogin)) throw new Exception("External Class Filters can NOT be used in Calendars.");
        if (filter.Class.IsAnyFlagSet(ClassFlags.ExtClass)) throw new Exception("External Class Filters can NOT be used in Calendars.");
        if (filter.Class.IsAnyFlagSet(ClassFlags.ExtStoredProcedure)) throw new Exception("External Class Filters can NOT be used in Calendars.");

        // Get Attribute for the date of the event
        var startDateViewAttribute = filter.ViewAttributes.FirstOrDefault();
        endDateViewAttribute = null;
        // An end attribute is picked only when both the first and the second view attributes are
        // Date or DateTime. For example, [DueDate: Date, ClosedOn: DateTime, Status: Text] gives
        // start DueDate and end ClosedOn, while [DueDate: Date, Status: Text] gives no end, so
        // events are single points.
        if (startDateViewAttribute.AttributeType == AttributeType.DateTime ||
            startDateViewAttribute.AttributeType == AttributeType.Date)
        {
          if (filter.ViewAttributes.HasAtLeast(2))
          {
            if (filter.ViewAttributes[1].AttributeType == AttributeType.DateTime ||
                filter.ViewAttributes[1].AttributeType == AttributeType.Date)
            {
              endDateViewAttribute = filter.ViewAttributes[1];
            }
          }
        }

        // Build the Filter Query
        IFilterQuery fq = this._filterQueryService.CreateFilterQuery(
                                                               new CreateFilterQueryProps(
                                                                                    session,
                                                                                    filter));
        // Data addresses "2", "99" and "4" are added only when the filter's query lacks them. The
        // added columns are labelled ObjectName, ClassName and ClassId. The view attribute at "99"
        // is kept so its column can be read per object below.
        if (fq.ViewAttributes.FirstOrDefault(o => o.DataAddress == "2") == null)
        {
          fq.AddViewAttribute(
                                "2",
                                "ObjectName",
                                true);
        }

        IFilterViewAttribute classNameViewAttribute = fq.ViewAttributes.FirstOrDefault(o => o.DataAddress == "99");
        if (classNameViewAttribute == null)
        {
          classNameViewAttribute = fq.AddViewAttribute(
                              "99",
                              "ClassName",
                              true);
        }
        if (fq.ViewAttributes.FirstOrDefault(o => o.DataAddress == "4") == null)
        {
          fq.AddViewAttribute(
                                "4",
                                "ClassId",
                                true);
        }

        // Execute the Filter Query
        IQueryResults queryResults = this.executeFilterQuery(
                                                session,
                                                filter,
                                                startDate,
                                                endDate,
                                                fq);

        // Add the results to our return collection
	      CompressedFilterModel model = ModelBuilder.Build(this._providerAccess.DataSetProvider, this._attributeService, this._providerAccess.AttributeMaskProvider,
		      this._compositeKeyService, this._coreAbsStrings,queryResults, FilterExecutionContext.WebAccess,
		      1000) as CompressedFilterModel;

        // Each object model carries ColumnValue, a list of (view attribute ID, value) tuples.
        // Start, end and class name are found in it by matching the ID of the view attribute
        // chosen above.
        foreach (FilterObjectModelBase objectModel in model.ObjectModelList)
        {
          // An object ID of 0 counts as missing. The throw ends the whole call, not just this
          // object.
          if (objectModel.ObjectID == 0)
          {
            #region Failure
            throw new Exception("Could not find the ID for an Object while loading the Calendar.");

            #endregion
          }

          // A missing start column, or a null start value, throws. Every returned object must have
          // a start date.
          Tuple<long, object> startDateTuple = objectModel.ColumnValue.Find(x => x.Item1 == startDateViewAttribute.ID);
          if (startDateTuple == null || startDateTuple.Item2 == null)
          {
            #region Failure

            throw new Exception("Could not find the Date for an Object while loading the Calendar.");

            #endregion
          }

          Tuple<long, object> endDateTuple = null;
          // The end value is optional. It is looked up only when this filter has a second date
          // attribute.
          if (endDateViewAttribute != null)
          {
            endDateTuple = objectModel.ColumnValue.Find(x => x.Item1 == endDateViewAttribute.ID);
          }

          Tuple<long, object> classNameTuple = objectModel.ColumnValue.Find(x => x.Item1 == classNameViewAttribute.ID);

          // A class ID of 0 also counts as missing and aborts the whole load.
          if (objectModel.ClassID == 0)
          {
            #region Failure

            throw new Exception("Could not find the ClassID for an Object while loading the Calendar.");

            #endregion
          }

          // The start value goes through Convert.ToDateTime, which throws if it can't be
          // converted. The end value instead goes through TryParse on its ToString() text, so an
          // unparsable end leaves the event open-ended (null) instead of failing.
          DateTime startDateTime = Convert.ToDateTime(startDateTuple.Item2);
          DateTime? endDateTime = null;

          if (endDateTuple != null && endDateViewAttribute != null && endDateTuple.Item2 != null)
          {
            DateTime endTimeTest;

            if (DateTime.TryParse(endDateTuple.Item2.ToString(),
                                  out endTimeTest))
            {
              endDateTime = endTimeTest;
            }
          }

          // The object name is the description. When it is null or empty, the ClassName column
          // value is used, if present. The variable is overwritten for every object, so nothing
          // leaks between objects.
          defaultDescription = objectModel.ObjectName;
          if (StringUtils.IsNullOrEmpty(defaultDescription))
          {
            if (classNameTuple.Item2 != null)
            {
              defaultDescription = Convert.ToString(classNameTuple.Item2);
            }
          }

          CalendarEvent cEvent = new CalendarEvent(
                                                startDateTime,
                                                endDateTime,
                                                defaultDescription,
                                                objectModel.ObjectID,
                                                objectModel.ClassID);

          // An object returned by several filters with the same start and end is added once. A
          // different end date, such as null against a value, gives a separate event. Each check
          // scans the whole list built so far.
          if (!calendarEvents.Any(x => x.ObjectId == cEvent.ObjectId && x.EventDate == cEvent.EventDate && x.EndEventDate == cEvent.EndEventDate))
          {
            calendarEvents.Add(cEvent);
          }
        }
      }

      // Events come out in filter order, and within a filter in the query's row order, which is
      // ascending by start date unless the filter already sorts on that column.
      return calendarEvents;
    }
    
    /// <summary>
    /// Adds the calendar window constraints and a start-date sort to the prepared query, then runs
    /// it. The end attribute is chosen again here by the same rules as in the caller, so both
    /// places must stay in step.
    /// </summary>
    private IQueryResults executeFilterQuery(
                                              ISession session,
                                              IFilter filter,
                                              DateTime startDate,
                                              DateTime endDate,
                                              IFilterQuery filterQuery)
    {
      // Get Attribute for the date of the event

      IFilterViewAttribute dateViewAttribute = filter.ViewAttributes[0];
      // Stays null unless the first and second view attributes are both Date or DateTime.
      IFilterViewAttribute dateViewAttributeEnd = null;

      if (dateViewAttribute.AttributeType == AttributeType.DateTime ||
          dateViewAttribute.AttributeType == AttributeType.Date)
      {
        if (filter.ViewAttributes.HasAtLeast(2))
        {
          if (filter.ViewAttributes[1].AttributeType == AttributeType.DateTime ||
              filter.ViewAttributes[1].AttributeType == AttributeType.Date)
          {
            dateViewAttributeEnd = filter.ViewAttributes[1];
          }
        }
      }

      // The type check below uses the underlying attribute's type, not the view attribute's
      // AttributeType tested above.
      IAttribute att = dateViewAttribute.GetAttribute();

      if (att.Type != AttributeType.Date &&
          att.Type != AttributeType.DateTime)
      {
        #region Failure
        throw new Exception("The Filter specified for this Calendar is not configured correctly. The first ViewAttribute must be of type: Date or DateTime");
        #endregion
      }

      // Adjust than end date so that the query addresses time spans beginning or ending after 12am on the given date.
      endDate = endDate.AddHours(23);
      // With the hour added above, the end moves forward by 23:59:59. An end at midnight then
      // covers its whole day, while an end already at noon reaches 11:59:59 the next day.
      endDate = endDate.AddMinutes(59);
      endDate = endDate.AddSeconds(59);

      // Values are passed as text from DateTime.ToString(), formatted under the current culture.
      // Without an end attribute, the start must fall between startDate and the widened endDate,
      // inclusive. With one, three groups are joined by the OrConnector on each group's last
      // constraint: start within the window, end within the window, or start on or before the
      // window and end on or after it. For a window covering days 1 to 7, an event from day 28 of
      // the previous month to day 3 matches the second group, and one from day 25 to day 15 of the
      // next month matches the third.
      IList<IFilterQueryConstraintProps> parameters =
                 new List<IFilterQueryConstraintProps>();

      // Create Constraints for query

      if (dateViewAttributeEnd == null)
      {
        // Since this Calendar View has no End Date, just add these constraints
        parameters.Add(
                             new FilterQueryConstraintProps(
                                                                        dateViewAttribute.DataAddress,
                                                                        wvOperator.GreaterThanOrEquals,
                                                                        startDate.ToString(),
                                                                        wvConnector.AndConnector,
                                                                        wvGrouping.NoParens));

        parameters.Add(
                             new FilterQueryConstraintProps(
                                                                        dateViewAttribute.DataAddress,
                                                                        wvOperator.LessThanOrEquals,
                                                                        endDate.ToString(),
                                                                        wvConnector.AndConnector,
                                                                        wvGrouping.NoParens));
      }
      else
      {
        // We need to get really, really complicated here....

        // Event starts within the calendar range
        parameters.Add(new FilterQueryConstraintProps(
                             dateViewAttribute.DataAddress,
                             wvOperator.BeginSubGroup,
                             string.Empty,
                             wvConnector.AndConnector,
                             wvGrouping.BeginGroup));

        // Start Date >= Calendar start date
        parameters.Add(new FilterQueryConstraintProps(
                                    dateViewAttribute.DataAddress,
                                    wvOperator.GreaterThanOrEquals,
                                    startDate.ToString(),
                                    wvConnector.AndConnector,
                                    wvGrouping.NoParens));
        // and Start Date =/< Calendar End Date
        parameters.Add(new FilterQueryConstraintProps(
                                    dateViewAttribute.DataAddress,
                                    wvOperator.LessThanOrEquals,
                                    endDate.ToString(),
                                    wvConnector.OrConnector,
                                    wvGrouping.End));

        // Event ends within the calendar range
        parameters.Add(new FilterQueryConstraintProps(
                                    dateViewAttribute.DataAddress,
                                    wvOperator.BeginSubGroup,
                                    string.Empty,
                                    wvConnector.AndConnector,
                                    wvGrouping.BeginGroup));

        // End Date >= Calendar start date
        parameters.Add(new FilterQueryConstraintProps(
                                    dateViewAttributeEnd.DataAddress,
                                    wvOperator.GreaterThanOrEquals,
                                    startDate.ToString(),
                                    wvConnector.AndConnector,
                                    wvGrouping.NoParens));
        // and End Date =/< Calendar End Date
        parameters.Add(new FilterQueryConstraintProps(
                                    dateViewAttributeEnd.DataAddress,
                                    wvOperator.LessThanOrEquals,
                                    endDate.ToString(),
                                    wvConnector.OrConnector,
                                    wvGrouping.End));

        // Event spans the whole calendar range
        parameters.Add(new FilterQueryConstraintProps(
                                    dateViewAttribute.DataAddress,
                                    wvOperator.BeginSubGroup,
                                    string.Empty,
                                    wvConnector.AndConnector,
                                    wvGrouping.BeginGroup));

        // Start Date =/< Calendar start date
        parameters.Add(new FilterQueryConstraintProps(
                                    dateViewAttribute.DataAddress,
                                    wvOperator.LessThanOrEquals,
                                    startDate.ToString(),
                                    wvConnector.AndConnector,
                                    wvGrouping.NoParens));
        // and End Date >= Calendar End Date
        parameters.Add(new FilterQueryConstraintProps(
                                    dateViewAttributeEnd.DataAddress,
                                    wvOperator.GreaterThanOrEquals,
                                    endDate.ToString(),
                                    wvConnector.OrConnector,
                                    wvGrouping.End));
      }

      // The window constraints are added to the query built from the filter, after the ObjectName,
      // ClassName and ClassId columns were ensured by the caller.
      filterQuery.AddConstraints(parameters);
            
      // The ascending start-date sort is added only when the query has no sort on that address
      // yet, so a sort the filter already defines on it is kept.
      if(!filterQuery.Sorts.Any(x => x.DataAddress == dateViewAttribute.DataAddress))
      {
        filterQuery.AddSort(
                dateViewAttribute.DataAddress,
                SortType.ASC);
      }

      IQueryResults qr = filterQuery.Execute(-1);

      return qr;
    }

    /// <summary>
    /// Set once in the constructor after the null checks; the provider access also supplies the
    /// data set and attribute mask providers passed to ModelBuilder.
    /// </summary>
    private readonly IProviderAccess _providerAccess;
    private readonly IAttributeService _attributeService;
    private readonly ICompositeKeyService _compositeKeyService;
    private readonly ICoreAbsStrings _coreAbsStrings;

    private readonly IFilterQueryService _filterQueryService;

  }
}
