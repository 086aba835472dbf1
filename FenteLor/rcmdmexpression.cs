/// <summary>
/// Schema definition (and instance to use by programs) for table rcmdmexpression.
/// </summary>

namespace FenteLor
{
    using System;
    using System.Linq;
    using Meldanix.Data;
    using FenteLor.Common;
    using System.Data.SqlTypes;

    /// <summary>
    /// This class implements DataObject for table rcmdmexpression.
    /// </summary>
    [Serializable]
    public sealed class rcmdmexpression : Meldanix.Data.DataObject
    {
		#region variables

		/// <summary>
		/// The string fields start at the shared default string rather than null, so a new,
		/// unloaded instance never exposes null for them.
		/// </summary>
		private long _rcmdmexprnum;
		private string _exprname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _description = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _expression = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _exprnotes = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _seqnum;
		/// <summary>
		/// This is built once per type, before any instance or column object uses it. The Columns
		/// class depends on it being set.
		/// </summary>
		[NonSerialized] private static TableDefinition _tableDef = initTableDef();
		#endregion // variables

        /// <summary> GetTableDefinition implements the abstract definition in the base class referenced later. </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // This is one shared, static definition for all rows of this type.
            return rcmdmexpression._tableDef;
        }

		#region properties

        /// <summary> rcmdmexprnum maps to column rcmdmexprnum. </summary>
        public long rcmdmexprnum
        {
			get { return _rcmdmexprnum; }
			// Changes go through setFieldIfDifferent keyed by the property name.
			set { base.setFieldIfDifferent( ref _rcmdmexprnum, value, nameof( rcmdmexprnum ) ); }
        }

        /// <summary> exprname maps to column exprname. </summary>
        public string exprname
        {
			get { return _exprname; }
			set { base.setFieldIfDifferent( ref _exprname, value, nameof( exprname ) ); }
        }

        /// <summary> description maps to column description. </summary>
        public string description
        {
			get { return _description; }
			set { base.setFieldIfDifferent( ref _description, value, nameof( description ) ); }
        }

        /// <summary> expression maps to column expression. </summary>
        public string expression
        {
			get { return _expression; }
			set { base.setFieldIfDifferent( ref _expression, value, nameof( expression ) ); }
        }

        /// <summary> exprnotes maps to column exprnotes. </summary>
        public string exprnotes
        {
			get { return _exprnotes; }
			set { base.setFieldIfDifferent( ref _exprnotes, value, nameof( exprnotes ) ); }
        }

        /// <summary> seqnum maps to column seqnum. </summary>
        public long seqnum
        {
			get { return _seqnum; }
			set { base.setFieldIfDifferent( ref _seqnum, value, nameof( seqnum ) ); }
        }

		#endregion // properties

		/// <summary>
		/// This is a lazily cached copy of the class name, which has to stay identical to the table
		/// name string in initTableDef.
		/// </summary>
		private static string _tableName;
		/// <summary> The static version of this property exists to allow this value to be used in compile-time locations in code that cannot be modified. </summary>
		public static string TableName
		{
			get { return _tableName ?? ( _tableName = typeof( rcmdmexpression ).Name ); }
		}

		#region DataObject Implementation

