/*
 * Exposes filter query results as a forward-only cursor: rows are read one at a time or in
 * fixed-size batches, and each is produced on demand from the current index by the aggregate
 * adapter. Single reads and bulk reads both funnel into getNextGenericDataObjects, which pulls
 * rows through the overridable getNextGDO and then enriches the whole batch with external data,
 * ODBC SQL Server number conversion, transient values and composite-key IDs. A shared index
 * advances with every read, so results can be walked only once. After SetupBulkReads is called,
 * the cursor is in bulk mode and the single-item readers throw.
 */
using System;
using System.Collections.Generic;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Internal;
using System.Linq;
using Meldanix.Data.Database;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// QueryResultsCursor
    /// 
    /// Class that can be returned as part of the results of performing a 
    /// query against a Filter.  Is not a full encapsulation of the query results,
    /// rather it operates like a cursor that can be used to retrieve the query
    /// results one at a time, or in a batch.  This allows for the retrieval of very
    /// large result sets but not needing to keep the complete result set in memory 
    /// while working with it.  While you can iterate over the results like you can
    /// with QueryResults, you can really only do that iteration once.
    /// </summary>
    internal class QueryResultsCursor : QueryResults, IQueryResultsCursor
    {
        #region Private Properties

        /// <summary>
        /// Only its Count is read here, to bound the index; the adapter builds each row from
        /// dynamicQuery, _tableDef and the index rather than from the list items.
        /// </summary>
        private List<AggregateDataObject> _internalQueryResults;
        /// <summary>
        /// Position of the next row, shared by getNextGDO and getNextValue, so raw reads and object
        /// reads advance the same cursor.
        /// </summary>
        private int _aggObjIndex = 0;
        private readonly IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Stays null when there is no dynamicQuery at construction, and is then passed as null to
        /// the adapter and to each new GenericDataObject.
        /// </summary>
        private TableDefinition _tableDef;
        private readonly IAggregateToGenericDataObjectAdapter _aggregateToGenericDataObjectAdapter;
        /// <summary>
        /// -1 marks non-bulk mode; SetupBulkReads sets a positive size, and nothing in this class
        /// sets it back.
        /// </summary>
        private long _batchSize = -1;
        /// <summary>
        /// Read position inside _batchGDOList, kept as a long and cast to int on access.
        /// </summary>
        private long _nextBatchIndex = 0;
        /// <summary>
        /// Current bulk batch; a batch shorter than _batchSize shows the source has run out.
        /// </summary>
        private GenericDataObjectList _batchGDOList;

        #endregion

        #region Constructors

        public QueryResultsCursor( ISession session, 
                                   IEnumerable<AggregateDataObject> internalResults, 
                                   IFilter filter, 
                                   IClass wvClass,
                                   IFilterQuery filterQuery,
                                   IDataObjectHelperPrivate dataObjectHelper )
        : base( dataObjectHelper, session, filter, wvClass,  new GenericDataObjectList(), filterQuery )
        {
            _dataObjectHelper = dataObjectHelper;
            _aggregateToGenericDataObjectAdapter = dataObjectHelper.ServiceAccessPrivate.AggregateToGenericDataObjectAdapter;

            // If a null list was passed in, treat like an empty list rather than throwing an NPE
            if( internalResults == null )
                internalResults = Enumerable.Empty<AggregateDataObject>();

            _internalQueryResults = new List<AggregateDataObject>( internalResults );

            if( this.dynamicQuery != null )
            {
                // The column layout is computed once and reused for every row this cursor builds.
                _tableDef = _aggregateToGenericDataObjectAdapter.InitTableDefinition( dataObjectHelper, this.dynamicQuery );
            }

        }

        public QueryResultsCursor( ISession session, 
                                   IEnumerable<AggregateDataObject> internalResults, 
                                   IFilter filter, 
                                   IClass wvClass, 
                                   long baseClassId, 
                                   IFilterQuery filterQuery,
                                   IDataObjectHelperPrivate dataObjectHelper )
        :this( session, internalResults, filter, wvClass, filterQuery, dataObjectHelper )
        {
            // Runs after the chained constructor, so the table definition is already built when
            // BaseClassId is set.
            this.BaseClassId = baseClassId;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Wraps the next object from GetNextGenericDataObject as view data for WVClass; returns
        /// null once the rows are exhausted.
        /// </summary>
        public IViewData GetNextViewData()
        {
            if ( this._batchSize != -1 )
            {
                throw new Exception( "GetNextBulkViewData must be used after SetupBulkReads has been called" );
            }
            IViewData viewData = null;
            GenericDataObject gdo = GetNextGenericDataObject();    
            if ( gdo != null )
            {
                viewData = _dataObjectHelper.ProviderAccess.ViewDataProvider.CreateViewData( this.Session, this.WVClass, gdo, null);
            }
            return viewData;
        }

        /// <summary>
        /// Reads a batch of one through GetNextGenericDataObjects, so a single row gets the same
        /// external-data, conversion, transient and composite-key processing as a batch.
        /// </summary>
        public GenericDataObject GetNextGenericDataObject()
        {
            if ( this._batchSize != -1 )
            {
                throw new Exception( "GetNextBulkGenericDataObject must be used after SetupBulkReads has been called" );
            }
            else
            {
                var gdos = GetNextGenericDataObjects( 1 );
                if ( gdos.Count != 0 )
                    return gdos[ 0 ];
            }
            return null;
        }

        /// <summary>
        /// Returns the adapter's column/value dictionary without building a GenericDataObject or
        /// running any batch enrichment, while still advancing the shared index.
        /// </summary>
        public Dictionary<string, object> GetNextRawValue( )
        {
            if ( this._batchSize != -1 )
            {
                throw new Exception( "GetNextRawGenericDataObject cannot be used after SetupBulkReads has been called" );
            }
            return getNextValue();
        }

        /// <summary>
        /// Builds one row by copying each key/value from the adapter's dictionary into a new object
        /// on _tableDef, then advances the index; returns null once the index reaches the row
        /// count. Subclasses override this to supply rows from elsewhere.
        /// </summary>
        protected virtual GenericDataObject getNextGDO()
        {
            GenericDataObject retVal = null;

            if ( _internalQueryResults == null )
                throw new Exception( "Internal query results is null!" );

            if ( this._aggObjIndex >= this._internalQueryResults.Count)
            {
                return null;
            }

            Dictionary<string,object> aggRow = _aggregateToGenericDataObjectAdapter.AggregateToGenericDataObject( dynamicQuery,
                                                                                                                  _tableDef,
                                                                                                                  _aggObjIndex );

            // Now create the actual GenericDataObject to return and populate it
            retVal = new GenericDataObject( _tableDef );
            foreach( var kvp in aggRow )
            {
                retVal[ kvp.Key ] = kvp.Value;
            }

            this._aggObjIndex ++;

            return retVal;
        }

        /// <summary>
        /// Same bounds check and index advance as getNextGDO, but returns the adapter's dictionary
        /// itself.
        /// </summary>
        protected virtual Dictionary<string, object> getNextValue()
        {
            if ( _internalQueryResults == null )
                throw new Exception( "Internal query results is null!" );

            if ( this._aggObjIndex >= this._internalQueryResults.Count)
            {
                return null;
            }

            Dictionary<string,object> aggRow = _aggregateToGenericDataObjectAdapter.AggregateToGenericDataObject( dynamicQuery,
                                                                                                                  _tableDef,
                                                                                                                  _aggObjIndex );

            this._aggObjIndex ++;

            return aggRow;
        }

        /// <summary>
        /// Public entry that refuses bulk mode; bulk reads call the private overload directly.
        /// </summary>
        public GenericDataObjectList GetNextGenericDataObjects( long maxResults )
        {
            if ( this._batchSize != -1 )
            {
                throw new Exception( "Calling GetNextGenericDataObject cannot be used after SetupBulkReads has been called" );
            }
            else
            {
                return getNextGenericDataObjects( maxResults );
            }

        }

        /// <summary>
        /// Pulls up to maxResults rows and post-processes them as a group; a maxResults of zero or
        /// less yields an empty list, and an empty list skips all enrichment. Example: maxResults 5
        /// with 3 rows left returns 3, and the next call returns none.
        /// </summary>
        private GenericDataObjectList getNextGenericDataObjects(long maxResults)
        {
            GenericDataObjectList retList = new GenericDataObjectList();

            // Stops at the first null, which is how getNextGDO signals the end.
            for ( int retListCount = 0; retListCount < maxResults; retListCount++ )
            {
                GenericDataObject gdo = getNextGDO();
                if ( gdo != null )
                {
                    retList.Add( gdo );
                }
                else
                {
                    break;
                }
            }

            if ( retList.Count > 0 )
            {
                var externalDataManager = this._dataObjectHelper.ServiceAccess.ExternalDataManagerService.CreateExternalDataManager();

                externalDataManager.FillResultsWithMissingExternalData( this.Session,
                    this.FilterViewAttributes,
                    this.Filter.ID,
                    retList,
                    0,
                    long.MaxValue );

                //Obtain relevant info to check if data is OBQ external.

                var sourceName = this.Session.DataSourceName;

                // Looks up the filter's class through the session's data source; its flags decide
                // which fix-ups below apply.
                var theClass = _dataObjectHelper.ProviderAccess.ClassProvider.FromID( sourceName, this.Filter.Class.ID );

                // For ODBC external classes on SQL Server, decimal or double values in columns of
                // Number attributes are turned into long when they hold a whole number.
                if ( theClass.IsODBCExternal && OnBaseDatabase.GetDatabaseProvider( theClass.ODBCSourceName ) == DatabaseProvider.MSSQLServer )
                {
                    //Gather relevant filter view attributes

                    var FilterViewAttributesDict = new Dictionary<string, AttributeType>();

                    foreach ( var FilterViewAttribute in FilterViewAttributes )
                    {
                        // Keys take the column form "_" plus the data address; Add throws if two
                        // view attributes share a data address.
                        FilterViewAttributesDict.Add( "_" + FilterViewAttribute.DataAddress, FilterViewAttribute.AttributeType );
                    }

                    // "_1" is the column where fixGDOForCompositeKeyID reads and writes object
                    // IDs, so it is converted too; indexer assignment avoids a throw if an
                    // attribute already maps to it.
                    FilterViewAttributesDict[ "_1" ] = AttributeType.Number;

                    foreach ( var gdo in retList )
                    {
                        // ToArray snapshots the column names because values are reassigned inside
                        // the loop.
                        foreach ( var column in gdo.ColumnNames.ToArray() )
                        {
                            //Account for values that are of interest (Numerics stored as Doubles)

                            var columnValue = gdo[ column ];

                            if ( columnValue is decimal || columnValue is double )
                            {
                                if ( FilterViewAttributesDict.TryGetValue( column, out AttributeType attributeType ) )
                                {
                                    if ( attributeType == AttributeType.Number )
                                    {
                                        long numberAttributeLongVal = 0;

                                        // Conversion goes through the string form: a double 7.0
                                        // prints as "7" and becomes 7L, while 7.5 prints as "7.5",
                                        // fails to parse and stays a double; a decimal keeps its
                                        // scale, so 7.00m prints "7.00" and also stays.
                                        if ( long.TryParse( columnValue.ToString(), out numberAttributeLongVal ) )
                                        {
                                            gdo[ column ] = numberAttributeLongVal;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
                // Transient values are resolved only when the base reports addresses that need
                // them, with one resolver per batch and this cursor as its source context.
                if (this.TransientRequiredAddresses != null)
                {
                    ITransientResolver transientResolver = this._dataObjectHelper.TransientResolverFactory.CreateTransientResolver(this.Session, this.Filter.Class, retList);
                    transientResolver.SetSourceContext(this);
                    foreach (GenericDataObject gdo in retList)
                    {
                        transientResolver.ResolveAllTransientValues(gdo);
                    }
                }

                // Reuses the class looked up above; object IDs for the whole batch are rewritten
                // only for an external class with a composite key whose object ID was requested.
                if ( theClass.IsExternal && theClass.HasCompositeKey && this.ObjectIDIsRequested )
                {
                    this._dataObjectHelper.ServiceAccess.CompositeKeyService.FixGDOListForCompositeKeyIDs( this.Session,
                        theClass,
                        retList );
                }
            }

            return retList;
        }

        /// <summary>
        /// Enters bulk mode and fetches the first batch at once; calling it again replaces the
        /// current batch, so unread rows of the old one are not returned.
        /// </summary>
        public void SetupBulkReads( long count )
        {
            if ( count <= 0 )
            {
                throw new Exception( "Count must be a number greater than zero" );
            }

            this._batchSize = count;
            this._batchGDOList = getNextGenericDataObjects( count );
            this._nextBatchIndex = 0;
        }

        public GenericDataObject GetNextBulkGenericDataObject()
        {
            if ( this._batchSize == -1 )
            {
                throw new Exception( "GetNextBulkGenericDataObject cannot be called until after an initial call to SetupBulkReads" );
            }

            // Batch used up: a batch shorter than _batchSize means the source ended, so null is
            // returned without another fetch. Example with size 3 and 7 rows: batches of 3, 3 and
            // 1, and the 1-row batch ends the reads; with 6 rows a third fetch returns 0 rows and
            // also ends them.
            if ( this._nextBatchIndex >= this._batchGDOList.Count )
            {
                if ( this._batchGDOList.Count < this._batchSize )
                {
                    return null;
                }
                this._batchGDOList = getNextGenericDataObjects( this._batchSize );
                if ( this._batchGDOList.Count == 0 )
                {
                    return null;
                }
                this._nextBatchIndex = 0;
            }

            // Post-increment returns the current item and moves the position on in one step.
            return this._batchGDOList[ (int)this._nextBatchIndex++ ];
        }

        /// <summary>
        /// Has no bulk-mode check of its own; GetNextBulkGenericDataObject throws when
        /// SetupBulkReads has not been called.
        /// </summary>
        public IViewData GetNextBulkViewData()
        {
            IViewData viewData = null;
            GenericDataObject gdo = this.GetNextBulkGenericDataObject();
            if ( gdo != null )
            {
                viewData = _dataObjectHelper.ProviderAccess.ViewDataProvider.CreateViewData( this.Session, this.WVClass, gdo, null );
            }
            return viewData;
        }

        /// <summary>
        /// Gives composite-key rows an object ID when one was requested: if "_1" does not parse to
        /// a nonzero number, an ID is fetched or created from the composite key mash built from the
        /// class and the row, then written back to "_1".
        /// </summary>
        protected void fixGDOForCompositeKeyID( GenericDataObject gdo )
        {
            if ( this.ObjectIDIsRequested && this.WVClass.HasCompositeKey )
            {
                long theID = 0;
                // TryParse leaves theID at 0 on failure, so a non-numeric value takes the same
                // path as a zero ID.
                long.TryParse( gdo[ "_1" ].ToString(), out theID );

                if ( theID == 0 )
                {
                    var compositeKeyService = this._dataObjectHelper.ServiceAccess.CompositeKeyService;
                    theID = compositeKeyService.GetOrCreateExternalObjectBaseID( this.Session,
                        this.WVClass,
                        compositeKeyService.CreateCompositeKeyMash( this.WVClass, gdo ) );
                    gdo[ "_1" ] = theID;
                }
            }
        }

        #endregion
    }
}
