/*
 * Declares generic database operations over DataObject types. It reads the database clock and
 * loads raw rows, or business objects built by caller-supplied factory delegates. It also looks up
 * a single row by id. Insert, update and delete are addressed by a data source name or an object
 * container, and insert can also take a DatabaseContext.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;

namespace Meldanix.WorkView.Data
{
    internal interface IDBCommandDataAccess
    {
        DateTime GetDatabaseTime(string dataSourceName);
        IEnumerable<T> GetRawDataObjects<T>(string dataSourceName) where T : DataObject, new();
        /// <summary>
        /// Each AggregateDataObject the query yields is turned into a returned item by the given
        /// delegate; placeholderValues is a params array, so a call may pass none.
        /// </summary>
        ICoreObjectList<TDataObjectInterface> GetDataObjects<TDataObjectInterface>(string dataSourceName, IQuery query, Func<AggregateDataObject, TDataObjectInterface> createBusinessObjectFromADO, params object[] placeholderValues) where TDataObjectInterface : class;
        /// <summary>
        /// Rows come from the TDataObject type rather than a query, and each result is built by the
        /// delegate; with no columns passed, the sorts array is empty.
        /// </summary>
        ICoreObjectList<TBusinessObject> GetDataObjects<TBusinessObject, TDataObject>(string dataSourceName, Func<AggregateDataObject, TBusinessObject> createBusinessObjectFromADO, params DatabaseColumn[] sorts) where TDataObject : DataObject, new() where TBusinessObject : class;
        TDataObjectInterface FromID<TDataObjectInterface, TDataObject>(string dataSourceName, long id, Func<TDataObject, TDataObjectInterface> fnCreateBusinessObject) where TDataObject : DataObject, new();
        void Insert<T>(IDataObjectContainer<T> objectContainer) where T : DataObject;
        void Insert<T>(string dataSourceName, T dObj) where T : DataObject;
        void Insert<T>(DatabaseContext scope, T dObj) where T : DataObject;
        /// <summary>
        /// Update overloads return a long, whereas Insert returns nothing and Delete returns a
        /// bool.
        /// </summary>
        long Update<T>(IDataObjectContainer<T> objectContainer) where T : DataObject;
        long Update<T>(string dataSourceName, T dObj) where T : DataObject;
        bool Delete<T>(IDataObjectContainer<T> objectContainer) where T : DataObject;
        bool Delete<T>(string dataSourceName, long id) where T : DataObject, new();
        bool Delete<T>(string dataSourceName, T dataObject) where T : DataObject, new();
    }
}
