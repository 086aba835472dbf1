/*
 * Exposes three session-checked service calls that read a work-view application's filter bars and
 * filters and write them into the SOA response as element trees. The shape of each response is
 * built once, in the static constructor, as a chain of element serializers that call one another.
 * The application serializers hand off to the filter-bar, filter-bar-item, class and filter
 * serializers, passing the session (or a struct holding session and application) down as the state
 * argument. Both application-level calls resolve the application by ID and add nothing when it is
 * not found; the count call queries only filters without entry attributes.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Routing;
using Meldanix.Core;
using Meldanix.Public.Generic;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.WorkView;

using HWV = Meldanix.WorkView;
using HWVC = Meldanix.WorkView.Core;
using CORE = Meldanix.Core;



namespace Meldanix.Canvas.Services.WorkView
{
    [ServiceClass(typeof(CanvasProvider), "WorkView\\FilterBars")]
    public class FilterBarServiceClass : WorkViewService
    {
        [ServiceMethod("GetFilterBars")]
        [ServiceParameter("ApplicationID", true, ServiceParameterDirection.In)]
        [ServiceParameter("ApplicationFilterBars", true, ServiceParameterDirection.Out)]
        private void GetFilterBars()
        {
            // Checked before anything reads Session, because the provider lookups and every
            // serializer lambda below depend on it.
            EnsureValidSession();

            // A missing ApplicationID falls back to 0; if FromID then yields null, no
            // ApplicationFilterBars parameter is added to the response at all.
            long applicationId = GetRequestProperty("ApplicationID", 0L);
            var app = ServiceProvider.GetRequiredService<HWV.Providers.IApplicationProvider>().FromID(Session, applicationId);

            if (app != null)
                SoaResponse.AddParameter("ApplicationFilterBars", _applicationFilterBarSerializer.CreateElement(app, Session));
        }

        [ServiceMethod("GetFiltersByClass")]
        [ServiceParameter("ApplicationID", true, ServiceParameterDirection.In)]
        [ServiceParameter("ApplicationFilterBars", true, ServiceParameterDirection.Out)]
        private void GetFiltersByClass()
        {
            EnsureValidSession();

            long applicationId = GetRequestProperty("ApplicationID", 0L);
            // Same lookup as GetFilterBars, but the response groups the application's filters by
            // class instead of by filter bar.
            var app = ServiceProvider.GetRequiredService<HWV.Providers.IApplicationProvider>().FromID(Session, applicationId);

            if (app != null)
                SoaResponse.AddParameter("ApplicationFilterBars", _applicationClassFiltersSerializer.CreateElement(app, Session));
        }

        [ServiceMethod("GetFilterCount")]
        [ServiceParameter("FilterID", true, ServiceParameterDirection.In)]
        [ServiceParameter("Count", true, ServiceParameterDirection.Out)]
        private void GetFilterCount()
        {
            EnsureValidSession();

            // The filter may come back null, in which case the count stays 0.
            HWV.IFilter filter = GetFilterFromRequestAndValidateAccess();

            // A Count of 0 is returned both for a null filter and for a filter with entry
            // attributes, as well as for a genuinely empty result.
            long filterCount = 0;

            // We can only count if the filter has no entry attributes
            if (filter != null && filter.EntryAttributes.Count() == 0)
            {
                // The query is built from the session and filter and executed only for its row
                // count, so no entries are loaded.
                filterCount = ServiceProvider.GetRequiredService<HWV.Services.IFilterQueryService>().CreateFilterQuery(new HWVC.FilterQuery.CreateFilterQueryProps(Session, filter))
                    .ExecuteForCount();
            }


            SoaResponse.AddParameter("Count", filterCount);
        }

        /// <summary>
        /// The serializer state slot carries one object, but the class "items" lambda needs both
        /// the application (for its filter bars and user-defined filters) and the session. It
        /// travels boxed and is unboxed at the cast in that lambda.
        /// </summary>
        private struct ClassFilterSerializerState
        {
            public HWV.IApplication Application;
            public CORE.Session Session;
        }

        /// <summary>
        /// Runs once, before first use of the type. The lambdas read the static fields when they
        /// are invoked, not when they are built, so every serializer is assigned before any request
        /// calls into another.
        /// </summary>
        static FilterBarServiceClass()
        {
            // Item element fields: id, filterid, name, seqno, classid and count. Count is fixed at
            // -1 without running a query; GetFilterCount computes a count for a single filter.
            _filterBarItemSerializer = ElementSerializerFactory.BuildSerializer<HWV.IFilterBarItem>()
                .AddProperty("ID").RenameTo("id")
                .AddProperty("FilterID").RenameTo("filterid")
                .AddProperty("NameLocalized").RenameTo("name")
                .AddProperty("SequenceID").RenameTo("seqno")
                .AddValue<long>("classid", (filterBarItem, state) =>
                    {
                        var session = state as CORE.Session;

                        // classid falls back to 0 when there is no session or the item's filter
                        // cannot be resolved.
                        if (session == null)
                            return 0;

                        var filter = filterBarItem.GetFilter(session);

                        if (filter == null)
                            return 0;

                        return filter.ClassID;
                    })
                .AddValue<long>("count", (filterBarItem) => -1)
                .CreateSerializer();

            // Each bar becomes an element whose "items" list is produced by the item serializer.
            // Without a session it gets an empty, unnamed ElementList.
            _filterBarSerializer = ElementSerializerFactory.BuildSerializer<HWV.IFilterBar>()
                .AddProperty("ID").RenameTo("id")
                .AddProperty("TitleLocalized").RenameTo("title")
                .AddProperty("SequenceId").RenameTo("seqno")
                .AddValue("items", (filterBar, state) =>
                    {
                        var session = state as CORE.Session;

                        if (session == null)
                            return new Meldanix.Types.ElementList();

                        return _filterBarItemSerializer.CreateElementList(filterBar.GetFilterBarItems(session), session);
                    })
                .CreateSerializer();

            // Application element: name, default_filterid, a "filters" list of the
            // non-user-defined bars and a single synthetic "userdefined_filters" bar.
            _applicationFilterBarSerializer = ElementSerializerFactory.BuildSerializer<HWV.IApplication>()
                .AddProperty("NameLocalized").RenameTo("name")
                .AddProperty("DefaultFilterID").RenameTo("default_filterid")
                .AddValue("filters", (app, state) =>
                    {
                        var session = state as CORE.Session;

                        if (session == null)
                            return new Meldanix.Types.ElementList();

                        var list = new Meldanix.Types.ElementList("filterbar");
                        // Example: bars A (system), B and C (both user-defined) give "filters" =
                        // [A], while "userdefined_filters" holds B's items followed by C's in one
                        // flat list.
                        foreach (var filterbar in app.GetFilterBars(session))
                        {
                            if (!filterbar.IsUserDefined)
                                list.Add(_filterBarSerializer.CreateElement(filterbar, session));
                        }

                        return list;
                    })
                .AddValue("userdefined_filters", (app, state) =>
                    {
                        var session = state as CORE.Session;

                        if (session == null)
                            return new Meldanix.Types.Element("filterbar");

                        // The synthetic bar has no id; its title is the literal "My Filters"
                        // rather than a localized value, and its seqno is -1.
                        var filterBarElement = new Element("filterbar");

                        filterBarElement.SetProperty("title", "My Filters");
                        filterBarElement.SetProperty("seqno", -1L);

                        var filterBarItemsList = new ElementList("items");

                        foreach (var filterbar in app.GetFilterBars(session))
                        {
                            if (filterbar.IsUserDefined)
                            {
                                foreach (var item in filterbar.GetFilterBarItems(session))
                                {
                                    filterBarItemsList.Add(_filterBarItemSerializer.CreateElement(item, session));
                                }
                            }
                        }

                        filterBarElement.SetProperty("items", filterBarItemsList);

                        return filterBarElement;
                    })
                .CreateSerializer();


            // ID is written twice, as id and filterid, so filter elements carry the same keys as
            // filter-bar item elements. seqno is fixed at 0 and count at -1.
            _filterSerializer = ElementSerializerFactory.BuildSerializer<HWV.IFilter>()
                .AddProperty("ID").RenameTo("id")
                .AddProperty("ID").RenameTo("filterid")
                .AddProperty("NameLocalized").RenameTo("name")
                .AddValue("seqno", (filter) => 0L)
                .AddProperty("ClassID").RenameTo("classid")
                .AddValue("count", (filter) => -1L)
                .CreateSerializer();


            // Identical to _filterSerializer except that the name comes from Name instead of
            // NameLocalized.
            _userDefinedFilterSerializer = ElementSerializerFactory.BuildSerializer<HWV.IFilter>()
                .AddProperty("ID").RenameTo("id")
                .AddProperty("ID").RenameTo("filterid")
                .AddProperty("Name").RenameTo("name")
                .AddValue("seqno", (filter) => 0L)
                .AddProperty("ClassID").RenameTo("classid")
                .AddValue("count", (filter) => -1L)
                .CreateSerializer();

            _classFiltersSerializer = ElementSerializerFactory.BuildSerializer<HWV.IClass>()
                .AddProperty("ID").RenameTo("id")
                .AddProperty("DisplayNameLocalized").RenameTo("title")
                .AddValue("seqno", (appClass) => 0L)
                .AddValue("items", (cls, state) =>
                {
                    // This is an unboxing cast, so state must be a ClassFilterSerializerState; any
                    // other object throws InvalidCastException.
                    var classFilterSerializerState = (ClassFilterSerializerState)state;
                    var session = classFilterSerializerState.Session;

                    if (session == null)
                        return new Meldanix.Types.ElementList("Items");

                    var app = classFilterSerializerState.Application;


                    IEnumerable<HWV.IFilter> filters;

                    // Observer users should be able to get back the filters that are visible on any filter bar
                    // for the selected application that use the specified class.
                    if (CORE.User.AccessPermissions(session, ClientPrivilege.RetrieveOwnerWorkObject))
                    {
                        // With RetrieveOwnerWorkObject, every filter in the session's data source
                        // whose ClassID matches is included, whether or not it sits on a bar.
                        filters = ServiceProvider.GetRequiredService<HWV.Providers.IFilterProvider>()
                           .GetFilters(session.DataSourceName).Where(f => f.ClassID == cls.ID);
                    }
                    else
                    {
                        var filterList = new List<HWV.IFilter>();
                        foreach (var filterBar in app.GetFilterBars(session))
                        {
                            foreach (var filterBarItem in filterBar.GetFilterBarItems(session))
                            {
                                // Items whose filter cannot be resolved, or that belong to another
                                // class, are skipped.
                                var item = filterBarItem.GetFilter(session);

                                if (item != null && item.ClassID == cls.ID)
                                {
                                    filterList.Add(item);
                                }
                            }
                        }

                        filters = filterList;
                    }

                    // A filter placed on several bars would otherwise appear once per bar;
                    // duplicates by ID are dropped, keeping the first.
                    filters = filters.DistinctBy(x => x.ID);

                    var filterElements = _filterSerializer.CreateElementList(filters);

                    // This is a workaround for a flaw in the serializing of an empty list, the resulting element
                    // does not contain the list type
                    if (string.IsNullOrEmpty(filterElements.CollectionType))
                        filterElements.CollectionType = "Filter";


                    // User-defined filters of this class are appended after the regular ones and
                    // are not checked against them for duplicate IDs.
                    var userDefinedFilters = app.GetUserDefinedFilters(session).Where(udf => udf.ClassID == cls.ID);


                    foreach (var userDefinedFilter in _userDefinedFilterSerializer.CreateElementList(userDefinedFilters))
                    {
                        filterElements.Add(userDefinedFilter);
                    }

                    return filterElements;
                })
                .CreateSerializer();

             _applicationClassFiltersSerializer = ElementSerializerFactory.BuildSerializer<HWV.IApplication>()
                .AddProperty("NameLocalized").RenameTo("name")
                .AddProperty("DefaultFilterID").RenameTo("default_filterid")
                .AddValue("filters", (app, state) =>
                    {
                        var session = state as CORE.Session;

                        // Without a session the "filters" value is an empty list named
                        // "FilterBars".
                        if (session == null)
                            return new Meldanix.Types.ElementList("FilterBars");

                        var classProvider = ServiceProvider.GetRequiredService<HWV.Providers.IClassProvider>();

                        // A fresh state is built per application so the class lambda sees this
                        // application and session.
                        var classFilterSerializerState = new ClassFilterSerializerState();
                        classFilterSerializerState.Application = app;
                        classFilterSerializerState.Session = session;

                        // Produces one element per class returned for the application, each
                        // carrying its own filter items.
                        return _classFiltersSerializer.CreateElementList(classProvider.GetClassesForApplication(classFilterSerializerState.Session, app.ID), classFilterSerializerState);
                    })
                .CreateSerializer();
        }

        /// <summary>
        /// Assigned only in the static constructor and shared by all requests; the serializers hold
        /// no per-request data, which arrives only through the state argument.
        /// </summary>
        static ElementSerializer<HWV.IApplication> _applicationFilterBarSerializer;
        static ElementSerializer<HWV.IFilterBar> _filterBarSerializer;
        static ElementSerializer<HWV.IFilterBarItem> _filterBarItemSerializer;
        static ElementSerializer<HWV.IApplication> _applicationClassFiltersSerializer;
        static ElementSerializer<HWV.IClass> _classFiltersSerializer;
        static ElementSerializer<HWV.IFilter> _filterSerializer;
        static ElementSerializer<HWV.IFilter> _userDefinedFilterSerializer;
    }
}
