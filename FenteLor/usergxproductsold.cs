/*
 * Maps one row of the usergxproductsold table onto four long fields, keyed by the pair
 * usergroupnum and producttype. initTableDef builds the table definition once, when the type
 * initializes. GetTableDefinition, the Columns objects and the unique index all use that same
 * instance. Property setters send changes through setFieldIfDifferent with the matching
 * ColumnNames constant. InitializeColumns binds each field to its Columns entry.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class usergxproductsold : DataObject
	{
		#region Fields
		private long _usergroupnum;
		private long _producttype;
		private long _numcopieslic;
		private long _minreserve;

		/// <summary>
		/// Built by initTableDef during type initialization, so it is set before any instance reads
		/// it. The nested Columns class also reads it to create its column objects.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static string _tableName;
		#endregion
		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region Properties

		public long usergroupnum
		{ 
			get {
				return _usergroupnum;
			}
			set {
				// Each setter passes its field by reference together with a ColumnNames constant
				// whose text equals the column name declared in initTableDef.
				setFieldIfDifferent<long>(ref _usergroupnum, value, ColumnNames.USERGROUPNUM);
			}
		}

		public long producttype
		{ 
			get {
				return _producttype;
			}
			set {
				setFieldIfDifferent<long>(ref _producttype, value, ColumnNames.PRODUCTTYPE);
			}
		}

		public long numcopieslic
		{ 
			get {
				return _numcopieslic;
			}
			set {
				setFieldIfDifferent<long>(ref _numcopieslic, value, ColumnNames.NUMCOPIESLIC);
			}
		}

		public long minreserve
		{ 
			get {
				return _minreserve;
			}
			set {
				setFieldIfDifferent<long>(ref _minreserve, value, ColumnNames.MINRESERVE);
			}
		}

        public static string TableName
        {
            get
            {
                // Computed on first read from the class name, which is the same text as the table
                // name given to TableDefinition, and cached after that.
                if (_tableName == null)
                {
                    _tableName = typeof(usergxproductsold).Name;
                }
                return _tableName;
            }
        }
		#endregion

		#region Column Mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				// Binds each field by reference to its column object; the four calls cover all
				// four columns in the definition.
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _producttype, Columns.PRODUCTTYPE);
				objectMapper.MapColumn(ref _numcopieslic, Columns.NUMCOPIESLIC);
				objectMapper.MapColumn(ref _minreserve, Columns.MINRESERVE);
             });
		}
		#endregion

		#region Key Generation
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Nothing is generated here. Both key columns are declared with IsIdentity false and
			// MaxNumKey 0, so a row's key is whatever was assigned through usergroupnum and
			// producttype.
			return;
		}
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		#endregion

		#region Table Definition
		internal static TableDefinition initTableDef() {
			ColumnDefinition[] definitions = new ColumnDefinition[] 
			{
				new ColumnDefinition("usergroupnum", DataType.Integer)
				{
					Property = nameof(_usergroupnum),
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("producttype", DataType.Integer)
				{
					Property = nameof(_producttype),
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("numcopieslic", DataType.Integer)
				{
					Property = nameof(_numcopieslic),
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("minreserve", DataType.Integer)
				{
					Property = nameof(_minreserve),
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			
			// The index lists definitions[0] and definitions[1] by position, that is usergroupnum
			// then producttype, so reordering the array above changes which columns it covers. It
			// repeats the primary-key pair and is unique.
			IndexDefinition[] indices = new IndexDefinition[] 
			{
				new IndexDefinition("usergxproductsold1", new[]
				{
					definitions[0],
					definitions[1]
				}, DbSpace.Workbench)
				{
					IsUnique = true
				}
			};
			
			return new TableDefinition("usergxproductsold", definitions, indices, DbSpace.Workbench, typeof(usergxproductsold), "dranerel");
		}
		#endregion

		#region Columns Class
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn PRODUCTTYPE = DatabaseColumn.Create<IntegerColumn>("producttype", _tableDef);
			public static readonly IntegerColumn NUMCOPIESLIC = DatabaseColumn.Create<IntegerColumn>("numcopieslic", _tableDef);
			public static readonly IntegerColumn MINRESERVE = DatabaseColumn.Create<IntegerColumn>("minreserve", _tableDef);
			
			/// <summary>
			/// Static initializers run in text order, so All must stay below the four columns it
			/// lists, or it would receive null entries.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				USERGROUPNUM,
				PRODUCTTYPE,
				NUMCOPIESLIC,
				MINRESERVE
				);
		}
		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string PRODUCTTYPE = "producttype";
			public const string NUMCOPIESLIC = "numcopieslic";
			public const string MINRESERVE = "minreserve";
		}
		#endregion
	} // end usergxproductsold
} // end FenteLor
