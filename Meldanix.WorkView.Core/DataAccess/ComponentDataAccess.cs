/*
 * Loads active, published components from a data source and attaches their properties and, when
 * asked, their styles. It also offers thin pass-through calls for writing component properties and
 * generating keys. Each load method runs a component query and a property query with the same
 * filter on one database context. It groups the property rows and the styles from the style
 * provider by component ID, then hydrates each component from those two maps. The query fields are
 * built once per instance, and their Value or Values placeholders are filled, in order, by the
 * arguments given to Execute.
 */
using static Meldanix.Scanning.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using HISchema = FenteLor;

namespace Meldanix.WorkView.Core.DataAccess
{
    internal class ComponentDataAccess : DataAccessBase<rmcomponent>, IComponentDataAccess
    {
        /// <summary>
        /// Supplies the style objects that the load methods group by component ID.
        /// </summary>
        private readonly IComponentStyleProvider _componentStyleProvider;
        /// <summary>
        /// Turns raw rmcomponent and rmcomponentprop rows into IV3Component and IComponentProp
        /// objects, using the data source name given on each call.
        /// </summary>
        private readonly IHelperObjectFactory _helperObjectFactory;
        /// <summary>
        /// Passed to the base class as well, and used directly for the property insert, update and
        /// delete calls at the end of the class.
        /// </summary>
        private readonly IDBCommandDataAccess _dbCommandDataAccess;

        /// <summary>
        /// Property rows are joined to their owning component so they can be filtered on its status
        /// and primary component ID; the one Value placeholder takes the primary component ID.
        /// Because the WHERE tests rmcomponent columns, a property row without a matching component
        /// yields nulls there and is dropped despite the outer join.
        /// </summary>
        private IQuery GetComponentPropsByPrimaryComponentIDQuery = Select.From<HISchema.rmcomponentprop>()
            .LeftOuterJoin<HISchema.rmcomponent>().On
            .Column(rmcomponentprop.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
            .Where.Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue((long) ComponentActiveStatusFlags.ActiveAndPublished)
            .And.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.Value.EndQuery;

        private IQuery GetComponentScriptsByPrimaryComponentIDQuery = Select.From<HISchema.rmcomponentscript>()
            .LeftOuterJoin<HISchema.rmcomponent>().On
            .Column(rmcomponentscript.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
            .Where.Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue((long) ComponentActiveStatusFlags.ActiveAndPublished)
            .And.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.Value.EndQuery;

        #region ByType

        /// <summary>
        /// The single Value is the component type cast to long, and ActiveStatus is fixed to
        /// ActiveAndPublished. Results are ordered by PARENTID and then SEQNUM, and the returned
        /// list keeps that order.
        /// </summary>
        private IQuery GetComponentByTypeQuery = Select.From<HISchema.rmcomponent>().Where
            .Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue((long) ComponentActiveStatusFlags.ActiveAndPublished)
            .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).Equals.Value
            .OrderAscendingBy.Column(rmcomponent.Columns.PARENTID)
            .OrderAscendingBy.Column(rmcomponent.Columns.SEQNUM).EndQuery;

        /// <summary>
        /// Uses the same filter as GetComponentByTypeQuery, so it returns the properties of those
        /// components. It has no ORDER BY because the rows are only grouped into a dictionary.
        /// </summary>
        private IQuery GetComponentPropsByTypeQuery = Select.From<HISchema.rmcomponentprop>()
            .LeftOuterJoin<HISchema.rmcomponent>().On
            .Column(rmcomponentprop.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
            .Where.Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue((long) ComponentActiveStatusFlags.ActiveAndPublished)
            .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).Equals.Value.EndQuery;

        /// <summary>
        /// In.Values expects an InClauseList of component type values rather than a single value.
        /// </summary>
        private IQuery GetComponentByTypeList = Select.From<HISchema.rmcomponent>().Where
            .Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue((long) ComponentActiveStatusFlags.ActiveAndPublished)
            .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).In.Values
            .OrderAscendingBy.Column(rmcomponent.Columns.PARENTID)
            .OrderAscendingBy.Column(rmcomponent.Columns.SEQNUM).EndQuery;

