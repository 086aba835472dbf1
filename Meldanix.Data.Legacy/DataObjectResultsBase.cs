using System;
using System.Collections.Generic;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Provides the base class for performing queries of database objects.  This class can not be
    /// instanciated.  Instead, derived classes should beused.
    /// </summary>
    /// <typeparam name="T">The type of object being queried.</typeparam>
    [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
    public abstract class DataObjectResultsBase<T> : DataObjectResultsSkeleton, IEnumerable<T>, IEnumerator<T> where T : class, IDataLoadable
    {
        IDataObjectLoader _loader;

        /// <summary>
        /// The maximum number of results that the database can return.  This is appended
        /// to the search criteria as a "TOP" clause.  If it is not set to a valid number,
        /// no clause is added.
        /// </summary>
        protected int? _maxResults;

        abstract protected T createObject();

        AccessBase _accessBase;

        /// <summary>
        /// Both overloads replace any earlier loader without disposing it; the one that is current
        /// at disposal is the one that gets closed.
        /// </summary>
        internal override void Initialize(AccessBase dab, System.Data.IDataReader reader, object tag, List<DatabaseColumn> includeColumns)
        {
            Guard.VerifyArgumentNotNull(dab, nameof(dab));

            TableDefinition tableDefinition = LegacyTableDefinitionManager.GetTableDefinition<T>();
            _accessBase = dab;
            // This overload wraps the raw reader together with _maxResults, so a subclass must set
            // _maxResults before Initialize is called for the limit to take effect. The
            // IDisposableResults overload below ignores _maxResults.
            _loader = new LegacyDataObjectLoader(dab, DataReaderFactory.Create(dab.DataSourceName, reader, _maxResults), tableDefinition, tag, includeColumns);
        }

        internal override void Initialize(AccessBase dab, IDisposableResults reader, object tag, List<DatabaseColumn> includeColumns)
        {
            Guard.VerifyArgumentNotNull(dab, nameof(dab));

            TableDefinition tableDefinition = LegacyTableDefinitionManager.GetTableDefinition<T>();
            _accessBase = dab;
            _loader = new LegacyDataObjectLoader(dab, reader, tableDefinition, tag, includeColumns);
        }

        /// <summary>
        /// If <see cref="DataObject.Write{T}(DataObjectResultsSkeleton, object)"/> or
        /// <see cref="DataObject.Read{T}(DataObjectResultsSkeleton, object)"/> with a tag was supplied, then
        /// this property can be used to retrieve it within the Allow and Post load methods
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        protected object Tag
        {
            get
            {
                if (_loader != null)
                {
                    return _loader.Tag;
                }
                return null;
            }
        }

        /// <summary>
        /// Exposes the SqlDataReader used to return results in the DataObjectReader.
        /// This can be used to return data in an adhoc manner, using the performance of the 
        /// DataObject framework.  It is also commonly used to return information about a 
        /// stored procedure's execution status.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        public DataObjectResultsDataReader DataReader
        {
            get
            {
                if (_loader != null && _loader.DataReader != null)
                {
                    // A new wrapper over the same loader is returned on every access; reading
                    // through it advances the same rows this enumerator walks.
                    return new DataObjectResultsDataReader(_loader);
                }
                return null;
            }
        }

        /// <summary>
        /// Use to determine if an object shouild be excluded from the query
        /// results.  This method will be called after the object has been
        /// initialized, but before the post-load method.  If the method returns
        /// false, then the object will not be added to the results.  Returns true
        /// by default.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        protected virtual bool allowInsert(T obj)
        {
            return true;
        }

        /// <summary>
        /// Called after the object has been loaded from the database.  If false is returned,
        /// then the object will not be added to the results.  Returns true by default.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        protected virtual bool postLoad(T obj)
        {
            return true;
        }

        bool _isDisposed;

        /// <summary>
        /// Closes and disposes of the results.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes this object and it's underlying connection.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        protected virtual void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                // The loader is only disposed on an explicit Dispose call, not from a finalizer
                // path, and it is nulled so that Tag, DataReader and MoveNext report nothing
                // afterward.
                if (isDisposing && _loader != null)
                {
                    _loader.Dispose();
                    _loader = null;
                }
                _isDisposed = true;
            }
        }

        #region IEnumerable Members

        /// <summary>
        /// Returns the current instance.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        public IEnumerator<T> GetEnumerator()
        {
            // The enumerator is this instance, so results can be walked only once and two foreach
            // loops share one position.
            return this;
        }

        /// <summary>
        /// Unimplemented
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IEnumerator<T> Members

        /// <summary>
        /// The current object being viewed by the iterator.  This value
        /// must be initialized by any deriving class before it can be used.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        public virtual T Current { get; protected set; }

        /// <summary>
        /// Unimplemented
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        object System.Collections.IEnumerator.Current
        {
            get { throw new NotImplementedException("The method or operation is not implemented."); }
        }

        

        /// <summary>
        /// Advances the iterator to the next object, in the results.  Will call
        /// <see cref="D:DataObjectResultsBase.allowInsert(T)"/> and <see cref="D:DataObjectResultsBase.postLoad(T)"/>
        /// for each object being iterated over.
        /// </summary>
        /// <returns>True if more data exists (ie. _Current_ contains a valid object).</returns>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        public virtual bool MoveNext()
        {
            // Each pass of the loop consumes one row; rows rejected by allowInsert or postLoad are
            // skipped, so one call can read many rows before it returns. An empty result returns
            // false on the first Read and clears Current.
            T obj;
            // Dispose nulls the loader, so after disposal enumeration simply reports no more data
            // instead of throwing.
            if (_loader == null) return false;//already disposed
            bool hasData = true;
            // hasData keeps the last Read result, so after the loop it tells apart "an accepted
            // object was found" (true, via break) from "rows ran out" (false).
            while (hasData = _loader.Read())
            {
                obj = createObject();

                // Data-source and session state are attached before Load, so the object already
                // carries them while its columns are filled and when allowInsert and postLoad run.
                if (_accessBase != null)
                {
                    // The per-type check is made on T before any cast; the as-cast still guards
                    // objects from createObject whose runtime type differs from T.
                    if (DataObjectUtility<T>.IsDatasourceState)
                    {
                        IDatasourceState state = obj as IDatasourceState;
                        if (state != null)
                        {
                            state.DataSourceName = _accessBase.DataSourceName;
                        }
                    }
                    if (DataObjectUtility<T>.IsSessionState)
                    {
                        ISessionState sessionState = obj as ISessionState;
                        if (sessionState != null)
                        {
                            _accessBase.OnSessionAttach(sessionState);
                        }
                    }
                }

                // Load runs on every row read, including rows later rejected, so the cost of
                // loading is paid even for filtered objects.
                _loader.Load(obj);

                // Short-circuit order: postLoad is never called for an object that allowInsert
                // rejected.
                if (allowInsert(obj) && postLoad(obj))
                {
                    Current = obj;
                    break;
                }
            }

            // Current is only cleared at the end of the results; a true return always leaves the
            // newly accepted object in Current.
            if (!hasData)
            {
                Current = null;
            }
            return hasData;
        }

        #endregion

        #region IEnumerator Members


        /// <summary>
        /// Unimplemented
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        void System.Collections.IEnumerator.Reset()
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// Iterates over the next _count_ objects in the result and returns them as an IList.
        /// The object type must have a no-arg constructor.
        /// </summary>
        [Obsolete("This class is deprecated.  See DatabaseContext.ExecuteReader for corresponding functionality.")]
        public TList MoveNext<TList>(long count) where TList : IList<T>, new()
        {
            TList col = new TList();
            // count is a long but x is an int; a count of zero or less returns an empty list
            // without reading any rows.
            for (int x = 0; x < count; x++)
            {
                if (!MoveNext())
                {
                    break;
                }
                // Stops early when results run out, so the list can hold fewer than count items.
                col.Add(Current);
            }
            return col;
        }
    }
}
