/*
 * Loads attribute mappings and instance mappings from a named data source and turns each result
 * row into a mapping object through a transfer object provider that is resolved lazily. Both
 * attribute mapping lookups share one core routine that runs five joined queries, one per mapping
 * kind, each closed by a caller-supplied filter, and concatenates their results in a fixed order.
 * Instance mappings come from a single table filtered by template or by parent. Every query goes
 * through the metadata list data access, with the filter ID passed as the single placeholder
 * value.
 */
namespace Meldanix.WorkView.Core.Data;

using Meldanix.Common.Core;
using Meldanix.Data.StaticQuery;
using StaticQuery = Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Shared;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Security;

/// <summary>
/// Implementation of <see cref="ITransferDataAccess" />
/// </summary>
internal class TransferDataAccess : DataAccessBase, ITransferDataAccess
{
    private readonly IMetadataListDataAccess _metadataListDataAccess;
    /// <summary>
    /// Wrapped in Lazy so the provider is requested from the service container only when the first
    /// row is converted, not when this class is constructed.
    /// </summary>
    private readonly Lazy<ITransferObjectProvider> _transferObjectFactory;

    public TransferDataAccess(IServiceProvider serviceProvider, IMetadataListDataAccess metadataListDataAccess)
    {
        _metadataListDataAccess = metadataListDataAccess;
        _transferObjectFactory = new Lazy<ITransferObjectProvider>(() => serviceProvider.GetRequiredService<ITransferObjectProvider>());
    }

    public ICoreObjectList<IAttributeMapping> GetAttributeMappingsByInstanceMapping(string dataSourceName, long instanceMappingID)
    {
        // Closes each joined query with a WHERE on the instance mapping ID column bound to one
        // placeholder, which is filled by instanceMappingID in the core routine.
        Func<StaticQuery.IPostRHSJoin, StaticQuery.IQuery> fnFinishQuery = (StaticQuery.IPostRHSJoin partial) => {
            return partial.Where.Column(rmattributemapping.Columns.INSTANCEMAPPINGID).Equals.Value.EndQuery;
        };
        return GetAttributeMappingsCore(dataSourceName, fnFinishQuery, instanceMappingID);
    }

    public ICoreObjectList<IAttributeMapping> GetAttributesMappingsByParent(string dataSourceName, long parentAttributeMappingID)
    {
        // Same shape as the instance mapping filter but on the parent ID column, so the core
        // routine returns the child mappings of one attribute mapping.
        Func<StaticQuery.IPostRHSJoin, StaticQuery.IQuery> fnFinishQuery = (StaticQuery.IPostRHSJoin partial) => {
            return partial.Where.Column(rmattributemapping.Columns.PARENTID).Equals.Value.EndQuery;
        };
        return GetAttributeMappingsCore(dataSourceName, fnFinishQuery, parentAttributeMappingID);
    }

