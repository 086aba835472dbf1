/*
 * Maps the twelve-column veritypendingitem table onto a serializable DataObject: itemnum, from and
 * to pairs of item type, file type and document revision numbers, a request date, opcode, status,
 * request id and pendingitemnum, the only primary key. initTableDef builds one static
 * TableDefinition shared by the Columns descriptors and GetTableDefinition, and InitializeColumns
 * binds every private field by reference to its column. Before an insert, SetMaxnumKey fills
 * pendingitemnum from KeyGenerator while it is zero. Two indexes cover requestid and
 * pendingitemnum.
 */
using System;
using Meldanix.Data;
using System.ComponentModel;
using FenteLor;

namespace FenteLor
{
	[Serializable]
	public sealed class veritypendingitem : DataObject
	{
		/// <summary>
		/// Defines utility properties to describe the data model.
		/// </summary>

		private long _itemnum;
		/// <summary>
		/// The from and to values come in three pairs stored as independent longs; nothing in this
		/// class checks one value of a pair against the other.
		/// </summary>
		private long _itemtypenumfrom;
		private long _itemtypenumto;
		private long _filetypenumfrom;
		private long _filetypenumto;
		private long _docrevnumfrom;
		private long _docrevnumto;
		/// <summary>
		/// Starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than default(DateTime), so an
		/// object never given a date carries that value.
		/// </summary>
		private DateTime _requestdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _opcode;
		private long _status;
		/// <summary>
		/// Also starts from the shared default string rather than null; its column is defined as
		/// Char with length 40.
		/// </summary>
		private string _requestid = Common.Default.ONBASE_DEFAULT_STRING;
		private long _pendingitemnum;
		/// <summary>
		/// Shared by every instance; Columns reads it during its own static setup, so initTableDef
		/// must not use Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Class to represent the columns in this table
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );
			public static readonly IntegerColumn ITEMTYPENUMFROM = DatabaseColumn.Create<IntegerColumn>( "itemtypenumfrom", _tableDef );
			public static readonly IntegerColumn ITEMTYPENUMTO = DatabaseColumn.Create<IntegerColumn>( "itemtypenumto", _tableDef );
			public static readonly IntegerColumn FILETYPENUMFROM = DatabaseColumn.Create<IntegerColumn>( "filetypenumfrom", _tableDef );
			public static readonly IntegerColumn FILETYPENUMTO = DatabaseColumn.Create<IntegerColumn>( "filetypenumto", _tableDef );
			public static readonly IntegerColumn DOCREVNUMFROM = DatabaseColumn.Create<IntegerColumn>( "docrevnumfrom", _tableDef );
			public static readonly IntegerColumn DOCREVNUMTO = DatabaseColumn.Create<IntegerColumn>( "docrevnumto", _tableDef );
			/// <summary>
			/// REQUESTDATE is a DateTimeColumn and REQUESTID a CharColumn; every other descriptor
			/// here is an IntegerColumn over a long field.
			/// </summary>
			public static readonly DateTimeColumn REQUESTDATE = DatabaseColumn.Create<DateTimeColumn>( "requestdate", _tableDef );
			public static readonly IntegerColumn OPCODE = DatabaseColumn.Create<IntegerColumn>( "opcode", _tableDef );
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>( "status", _tableDef );
			public static readonly CharColumn REQUESTID = DatabaseColumn.Create<CharColumn>( "requestid", _tableDef );
			public static readonly IntegerColumn PENDINGITEMNUM = DatabaseColumn.Create<IntegerColumn>( "pendingitemnum", _tableDef );
			/// <summary>
			/// All lists the twelve descriptors in the same order as the ColumnDefinition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( ITEMNUM, ITEMTYPENUMFROM, ITEMTYPENUMTO, FILETYPENUMFROM, FILETYPENUMTO, DOCREVNUMFROM, DOCREVNUMTO, REQUESTDATE, OPCODE, STATUS, REQUESTID, PENDINGITEMNUM );
		}

		/// <summary>
		/// Class to represent column names
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These constants repeat the names used in Columns and initTableDef; adding a column
			/// means a field, property, descriptor, constant, map call and ColumnDefinition that
			/// all agree.
			/// </summary>
			public const string ITEMNUM = "itemnum";
			public const string ITEMTYPENUMFROM = "itemtypenumfrom";
			public const string ITEMTYPENUMTO = "itemtypenumto";
			public const string FILETYPENUMFROM = "filetypenumfrom";
			public const string FILETYPENUMTO = "filetypenumto";
			public const string DOCREVNUMFROM = "docrevnumfrom";
			public const string DOCREVNUMTO = "docrevnumto";
			public const string REQUESTDATE = "requestdate";
			public const string OPCODE = "opcode";
			public const string STATUS = "status";
			public const string REQUESTID = "requestid";
			public const string PENDINGITEMNUM = "pendingitemnum";
		}

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region - Properties for Columns -

		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent( ref _itemnum, value, "itemnum" ); }
		}

		public long itemtypenumfrom
		{
			get { return _itemtypenumfrom; }
			set { setFieldIfDifferent( ref _itemtypenumfrom, value, "itemtypenumfrom" ); }
		}

		public long itemtypenumto
		{
			get { return _itemtypenumto; }
			set { setFieldIfDifferent( ref _itemtypenumto, value, "itemtypenumto" ); }
		}

		public long filetypenumfrom
		{
			get { return _filetypenumfrom; }
			set { setFieldIfDifferent( ref _filetypenumfrom, value, "filetypenumfrom" ); }
		}

		public long filetypenumto
		{
			get { return _filetypenumto; }
			set { setFieldIfDifferent( ref _filetypenumto, value, "filetypenumto" ); }
		}

		public long docrevnumfrom
		{
			get { return _docrevnumfrom; }
			set { setFieldIfDifferent( ref _docrevnumfrom, value, "docrevnumfrom" ); }
		}

		public long docrevnumto
		{
			get { return _docrevnumto; }
			set { setFieldIfDifferent( ref _docrevnumto, value, "docrevnumto" ); }
		}

		public DateTime requestdate
		{
			get { return _requestdate; }
			set { setFieldIfDifferent( ref _requestdate, value, "requestdate" ); }
		}

		public long opcode
		{
			get { return _opcode; }
			set { setFieldIfDifferent( ref _opcode, value, "opcode" ); }
		}

		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent( ref _status, value, "status" ); }
		}

		public string requestid
		{
			get { return _requestid; }
			set { setFieldIfDifferent( ref _requestid, value, "requestid" ); }
		}

		public long pendingitemnum
		{
			get { return _pendingitemnum; }
			set { setFieldIfDifferent( ref _pendingitemnum, value, "pendingitemnum" ); }
		}
		#endregion Properties

		#region - TableName -
		
		/// <summary>
		/// First read stores typeof(veritypendingitem).Name, "veritypendingitem", the same name
		/// passed to TableDefinition.
		/// </summary>
		public static string TableName => _tableName ?? (_tableName = typeof(veritypendingitem).Name);
		

		private static string _tableName;

		#endregion

		#region - Static Methods -

		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// Twelve map calls match the twelve definitions in order; fields go by ref, so values
			// set by the mapper skip setFieldIfDifferent.
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
				objectMapper.MapColumn( ref _itemtypenumfrom, Columns.ITEMTYPENUMFROM );
				objectMapper.MapColumn( ref _itemtypenumto, Columns.ITEMTYPENUMTO );
				objectMapper.MapColumn( ref _filetypenumfrom, Columns.FILETYPENUMFROM );
				objectMapper.MapColumn( ref _filetypenumto, Columns.FILETYPENUMTO );
				objectMapper.MapColumn( ref _docrevnumfrom, Columns.DOCREVNUMFROM );
				objectMapper.MapColumn( ref _docrevnumto, Columns.DOCREVNUMTO );
				objectMapper.MapColumn( ref _requestdate, Columns.REQUESTDATE );
				objectMapper.MapColumn( ref _opcode, Columns.OPCODE );
				objectMapper.MapColumn( ref _status, Columns.STATUS );
				objectMapper.MapColumn( ref _requestid, Columns.REQUESTID );
				objectMapper.MapColumn( ref _pendingitemnum, Columns.PENDINGITEMNUM );
			} );
		}

        /// <summary>
        /// Generates the column MaxNum Key value if required at time of data insert
        /// </summary>
        /// <param name="dataSourceName">The Datasource Name</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero means unassigned: a new object with pendingitemnum 0 gets a key from
            // GenerateLegacyKey with LegacyKeys.VerityPendingItem, one already set to 42 keeps it,
            // and itemnum is never generated here.
            if (this.pendingitemnum == 0)
            {
                // Assigns through the property, so the new key goes through setFieldIfDifferent
                // under the name "pendingitemnum".
                this.pendingitemnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VerityPendingItem);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region - Data Definition -

        internal static TableDefinition initTableDef()
		{
		// Only pendingitemnum, the last column, is IsPrimary and carries MaxNumKey, matching the
		// column SetMaxnumKey fills; the requestid definition leaves IsPrimary and IsIdentity
		// unassigned.
		ColumnDefinition[] columnDefs = new ColumnDefinition[] {
		new ColumnDefinition("itemnum",DataType.Integer) { Property="_itemnum",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("itemtypenumfrom",DataType.Integer) { Property="_itemtypenumfrom",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("itemtypenumto",DataType.Integer) { Property="_itemtypenumto",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("filetypenumfrom",DataType.Integer) { Property="_filetypenumfrom",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("filetypenumto",DataType.Integer) { Property="_filetypenumto",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("docrevnumfrom",DataType.Integer) { Property="_docrevnumfrom",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("docrevnumto",DataType.Integer) { Property="_docrevnumto",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("requestdate",DataType.DateTime) { Property="_requestdate",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("opcode",DataType.Integer) { Property="_opcode",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("status",DataType.Integer) { Property="_status",IsPrimary=false,IsIdentity=false},
		new ColumnDefinition("requestid",DataType.Char, 40) { Property="_requestid"},
		new ColumnDefinition("pendingitemnum",DataType.Integer) { Property="_pendingitemnum",IsPrimary=true,IsIdentity=false,MaxNumKey=176}};
		// Indexes pick columns by array position: columnDefs[10] is requestid and columnDefs[11]
		// is pendingitemnum, so inserting or reordering a definition above them would silently
		// retarget both indexes.
		IndexDefinition[] indexDefs = new IndexDefinition[] {
		new IndexDefinition("veritypendingitem2", new ColumnDefinition[] { columnDefs[10]}, DbSpace.Data),
		new IndexDefinition("veritypendingitem3", new ColumnDefinition[] { columnDefs[11]}, DbSpace.Data)
		};
		// The table and both indexes use DbSpace.Data; the name string matches what TableName
		// returns.
		return new TableDefinition("veritypendingitem",columnDefs, indexDefs,DbSpace.Data,typeof(veritypendingitem),"dranerel");
		}
		#endregion

	}
}
