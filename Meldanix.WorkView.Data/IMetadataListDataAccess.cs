/*
 * Declares the same generic DataObject reads and writes as the database command access, plus
 * transaction support. Through ITransactionProvider it hands out an ITransactionScope per data
 * source, and Insert and Update each gain an overload taking that scope in place of a
 * DatabaseContext.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.Data
{
    internal interface IMetadataListDataAccess : ITransactionProvider
    {
        DateTime GetDatabaseTime(string dataSourceName);
        IEnumerable<T> GetRawDataObjects<T>(string dataSourceName) where T : DataObject, new();
        ICoreObjectList<TDataObjectInterface> GetDataObjects<TDataObjectInterface>(string dataSourceName, IQuery query, Func<AggregateDataObject, TDataObjectInterface> createBusinessObjectFromADO, params object[] placeholderValues) where TDataObjectInterface : class;
        ICoreObjectList<TBusinessObject> GetDataObjects<TBusinessObject, TDataObject>(string dataSourceName, Func<AggregateDataObject, TBusinessObject> createBusinessObjectFromADO, params DatabaseColumn[] sorts) where TDataObject : DataObject, new() where TBusinessObject : class;
        TDataObjectInterface FromID<TDataObjectInterface, TDataObject>(string dataSourceName, long id, Func<TDataObject, TDataObjectInterface> fnCreateBusinessObject) where TDataObject : DataObject, new();
        void Insert<T>(IDataObjectContainer<T> objectContainer) where T : DataObject;
        void Insert<T>(string dataSourceName, T dObj) where T : DataObject;
        /// <summary>
        /// Scoped overloads pair with ObtainTransactionScope; the scope exposes Commit and is
        /// IDisposable, so a using block can release it.
        /// </summary>
        void Insert<T>(ITransactionScope scope, T dObj) where T : DataObject;
        long Update<T>(IDataObjectContainer<T> objectContainer) where T : DataObject;
        long Update<T>(string dataSourceName, T dObj) where T : DataObject;
        long Update<T>(ITransactionScope scope, T dObj) where T : DataObject;
        /// <summary>
        /// Delete returns a bool. The id and object overloads require a DataObject type with a
        /// parameterless constructor, while the container overload does not.
        /// </summary>
        bool Delete<T>(IDataObjectContainer<T> objectContainer) where T : DataObject;
        bool Delete<T>(string dataSourceName, long id) where T : DataObject, new();
        bool Delete<T>(string dataSourceName, T dataObject) where T : DataObject, new();
    }
}