    /// <summary>
    /// Runs one inner-join query per detail table and appends the rows in this order: context, data
    /// address, lookup, value, XPath. Because the joins are inner joins, an attribute mapping with
    /// no row in any detail table is left out, and one with rows in two detail tables appears once
    /// for each. The same placeholder values are passed to all five queries because each filter
    /// adds exactly one placeholder. No matches give an empty list.
    /// </summary>
    private ICoreObjectList<IAttributeMapping> GetAttributeMappingsCore(string dataSourceName, Func<StaticQuery.IPostRHSJoin, StaticQuery.IQuery> fnFinishQuery, params object[] placeholderValues)
    {
        CoreObjectList<IAttributeMapping> retVal = new();
        Func<StaticQuery.AggregateDataObject, IAttributeMapping> fnCreateContextMapping = (StaticQuery.AggregateDataObject aggObj) => {
            return CreateContextMapping(dataSourceName, aggObj);
        };
        // The join condition ties the detail row to its base row by attribute mapping ID, so each
        // aggregate row carries both objects that the matching Create method reads.
        StaticQuery.IPostRHSJoin partialContextQuery = StaticQuery.Select.From<rmattributemapping>().InnerJoin<rmattributecontextmapping>().On.Column(rmattributecontextmapping.Columns.ATTRIBUTEMAPPINGID).Equals.Column(rmattributemapping.Columns.ATTRIBUTEMAPPINGID);
        // The filter is applied after the join, so it can refer to base table columns such as the
        // instance mapping ID or the parent ID.
        StaticQuery.IQuery finishedContextQuery = fnFinishQuery(partialContextQuery);
        retVal.AddRange(_metadataListDataAccess.GetDataObjects(dataSourceName, finishedContextQuery, fnCreateContextMapping, placeholderValues));
        Func<StaticQuery.AggregateDataObject, IAttributeMapping> fnCreateDataAddressMapping = (StaticQuery.AggregateDataObject aggObj) =>
        {
            return CreateDataAddressMapping(dataSourceName, aggObj);
        };
        StaticQuery.IPostRHSJoin partialDataAddressQuery = StaticQuery.Select.From<rmattributemapping>().InnerJoin<rmattributedataaddressmapping>().On.Column(rmattributedataaddressmapping.Columns.ATTRIBUTEMAPPINGID).Equals.Column(rmattributemapping.Columns.ATTRIBUTEMAPPINGID);
        StaticQuery.IQuery finishedDataAddressQuery = fnFinishQuery(partialDataAddressQuery);
        retVal.AddRange(_metadataListDataAccess.GetDataObjects(dataSourceName, finishedDataAddressQuery, fnCreateDataAddressMapping, placeholderValues));
        Func<StaticQuery.AggregateDataObject, IAttributeMapping> fnCreateLookupMapping = (StaticQuery.AggregateDataObject aggObj) => {
            return CreateLookupMapping(dataSourceName, aggObj);
        };
        StaticQuery.IPostRHSJoin partialLookupQuery = StaticQuery.Select.From<rmattributemapping>().InnerJoin<rmattributelookupmapping>().On.Column(rmattributelookupmapping.Columns.ATTRIBUTEMAPPINGID).Equals.Column(rmattributemapping.Columns.ATTRIBUTEMAPPINGID);
        StaticQuery.IQuery finishedLookupQuery = fnFinishQuery(partialLookupQuery);
        retVal.AddRange(_metadataListDataAccess.GetDataObjects(dataSourceName, finishedLookupQuery, fnCreateLookupMapping, placeholderValues));
        Func<StaticQuery.AggregateDataObject, IAttributeMapping> fnCreateValueMapping = (StaticQuery.AggregateDataObject aggObj) => {
            return CreateValueMapping(dataSourceName, aggObj);
        };
        StaticQuery.IPostRHSJoin partialValueQuery = StaticQuery.Select.From<rmattributemapping>().InnerJoin<rmattributevaluemapping>().On.Column(rmattributevaluemapping.Columns.ATTRIBUTEMAPPINGID).Equals.Column(rmattributemapping.Columns.ATTRIBUTEMAPPINGID);
        StaticQuery.IQuery finishedValueQuery = fnFinishQuery(partialValueQuery);
        retVal.AddRange(_metadataListDataAccess.GetDataObjects(dataSourceName, finishedValueQuery, fnCreateValueMapping, placeholderValues));
        Func<StaticQuery.AggregateDataObject, IAttributeMapping> fnCreateXPathMapping = (StaticQuery.AggregateDataObject aggObj) => {
            return CreateXPathMapping(dataSourceName, aggObj);
        };
        StaticQuery.IPostRHSJoin partialXPathQuery = StaticQuery.Select.From<rmattributemapping>().InnerJoin<rmattributexpathmapping>().On.Column(rmattributexpathmapping.Columns.ATTRIBUTEMAPPINGID).Equals.Column(rmattributemapping.Columns.ATTRIBUTEMAPPINGID);
        StaticQuery.IQuery finishedXPathQuery = fnFinishQuery(partialXPathQuery);
        retVal.AddRange(_metadataListDataAccess.GetDataObjects(dataSourceName, finishedXPathQuery, fnCreateXPathMapping, placeholderValues));
        return retVal;
    }

    /// <summary>
    /// Each Create method takes the detail object and the base object out of the same aggregate row
    /// and hands both, along with the data source name, to the provider; the base object must be
    /// present, which the inner join ensures.
    /// </summary>
    private IAttributeLookupMapping CreateLookupMapping(string dataSourceName, StaticQuery.AggregateDataObject aggObj)
    {
        rmattributelookupmapping lookupMapping = aggObj.GetDataObject<rmattributelookupmapping>();
        rmattributemapping attributeMapping = aggObj.GetDataObject<rmattributemapping>();
        return _transferObjectFactory.Value.CreateAttributeLookupMapping(dataSourceName, attributeMapping, lookupMapping);
    }

