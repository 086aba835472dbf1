using Meldanix.Data;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Services;
using Meldanix.Common.Core;
using System;
using System.Collections.Generic;
using System.Data;
using MeldanixConvert = Meldanix.Common.Utility.Convert;

namespace Meldanix.Core.CentralServer
{
    using WorkView = Meldanix.WorkView;

    /// <summary>
    /// Allows WorkView data (which is a type of namespaced data) to be loaded into model object instances that 
    /// load data using the IDataObjectLoader interface. This is essentially an implementation of the DataReader over
    /// WorkView data that is being enumerated rather than handling items by id (using the GetValue() methods). Thus values
    /// are served from the current item as the stream is read for the loader.
    /// </summary>
    public sealed class WorkViewDataObjectLoader : IDataObjectLoader, IDataResult
    {
        /// <summary>
        /// When this is not null, every row is read from the related object at this address instead
        /// of from the row's own object.
        /// </summary>
        private readonly string _dottedAddressForRelatedObject;
        private readonly IEnumerator<WorkView.IViewData> _enumerator;
        /// <summary>
        /// Stays null until Read returns true, and is reset to null on every Read. Calling GetValue
        /// before the first successful Read, or after the end, throws NullReferenceException.
        /// </summary>
        private WorkView.IObject _current;

        /// <summary>Instantiate a WorkViewDataObjectLoader.</summary>
        /// <param name="results">The query results to store in the loader.</param>
        /// <param name="dottedAddressForRelatedObject">Dotted address for the related object. IF included, the loader
        /// will use the related object as the primary object for GetValue calls.</param>
        public WorkViewDataObjectLoader(WorkView.IQueryResults results, string dottedAddressForRelatedObject = null)
        {
            _dottedAddressForRelatedObject = dottedAddressForRelatedObject;
            // The query results are enumerated once, forward only, so a loader cannot be rewound
            // or reused.
            _enumerator = results.GetEnumerator();
        }

        /// <summary>Loads the specified dataobject using the _enumerator for an results instead of a data reader.</summary>
        /// <param name="dataObject">The data object.</param>
        public void Load<T>(T dataObject) where T : class
        {
            // The constraint on T is only 'class', so a type that does not implement IDataLoadable
            // is rejected at run time rather than at compile time.
            var ldr = dataObject as IDataLoadable;
            if (ldr == null)
            {
                throw new ArgumentException(string.Format("Parameter of type '{0}' does not implement IDataLoadable", typeof(T).Name));
            }
            ldr.Load(this);
        }

        /// <summary>Gets the value</summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>The value for the attribute specified. If the attribute doesn't exist, is null returns null. WorkView object of nodata will return null.</returns>
        public object GetValue(DatabaseColumn columnName)
        {
            // Column names are used as attribute names on the current object, and only lookup by
            // name is supported.
            WorkView.IAttributeValue attValue = _current.GetAttributeValue((string)columnName);
            object ret = null;
            // An attribute that is missing and an attribute with no data both read as null, so
            // callers cannot tell them apart.
            if (attValue != null)
            {
                ret = attValue.Value;
            }
            return ret;
        }

        // Unused implementation. NamespacedDataObjectLoader currently asserts it's not using column ordinals.
        public object GetValue(int ordinal)
        {
            throw new NotImplementedException();
        }

        // Unused implementation. NamespacedDataObjectLoader currently asserts it's not using column ordinals.
        public string GetName(int ordinal)
        {
            throw new NotImplementedException();
        }

        /// <summary>Gets the number of fields currently being returned.</summary>
        /// <value>The field count.</value>
        public int FieldCount { get; private set; }

        public IEnumerable<DatabaseColumn> Fields
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>Reads this instance.</summary>
        /// <returns>True if there is more data available, false otherwise.</returns>
        public bool Read()
        {
            bool ret;
            // Cleared first so that a stale object from the previous row is never served once the
            // enumeration is finished.
            _current = null;
            ret = _enumerator.MoveNext();
            if (ret)
            {
                if (_dottedAddressForRelatedObject != null)
                {
                    // GetRelatedObject may return null when the relation is empty. Read still
                    // returns true in that case, and the next GetValue would then throw.
                    _current = _enumerator.Current.GetObject().GetRelatedObject(_dottedAddressForRelatedObject);
                    return ret;
                }
                _current = _enumerator.Current.GetObject();
            }
            return ret;
        }

        // Methods not used as it's simulating a DataReader.
        public IDataReader DataReader { get; private set; }
        public string Prefix { private get; set; }
        public object Tag { get; private set; }
        public DataObjectLoaderType LoaderType { get; private set; }
        /// <summary>
        /// Returns null rather than an empty sequence, so a caller that enumerates it must check
        /// for null first.
        /// </summary>
        public IEnumerable<Tuple<DatabaseColumn, int>> SpecifiedColumns
        {
            get
            {
                // not used.
                return null;
            }
        }

