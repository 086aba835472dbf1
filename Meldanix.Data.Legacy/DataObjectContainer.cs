/*
 * Wraps one DataObject so that a legacy container can stand in for it. IsNew, IsDirty and Load all
 * act on that wrapped object held in _dataObject, and the internal baseDataObject property lets
 * the legacy query helpers set it directly by reflection. The generic subclass creates or accepts
 * a typed object and passes it to insert, update and delete delegates supplied by the caller.
 */
using Meldanix.Data;
using System;
using System.Linq.Expressions;

namespace Meldanix.Data.Legacy
{
  [Serializable]
  [Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
  public abstract class DataObjectContainerBase : IDataState, IDataLoadable
  {
    /// <summary>
    /// The one wrapped object that every member reads or writes; member access through it fails
    /// with NullReferenceException while it is null.
    /// </summary>
    private DataObject _dataObject;

    /// <summary>
    /// Internal setter used by the ConvertTo and ExecuteAs helpers to place the loader's current
    /// object before loading; the typed dataObject property in the subclass also goes through it.
    /// </summary>
    internal DataObject baseDataObject
    {
      get { return _dataObject; }
      set { _dataObject = value; }
    }

    /// <summary>
    /// Each data operation hands the wrapped object to a delegate from the caller and returns the
    /// delegate's result unchanged.
    /// </summary>
    internal abstract bool InsertDataOperation(Func<DataObject, bool> op);

    internal abstract bool DeleteDataOperation(Func<DataObject, object, bool> op, object whereClause);

    /// <summary>
    /// The where clause and set columns are passed through untouched; the returned long is whatever
    /// the delegate returns.
    /// </summary>
    internal abstract long UpdateDataOperation(Func<DataObject, object, string[], long> op, object whereClause, string[] setColumns);

    [Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
    public virtual void Load(IDataObjectLoader loader)
    {
      // An ADOLoader supplies the whole data object, which replaces the wrapped one. Other loaders
      // fill the existing wrapped object, so it must not be null for them: the legacy data
      // operations' loader (Basic) fills it as a Single one does, and the container's own virtual
      // columns after. Any other LoaderType is ignored.
      var sadLoader = loader as StaticQueryExt.ADOLoader;
      // This test has to come before the switch, because ADOLoader reports LoaderType Single and
      // would otherwise take the Single path.
      if (sadLoader != null)
      {
        _dataObject = sadLoader.Current;
      }
      else
      {
        switch (loader.LoaderType)
        {
          case DataObjectLoaderType.Single:
          case DataObjectLoaderType.Basic:
            _dataObject.Load(loader);
            break;

          case DataObjectLoaderType.Multiple:
            loader.Load(_dataObject);
            break;
        }
      }
    }

    [Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
    public virtual bool IsNew
    {
      get
      {
        return _dataObject.IsNew;
      }
      set
      {
        _dataObject.IsNew = value;
      }
    }

    [Obsolete("This class is deprecated. Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
    public virtual bool IsDirty
    {
      get
      {
        return _dataObject.IsDirty;
      }
      set
      {
        _dataObject.IsDirty = value;
      }
    }
  }

  [Serializable]
  [Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
  public class DataObjectContainer<T> : DataObjectContainerBase, IDataObjectContainer<T> where T : DataObject, new()
  {
    /// <summary>
    /// Typed view of the same field; the cast throws InvalidCastException if baseDataObject was set
    /// to a DataObject that is not a T.
    /// </summary>
    protected internal T dataObject
    {
      get { return (T)baseDataObject; }
      set { this.baseDataObject = value; }
    }

    [Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
    T IDataObjectContainer<T>.DataObject
    {
      get { return (T)baseDataObject; }
    }

    [Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
    public DataObjectContainer()
    {
      // Starts with a fresh T so that the flags and operations work before any Load.
      dataObject = new T();
    }

    [Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
    protected DataObjectContainer(T initializedDataObject)
    {
      // Rejecting null here means this constructor never leaves the wrapped object null.
      if (initializedDataObject == null)
      {
        throw new NullReferenceException("Cannot assign an uninitialized DataObject");
      }
      dataObject = initializedDataObject;
    }

    [Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
    internal override bool InsertDataOperation(Func<DataObject, bool> ddo)
    {
      return ddo(dataObject);
    }

    [Obsolete("This class is deprecated.  Refer to AggregateDataObject in Meldanix.Data for corresponding functionality.")]
    internal override long UpdateDataOperation(Func<DataObject, object, string[], long> ddo, object whereClause, string[] setColumns)
    {
      return ddo(dataObject, whereClause, setColumns);
    }

    internal override bool DeleteDataOperation(Func<DataObject, object, bool> ddo, object whereClause)
    {
      return ddo(dataObject, whereClause);
    }
  }
}
