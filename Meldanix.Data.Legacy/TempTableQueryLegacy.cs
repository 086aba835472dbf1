/*
 * Copies the values returned by a compiled query into a newly created table in the "dranerel"
 * schema, numbering the rows in a seqnum column, and then serves that table back as a sub-query,
 * either whole or one seqnum range at a time. The constructor creates, fills and indexes the
 * table, and AppendToTable adds more rows that continue the numbering. IncrementBatch moves a
 * window of the batch size, InlineView and Properties build a query over the current window, and
 * Reset clears the window. Dispose drops the table, after which query generation throws.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using Meldanix.Types;
using Meldanix.Data.Database;
using Meldanix.Data.DatabaseTableFactory;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Oracle;
using Meldanix.Data.SqlServer;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Data.Legacy
{
    [Obsolete( "This class has been deprecated. Refer to TempTableQuery in Meldanix.Data." )]
    public sealed class TempTableQueryLegacy : IDisposable, ISubQuery
    {
        /// <summary>
        /// Concrete subclass of DataAccessBase that lets this class get a DataOperation for the
        /// data source to run its insert statements.
        /// </summary>
        private class tempTableDataAccess : DataAccessBase
        {
            public tempTableDataAccess( string datasourceName ) : base( datasourceName ) { }
            public tempTableDataAccess( TransactionScope scope ) : base( scope ) { }
        }

        /// <summary>
        /// The 1-based seqnum where the current batch starts; it is null until the first
        /// IncrementBatch and again after Reset.
        /// </summary>
        private long? _currentIndex;
        /// <summary>
        /// Count of rows inserted so far, taken from the affected-row counts of the inserts; it is
        /// also the offset added to ROW_NUMBER, so appended rows continue the numbering.
        /// </summary>
        private long _totalRows;
        /// <summary>
        /// Rows per batch; it stays at 8000 unless SetBatchSize changes it.
        /// </summary>
        private long _batchSize = 8000;

        /// <summary>
        /// Inclusive seqnum bounds of the last query built with batching on; they are set while
        /// that query is generated, not by IncrementBatch.
        /// </summary>
        public long LowerLimit { get; private set; }
        public long UpperLimit { get; private set; }


        /// <summary>
        /// When set, generated queries select only this column instead of every column after
        /// seqnum.
        /// </summary>
        private ColumnDefinition _identifierColumn;
        private ColumnDefinition _sequenceColumn;

        private TableDefinition _tableDef;
        private DataObject _tempTable;
        private bool _isDisposed;

        private string _dataSourceName;
        private bool _disableBatching;
        private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
        private const string ORA_DATE_FORMAT = "yyyy-MM-dd HH24:mi:ss";
        private const int MAX_CREATE_ATTEMPTS = 200;


        [Obsolete( "This class has been deprecated. Refer to TempTableQuery in Meldanix.Data." )]
        public TempTableQueryLegacy( string dataSourceName, CompiledOperation cOp, string column, string columnAlias, params Object[] parameters )
        {
            Guard.VerifyArgumentNotNull( dataSourceName, "dataSourceName" );

            _dataSourceName = dataSourceName;
            DatabaseContext dbContext = new DatabaseContext( _dataSourceName );
            StringBuilder insertSql = new StringBuilder( 192 );

            // Get the appropriate database type when the user supplies the data source name:
            DatabaseProperties databaseProperties = Meldanix.Data.Database.OnBaseDatabase.GetOnBaseDatabaseProperties( _dataSourceName );
            OnBaseDatabase database = new OnBaseDatabase( databaseProperties );


            tempTableDataAccess tDA = new tempTableDataAccess( _dataSourceName );

            // Attempt to create a unique temp table; 
            // we have to handle temp names here because we may have multiple users
            // spawning temp tables of the same name simultaneously.  
            // The alternative solution (using global temp tables) is probably not better, as it ties up the metadata for processes using them.
            // If we fail 200 times, we should not keep looping/creating random table names.

            bool createdTable = false;
            // Each pass builds a fresh definition whose name comes from the current time to the
            // millisecond, so a retry only gets a different name once the clock has moved on.
            int attempts = 0;
            do
            {
                attempts++;
                _tempTable = new tempTable( false );
                _tableDef = LegacyTableDefinitionManager.GetTableDefinition<DataObject>( _tempTable );

                try
                {
                    TableFactory.CreateTable( dbContext, _tableDef );
                    createdTable = true;
                }
                catch ( Exception)
                {
                    //intentional - just a race condition
                    if ( attempts >= MAX_CREATE_ATTEMPTS )
                    {
                        throw;
                    }
                }

            } while ( !createdTable);

            // These positions follow the tempTable(false) layout, which puts seqnum first and id
            // second.
            _sequenceColumn = _tableDef.Columns[0];
            _identifierColumn = _tableDef.Columns[1];


            // Fills (seqnum, id) with seqnum set to ROW_NUMBER ordered by the alias, or by the
            // column when no alias is given, plus _totalRows, which is still 0 here, so numbering
            // starts at 1. The id value comes from a.* over the text GetDebugString returns for
            // these parameters, so the wrapped query has to yield exactly one column for this
            // insert's column count to match. The sort name goes inside double quotes after
            // QuoteIdentifier.
            insertSql.Append( "INSERT INTO dranerel." + _tableDef.TableName + " (seqnum, id) SELECT (ROW_NUMBER() OVER (ORDER BY \"" + QuoteIdentifier( columnAlias ?? column ) + "\")) + " + _totalRows.ToString() + ", a.* FROM (" + cOp.GetDebugString( databaseProperties, parameters ) + ") a" );

            // The insert's affected-row count becomes the starting row total, which IncrementBatch
            // and the batch limits are measured against.
            _totalRows = tDA.NewDataOperation().ExecuteNonQuery( new CompiledOperation( insertSql.ToString(), cOp.GetParameterInfoItems( database, parameters ) ), parameters );

            // Create the index after the load - faster to do this than pay the index maintenance costs:

            TableFactory.CreateIndex( dbContext, _tableDef.Indexes[0] );

        }

        [Obsolete( "This class has been deprecated. Refer to TempTableQuery in Meldanix.Data." )]
        public void AppendToTable( CompiledOperation cOp, string column, string columnAlias, params Object[] parameters )
        {
            tempTableDataAccess tDA = new tempTableDataAccess( _dataSourceName );
            StringBuilder insertSql = new StringBuilder( 192 );
            
            // Get the database type when the user supplies a data source name:

            DatabaseProperties databaseProperties = Meldanix.Data.Database.OnBaseDatabase.GetOnBaseDatabaseProperties( _dataSourceName );
            OnBaseDatabase database = new OnBaseDatabase( databaseProperties );

            // Builds the same statement as the constructor, but the ROW_NUMBER offset is the count
            // of rows already stored, so numbering continues: after 500 rows, the next 200 rows
            // get seqnum 501 to 700.
            insertSql.Append( "INSERT INTO dranerel." + _tableDef.TableName + " (seqnum, id) SELECT (ROW_NUMBER() OVER (ORDER BY \"" + QuoteIdentifier( columnAlias ?? column ) + "\")) + " + _totalRows.ToString() + ", a.* FROM (" + cOp.GetDebugString( databaseProperties, parameters ) + ") a" );
            // Adds to the total instead of replacing it, which keeps the next offset and the batch
            // ceiling current.
            _totalRows += tDA.NewDataOperation().ExecuteNonQuery( new CompiledOperation( insertSql.ToString(), cOp.GetParameterInfoItems( database,parameters ) ), parameters );
        }

        /// <summary>
        /// Doubles each embedded double quote so the name can sit inside a quoted identifier; for
        /// example, a"b becomes a""b, and null stays null.
        /// </summary>
        private static string QuoteIdentifier( string name )
        {
            return name == null ? null : name.Replace( "\"", "\"\"" );
        }

        /// <summary>
        /// Takes effect from the next IncrementBatch and the next generated query; the value is
        /// stored without any range check.
        /// </summary>
        internal void SetBatchSize( long batchSize )
        {
            _batchSize = batchSize;
        }

        internal long TotalRows
        {
            get { return _totalRows; }
        }

        internal TableDefinition TableDefinition
        {
            get { return _tableDef; }
        }

        /// <summary>
        /// Table definition only; it cannot be loaded as a data object. All variants live in the
        /// "dranerel" schema.
        /// </summary>
        private sealed class tempTable : DynamicDataObject
        {
            private TableDefinition _tableDef;
            /// <summary>
            /// Shared by every instance, so each layout that has a seqnum column uses this same
            /// definition as its first column.
            /// </summary>
            private static readonly ColumnDefinition _sequenceColumn = new ColumnDefinition( "seqnum", DataType.BigInt );


            internal tempTable( bool forXML = false )
            {
                string tableName;
                if ( forXML )
                {
                    // The XML layout has a single clob column named xmldata, sized to
                    // int.MaxValue, and no indexes.
                    tableName = "tempXML_" + DateTime.Now.ToString( "yyyyMMddHHmmssfff" );
                    ColumnDefinition column = new ColumnDefinition( "xmldata", DataType.Clob, int.MaxValue, null );
                    _tableDef = new TableDefinition( tableName, new ColumnDefinition[] { column }, new IndexDefinition[ 0 ], DbSpace.Default, null, "dranerel" );
                }
                else
                {
                    string prefix = "temp_";
                    // Table names come from the local clock to the millisecond, so two definitions
                    // built within the same millisecond get the same name.
                    tableName = prefix + DateTime.Now.ToString( "yyyyMMddHHmmssfff" );
                    ColumnDefinition idColumn = new ColumnDefinition( "id", DataType.BigInt );
                    // Adding 1 appends the digit to the name, so this unique index on (seqnum, id)
                    // is named after the table with a trailing 1.
                    IndexDefinition idx = new IndexDefinition( tableName + 1, new ColumnDefinition[] { _sequenceColumn, idColumn }, DbSpace.Default ) { IsUnique = true };
                    _tableDef = new TableDefinition( tableName, new ColumnDefinition[] { _sequenceColumn, idColumn }, new IndexDefinition[] { idx }, DbSpace.Default, null, "dranerel" );
                }
                
            }

            /// <summary>
            /// Builds seqnum plus one column for each supplied definition, renamed C0, C1 and so
            /// on, keeping each definition's type and length; a null or empty array throws
            /// InvalidOperationException.
            /// </summary>
            internal tempTable( ColumnDefinition[] tableColumns )
            {
                if ( tableColumns == null || tableColumns.Length == 0 )
                {
                    throw new InvalidOperationException( "Cannot create a tempTable without providing any tableColumns" );
                }

                string prefix = "temp_";
                string tableName = prefix + DateTime.Now.ToString( "yyyyMMddHHmmssfff" );

                List<IndexDefinition> indexes = new List<IndexDefinition>();
                indexes.Add( new IndexDefinition( tableName + 1, new ColumnDefinition[] { _sequenceColumn }, DbSpace.Default ) { IsUnique = true } );

                List<ColumnDefinition> columnList = new List<ColumnDefinition>( tableColumns.Length + 1 ) { _sequenceColumn };
                for ( int index = 0; index < tableColumns.Length; index++ )
                {
                    var cDef = tableColumns[index];
                    columnList.Add( new ColumnDefinition( "C" + index, cDef.DataType, cDef.ColumnLength ) );
                }
                // columnList[1] is C0, so the second unique index covers (C0, seqnum).
                indexes.Add( new IndexDefinition( tableName + 2, new ColumnDefinition[] { columnList[1], _sequenceColumn }, DbSpace.Default ) { IsUnique = true } );

                _tableDef = new TableDefinition( tableName, columnList.ToArray(), indexes.ToArray(), DbSpace.Default, null, "dranerel" );
            }

            /// <summary>
            /// Maps each DataTable column by position to C0, C1 and so on, with its type from
            /// DBUtils.GetDataTypeFromType and its length from MaxLength.
            /// </summary>
            internal tempTable( DataTable dataTable )
            {
                string prefix = "temp_";
                string tableName = prefix + DateTime.Now.ToString( "yyyyMMddHHmmssfff" );

                List<IndexDefinition> indexes = new List<IndexDefinition>();
                IndexDefinition firstIndex = new IndexDefinition( tableName + 1, new ColumnDefinition[] { _sequenceColumn }, DbSpace.Default );

                List<ColumnDefinition> columnList = new List<ColumnDefinition>();
                List<string> columnNameList = new List<string>();

                columnList.Add( _sequenceColumn );

                firstIndex.IsUnique = true;
                indexes.Add( firstIndex );

                for ( int index = 0; index < dataTable.Columns.Count; index++ )
                {
                    DataColumn column = dataTable.Columns[index];
                    columnNameList.Add( column.ColumnName );
                    var colDetails = new ColumnDefinition( "C" + index, DBUtils.GetDataTypeFromType( column.DataType ), column.MaxLength );
                    columnList.Add(colDetails);
                }

                // Only the first constraint is checked, and only when it is a UniqueConstraint;
                // each of its columns is matched to a Cn name by the column's position among the
                // DataTable's column names. For example, a constraint on the DataTable's third
                // column becomes part of a unique index on C2.
                if ( dataTable.Constraints.Count > 0 )
                {
                    UniqueConstraint constraint= dataTable.Constraints[0] as UniqueConstraint;
                    if ( constraint != null )
                    {
                        List<ColumnDefinition> constraintColumnNameList = new List<ColumnDefinition>();
                        for ( int index = 0; index < constraint.Columns.Length; index++ )
                        {
                            DataColumn column = constraint.Columns[index];
                            ColumnDefinition columnDetails = new ColumnDefinition( "C" + columnNameList.IndexOf( column.ColumnName ),
                                                                      DBUtils.GetDataTypeFromType( column.DataType ),
                                                                      column.MaxLength );
                            constraintColumnNameList.Add( columnDetails );

                        }
                        IndexDefinition secondIndex = new IndexDefinition( tableName + 2, constraintColumnNameList.ToArray(), DbSpace.Default );
                        secondIndex.IsUnique = true;
                        indexes.Add( secondIndex );
                    }
                }

                _tableDef = new TableDefinition( tableName, columnList.ToArray(), indexes.ToArray(), DbSpace.Default, null, "dranerel" );
            }

            /// <summary>
            /// Loading rows through this object always throws; the object serves only to supply the
            /// table definition used for creating the table and building queries.
            /// </summary>
            public override void Load(IDataObjectLoader loader)
            {
                throw new NotSupportedException( "A temp table cannot be loaded." );
            }

            public override TableDefinition TableDefinition
            {
                get { return _tableDef; }
            }
        }

        /// <summary>
        /// With batching on, the query is limited to seqnum &gt;= LowerLimit and seqnum &lt;=
        /// UpperLimit, so both ends of each batch are included.
        /// </summary>
        private IQuery generateTempTableQuery()
        {
            if ( _isDisposed )
            {
                throw new ObjectDisposedException( "_tempTable", "Object has already been disposed and underlying table cannot be accessed" );
            }
            List<DatabaseColumn> selectColumns = new List<DatabaseColumn>();
            if ( _identifierColumn != null )
            {
                selectColumns.Add( DatabaseColumn.Create( _identifierColumn.ColumnName, _tableDef ) );
            }
            else
            {
                // Skip(1) leaves out the first column of the definition.
                selectColumns.AddRange( _tableDef.Columns.Select( c => DatabaseColumn.Create( c.ColumnName, _tableDef ) ).Skip( 1 ) );
            }
            DynamicQuery.DynamicQuery query = new DynamicQuery.DynamicQuery();
            DynamicQuery.Select select = DynamicQuery.Select.Columns( selectColumns.ToArray() ).From( _tempTable ).End;
            query.Add( select );
            if ( !_disableBatching )
            {
                // The upper bound is the batch end, capped at the row count. With 20000 rows and a
                // batch size of 8000, batches start at 1, 8001 and 16001, which gives the ranges 1
                // to 8000, 8001 to 16000 and 16001 to 20000. _currentIndex must already hold a
                // value, because .Value on the next line throws when it is null.
                this.UpperLimit = ( ( this._currentIndex + this._batchSize - 1 ) < this._totalRows ) ? this._currentIndex.Value + ( this._batchSize ) - 1 : this._totalRows;
                this.LowerLimit = this._currentIndex.Value;
                DatabaseColumn sequenceColumn = DatabaseColumn.Create( _sequenceColumn.ColumnName, _tableDef );

                Where seqLowPoint = Where.Column( sequenceColumn ).GreaterThanEquals.Value.End;
                Where seqHighPoint = Where.Column( sequenceColumn ).LessThanEquals.Value.End;

                seqLowPoint.AddParameters( this.LowerLimit );
                seqHighPoint.AddParameters( this.UpperLimit );

                query.Add( seqLowPoint );
                query.Add( seqHighPoint );
            }
            return query.Compile();
        }

        /// <summary>
        /// Resets the current batch. Once reset, the TempTable is back in a state as if it was just constructed. Properties and InlineView() will return null until IncrementBatch is called.
        /// </summary>
        [Obsolete( "This class has been deprecated. Refer to TempTableQuery in Meldanix.Data." )]
        public void Reset()
        {
            // Only the batch position is cleared; the table, its rows and the row count stay as
            // they are.
            _currentIndex = null;
        }

        /// <summary>
        /// Increments the batch by the current BatchSize. Returns true if the new batch will contain at least one record.
        /// </summary>
        /// <returns>A boolean indicating if the next batch range contains at least one record.</returns>
        /// <exception cref="InvalidOperationException">Thrown if DisableBatching is true.</exception>
        [Obsolete( "This class has been deprecated. Refer to TempTableQuery in Meldanix.Data." )]
        public bool IncrementBatch()
        {
            if ( this._disableBatching )
            {
                throw new InvalidOperationException();
            }
            // The first call after construction or Reset starts at seqnum 1, and each later call
            // moves forward by the batch size.
            if ( !this._currentIndex.HasValue )
            {
                this._currentIndex = 1;
            }
            else
            {
                this._currentIndex += this._batchSize;
            }
            // With 20000 rows and a batch size of 8000, this returns true at 1, 8001 and 16001 and
            // false at 24001; with an empty table, even the first call returns false.
            return ( this._totalRows - this._currentIndex ) >= 0;
        }

        #region IDisposable Members

        [Obsolete( "This class has been deprecated. Refer to TempTableQuery in Meldanix.Data." )]
        public void Dispose()
        {
            // The table is dropped only when both the data source name and the table definition
            // are present, and only then is the instance marked disposed, so later calls do
            // nothing.
            if ( !_isDisposed )
            {
                if ( _dataSourceName != null && _tableDef != null )
                {
                    DroppableDataObject tempTable = DroppableDataObject.CreateObject( _dataSourceName, _tableDef.TableName );
                    TableFactory.DropBackupTable( new DatabaseContext( _dataSourceName ), tempTable );
                    _isDisposed = true;
                }
            }
        }
        #endregion

        #region ISubQuery Members

        /// <summary>
        /// Returns SubQueryProperties in order that can be used by .Net 2.0 and earlier code.
        /// </summary>

        [Obsolete( "This class has been deprecated. Refer to TempTableQuery in Meldanix.Data." )]
        public SubQueryProperties Properties
        {
            get {
                // Returns query properties when batching is off or IncrementBatch has set a batch;
                // otherwise, as after construction or Reset, it returns null.
                if ( this._disableBatching || ( ( !(this._currentIndex == null ) ) && this._currentIndex.HasValue ) )
                {
                    return ( (ISubQuery)this.generateTempTableQuery() ).Properties;
                }
                return null;
            }
        }

        [Obsolete( "This class has been deprecated. Refer to TempTableQuery in Meldanix.Data." )]
        public string DataSourceName
        {
            get { return _dataSourceName; }
        }

        [Obsolete( "This class has been deprecated. Refer to TempTableQuery in Meldanix.Data." )]
        public bool DisableBatching
        {
            get { return this._disableBatching; }
            // Setting this to true makes generated queries cover the whole table and makes
            // IncrementBatch throw InvalidOperationException.
            set { this._disableBatching = value; }
        }

        [Obsolete( "This class has been deprecated. Refer to TempTableQuery in Meldanix.Data." )]
        public long? CurrentIndex
        {
            get { return this._currentIndex; }
        }

        [Obsolete( "This class has been deprecated. Refer to TempTableQuery in Meldanix.Data." )]
        public IQuery InlineView
        {
            get
            {
                // Follows the same rule as Properties: with batching on and no current batch, it
                // returns null instead of a query.
                if (this._disableBatching || (this._currentIndex.HasValue && this._currentIndex.HasValue))
                {
                    return this.generateTempTableQuery();
                }
                return null;
            }
        }
        #endregion
    }
}