    private IAttributeValueMapping CreateValueMapping(string dataSourceName, StaticQuery.AggregateDataObject aggObj)
    {
        rmattributevaluemapping valueMapping = aggObj.GetDataObject<rmattributevaluemapping>();
        rmattributemapping attributeMapping = aggObj.GetDataObject<rmattributemapping>();
        return _transferObjectFactory.Value.CreateAttributeValueMapping(dataSourceName, attributeMapping, valueMapping);
    }

    /// <summary>
    /// Follows the same pattern as the other Create methods but calls the provider's XPath factory
    /// method.
    /// </summary>
    private IAttributeXPathMapping CreateXPathMapping(string dataSourceName, StaticQuery.AggregateDataObject aggObj)
    {
        rmattributexpathmapping xPathMapping = aggObj.GetDataObject<rmattributexpathmapping>();
        rmattributemapping attributeMapping = aggObj.GetDataObject<rmattributemapping>();
        return _transferObjectFactory.Value.CreateXPathMapping(dataSourceName, attributeMapping, xPathMapping);
    }

    private IAttributeContextMapping CreateContextMapping(string dataSourceName, StaticQuery.AggregateDataObject aggObj)
    {
        rmattributecontextmapping contextMapping = aggObj.GetDataObject<rmattributecontextmapping>();
        rmattributemapping attributeMapping = aggObj.GetDataObject<rmattributemapping>();
        return _transferObjectFactory.Value.CreateContextMapping(dataSourceName, attributeMapping, contextMapping);
    }

    private IAttributeDataAddressMapping CreateDataAddressMapping(string dataSourceName, StaticQuery.AggregateDataObject aggObj)
    {
        rmattributedataaddressmapping dataAddressMapping = aggObj.GetDataObject<rmattributedataaddressmapping>();
        rmattributemapping attributeMapping = aggObj.GetDataObject<rmattributemapping>();
        return _transferObjectFactory.Value.CreateDataAddressMapping(dataSourceName, attributeMapping, dataAddressMapping);
    }

    /// <summary>
    /// Queries only the instance mapping table, with no join, filtering on the transfer template ID
    /// column; templateID fills the single placeholder.
    /// </summary>
    public ICoreObjectList<IInstanceMapping> GetInstanceMappingsByTemplate(string dataSourceName, long templateID)
    {
        Func<StaticQuery.AggregateDataObject, IInstanceMapping> fnCreateInstanceMapping = (StaticQuery.AggregateDataObject aggObj) => {
            return _transferObjectFactory.Value.CreateInstanceMapping(dataSourceName, aggObj.GetDataObject<rminstancemapping>());
        };
        StaticQuery.IQuery finishedQuery = Select.From<rminstancemapping>().Where.Column(rminstancemapping.Columns.TRANSFERTEMPLATEID).Equals.Value.EndQuery;
        return _metadataListDataAccess.GetDataObjects(dataSourceName, finishedQuery, fnCreateInstanceMapping, templateID);
    }

    /// <summary>
    /// Same as the template lookup but filters on the parent ID column, returning the direct
    /// children of one instance mapping.
    /// </summary>
    public ICoreObjectList<IInstanceMapping> GetInstanceMappingsByParent(string dataSourceName, long parentInstanceMappingID)
    {
        Func<StaticQuery.AggregateDataObject, IInstanceMapping> fnCreateInstanceMapping = (StaticQuery.AggregateDataObject aggObj) => {
            return _transferObjectFactory.Value.CreateInstanceMapping(dataSourceName, aggObj.GetDataObject<rminstancemapping>());
        };
        StaticQuery.IQuery finishedQuery = Select.From<rminstancemapping>().Where.Column(rminstancemapping.Columns.PARENTID).Equals.Value.EndQuery;
        return _metadataListDataAccess.GetDataObjects(dataSourceName, finishedQuery, fnCreateInstanceMapping, parentInstanceMappingID);
    }
}
