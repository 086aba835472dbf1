/*
 * Maps one row of the volumerequest table onto a serializable DataObject with sixteen fields:
 * integer keys and references, two dates and four text columns. Each property setter routes its
 * write through the base class's setFieldIfDifferent together with the column name.
 * InitializeColumns binds each private field to its matching Columns entry for the object mapper.
 * A single static TableDefinition, built by initTableDef when the type is first initialized,
 * describes the columns, their types and lengths, the primary key and four indexes, and the
 * Columns class reads that definition. SetMaxnumKey fills the primary key requestnum from a legacy
 * key generator, but only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region Table I/O interface

	//-----------------------------------------------------------------------------
	//	Table: volumerequest
	//-----------------------------------------------------------------------------

	/// <summary>
	///File request table.
	/// </summary>
	[Serializable]
	public sealed class volumerequest : DataObject
	{
		#region Public properties

		/// <summary>
		/// Primary key of the row. It is the only column marked IsPrimary in initTableDef and the
		/// sole member of the unique index volumerequest1, and SetMaxnumKey treats 0 as not yet
		/// assigned.
		/// </summary>
		public System.Int64 requestnum
		{
			get { return _requestnum; } 
			// Every setter in this class has this shape: it passes the backing field by reference,
			// the new value and the column name (the same string as in ColumnNames) to the base
			// class instead of assigning, so writing the private field directly skips that call.
			set { base.setFieldIfDifferent<System.Int64>(ref _requestnum, value, "requestnum"); }

		}

		/// <summary>
		/// Indexed on its own by volumerequest2, which is columns[1] in initTableDef.
		/// </summary>
		public System.Int64 mpinum
		{
			get { return _mpinum; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _mpinum, value, "mpinum"); }

		}

		public System.Int64 mrnum
		{
			get { return _mrnum; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _mrnum, value, "mrnum"); }

		}

		/// <summary>
		/// Starts at the shared default date constant from FenteLor.Common.Default, and is the
		/// second key of index volumerequest3 after volumereqcodenum.
		/// </summary>
		public System.DateTime daterequired
		{
			get { return _daterequired; } 
			set { base.setFieldIfDifferent<System.DateTime>(ref _daterequired, value, "daterequired"); }

		}

		public System.Int64 repositorynum
		{
			get { return _repositorynum; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _repositorynum, value, "repositorynum"); }

		}

		public System.Int64 requestingusernum
		{
			get { return _requestingusernum; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _requestingusernum, value, "requestingusernum"); }

		}

		/// <summary>
		/// Declared as a Char column of length 100 in initTableDef, and starts at the shared
		/// default string constant.
		/// </summary>
		public System.String vrrequestorname
		{
			get { return _vrrequestorname; } 
			set { base.setFieldIfDifferent<System.String>(ref _vrrequestorname, value, "vrrequestorname"); }

		}

		/// <summary>
		/// Declared as a Char column of length 30 in initTableDef.
		/// </summary>
		public System.String vrrequestorphone
		{
			get { return _vrrequestorphone; } 
			set { base.setFieldIfDifferent<System.String>(ref _vrrequestorphone, value, "vrrequestorphone"); }

		}

		/// <summary>
		/// Leading key of index volumerequest3, paired with daterequired.
		/// </summary>
		public System.Int64 volumereqcodenum
		{
			get { return _volumereqcodenum; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _volumereqcodenum, value, "volumereqcodenum"); }

		}

		/// <summary>
		/// Second DateTime column, also starting at the shared default date constant, and not part
		/// of any index.
		/// </summary>
		public System.DateTime requestdate
		{
			get { return _requestdate; } 
			set { base.setFieldIfDifferent<System.DateTime>(ref _requestdate, value, "requestdate"); }

		}

		/// <summary>
		/// Stored as a plain Integer column, and this class enforces no range on it.
		/// </summary>
		public System.Int64 numberofdays
		{
			get { return _numberofdays; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _numberofdays, value, "numberofdays"); }

		}

		public System.Int64 unitnum
		{
			get { return _unitnum; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _unitnum, value, "unitnum"); }

		}

		/// <summary>
		/// Char column of length 255 in initTableDef.
		/// </summary>
		public System.String chtdestlocation
		{
			get { return _chtdestlocation; } 
			set { base.setFieldIfDifferent<System.String>(ref _chtdestlocation, value, "chtdestlocation"); }

		}

		/// <summary>
		/// Char column of length 255; like the other string fields it starts at the shared default
		/// string constant.
		/// </summary>
		public System.String delivinstructions
		{
			get { return _delivinstructions; } 
			set { base.setFieldIfDifferent<System.String>(ref _delivinstructions, value, "delivinstructions"); }

		}

		/// <summary>
		/// Leading key of index volumerequest4, which is followed by requestnum in that index.
		/// </summary>
		public System.Int64 itemnum
		{
			get { return _itemnum; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _itemnum, value, "itemnum"); }

		}

		public System.Int64 printitemnum
		{
			get { return _printitemnum; } 
			set { base.setFieldIfDifferent<System.Int64>(ref _printitemnum, value, "printitemnum"); }

		}

		// =============================================
		//	Static helper properties and methods
		// =============================================

		#region

		public static string TableName
		{
			get
			{
				// Filled on first read from the CLR type name, "volumerequest", which is the same
				// string passed to TableDefinition in initTableDef; renaming the class would
				// change this value but not the definition.
				if (_tableName == null)
				{
					_tableName = (typeof(volumerequest).Name);
				}

				return _tableName;
			}
		}
		#endregion
		#endregion
		#region Table initialization code

        //-----------------------------------------------------------------------------
        //	Initialize static table definition
        //-----------------------------------------------------------------------------

        private System.Int64 _requestnum;
        private System.Int64 _mpinum;
        private System.Int64 _mrnum;
        private System.Int64 _repositorynum;
        private System.Int64 _requestingusernum;
        private System.Int64 _volumereqcodenum;
        private System.Int64 _numberofdays;
        private System.Int64 _unitnum;
        private System.Int64 _itemnum;
        private System.Int64 _printitemnum;
        /// <summary>
        /// Cache for TableName, null until the first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// The date and string fields start from shared default constants, while the Int64 fields
        /// start at 0. A new request therefore has requestnum 0, which is the case SetMaxnumKey
        /// checks for.
        /// </summary>
        private System.DateTime _daterequired = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.String _vrrequestorname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private System.String _vrrequestorphone = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _requestdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private System.String _chtdestlocation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private System.String _delivinstructions = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Static, so it is built once by initTableDef when the type is initialized and shared by
        /// every instance. The Columns class below reads it using the same column name strings that
        /// initTableDef declares.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared static definition, so every instance reports the same columns and
        /// indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        ///Contains all Database Columns for this Object
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is created from its name and the shared _tableDef. Reading
            /// volumerequest._tableDef first runs volumerequest's static initializers, so
            /// initTableDef has already built the definition by then.
            /// </summary>
            public static readonly IntegerColumn REQUESTNUM = DatabaseColumn.Create<IntegerColumn>("requestnum", volumerequest._tableDef);
            public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>("mpinum", volumerequest._tableDef);
            public static readonly IntegerColumn MRNUM = DatabaseColumn.Create<IntegerColumn>("mrnum", volumerequest._tableDef);
            public static readonly DateTimeColumn DATEREQUIRED = DatabaseColumn.Create<DateTimeColumn>("daterequired", volumerequest._tableDef);
            public static readonly IntegerColumn REPOSITORYNUM = DatabaseColumn.Create<IntegerColumn>("repositorynum", volumerequest._tableDef);
            public static readonly IntegerColumn REQUESTINGUSERNUM = DatabaseColumn.Create<IntegerColumn>("requestingusernum", volumerequest._tableDef);
            public static readonly CharColumn VRREQUESTORNAME = DatabaseColumn.Create<CharColumn>("vrrequestorname", volumerequest._tableDef);
            public static readonly CharColumn VRREQUESTORPHONE = DatabaseColumn.Create<CharColumn>("vrrequestorphone", volumerequest._tableDef);
            public static readonly IntegerColumn VOLUMEREQCODENUM = DatabaseColumn.Create<IntegerColumn>("volumereqcodenum", volumerequest._tableDef);
            public static readonly DateTimeColumn REQUESTDATE = DatabaseColumn.Create<DateTimeColumn>("requestdate", volumerequest._tableDef);
            public static readonly IntegerColumn NUMBEROFDAYS = DatabaseColumn.Create<IntegerColumn>("numberofdays", volumerequest._tableDef);
            public static readonly IntegerColumn UNITNUM = DatabaseColumn.Create<IntegerColumn>("unitnum", volumerequest._tableDef);
            public static readonly CharColumn CHTDESTLOCATION = DatabaseColumn.Create<CharColumn>("chtdestlocation", volumerequest._tableDef);
            public static readonly CharColumn DELIVINSTRUCTIONS = DatabaseColumn.Create<CharColumn>("delivinstructions", volumerequest._tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", volumerequest._tableDef);
            public static readonly IntegerColumn PRINTITEMNUM = DatabaseColumn.Create<IntegerColumn>("printitemnum", volumerequest._tableDef);
            /// <summary>
            /// Lists all sixteen columns in the same order that initTableDef declares them and
            /// InitializeColumns maps them, so a new column has to appear in each of these places.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { REQUESTNUM, MPINUM, MRNUM, DATEREQUIRED, REPOSITORYNUM, REQUESTINGUSERNUM, VRREQUESTORNAME, VRREQUESTORPHONE, VOLUMEREQCODENUM, REQUESTDATE, NUMBEROFDAYS, UNITNUM, CHTDESTLOCATION, DELIVINSTRUCTIONS, ITEMNUM, PRINTITEMNUM });
        }

        /// <summary>
        ///Contains all Column names as strings
        /// </summary>
        public static class ColumnNames
		{
			/// <summary>
			/// Plain string constants that match the names used in Columns and the names the
			/// property setters pass to setFieldIfDifferent.
			/// </summary>
			public const string REQUESTNUM = "requestnum";
			public const string MPINUM = "mpinum";
			public const string MRNUM = "mrnum";
			public const string DATEREQUIRED = "daterequired";
			public const string REPOSITORYNUM = "repositorynum";
			public const string REQUESTINGUSERNUM = "requestingusernum";
			public const string VRREQUESTORNAME = "vrrequestorname";
			public const string VRREQUESTORPHONE = "vrrequestorphone";
			public const string VOLUMEREQCODENUM = "volumereqcodenum";
			public const string REQUESTDATE = "requestdate";
			public const string NUMBEROFDAYS = "numberofdays";
			public const string UNITNUM = "unitnum";
			public const string CHTDESTLOCATION = "chtdestlocation";
			public const string DELIVINSTRUCTIONS = "delivinstructions";
			public const string ITEMNUM = "itemnum";
			public const string PRINTITEMNUM = "printitemnum";
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {

            // Registers a callback instead of mapping straight away. The lambda captures this
            // instance, and each MapColumn call binds a private field by reference to its Columns
            // entry, bypassing the public setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _requestnum, Columns.REQUESTNUM);
                objectMapper.MapColumn(ref _mpinum, Columns.MPINUM);
                objectMapper.MapColumn(ref _mrnum, Columns.MRNUM);
                objectMapper.MapColumn(ref _daterequired, Columns.DATEREQUIRED);
                objectMapper.MapColumn(ref _repositorynum, Columns.REPOSITORYNUM);
                objectMapper.MapColumn(ref _requestingusernum, Columns.REQUESTINGUSERNUM);
                objectMapper.MapColumn(ref _vrrequestorname, Columns.VRREQUESTORNAME);
                objectMapper.MapColumn(ref _vrrequestorphone, Columns.VRREQUESTORPHONE);
                objectMapper.MapColumn(ref _volumereqcodenum, Columns.VOLUMEREQCODENUM);
                objectMapper.MapColumn(ref _requestdate, Columns.REQUESTDATE);
                objectMapper.MapColumn(ref _numberofdays, Columns.NUMBEROFDAYS);
                objectMapper.MapColumn(ref _unitnum, Columns.UNITNUM);
                objectMapper.MapColumn(ref _chtdestlocation, Columns.CHTDESTLOCATION);
                objectMapper.MapColumn(ref _delivinstructions, Columns.DELIVINSTRUCTIONS);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _printitemnum, Columns.PRINTITEMNUM);
            });
        }
        
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Generates a key only while requestnum is 0, so a key set by the caller or loaded
            // from a row is kept. Example: a new request has requestnum 0, so the first call
            // assigns GenerateLegacyKey(dataSourceName, LegacyKeys.PRRequestNum) through the
            // setter; a second call then sees a nonzero value and does nothing.
            if (this.requestnum == 0)
            {
                this.requestnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.PRRequestNum);
            }
        }

        /// <summary>
        /// Constant false for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        internal static TableDefinition initTableDef()
        {
            // Array order matters because the indexes below pick columns by position: [0]
            // requestnum, [1] mpinum, [3] daterequired, [8] volumereqcodenum and [14] itemnum.
            // Inserting or reordering entries shifts what those indexes cover.
            var columns = new[]
            {
                new ColumnDefinition("requestnum", Meldanix.Data.DataType.Integer)
                    {
                        // requestnum is the only column with a nonzero MaxNumKey and the only one
                        // marked IsPrimary. IsIdentity is false, and SetMaxnumKey supplies the
                        // value in code.
                        MaxNumKey = 158,
                        Property = "_requestnum",
                        IsPrimary = true,
                        IsIdentity = false
                    },
                new ColumnDefinition("mpinum", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_mpinum",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("mrnum", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_mrnum",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("daterequired", Meldanix.Data.DataType.DateTime)
                    {
                        MaxNumKey = 0,
                        Property = "_daterequired",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("repositorynum", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_repositorynum",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("requestingusernum", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_requestingusernum",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("vrrequestorname", Meldanix.Data.DataType.Char, 100)
                    {
                        MaxNumKey = 0,
                        Property = "_vrrequestorname",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("vrrequestorphone", Meldanix.Data.DataType.Char, 30)
                    {
                        MaxNumKey = 0,
                        Property = "_vrrequestorphone",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("volumereqcodenum", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_volumereqcodenum",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("requestdate", Meldanix.Data.DataType.DateTime)
                    {
                        MaxNumKey = 0,
                        Property = "_requestdate",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("numberofdays", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_numberofdays",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("unitnum", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_unitnum",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("chtdestlocation", Meldanix.Data.DataType.Char, 255)
                    {
                        MaxNumKey = 0,
                        Property = "_chtdestlocation",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("delivinstructions", Meldanix.Data.DataType.Char, 255)
                    {
                        MaxNumKey = 0,
                        Property = "_delivinstructions",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_itemnum",
                        IsPrimary = false,
                        IsIdentity = false
                    },
                new ColumnDefinition("printitemnum", Meldanix.Data.DataType.Integer)
                    {
                        MaxNumKey = 0,
                        Property = "_printitemnum",
                        IsPrimary = false,
                        IsIdentity = false
                    },
            };

            // Four indexes in the Data space: volumerequest1 on requestnum, volumerequest2 on
            // mpinum, volumerequest3 on volumereqcodenum then daterequired, and volumerequest4 on
            // itemnum then requestnum.
            var indexes = new[]
            {
                new IndexDefinition("volumerequest1", new[] {columns[0]}, DbSpace.Data){
                    // Only volumerequest1 sets IsUnique, so it is the one index declared to reject
                    // repeated requestnum values.
                    IsUnique = true
                },
                new IndexDefinition("volumerequest2", new[] {columns[1]}, DbSpace.Data),
                new IndexDefinition("volumerequest3", new[] {columns[8], columns[3]}, DbSpace.Data),
                new IndexDefinition("volumerequest4", new[] {columns[14], columns[0]}, DbSpace.Data),
            };

            // Ties the definition to the table name, the column and index arrays, the Data space,
            // the CLR type volumerequest and a final string argument that wrksxhomeloc also
            // passes.
            return new TableDefinition("volumerequest", columns, indexes, DbSpace.Data, typeof(FenteLor.volumerequest), "dranerel");
        }
		#endregion
    }
    #endregion
}