        /// <summary>
        /// Property counterpart of GetComponentByTypeList; both take the same InClauseList.
        /// </summary>
        private IQuery GetComponentPropsByTypeList = Select.From<HISchema.rmcomponentprop>()
            .LeftOuterJoin<HISchema.rmcomponent>().On
            .Column(rmcomponentprop.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
            .Where.Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue((long) ComponentActiveStatusFlags.ActiveAndPublished)
            .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).In.Values.EndQuery;

        /// <summary>
        /// Takes one primary component ID and returns all of its active, published components in
        /// parent then sequence order.
        /// </summary>
        IQuery GetComponentByPrimaryComponentIDQuery = Select.From<HISchema.rmcomponent>().Where
            .Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue((long) ComponentActiveStatusFlags.ActiveAndPublished)
            .And.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.Value
            .OrderAscendingBy.Column(rmcomponent.Columns.PARENTID)
            .OrderAscendingBy.Column(rmcomponent.Columns.SEQNUM).EndQuery;

        /// <summary>
        /// Has two placeholders, the primary component ID and then the type list, and Execute must
        /// pass them in that order.
        /// </summary>
        IQuery GetComponentByTypeForPrimaryComponentIDQuery = Select.From<HISchema.rmcomponent>().Where
            .Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue((long) ComponentActiveStatusFlags.ActiveAndPublished)
            .And.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.Value
            .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).In.Values
            .OrderAscendingBy.Column(rmcomponent.Columns.PARENTID)
            .OrderAscendingBy.Column(rmcomponent.Columns.SEQNUM).EndQuery;

        /// <summary>
        /// Uses the same filter as GetComponentByTypeForPrimaryComponentIDQuery, with the same
        /// argument order.
        /// </summary>
        IQuery GetComponentPropsByTypeForPrimaryComponentIDQuery = Select.From<HISchema.rmcomponentprop>()
            .LeftOuterJoin<HISchema.rmcomponent>().On
            .Column(rmcomponentprop.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
            .Where.Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue((long) ComponentActiveStatusFlags.ActiveAndPublished)
            .And.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.Value
            .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).In.Values.EndQuery;

