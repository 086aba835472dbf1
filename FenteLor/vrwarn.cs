/*
 * Maps one row of the vrwarn table: seven integer columns and one error string, eight columns in
 * all. initTableDef builds the schema once during static initialization, and Columns builds typed
 * handles against that shared TableDefinition. InitializeColumns gives the builder a delegate that
 * reads and writes the fields by ref. verrepnum is marked primary, but nothing here generates it:
 * SetMaxnumKey is empty and every MaxNumKey is 0. The table's one index spans verrepnum, errorcode
 * and seqnum together.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    [Serializable]
	public sealed class vrwarn : DataObject
	{
		#region Fields
		/// <summary>
		/// Integer fields start at 0. errorstr starts at the shared default string from Default
		/// instead of the language default.
		/// </summary>
		private long _verrepnum;
		private long _errorcode;
		private string _errorstr = Default.ONBASE_DEFAULT_STRING;
		private long _filenum;
		private long _itemnum;
		private long _keytypenum;
		private long _seqnum;
		private long _sequencenum;

		#endregion

        #region Properties
 		
 		/// <summary>
 		/// Each setter passes the field by ref, the value and a hand-written copy of the property
 		/// name to setFieldIfDifferent. Renaming a property means changing that string as well.
 		/// </summary>
 		public long verrepnum
        {
            get { return _verrepnum; }
            set { setFieldIfDifferent( ref _verrepnum, value, "verrepnum" ); }
        }
 		
 		public long errorcode
        {
            get { return _errorcode; }
            set { setFieldIfDifferent( ref _errorcode, value, "errorcode" ); }
        }

 		public string errorstr
        {
            get { return _errorstr; }
            set { setFieldIfDifferent( ref _errorstr, value, "errorstr" ); }
        }
 		
 		public long filenum
        {
            get { return _filenum; }
            set { setFieldIfDifferent( ref _filenum, value, "filenum" ); }
        }
 		
 		public long itemnum
        {
            get { return _itemnum; }
            set { setFieldIfDifferent( ref _itemnum, value, "itemnum" ); }
        }
 		
 		public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent( ref _keytypenum, value, "keytypenum" ); }
        }
 		
 		/// <summary>
 		/// seqnum and sequencenum are separate columns with separate fields. Only seqnum belongs to
 		/// the vrwarn1 index.
 		/// </summary>
 		public long seqnum
        {
            get { return _seqnum; }
            set { setFieldIfDifferent( ref _seqnum, value, "seqnum" ); }
        }
 		
 		public long sequencenum
        {
            get { return _sequencenum; }
            set { setFieldIfDifferent( ref _sequencenum, value, "sequencenum" ); }
        }
		
		#endregion

        #region TableDefinition Methods
        #nullable enable
        /// <summary>
        /// Set by the static initializer before first use and shared by every vrwarn instance and
        /// by the handles in Columns.
        /// </summary>
        [NonSerialized] 
		private static TableDefinition? _tableDef = initTableDef();
        #nullable restore
		private static string? _tableName = null;
		
		/// <summary>
		/// Gets the <see cref="TableDefinition"/> of this instance.
		/// </summary>
		/// <returns>The <see cref="TableDefinition"/> of this instance.</returns>
		protected internal override TableDefinition GetTableDefinition() 
		{
			// The ! only silences the nullable warning; the field was filled during static
			// initialization.
			return _tableDef!;
		}
		
		/// <summary>
		/// Gets the table name for this object. 
		/// </summary>
		public static string TableName 
		{
			get 
			{
				// Caches typeof(vrwarn).Name, "vrwarn", on the first read. It matches the table
				// name passed in initTableDef.
				if(_tableName == null) 
				{
					_tableName = typeof(vrwarn).Name;
				}
				return _tableName;
			}
		}

		#endregion

        #region Data Columns
        
        /// <summary>
        /// Initializes the table columns.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate captures this instance and hands the mapper refs to its fields, so
            // loaded values skip the property setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
   				objectMapper.MapColumn(ref _verrepnum, Columns.VERREPNUM);
   				objectMapper.MapColumn(ref _errorcode, Columns.ERRORCODE);
   				objectMapper.MapColumn(ref _errorstr, Columns.ERRORSTR);
   				objectMapper.MapColumn(ref _filenum, Columns.FILENUM);
   				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
   				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
   				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
   				objectMapper.MapColumn(ref _sequencenum, Columns.SEQUENCENUM);
            });
        }
        #endregion

        /// <summary>
        /// Touching any member runs vrwarn's static initializer first, so _tableDef is set before
        /// these handles are created. This holds as long as initTableDef never reads Columns.
        /// </summary>
        public static class Columns
		{
    		public static readonly IntegerColumn VERREPNUM = DatabaseColumn.Create<IntegerColumn>("verrepnum", _tableDef!);
    		public static readonly IntegerColumn ERRORCODE = DatabaseColumn.Create<IntegerColumn>("errorcode", _tableDef!);
			/// <summary>
			/// ERRORSTR is a CharColumn to match the CHAR type of errorstr in initTableDef; every
			/// other handle is an IntegerColumn.
			/// </summary>
			public static readonly CharColumn ERRORSTR = DatabaseColumn.Create<CharColumn>("errorstr", _tableDef!);
    		public static readonly IntegerColumn FILENUM = DatabaseColumn.Create<IntegerColumn>("filenum", _tableDef!);
    		public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef!);
    		public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef!);
    		public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef!);
    		public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<IntegerColumn>("sequencenum", _tableDef!);
			public static readonly AllColumns All = DatabaseColumn.Create(VERREPNUM, ERRORCODE, ERRORSTR, FILENUM, ITEMNUM, KEYTYPENUM, SEQNUM, SEQUENCENUM);
		}
		
		/// <summary>
		/// Compile-time constant copies of the eight column names.
		/// </summary>
		public static class ColumnNames
		{
    		public const string VERREPNUM = "verrepnum";
    		public const string ERRORCODE = "errorcode";
    		public const string ERRORSTR = "errorstr";
    		public const string FILENUM = "filenum";
    		public const string ITEMNUM = "itemnum";
    		public const string KEYTYPENUM = "keytypenum";
    		public const string SEQNUM = "seqnum";
    		public const string SEQUENCENUM = "sequencenum";
		}
				
		/// <summary>
		/// Empty: vrwarn generates no key values, which fits MaxNumKey 0 on verrepnum.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Initializes the <see cref="TableDefinition"/> for this instance
		/// </summary>
		internal static TableDefinition initTableDef()
        {
            ColumnDefinition verrepnum = new ColumnDefinition( "verrepnum", DataType.INTEGER );
			verrepnum.Property = "_verrepnum";
			// verrepnum is the only column in this table marked primary.
			verrepnum.IsPrimary = true;
			verrepnum.IsIdentity = false;
			verrepnum.MaxNumKey = 0;

            ColumnDefinition errorcode = new ColumnDefinition( "errorcode", DataType.INTEGER );
			errorcode.Property = "_errorcode";
			errorcode.IsPrimary = false;
			errorcode.IsIdentity = false;
			errorcode.MaxNumKey = 0;

            // errorstr alone passes a third argument, 0xff (255), which the integer columns leave
            // out.
            ColumnDefinition errorstr = new ColumnDefinition( "errorstr", DataType.CHAR, 0xff );
			errorstr.Property = "_errorstr";
			errorstr.IsPrimary = false;
			errorstr.IsIdentity = false;
			errorstr.MaxNumKey = 0;

            ColumnDefinition filenum = new ColumnDefinition( "filenum", DataType.INTEGER );
			filenum.Property = "_filenum";
			filenum.IsPrimary = false;
			filenum.IsIdentity = false;
			filenum.MaxNumKey = 0;

            ColumnDefinition itemnum = new ColumnDefinition( "itemnum", DataType.INTEGER );
			itemnum.Property = "_itemnum";
			itemnum.IsPrimary = false;
			itemnum.IsIdentity = false;
			itemnum.MaxNumKey = 0;

            ColumnDefinition keytypenum = new ColumnDefinition( "keytypenum", DataType.INTEGER );
			keytypenum.Property = "_keytypenum";
			keytypenum.IsPrimary = false;
			keytypenum.IsIdentity = false;
			keytypenum.MaxNumKey = 0;

            ColumnDefinition seqnum = new ColumnDefinition( "seqnum", DataType.INTEGER );
			seqnum.Property = "_seqnum";
			seqnum.IsPrimary = false;
			seqnum.IsIdentity = false;
			seqnum.MaxNumKey = 0;

            ColumnDefinition sequencenum = new ColumnDefinition( "sequencenum", DataType.INTEGER );
			sequencenum.Property = "_sequencenum";
			sequencenum.IsPrimary = false;
			sequencenum.IsIdentity = false;
			sequencenum.MaxNumKey = 0;

			// vrwarn1 lists verrepnum, errorcode and seqnum in that order. It is the only index
			// defined for this table.
			IndexDefinition[] indexes =
			{
				new IndexDefinition( "vrwarn1", new ColumnDefinition[] { verrepnum, errorcode, seqnum }, DbSpace.DefaultSpace )
			};

            // Joins the eight column definitions, the index, the default space and typeof(vrwarn)
            // into the TableDefinition stored in _tableDef.
            return new TableDefinition("vrwarn",
                new ColumnDefinition[] { verrepnum, errorcode, errorstr, filenum, itemnum, keytypenum, seqnum, sequencenum },
                indexes, DbSpace.DefaultSpace, typeof(vrwarn), "dranerel" );
		}


    }
}