		/// <summary>
		/// Sets the column mappings for the standard DataObject CRUD mappings.
		/// </summary>
		/// <param name="builder">The column builder to mutate.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapping writes fields directly by ref, bypassing the setters and their change
			// tracking. Every entry must pair a field with its own column.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref this._rcmdmexprnum, Columns.RCMDMEXPRNUM);
				objectMapper.MapColumn(ref this._exprname, Columns.EXPRNAME);
				objectMapper.MapColumn(ref this._description, Columns.DESCRIPTION);
				objectMapper.MapColumn(ref this._expression, Columns.EXPRESSION);
				objectMapper.MapColumn(ref this._exprnotes, Columns.EXPRNOTES);
				objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
			});
		}

		/// <summary>
		/// SetMaxnumKey sets the primary key from the MaxNum table if the key value is zero.
		/// </summary>
		/// <param name="dataSourceName">The name to pass to GetMaxNum for en entry in DataSrc.cfg's DataSource section identifying the database source for this slate.</param>
		/// <remarks>
		/// This method is called by the DataObject class method Insert.
		/// </remarks>
		public override void SetMaxnumKey( string dataSourceName )
		{
			// Only a zero key is replaced. A caller that sets rcmdmexprnum itself keeps that value
			// on insert.
			if ( this.rcmdmexprnum == 0L )
			{
				// The key name here is specific to this table. Reusing another table's key name
				// would draw keys from a different sequence.
				this.rcmdmexprnum = KeyGenerator.GenerateLegacyKey(dataSourceName,LegacyKeys.RCMDMExprNum);
			}
		}

		/// <summary>
		/// UseNonStandardKeyGeneration is short-circuits to a columnnum key generator.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;

		#endregion // DataObject Implementation

		#region schema

        /// <summary>
        /// The order of the cols array is significant, because the index below takes cols[0] by
        /// position.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The lengths given here (50 and 255, and 64000 for expression) set the size of each
            // column, and the Property strings must match the private field names.
            ColumnDefinition[] cols = new ColumnDefinition[] {
				new ColumnDefinition( "rcmdmexprnum", DataType.Integer ) { Property="_rcmdmexprnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1380 }, 
				new ColumnDefinition( "exprname", DataType.Char, 50 ) { Property="_exprname", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
				new ColumnDefinition( "description", DataType.Char, 255 ) { Property="_description", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
				new ColumnDefinition( "expression", DataType.String, 64000 ) { Property="_expression", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
				new ColumnDefinition( "exprnotes", DataType.Char, 255 ) { Property="_exprnotes", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
				new ColumnDefinition( "seqnum", DataType.Integer ) { Property="_seqnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0 }, 
            };


            // There is a single unique index on the primary key, in the CfgIndex storage space.
            // Lookups on any other column have no index.
            IndexDefinition[] idxs = { 
				new IndexDefinition( "rcmdmexpression1", cols[0], DbSpace.CfgIndex ) { IsUnique = true }, 
			};

            // This table and its index share the CfgIndex space.
            return new TableDefinition( "rcmdmexpression", cols, idxs, DbSpace.CfgIndex, typeof( rcmdmexpression ));
        }
        #endregion // schema

		/// <summary> Container class for columns defined on rcmdmexpression (which maps to database table rcmdmexpression).</summary>
		public static class Columns
		{
			/// <summary>
			/// rcmdmexprnum describes the rcmdmexprnum column. Col metadata: "number","NUMBER UNIQUE NOT NULL BTREE"
			/// </summary>
			public static readonly IntegerColumn RCMDMEXPRNUM = DatabaseColumn.Create<IntegerColumn>("rcmdmexprnum", _tableDef);
			/// <summary>
			/// exprname describes the exprname column. Col metadata: "string","CHAR(50) NULLS"
			/// </summary>
			public static readonly CharColumn EXPRNAME = DatabaseColumn.Create<CharColumn>("exprname", _tableDef);
			/// <summary>
			/// description describes the description column. Col metadata: "string","CHAR(255) NULLS"
			/// </summary>
			public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", _tableDef);
			/// <summary>
			/// expression describes the expression column. Col metadata: "string","CLOB NULLS"
			/// </summary>
			public static readonly VarcharColumn EXPRESSION = DatabaseColumn.Create<VarcharColumn>("expression", _tableDef);
			/// <summary>
			/// exprnotes describes the exprnotes column. Col metadata: "string","CHAR(255) NULLS"
			/// </summary>
			public static readonly CharColumn EXPRNOTES = DatabaseColumn.Create<CharColumn>("exprnotes", _tableDef);
			/// <summary>
			/// seqnum describes the seqnum column. Col metadata: "number","NUMBER NULLS"
			/// </summary>
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

			/// <summary> All describes the entire rcmdmexpression to token All. This can be used in the SQLHelper's GetDataReader and GetDataRow methods.</summary>
			public static readonly AllColumns All = DatabaseColumn.Create(RCMDMEXPRNUM,EXPRNAME,DESCRIPTION,EXPRESSION,EXPRNOTES,SEQNUM);
		}

		/// <summary>
		/// Container class for columns defined on rcmdmexpression (which maps to database table rcmdmexpression).
		/// </summary>
		/// <remarks>In cases where one wants only names (no schema references), such as when using FridgeCriteria, a coding convenience is to use the strings returned by this container.</remarks>
		public static class ColumnNames
		{
			/// <summary> Constant for RCMDMEXPRNUM describes the rcmdmexprnum column. Col metadata: "number","NUMBER UNIQUE NOT NULL BTREE" </summary>
			public const string RCMDMEXPRNUM = "rcmdmexprnum";
			/// <summary> Constant for EXPRNAME describes the exprname column. Col metadata: "string","CHAR(50) NULLS" </summary>
			public const string EXPRNAME = "exprname";
			/// <summary> Constant for DESCRIPTION describes the description column. Col metadata: "string","CHAR(255) NULLS" </summary>
			public const string DESCRIPTION = "description";
			/// <summary> Constant for EXPRESSION describes the expression column. Col metadata: "string","CLOB NULLS" </summary>
			public const string EXPRESSION = "expression";
			/// <summary> Constant for EXPRNOTES describes the exprnotes column. Col metadata: "string","CHAR(255) NULLS" </summary>
			public const string EXPRNOTES = "exprnotes";
			/// <summary> Constant for SEQNUM describes the seqnum column. Col metadata: "number","NUMBER NULLS" </summary>
			public const string SEQNUM = "seqnum";
		}
	}
}
