/*
 * Runs generic list, lookup, insert, update and delete operations on metadata tables for other
 * data-access classes. Query results come back as AggregateDataObject rows, which caller-supplied
 * delegates turn into business objects. Writes come in three shapes. A container supplies a data
 * source name and a copy of its data object. A data source name gets a new unscoped data
 * operation. A transaction scope supplies its own data operation, so the write joins that
 * transaction.
 */
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.WorkView.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Data
{
  public class MetadataListDataAccess : DataAccessBase, IMetadataListDataAccess, ITransactionProvider
  {  
    private readonly IDataObjectHelper _dataObjectHelper;

    protected IDataObjectHelper DataObjectHelper => _dataObjectHelper;

    public MetadataListDataAccess(IDataObjectHelper dataObjectHelper)
    {
      Guard.VerifyArgumentNotNull(dataObjectHelper, "dataObjectHelper");
      _dataObjectHelper = dataObjectHelper;
    }


    /// <summary>
    /// Placeholder values fill the query's value slots in order. Each returned row is converted by
    /// the delegate, and no rows give an empty list.
    /// </summary>
    public ICoreObjectList<TDataObjectInterface> GetDataObjects<TDataObjectInterface>(
      string dataSourceName,
      IQuery query,
      Func<AggregateDataObject, TDataObjectInterface> createBusinessObjectFromADO,
      params object[] placeholderValues) where TDataObjectInterface : class       
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      var list = new CoreObjectList<TDataObjectInterface>();
      DataOperation dOp = NewUnscopedDataOperation(dataSourceName);

      foreach (var ado in query.ExecuteList(dOp, placeholderValues))
      {
        list.Add(createBusinessObjectFromADO(ado));
      }

      return list;
    }

    public ICoreObjectList<TBusinessObject> GetDataObjects<TBusinessObject, TDataObject>(
      string dataSourceName,
      Func<AggregateDataObject, TBusinessObject> createBusinessObjectFromADO,
      params DatabaseColumn[] sorts) 
        where TBusinessObject : class 
        where TDataObject : DataObject, new()
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      var fromOp = Select.From<TDataObject>();
      IQuery query = null;

      // Sorts are chained in array order, all ascending: with sorts [A, B] the query orders by A,
      // then by B. A null or empty array leaves the query unsorted.
      if (sorts != null && sorts.Count() > 0)
      {
        var firstSort = fromOp.OrderAscendingBy.Column(sorts[0]);
        for(int i = 1; i < sorts.Count(); i++)
        {
          firstSort = firstSort.OrderAscendingBy.Column(sorts[i]);
        }
        query = firstSort.EndQuery;
      }
      else
      {
        query = fromOp.EndQuery;
      }

      // No placeholder values are passed, since the query built here has no Where clause with
      // value slots.
      return GetDataObjects(dataSourceName,
                            query,
                            createBusinessObjectFromADO);
    }

    public void Insert<T>(IDataObjectContainer<T> objectContainer) where T : DataObject
    {
      Guard.VerifyArgumentNotNull(objectContainer, "objectContainer");
      string dataSourceName = objectContainer.DataSourceName;
      // The copy, not the container's own data object, is what gets inserted.
      T dObj = objectContainer.GetDataObjectCopy();
      Insert(dataSourceName, dObj);
    }

    public void Insert<T>(string dataSourceName, T dObj) where T : DataObject
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Insert(NewUnscopedDataOperation(dataSourceName), dObj);
    }

    /// <summary>
    /// The scope's data operation is used, so the insert commits or not together with the rest of
    /// that scope's work.
    /// </summary>
    public void Insert<T>(ITransactionScope scope, T dObj) where T : DataObject
    {
      Insert(scope.GetScopedDataOperation(), dObj);
    }

    private void Insert<T>(DataOperation dOp, T dObj) where T : DataObject
    {
      Guard.VerifyArgumentNotNull(dObj, nameof(dObj));
      dOp.Insert(dObj);
    }

    public long Update<T>(IDataObjectContainer<T> objectContainer) where T : DataObject
    {
      string dataSourceName = objectContainer.DataSourceName;
      T dObj = objectContainer.GetDataObjectCopy();
      return Update(dataSourceName, dObj);
    }

    /// <summary>
    /// The returned long is whatever the unscoped operation's Update reports.
    /// </summary>
    public long Update<T>(string dataSourceName, T dObj) where T : DataObject
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      Guard.VerifyArgumentNotNull(dObj, nameof(dObj));

      return NewUnscopedDataOperation(dataSourceName).Update(dObj);
    }

    public long Update<T>(ITransactionScope scope, T dObj) where T : DataObject
    {
      return Update(scope.GetScopedDataOperation(), dObj);
    }

    private long Update<T>(DataOperation dOp, T dObj) where T : DataObject
    {
      Guard.VerifyArgumentNotNull(dObj, nameof(dObj));
      return dOp.Update(dObj);
    }

    public bool Delete<T>(IDataObjectContainer<T> objectContainer) where T : DataObject
    {
      Guard.VerifyArgumentNotNull(objectContainer, "objectContainer");
      string dataSourceName = objectContainer.DataSourceName;
      T dObj = objectContainer.GetDataObjectCopy();
      return NewUnscopedDataOperation(dataSourceName).Delete(dObj);
    }

    /// <summary>
    /// Deletes by the type's integer primary key column, filling the single value slot with id.
    /// Returns true when at least one row was affected.
    /// </summary>
    public bool Delete<T>(string dataSourceName, long id) where T : DataObject, new()
    {
      var primaryKeyColumn = WorkViewUtility.GetPrimaryIntegerKeyColumn<T>();
      IModifierQuery<T> query = Meldanix.Data.Delete<T>.Where.Column(primaryKeyColumn).Equals.Value.EndQuery;
      DataOperation dOp = NewUnscopedDataOperation(dataSourceName);
      return query.Execute(dOp, id) > 0;
    }

    public TDataObjectInterface FromID<TDataObjectInterface, TDataObject>(
      string dataSourceName,
      long id,
      Func<TDataObject, TDataObjectInterface> fnCreateBusinessObject)
      where TDataObject : DataObject, new()
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
      var primaryKeyColumn = WorkViewUtility.GetPrimaryIntegerKeyColumn<TDataObject>();

      // The single value slot is filled with id. When no row matches, the default of
      // TDataObjectInterface is returned, which is null for reference types.
      IQuery query = Select.From<TDataObject>().Where.Column(primaryKeyColumn).Equals.Value.EndQuery;
      DataOperation dOp = NewUnscopedDataOperation(dataSourceName);
      AggregateDataObject ado = query.Execute(dOp, id);

      if (ado == null)
      {
        return default(TDataObjectInterface);  // Return null if not found
      }

      TDataObject dObj = ado.GetDataObject<TDataObject>();
      return fnCreateBusinessObject(dObj);
    }

    public System.Collections.Generic.IEnumerable<T> GetRawDataObjects<T>(string dataSourceName) where T : DataObject, new()
    {
      Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

      IQuery query = Select.From<T>().EndQuery;
      DataOperation dOp = NewUnscopedDataOperation(dataSourceName);

      // Conversion to T goes through a LINQ projection, so each row becomes a data object only as
      // the result is enumerated.
      return query.ExecuteList(dOp).Select(o => o.GetDataObject<T>());
    }
    /// <summary>
    /// Unlike the id overload, the data object itself is handed to the operation's Delete.
    /// </summary>
    public bool Delete<T>(string dataSourceName, T dataObject) where T : DataObject, new()
    {
      return NewUnscopedDataOperation(dataSourceName).Delete(dataObject);
    }
  }
}