        /// <summary>
        /// Both placeholders are IN lists: the primary component IDs first, then the component
        /// types.
        /// </summary>
        IQuery GetComponentByTypeForPrimaryComponentIDListQuery = Select.From<HISchema.rmcomponent>().Where
            .Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue((long) ComponentActiveStatusFlags.ActiveAndPublished)
            .And.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).In.Values
            .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).In.Values
            .OrderAscendingBy.Column(rmcomponent.Columns.PARENTID)
            .OrderAscendingBy.Column(rmcomponent.Columns.SEQNUM).EndQuery;

        /// <summary>
        /// Property counterpart of GetComponentByTypeForPrimaryComponentIDListQuery, with the same
        /// two IN lists in the same order.
        /// </summary>
        IQuery GetComponentPropsByTypeForPrimaryComponentIDListQuery = Select.From<HISchema.rmcomponentprop>()
            .LeftOuterJoin<HISchema.rmcomponent>().On
            .Column(rmcomponentprop.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
            .Where.Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue((long) ComponentActiveStatusFlags.ActiveAndPublished)
            .And.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).In.Values
            .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).In.Values.EndQuery;

        #endregion // ByType


        public ComponentDataAccess(IComponentStyleProvider componentStyleProvider,
            IHelperObjectFactory helperObjectFactory, IDBCommandDataAccess dbCommandDataAccess)
            : base(dbCommandDataAccess)
        {
            _componentStyleProvider = componentStyleProvider;
            _helperObjectFactory = helperObjectFactory;
            _dbCommandDataAccess = dbCommandDataAccess;
        }

        /// <summary>
        /// Always loads styles, unlike the interface methods that take includeStyles. The one type
        /// is wrapped in a sequence because the style provider only accepts a list of types.
        /// </summary>
        public ICoreObjectList<IV3Component> LoadActiveComponentsByType(string dataSourceName,
            ComponentType componentType)
        {
            var ctx = GetNewDatabaseContext(dataSourceName);
            var componentResult = new CoreObjectList<IV3Component>();

            componentResult.AddRange(
                ctx.Execute(GetComponentByTypeQuery, (long) componentType)
                    .Select(o => { return CreateV3Component(dataSourceName, o); }));

            // Runs on the same context and with the same type filter as the component query, so
            // the map holds properties only for components in this type.
            var componentPropResults = ctx.Execute(GetComponentPropsByTypeQuery, (long) componentType);
            var componentIdToComponentPropsMap =
                ProcessAggregateDataObjectsIntoComponentPropList(dataSourceName, componentPropResults);

            var typedStyles = _componentStyleProvider.GetComponentStylesByTypeList(
                dataSourceName,
                componentType.AsEnumerable());

            var componentIdToComponentStylesMap = ProcessAggregateDataObjectsIntoComponentStylesList(typedStyles);

            // Components with no entry in a map keep whatever the factory gave them, since
            // HydrateComponent only assigns on a match.
            foreach (var component in componentResult)
                HydrateComponent(component, componentIdToComponentPropsMap, componentIdToComponentStylesMap);

            return componentResult;
        }

        /// <summary>
        /// Unlike the typed variant below, this method does not check the primary component ID
        /// before querying.
        /// </summary>
        ICoreObjectList<IV3Component> IComponentDataAccess.GetAllActiveComponentsForPrimaryComponentID(
            string dataSourceName, long primaryComponentId, bool includeStyles)
        {
            var ctx = GetNewDatabaseContext(dataSourceName);
            var componentResult = new CoreObjectList<IV3Component>();

            componentResult.AddRange(
                ctx.Execute(GetComponentByPrimaryComponentIDQuery, primaryComponentId)
                    .Select(o => { return CreateV3Component(dataSourceName, o); }));

            var componentPropResults = ctx.Execute(GetComponentPropsByPrimaryComponentIDQuery, primaryComponentId);
            var componentIdToComponentPropsMap =
                ProcessAggregateDataObjectsIntoComponentPropList(dataSourceName, componentPropResults);
            IDictionary<long, List<IComponentStyle>> componentIdToComponentStylesMap;
            // When styles are not wanted, an empty map is used so the hydration loop can stay the
            // same and simply never assigns Styles.
            if (includeStyles)
            {
                var allStyles =
                    _componentStyleProvider.GetComponentStylesByPrimaryComponentID(dataSourceName,
                        primaryComponentId);

                componentIdToComponentStylesMap = ProcessAggregateDataObjectsIntoComponentStylesList(allStyles);
            }
            else
            {
                componentIdToComponentStylesMap = new Dictionary<long, List<IComponentStyle>>();
            }

            foreach (var component in componentResult)
                HydrateComponent(component, componentIdToComponentPropsMap, componentIdToComponentStylesMap);

            return componentResult;
        }

        ICoreObjectList<IV3Component> IComponentDataAccess.GetActiveComponentsByTypeForPrimaryComponentID(
            string dataSourceName, long primaryComponentId, IEnumerable<ComponentType> componentTypes,
            bool includeStyles)
        {
            // Rejects zero and negative IDs before any database work. For example, an ID of 0 logs
            // "...PrimaryComponent with ID 0" and returns an empty list. An empty componentTypes
            // sequence is not checked here.
            if (primaryComponentId <= 0)
            {
                ErrorViewerWriter.WriteMessage(
                    "There was an attempt to GetComponentsByType for a PrimaryComponent with ID {0}",
                    primaryComponentId);

                return new CoreObjectList<IV3Component>();
            }

            // One InClauseList is built and reused by both queries, so components and properties
            // are filtered on the same set of types.
            var typeClause = new InClauseList(componentTypes.Select(x => (long) x));
            var ctx = GetNewDatabaseContext(dataSourceName);
            var componentResult = new CoreObjectList<IV3Component>();

            componentResult.AddRange(
                ctx.Execute(GetComponentByTypeForPrimaryComponentIDQuery,
                        primaryComponentId, typeClause)
                    .Select(o => CreateV3Component(dataSourceName, o)));

            // Argument order matches the placeholders: the primary component ID first, then the
            // type list.
            var componentPropResults = ctx.Execute(GetComponentPropsByTypeForPrimaryComponentIDQuery,
                primaryComponentId, typeClause);
            var propsMap =
                ProcessAggregateDataObjectsIntoComponentPropList(dataSourceName, componentPropResults);
            IDictionary<long, List<IComponentStyle>> stylesMap;
            if (includeStyles)
            {
                // The style provider receives the original componentTypes sequence, not the
                // InClauseList.
                var typedStyles =
                    _componentStyleProvider.GetComponentStylesByTypeForPrimaryComponentID(dataSourceName,
                        primaryComponentId, componentTypes);

                stylesMap = ProcessAggregateDataObjectsIntoComponentStylesList(typedStyles);
            }
            else
            {
                stylesMap = new Dictionary<long, List<IComponentStyle>>();
            }

            foreach (var component in componentResult)
                HydrateComponent(component, propsMap, stylesMap);

            return componentResult;
        }

        /// <summary>
        /// Takes the rmcomponent row out of the aggregate row and lets the factory build the
        /// component for this data source.
        /// </summary>
        private IV3Component CreateV3Component(string dataSourceName, AggregateDataObject aggObj)
        {
            return _helperObjectFactory.CreateV3Component(dataSourceName, aggObj.GetDataObject<rmcomponent>());
        }


        ICoreObjectList<IV3Component> IComponentDataAccess.GetActiveComponentsByTypeList(string dataSourceName,
            IEnumerable<ComponentType> componentTypes, bool includeStyles)
        {
            // An empty type list logs a message and returns an empty list before a context is
            // opened or any query is run.
            if (!componentTypes.Any())
            {
                ErrorViewerWriter.WriteMessage(
                    "There was an attempt to get Components by Type with an empty list of ComponentTypes.");

                return new CoreObjectList<IV3Component>();
            }

            var typeClause = new InClauseList(componentTypes.Select(x => (long) x));
            var ctx = GetNewDatabaseContext(dataSourceName);
            // Here properties and styles are loaded before the components, so each component can
            // be hydrated as soon as it is created in the loop below.
            var componentPropResults = ctx.Execute(GetComponentPropsByTypeList, typeClause);
            var propsMap = ProcessAggregateDataObjectsIntoComponentPropList(dataSourceName, componentPropResults);
            IDictionary<long, List<IComponentStyle>> stylesMap;
            if (includeStyles)
            {
                var typedStyles =
                    _componentStyleProvider.GetComponentStylesByTypeList(dataSourceName, componentTypes);

                stylesMap = ProcessAggregateDataObjectsIntoComponentStylesList(typedStyles);
            }
            else
            {
                stylesMap = new Dictionary<long, List<IComponentStyle>>();
            }

            var componentResult = new CoreObjectList<IV3Component>();
            // The component query runs while it is being enumerated, and the results are added in
            // the query's parent then sequence order.
            foreach (var aggregateObject in ctx.Execute(GetComponentByTypeList, typeClause))
            {
                var sobj = CreateV3Component(dataSourceName, aggregateObject);
                HydrateComponent(sobj, propsMap, stylesMap);

                componentResult.Add(sobj);
            }

            return componentResult;
        }

        ICoreObjectList<IV3Component> IComponentDataAccess.GetActiveComponentsByTypeForPrimaryComponentIDList(
            string dataSourceName, IEnumerable<long> primaryComponentIdList, IEnumerable<ComponentType> componentTypes,
            bool includeStyles)
        {
            // Only the primary ID list is checked for emptiness; an empty componentTypes sequence
            // is passed on to the queries unchanged.
            if (!primaryComponentIdList.Any())
            {
                ErrorViewerWriter.WriteMessage(
                    "There was an attempt to get Components by Type with an empty list of primary component IDs.");

                return new CoreObjectList<IV3Component>();
            }

            // The two clauses must be given to Execute in this order, primary IDs and then types,
            // to match the placeholder order in both queries.
            var primaryComponentClause = new InClauseList(primaryComponentIdList);
            var typeClause = new InClauseList(componentTypes.Select(x => (long) x));
            var ctx = GetNewDatabaseContext(dataSourceName);
            var componentResult = new CoreObjectList<IV3Component>();

            componentResult.AddRange(
                ctx.Execute(GetComponentByTypeForPrimaryComponentIDListQuery,
                        primaryComponentClause, typeClause)
                    .Select(o => CreateV3Component(dataSourceName, o)));

            var componentPropResults = ctx.Execute(GetComponentPropsByTypeForPrimaryComponentIDListQuery,
                primaryComponentClause, typeClause);
            var propsMap =
                ProcessAggregateDataObjectsIntoComponentPropList(dataSourceName, componentPropResults);
            IDictionary<long, List<IComponentStyle>> stylesMap;
            if (includeStyles)
            {
                // The style provider is given the original ID and type sequences, not the
                // InClauseLists built above.
                var typedStyles =
                    _componentStyleProvider.GetComponentStylesByTypeForPrimaryComponentIDList(dataSourceName,
                        primaryComponentIdList, componentTypes);

                stylesMap = ProcessAggregateDataObjectsIntoComponentStylesList(typedStyles);
            }
            else
            {
                stylesMap = new Dictionary<long, List<IComponentStyle>>();
            }

            foreach (var component in componentResult)
                HydrateComponent(component, propsMap, stylesMap);

            return componentResult;
        }

        /// <summary>
        /// Groups styles by ComponentID and keeps their input order within each group. For example,
        /// styles with ComponentIDs 5, 5 and 7 give {5: [first, second], 7: [third]}.
        /// </summary>
        private IDictionary<long, List<IComponentStyle>> ProcessAggregateDataObjectsIntoComponentStylesList(
            IEnumerable<IComponentStyle> componentStyles)
        {
            var resultingLookupDictionary = new Dictionary<long, List<IComponentStyle>>();
            foreach (var componentStyle in componentStyles)
            {
                if (!resultingLookupDictionary.TryGetValue(componentStyle.ComponentID, out var existingList))
                {
                    existingList = new List<IComponentStyle>();
                    resultingLookupDictionary.Add(componentStyle.ComponentID, existingList);
                }

                existingList.Add(componentStyle);
            }

            return resultingLookupDictionary;
        }

        /// <summary>
        /// The list instances from the maps are assigned as they are, not copied. The cast to
        /// IPropertiedComponent is reached only when properties exist, and it throws if the
        /// factory's component does not implement that interface.
        /// </summary>
        private void HydrateComponent(IV3Component component,
            IDictionary<long, List<IComponentProp>> componentIdToComponentProperties,
            IDictionary<long, List<IComponentStyle>> componentIdToComponentStyles)
        {
            if (componentIdToComponentProperties.TryGetValue(component.ID, out var componentProps))
                ((IPropertiedComponent) component).Properties = componentProps;

            if (componentIdToComponentStyles.TryGetValue(component.ID, out var componentStyles))
                component.Styles = componentStyles;
        }

        /// <summary>
        /// Each row is first turned into an IComponentProp by the factory, and it is keyed by that
        /// object's ComponentID rather than by a raw column. Grouping works the same way as for
        /// styles, and input order is kept within each list.
        /// </summary>
        private IDictionary<long, List<IComponentProp>> ProcessAggregateDataObjectsIntoComponentPropList(
            string dataSourceName, IEnumerable<AggregateDataObject> componentProps)
        {
            var resultingLookupDictionary = new Dictionary<long, List<IComponentProp>>();
            foreach (var aggObj in componentProps)
            {
                var componentProp =
                    _helperObjectFactory.CreateComponentProp(dataSourceName,
                        aggObj.GetDataObject<rmcomponentprop>());

                if (!resultingLookupDictionary.TryGetValue(componentProp.ComponentID, out var existingList))
                {
                    existingList = new List<IComponentProp>();
                    resultingLookupDictionary.Add(componentProp.ComponentID, existingList);
                }

                existingList.Add(componentProp);
            }

            return resultingLookupDictionary;
        }

        /// <summary>
        /// Delegates to KeyGenerator using rmkey for the given table name and count, and returns
        /// the long it produces.
        /// </summary>
        public long GenerateKeysForWorkViewTable(string dataSourceName, string tableName, int count)
        {
            return KeyGenerator.GenerateKey<rmkey>(dataSourceName, tableName, count);
        }

        public void Insert(string dataSourceName, rmcomponentprop prop)
        {
            // Writes the property row through the command data access with no validation here.
            _dbCommandDataAccess.Insert(dataSourceName, prop);
        }

        public void Update(string dataSourceName, rmcomponentprop prop)
        {
            _dbCommandDataAccess.Update(dataSourceName, prop);
        }

        public void DeleteProperty(string dataSourceName, long id)
        {
            // Deletes the rmcomponentprop row with the given id. Any loaded component that holds
            // this property in its Properties list is not updated.
            _dbCommandDataAccess.Delete<rmcomponentprop>(dataSourceName, id);
        }
    }
}
