/*
 * Replays an already-built list of ODBC external filter results through the QueryResultsCursor
 * pipeline by overriding only the step that yields the next row. The base batching, bulk-read and
 * enrichment logic calls getNextGDO repeatedly, and this override fixes each row's composite-key
 * object ID before returning it.
 */
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using System;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// OdbcExternalQueryResultsCursor.
    /// 
    /// Class that uses QueryResultsCursor to return ODBC external Filter queries as a GenericDataObjectList. Is not a full encapsulation of the query results.
    /// </summary>
    internal class OdbcExternalQueryResultsCursor : QueryResultsCursor
    {
        #region Private Properties

        /// <summary>
        /// The base is given null rows, which it treats as empty, so this list is the cursor's only
        /// row source.
        /// </summary>
        private GenericDataObjectList _internalOdbcExternalQueryResults;
        /// <summary>
        /// Starts at -1 because getNextGDO increments before reading, so the first call reads index
        /// 0.
        /// </summary>
        int _index = -1;

        #endregion

        #region Constructors

        public OdbcExternalQueryResultsCursor( ISession session,
                                                GenericDataObjectList internalResults,
                                                IFilter filter,
                                                IClass wvClass,
                                                long baseClassId,
                                                IFilterQuery filterQuery,
                                                IDataObjectHelperPrivate dataObjectHelper )
        : base ( session, 
                 null, 
                 filter, 
                 wvClass, 
                 filterQuery, 
                 dataObjectHelper )
        {
            _internalOdbcExternalQueryResults = internalResults;
            this.BaseClassId = baseClassId;
        }

        #endregion

        #region Public Methods
        protected override GenericDataObject getNextGDO()
        {
            if ( _internalOdbcExternalQueryResults == null )
                throw new Exception( "Internal Odbc external query results is null!" );

            _index++;

            // Past the end, null is returned, which stops the base read loop; later calls keep
            // returning null.
            if ( _index >= _internalOdbcExternalQueryResults.Count )
            {
                return null;
            }

            GenericDataObject gdo = _internalOdbcExternalQueryResults[ _index ];
            fixGDOForCompositeKeyID( gdo );
            
            return gdo;
        }

        #endregion
    }
}
