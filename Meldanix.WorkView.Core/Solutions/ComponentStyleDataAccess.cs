/*
 * Reads component style rows for a data source through the metadata list reader. It uses four
 * query shapes, and each one joins rmcomponentstyles to rmcomponent and keeps only components
 * whose ACTIVESTATUS equals 5. The variants narrow further by one primary component ID, by a list
 * of component types, or by both kinds of list. Each public method builds its query, wraps any
 * list arguments in InClauseList values and passes them after the query in the same order as the
 * query's Value and Values placeholders. Every returned row becomes a ComponentStyle through
 * CreateComponentStyle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.Data.Solutions;
using Meldanix.WorkView.Solutions;
using ICoreObjectList_IComponentStyle = Meldanix.ICoreObjectList<Meldanix.WorkView.Solutions.IComponentStyle>;
using rmcomponent = FenteLor.rmcomponent;
using rmcomponentstyles = FenteLor.rmcomponentstyles;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Solutions;

internal class ComponentStyleDataAccess : DataAccessBase, IComponentStyleDataAccess
{
    private readonly Meldanix.WorkView.Data.IMetadataListDataAccess _metadataListDataAccess;
    private readonly IDataObjectHelper _dataObjectHelper;

    public ComponentStyleDataAccess(
        Meldanix.WorkView.Data.IMetadataListDataAccess metadataListDataAccess,
        IDataObjectHelper dataObjectHelper)
    {
        Guard.VerifyArgumentNotNull(metadataListDataAccess, nameof(metadataListDataAccess));
        Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));

        _metadataListDataAccess = metadataListDataAccess;
        _dataObjectHelper = dataObjectHelper;
    } //end ComponentStyleDataAccess constructor


    /// <summary>
    /// Keeps only the rmcomponentstyles part of the joined row; the rmcomponent columns are used
    /// only for filtering and are not stored on the style.
    /// </summary>
    private IComponentStyle CreateComponentStyle(string dataSourceName, AggregateDataObject aggObj)
    {
        return new ComponentStyle(
            dataSourceName,
            aggObj.GetDataObject<rmcomponentstyles>());
    } //end CreateComponentStyle


    public ICoreObjectList_IComponentStyle GetComponentStylesByPrimaryComponentID(string dataSourceName, long primaryComponentId)
    {
        // Although this is a left outer join, the WHERE tests on rmcomponent columns drop style
        // rows that have no matching component, because their joined columns are null and cannot
        // equal 5 or the requested ID.
        var query = Select.From<rmcomponentstyles>()
            .LeftOuterJoin<rmcomponent>()
            .On.Column(rmcomponentstyles.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
            .Where.Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue(5L)
            .And.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.Value
            .EndQuery;

        // primaryComponentId is the only extra argument, filling the single Value placeholder for
        // PRIMARYCOMPONENTID.
        return _metadataListDataAccess.GetDataObjects(
            dataSourceName,
            query,
            aggObj => CreateComponentStyle(dataSourceName, aggObj),
            primaryComponentId);
    } //end GetComponentStylesByPrimaryComponentID


    public ICoreObjectList_IComponentStyle GetComponentStylesByTypeForPrimaryComponentID(string dataSourceName, long primaryComponentId, IEnumerable<ComponentType> componentTypes)
    {
        var query = Select.From<rmcomponentstyles>()
            .LeftOuterJoin<rmcomponent>()
            .On.Column(rmcomponentstyles.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
            .Where.Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue(5L)
            .And.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.Value
            .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).In.Values
            .EndQuery;

        // Each ComponentType is cast to its underlying numeric value so the IN clause compares
        // numbers against RMCOMPONENTTYPE.
        var componentTypeList = new InClauseList(componentTypes.Select(x => (long)x));

        // Arguments follow placeholder order: the primary component ID first, then the type list.
        return _metadataListDataAccess.GetDataObjects(
            dataSourceName,
            query,
            aggObj => CreateComponentStyle(dataSourceName, aggObj),
            primaryComponentId, 
            componentTypeList);
    } //end GetComponentStylesByTypeForPrimaryComponentID


    public ICoreObjectList_IComponentStyle GetComponentStylesByTypeList(string dataSourceName, IEnumerable<ComponentType> componentTypes)
    {
        // Has no primary component filter, so it returns styles of active components of the given
        // types across every primary component in the data source.
        var query = Select.From<rmcomponentstyles>()
            .LeftOuterJoin<rmcomponent>()
            .On.Column(rmcomponentstyles.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
            .Where.Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue(5L)
            .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).In.Values
            .EndQuery;

        var componentTypeList = new InClauseList(componentTypes.Select(x => (long)x));
        
        return _metadataListDataAccess.GetDataObjects(
            dataSourceName,
            query,
            aggObj => CreateComponentStyle(dataSourceName, aggObj),
            componentTypeList);
    } //end GetComponentStylesByTypeList


    public ICoreObjectList_IComponentStyle GetComponentStylesByTypeForPrimaryComponentIDList(string dataSourceName, IEnumerable<long> primaryComponentIdList, IEnumerable<ComponentType> componentTypes)
    {
        var query = Select.From<rmcomponentstyles>()
            .LeftOuterJoin<rmcomponent>()
            .On.Column(rmcomponentstyles.Columns.RMCOMPONENTID).Equals.Column(rmcomponent.Columns.RMCOMPONENTID)
            .Where.Column(rmcomponent.Columns.ACTIVESTATUS).Equals.ConstantValue(5L)
            .And.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).In.Values
            .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).In.Values
            .EndQuery;

        // Both lists become IN clauses; the ID list is passed first because the PRIMARYCOMPONENTID
        // placeholder comes before the RMCOMPONENTTYPE one in the query.
        var idInClauseList = new InClauseList(primaryComponentIdList);
        var componentTypeList = new InClauseList(componentTypes.Select(x => (long)x));

        return _metadataListDataAccess.GetDataObjects(
            dataSourceName,
            query,
            aggObj => CreateComponentStyle(dataSourceName, aggObj),
            idInClauseList, 
            componentTypeList);
    } //end GetComponentStylesByTypeForPrimaryComponentIDList
} //end class ComponentStyleDataAccess