        /// <summary>Loads the specified model given an WorkView.IClass. The filter query is configured using
        /// the specified class, and a single load method is used.</summary>
        /// <typeparam name="T">An IDataLoadable type</typeparam>
        /// <param name="session">The session.</param>
        /// <param name="c">The class to query on.</param>
        /// <returns>The loaded object.</returns>
        public static T Load<T>(Session session, WorkView.IClass c) where T : IDataLoadable, new()
        {
            WorkView.Core.FilterQuery.CreateClassFilterQueryProps createFilter = new WorkView.Core.FilterQuery.CreateClassFilterQueryProps(session, c);
            WorkView.IFilterQuery query = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(createFilter);

            return Load<T>(session, query);
        }

        /// <summary>Loads the specified data object using the FilterQuery provided. The filter query is executed using the transaction
        /// the session provided and the resulting objects are provided in a loader which loads the given data object using the results.</summary>
        ///<typeparam name="T">An IDataLoadable type</typeparam>
        /// <param name="session">The session used to get entities from WorkView.</param>
        /// <param name="query">The query to execute to retrieve from WorkView.</param>
        /// <returns>The loaded object.</returns>
        public static T Load<T>(Session session, WorkView.IFilterQuery query) where T : IDataLoadable, new()
        {
            // The query runs straight away, but rows are pulled only while the model calls Read
            // inside Load.
            var loader = new WorkViewDataObjectLoader(query.Execute(), null);
            var model = new T();
            model.Load(loader);
            return model;
        }

        /// <summary>Loads the specified model given an WorkView.IClass. The filter query is executed by passing a set of identifiers. This assumes
        /// all the id's come from the same 'id' key, and thus this method constructs a filter query to retieve the objects given that key/value.
        /// The key is passed as a paramter.</summary>
        /// <param name="session">The session.</param>
        /// <param name="c">The IClass object for which to pull objects.</param>
        /// <param name="ids">The ids of the objects to pull,</param>
        /// <param name="key">The key used to constrain on for identifying the id. This will be used for all ids. e.g. ObjID or ObjectCtlKey.ObjID.</param>
        /// <returns>The loaded model objects from the query.</returns>
        public static T Load<T>(Session session, WorkView.IClass c, IEnumerable<long> ids, string key) where T : IDataLoadable, new()
        {
            WorkView.Core.FilterQuery.CreateClassFilterQueryProps createFilter = new WorkView.Core.FilterQuery.CreateClassFilterQueryProps(session, c);
            WorkView.IFilterQuery query = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(createFilter);
            // Every id becomes an equality constraint joined with OR, so the result matches any of
            // the ids. For example, ids {5, 9} give "key = 5 OR key = 9". An empty ids sequence
            // adds no constraints.
            List<WorkView.IFilterQueryConstraintProps> constraints = new List<WorkView.IFilterQueryConstraintProps>();
            foreach (long id in ids)
            {
                // Ids are formatted with the invariant culture, so the constraint text does not
                // change with the server locale.
                constraints.Add(new WorkView.Core.FilterQuery.FilterQueryConstraintProps(key, WorkView.wvOperator.wvEqual, MeldanixConvert.ConvertToStringInvariantCulture(id), WorkView.wvConnector.wvOr, WorkView.wvGrouping.wvNone));
            }

            query.AddConstraints(constraints);
            return Load<T>(session, query);
        }

        /// <summary>Loads the specified data object given the filter query and related address. This method DOES NOT helper the session protect WorkView and nested queries
        /// while performing one query (outer) and a another within from the result of the outer query. </summary>
        /// <typeparam name="T">The IDataLoadable type's result.</typeparam>
        /// <param name="session">The session.</param>
        /// <param name="query">The query to retrieve WorkView queryable entities and perform relational traversals.</param>
        /// <param name="dottedAddressForRelatedObject">The dotted address for related object.</param>
        /// <returns>The loaded object.</returns>
        public static T LoadFromRelated<T>(Session session, WorkView.IFilterQuery query, string dottedAddressForRelatedObject) where T : IDataLoadable, new()
        {
            // The outer query's results stay open while the related objects are resolved from each
            // row.
            var loader = new WorkViewDataObjectLoader(query.Execute(), dottedAddressForRelatedObject);
            var model = new T();
            model.Load(loader);
            return model;
        }

        public void Dispose()
        {
            // nothing really to do here.
        }

        public long GetInt64(int ordinal)
        {
            throw new NotImplementedException();
        }
        
        public string GetString(int ordinal)
        {
            throw new NotImplementedException();
        }

        public double GetDouble(int ordinal)
        {
            throw new NotImplementedException();
        }

        public decimal GetDecimal(int ordinal)
        {
            throw new NotImplementedException();
        }

        public DateTime GetDateTime(int ordinal)
        {
            throw new NotImplementedException();
        }

        public int GetOrdinal(string columnName)
        {
            throw new NotImplementedException();
        }

        public DateTimeOffset GetDateTimeOffset(int ordinal)
        {
            throw new NotImplementedException();
        }
    }
}
