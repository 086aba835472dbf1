/*
 * Maps the three-column amaieventorder table onto a serializable object. The row key is
 * amaieventordernum, and agendaitemnum and seqnum are the remaining columns. A single static
 * TableDefinition from initTableDef backs the Columns helpers and the mapping delegate. Setters
 * route changes through setFieldIfDifferent. SetMaxnumKey fills an unset key from the legacy
 * generator before the row is stored.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
    /// <summary>
    /// Strongly-typed CLR class for the table 'amaieventorder'
    /// </summary>
    [Serializable]
	public sealed class amaieventorder : DataObject
	{
		#region Declarations
		/// <summary>
		/// Primary key; 0 marks it as unassigned for SetMaxnumKey.
		/// </summary>
		private long _amaieventordernum;
		private long _agendaitemnum;
		private long _seqnum;
		/// <summary>
		/// Lazily filled cache for TableName.
		/// </summary>
		private static string _tableName;

		#endregion

		#region Constructors
		public amaieventorder() : base()
		{
		}
		#endregion

		#region ITableDefinition
        /// <summary>
        /// The Columns fields below read this definition, which makes this type's static
        /// initializer run before they are created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region ColumnNames Helper Class
        /// <summary>
        /// Columns in this table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// amaieventordernum
            /// </summary>
            public static readonly IntegerColumn AMAIEVENTORDERNUM = DatabaseColumn.Create<IntegerColumn>("amaieventordernum", _tableDef);
            /// <summary>
            /// agendaitemnum
            /// </summary>
            public static readonly IntegerColumn AGENDAITEMNUM = DatabaseColumn.Create<IntegerColumn>("agendaitemnum", _tableDef);
            /// <summary>
            /// seqnum
            /// </summary>
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// All columns in this table
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AMAIEVENTORDERNUM, AGENDAITEMNUM, SEQNUM });
        }

        /// <summary>
        /// String representations of the column names in this table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These must match the literals in Columns and initTableDef, because nothing links the
            /// three copies.
            /// </summary>
            public const string AMAIEVENTORDERNUM = "amaieventordernum";
            public const string AGENDAITEMNUM = "agendaitemnum";
            public const string SEQNUM = "seqnum";
        }
        #endregion

		/// <summary>
		/// Returns the TableDefinition of the amaieventorder table.
		/// </summary>
        internal static TableDefinition initTableDef()
		{
			// The order of colDefs matches Columns.All and the mapping delegate.
			ColumnDefinition[] colDefs = new ColumnDefinition[3];
			colDefs[0] = new ColumnDefinition("amaieventordernum", DataType.Integer);
			colDefs[0].Property = "_amaieventordernum";
			colDefs[0].IsPrimary = true;
			colDefs[0].IsIdentity = false;
			// Only the primary key carries a nonzero MaxNumKey; the other two columns use 0.
			colDefs[0].MaxNumKey = 832;
			colDefs[1] = new ColumnDefinition("agendaitemnum", DataType.Integer);
			colDefs[1].Property = "_agendaitemnum";
			colDefs[1].IsPrimary = false;
			colDefs[1].IsIdentity = false;
			colDefs[1].MaxNumKey = 0;
			colDefs[2] = new ColumnDefinition("seqnum", DataType.Integer);
			colDefs[2].Property = "_seqnum";
			colDefs[2].IsPrimary = false;
			colDefs[2].IsIdentity = false;
			colDefs[2].MaxNumKey = 0;

            // Both indexes and the table itself are placed in DbSpace.hsiindex. The first index is
            // unique on the key, and the second covers agendaitemnum.
            IndexDefinition[] indexDefs = new IndexDefinition[2];
            indexDefs[0] = new IndexDefinition("amaieventorder1", new ColumnDefinition[] { colDefs[0] }, DbSpace.hsiindex);
            indexDefs[0].IsUnique = true;
            indexDefs[1] = new IndexDefinition("amaieventorder2", new ColumnDefinition[] { colDefs[1] }, DbSpace.hsiindex);
			return new TableDefinition("amaieventorder", colDefs, indexDefs, DbSpace.hsiindex, typeof(amaieventorder), "dranerel");
		}
		#endregion

		#region Properties



		/// <summary>
		/// Returns the class name, which is the same string as the table name passed to
		/// TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(amaieventorder).Name;
				}
				return _tableName;
			}
		}

		public long amaieventordernum
		{
			get
			{
				return _amaieventordernum;
			}
			set
			{
				// Passes the field by reference with its column name, so the helper assigns it in
				// place.
				setFieldIfDifferent(ref _amaieventordernum, value, "amaieventordernum");
			}
		}

		public long agendaitemnum
		{
			get
			{
				return _agendaitemnum;
			}
			set
			{
				setFieldIfDifferent(ref _agendaitemnum, value, "agendaitemnum");
			}
		}

		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}
		#endregion

		#region ColumnMapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is handed by reference to the mapper in column order, tying this
			// instance's storage to the shared column objects.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _amaieventordernum, Columns.AMAIEVENTORDERNUM);
					objectMapper.MapColumn(ref _agendaitemnum, Columns.AGENDAITEMNUM);
					objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				}
			);
		}

		#endregion

		#region Key Generation

		public override void SetMaxnumKey(string dataSourceName)
		{
			// Keeps any nonzero key the caller set; for example, 7 stays 7, while 0 is replaced
			// with a key from the AMAIEventOrderNum sequence.
			if (this.amaieventordernum == 0)
			{
				this.amaieventordernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMAIEventOrderNum);
			}
		}

		/// <summary>
		/// Returns false, so this table uses the standard key path through SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		#endregion
	}
}
