/*
 * Maps the pendingcommit table to a serializable data object with nine fields whose property
 * setters go through setFieldIfDifferent. A static TableDefinition is built once by initTableDef
 * and returned by GetTableDefinition. The handles in Columns are created against that same
 * definition, read through pendingcommit._tableDef. InitializeColumns ties each backing field to
 * its column for the mapper, and SetMaxnumKey fills the primary key from the legacy key generator
 * while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{

	[Serializable()]
	public sealed class pendingcommit : DataObject
	{
		// Fields
		protected long _pendcommitnum;
		protected long _batchnum;
		protected long _batchtype;
		protected long _usernum;
		protected long _registernum;
		/// <summary>
		/// Date fields start at the shared default DateTime instead of default(DateTime), and
		/// commitdisposition starts at the shared default string; the long fields start at 0, which
		/// SetMaxnumKey treats as "no key yet".
		/// </summary>
		protected DateTime _requestdate = Default.ONBASE_DEFAULT_DATETIME;
		protected DateTime _completeddate = Default.ONBASE_DEFAULT_DATETIME;
		protected long _status;
		protected string _commitdisposition = Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Stays null until TableName is first read.
		/// </summary>
		private static string _tableName;
    
		//Table definition
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() { return _tableDef; }

		/// <summary>
		/// Provides a short, static means of referencing all of the columns of the 'pendingcommit' table.  This could
		/// be construed as similar to a table alias, but note that this <b>only
		/// works for specifying columns!</b> - you cannot use an alias to reference a table
		/// as a whole.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Each name must match a ColumnDefinition in initTableDef; reading
			/// pendingcommit._tableDef here runs the outer class's static initializer first, so the
			/// definition already exists.
			/// </summary>
			public static readonly IntegerColumn PENDCOMMITNUM = DatabaseColumn.Create<IntegerColumn>( "pendcommitnum", pendingcommit._tableDef );
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>( "batchnum", pendingcommit._tableDef );
			public static readonly IntegerColumn BATCHTYPE = DatabaseColumn.Create<IntegerColumn>( "batchtype", pendingcommit._tableDef );
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>( "usernum", pendingcommit._tableDef );
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>( "registernum", pendingcommit._tableDef );
			public static readonly DateTimeColumn REQUESTDATE = DatabaseColumn.Create<DateTimeColumn>( "requestdate", pendingcommit._tableDef );
			public static readonly DateTimeColumn COMPLETEDDATE = DatabaseColumn.Create<DateTimeColumn>( "completeddate", pendingcommit._tableDef );
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>( "status", pendingcommit._tableDef );
			public static readonly CharColumn COMMITDISPOSITION = DatabaseColumn.Create<CharColumn>( "commitdisposition", pendingcommit._tableDef );
			
			/// <summary>
			/// A reference to all columns of this type
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
				PENDCOMMITNUM,
				BATCHNUM,
				BATCHTYPE,
				USERNUM,
				REGISTERNUM,
				REQUESTDATE,
				COMPLETEDDATE,
				STATUS,
				COMMITDISPOSITION
			} );
		}

		/// <summary>
		/// Same strings as in Columns and initTableDef; nothing links the three, so a renamed
		/// column must change in each.
		/// </summary>
		public static class ColumnNames
		{
			public const string PENDCOMMITNUM = "pendcommitnum";
			public const string BATCHNUM = "batchnum";
			public const string BATCHTYPE = "batchtype";
			public const string USERNUM = "usernum";
			public const string REGISTERNUM = "registernum";
			public const string REQUESTDATE = "requestdate";
			public const string COMPLETEDDATE = "completeddate";
			public const string STATUS = "status";
			public const string COMMITDISPOSITION = "commitdisposition";
		}

		// Properties
		public long pendcommitnum
		{
			get { return _pendcommitnum; }
			// Each setter hands the backing field by ref, the new value and the column name to
			// setFieldIfDifferent instead of assigning the field directly.
			set { setFieldIfDifferent<long>( ref _pendcommitnum, value, "pendcommitnum" ); }
		}
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent<long>( ref _batchnum, value, "batchnum" ); }
		}
		public long batchtype
		{
			get { return _batchtype; }
			set { setFieldIfDifferent<long>( ref _batchtype, value, "batchtype" ); }
		}
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent<long>( ref _usernum, value, "usernum" ); }
		}
		public long registernum
		{
			get { return _registernum; }
			set { setFieldIfDifferent<long>( ref _registernum, value, "registernum" ); }
		}
		public System.DateTime requestdate
		{
			get { return _requestdate; }
			set { setFieldIfDifferent<System.DateTime>( ref _requestdate, value, "requestdate" ); }
		}
		public System.DateTime completeddate
		{
			get { return _completeddate; }
			set { setFieldIfDifferent<System.DateTime>( ref _completeddate, value, "completeddate" ); }
		}
		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent<long>( ref _status, value, "status" ); }
		}
		public string commitdisposition
		{
			get { return _commitdisposition; }
			set { setFieldIfDifferent<string>( ref _commitdisposition, value, "commitdisposition" ); }
		}

		// Public Static Properties
		public static string TableName
		{
			get
			{
				// Filled with the class name "pendingcommit", the same text initTableDef uses as
				// the table name; renaming the class would make the two differ.
				if(_tableName == null)
					_tableName = typeof(pendingcommit).Name;
				return _tableName;
			}
		}

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The delegate is stored for the mapper to run later; fields are passed by ref, so the
			// mapper works on the backing fields themselves, not through the setters.
			builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
			{
				objectMapper.MapColumn( ref _pendcommitnum, Columns.PENDCOMMITNUM );
    				objectMapper.MapColumn( ref _batchnum, Columns.BATCHNUM );
    				objectMapper.MapColumn( ref _batchtype, Columns.BATCHTYPE );
    				objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
    				objectMapper.MapColumn( ref _registernum, Columns.REGISTERNUM );
    				objectMapper.MapColumn( ref _requestdate, Columns.REQUESTDATE );
    				objectMapper.MapColumn( ref _completeddate, Columns.COMPLETEDDATE );
    				objectMapper.MapColumn( ref _status, Columns.STATUS );
    				objectMapper.MapColumn( ref _commitdisposition, Columns.COMMITDISPOSITION );
			});
		}

        // Max Num Key Support
        public override void SetMaxnumKey(string dataSourceName)
        {
        
			// Zero means unset, so a key that already has a value is kept and a second call does
			// not replace it.
			if( pendcommitnum == 0 )
			{
				// Assigned through the property, so the new key passes through setFieldIfDifferent
				// like any other change.
				pendcommitnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.PendingCommitNum );
			}            
               
        }

		/// <summary>
		/// Defines whether the data object will use old-school client-side sequence generation for its
		/// primary key column.
		/// </summary>
		/// <returns>                                 
		/// True to use maxnums or other pre-5.5 key generation mechanisms.
		/// False to use native sequences or other 5.5+ key generation mechanisms.
		/// </returns>
		public override bool UseNonStandardKeyGeneration
		{ 
			get
			{
				return false;
			}
		}



		internal static TableDefinition initTableDef()
		{
			// Property must match each backing field's name exactly; pendcommitnum is the only
			// primary key and is not an identity column.
			ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition( "pendcommitnum", DataType.Integer) { Property = "_pendcommitnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1023 },
				new ColumnDefinition( "batchnum", DataType.Integer) { Property = "_batchnum" },
				new ColumnDefinition( "batchtype", DataType.Integer) { Property = "_batchtype" },
				new ColumnDefinition( "usernum", DataType.Integer) { Property = "_usernum" },
				new ColumnDefinition( "registernum", DataType.Integer) { Property = "_registernum" },
				new ColumnDefinition( "requestdate", DataType.DateTime) { Property = "_requestdate" },
				new ColumnDefinition( "completeddate", DataType.DateTime) { Property = "_completeddate" },
				new ColumnDefinition( "status", DataType.Integer) { Property = "_status" },
				new ColumnDefinition( "commitdisposition", DataType.Char, 250 ) { Property = "_commitdisposition" }
			};
			
			// Indexes pick columns by position: cols[0] is pendcommitnum (unique), cols[1] is
			// batchnum and cols[7] is status, so reordering cols changes what they cover.
			IndexDefinition[] indexes = {
				new IndexDefinition( "pendingcommit1", new ColumnDefinition[] { cols[0] }, DbSpace.ApplicationData ) { IsUnique = true },
				new IndexDefinition( "pendingcommit2", new ColumnDefinition[] { cols[1] }, DbSpace.ApplicationData ),
				new IndexDefinition( "pendingcommit3", new ColumnDefinition[] { cols[7] }, DbSpace.ApplicationData )
			} ;
			
			// The table and all three indexes are placed in DbSpace.ApplicationData.
			return new TableDefinition( "pendingcommit", cols, indexes, DbSpace.ApplicationData, typeof(pendingcommit), "dranerel" );
		}
	}
}
