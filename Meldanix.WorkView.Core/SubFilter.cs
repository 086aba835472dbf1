/*
 * Wraps a sub-filter row and exposes its columns as properties, with each read and write going
 * straight to the data object. Related data, meaning the localized name, the constraints and the
 * owning filter, is fetched on every read through providers reached from the data object helper,
 * with no caching.
 */
using Schema = FenteLor;
using System;

using Meldanix.Data;
using Meldanix.Providers;
using FenteLor;
using Meldanix.WorkView.Attributes;
using Meldanix.WorkView.Internal;
using Meldanix.Common;
using Meldanix.Common.Core;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core
{
  public class SubFilter : BasicDataObjectContainer<Schema.rmsubfilter>, ISubFilter
  {
    private readonly IDataObjectHelper _dataObjectHelper;
    private IProviderAccess ProviderAccess
    {
      get { return _dataObjectHelper.ProviderAccess; }
    }
    private ILocalizedConfigItemProvider LocalizedConfigItemProvider
    {
      get { return _dataObjectHelper.LocalizedConfigItemProvider; }
    }
    #region CTOR and BrethrenCTORs
    /// <summary>
    /// Rejects a null, empty or white-space data source name and a null helper, so the
    /// provider-based properties can rely on both.
    /// </summary>
    internal SubFilter(string dataSourceName, Schema.rmsubfilter dataObject, IDataObjectHelper dataObjectHelper)
      : base(dataObject)
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
      Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
      DataSourceName = dataSourceName;
      _dataObjectHelper = dataObjectHelper;
    }
    #endregion

    #region DataSourceName implementation
    public string DataSourceName
    {
      get;
      private set;
    }
    [DatabaseColumn("subfilterid")]
    public long ID
    {
      get { return DataObject.subfilterid; }
      set { DataObject.subfilterid = value; }
    }
    [DatabaseColumn("filterid")]
    public long FilterID
    {
      get { return DataObject.filterid; }
      set { DataObject.filterid = value; }
    }
    [DatabaseColumn("parentid")]
    public long ParentID
    {
      get { return DataObject.parentid; }
      set { DataObject.parentid = value; }
    }
    [DatabaseColumn("subfiltername")]
    public string SubFilterName
    {
      get { return DataObject.subfiltername; }
      set { DataObject.subfiltername = value; }
    }
    /// <summary>
    /// Stored as a 64-bit number, and any stored value is cast to the enum without checking that it
    /// is defined.
    /// </summary>
    [DatabaseColumn("parenttype")]
    public SubFilterParentType ParentType
    {
      get { return (SubFilterParentType)DataObject.parenttype; }
      set { DataObject.parenttype = (Int64)value; }
    }
    [DatabaseColumn("sequenceid")]
    public long SequenceID
    {
      get { return DataObject.sequenceid; }
      set { DataObject.sequenceid = value; }
    }
    /// <summary>
    /// Falls back to SubFilterName when the provider returns no translation for this ID.
    /// </summary>
    public string SubFilterNameLocalized
    {
      get
      {
        var translation = LocalizedConfigItemProvider.GetLocalizedName(DataSourceName,
          ConfigurationItemType.SubFilter, ID);
        if (translation != null)
        {
          return translation.TranslatedValue;
        }
        return SubFilterName;
      }
    }

    /// <summary>
    /// Each read asks the provider again, so keep the result in a local when iterating more than
    /// once.
    /// </summary>
    public ICoreObjectList<ISubFilterConstraint> Constraints
    {
      get { return ProviderAccess.SubFilterConstraintProvider.GetSubFilterConstraints(DataSourceName, ID); }
    }
    #endregion

    /// <summary>
    /// Loaded by FilterID on each read.
    /// </summary>
    public IFilter Filter
    {
      get { return ProviderAccess.FilterProvider.FromID(DataSourceName, FilterID, false); }
    }
  }
}
