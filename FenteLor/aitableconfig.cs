/*
 * Maps one row of a database table onto an object. Four private fields hold the column values, and
 * public properties expose them, with each setter routing changes through the base class's
 * setFieldIfDifferent along with the column name. initTableDef builds the table schema once into
 * the static _tableDef. GetTableDefinition returns that schema, and the nested Columns class reads
 * it to create typed column handles. InitializeColumns then binds each field by reference to its
 * handle. aigroupnum is the one key column, and SetMaxnumKey fills it from a generated legacy key
 * while it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Types;

namespace FenteLor {
	/// <summary>
	/// aitableconfig table for aitableconfig
	/// </summary>
	[Serializable]
	public sealed class aitableconfig: DataObject {
		#region Protected Interface

		/// <summary>
		/// Returns the shared static schema, so every instance reports the same definition object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		#endregion

		#region Public Properties

		/// <summary>
		/// Cached table name, null until TableName is first read.
		/// </summary>
		private static string _tableName;

		// aigroupnum column
		private long _aigroupnum;
		// groupdescription column
		private string _groupdescription = Common.Default.ONBASE_DEFAULT_STRING;
		// flags column
		private long _flags;
		// aggregateguid column
		private string _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;
				
		public long aigroupnum
		{
			get { return _aigroupnum; }
			// The string argument is the column name and must stay identical to the name used in
			// initTableDef, Columns and ColumnNames.
			set { this.setFieldIfDifferent(ref _aigroupnum, value, "aigroupnum");}
		}

		public string groupdescription
		{
			get { return _groupdescription; }
			set { this.setFieldIfDifferent(ref _groupdescription, value, "groupdescription");}
		}

		public long flags
		{
			get { return _flags; }
			set { this.setFieldIfDifferent(ref _flags, value, "flags");}
		}

		public string aggregateguid
		{
			get { return _aggregateguid; }
			set { this.setFieldIfDifferent(ref _aggregateguid, value, "aggregateguid");}
		}

		public static string TableName
		{
			get
			{
				// The first read stores the type name, "aitableconfig", which matches the table
				// name given to TableDefinition; later reads return the cached string.
				if(null == _tableName) {
					_tableName = typeof(aitableconfig).Name;
				}
				return _tableName;
			}
		}

		#endregion

		/// <summary>
		/// Internal method to create the table schema.
		/// </summary>
		/// <returns>TableDefinition for the aitableconfig table</returns>

		internal static TableDefinition initTableDef()
		{
			
			// aigroupnum is the only primary column here and the only one with a nonzero
			// MaxNumKey; every Property string must match its private field name exactly.
			ColumnDefinition col_aigroupnum = new ColumnDefinition("aigroupnum", DataType.Integer);
			col_aigroupnum.Property  = "_aigroupnum";
			col_aigroupnum.IsPrimary = true;
			col_aigroupnum.IsIdentity = false;
			col_aigroupnum.MaxNumKey = 675;

			ColumnDefinition col_groupdescription = new ColumnDefinition("groupdescription", DataType.Char, 50);
			col_groupdescription.Property  = "_groupdescription";
			col_groupdescription.IsPrimary = false;
			col_groupdescription.IsIdentity = false;
			col_groupdescription.MaxNumKey = 0;

			ColumnDefinition col_flags = new ColumnDefinition("flags", DataType.Integer);
			col_flags.Property  = "_flags";
			col_flags.IsPrimary = false;
			col_flags.IsIdentity = false;
			col_flags.MaxNumKey = 0;

			ColumnDefinition col_aggregateguid = new ColumnDefinition("aggregateguid", DataType.Char, 50);
			col_aggregateguid.Property  = "_aggregateguid";
			col_aggregateguid.IsPrimary = false;
			col_aggregateguid.IsIdentity = false;
			col_aggregateguid.MaxNumKey = 0;

			IndexDefinition[] idx = new IndexDefinition[1];
			// Unique index over the primary column alone, stored in the same system space as the
			// table itself.
			idx[0] = new IndexDefinition("aitableconfig1", new ColumnDefinition[] { col_aigroupnum }, DbSpace.System);
			idx[0].IsUnique = true;

			// The column order here is the same order used by Columns.All and by the MapColumn
			// calls in InitializeColumns.
			return new TableDefinition("aitableconfig", new ColumnDefinition[] { col_aigroupnum, col_groupdescription, col_flags, col_aggregateguid }, idx, DbSpace.System, typeof(aitableconfig), "dranerel");
		}	

		/// <summary>
		/// Columns reads this field, and C# runs this type's static initializer before that first
		/// access, so the schema exists before any column handle is created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public aitableconfig() : base()
		{
		}

		public static class Columns
		{
			public static readonly IntegerColumn AIGROUPNUM = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("aigroupnum", _tableDef);
			public static readonly CharColumn GROUPDESCRIPTION = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("groupdescription", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<global::Meldanix.Data.CharColumn>("aggregateguid", _tableDef);

			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				AIGROUPNUM,
				GROUPDESCRIPTION,
				FLAGS,
				AGGREGATEGUID
			});
		}

		public static class ColumnNames
		{
			public const string AIGROUPNUM = "aigroupnum";
			public const string GROUPDESCRIPTION = "groupdescription";
			public const string FLAGS = "flags";
			public const string AGGREGATEGUID = "aggregateguid";
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Fields are passed by reference, so the mapper reads and writes the private fields
			// directly rather than going through the property setters.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _aigroupnum, Columns.AIGROUPNUM);
				objectMapper.MapColumn(ref _groupdescription, Columns.GROUPDESCRIPTION);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _aggregateguid, Columns.AGGREGATEGUID);
			} );
		}

		#region Public Interface

		/// <summary>
		/// Only a zero key is replaced. A row that already holds aigroupnum 12 keeps 12, while a
		/// new object with the default 0 receives whatever KeyGenerator returns for this data
		/// source.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (this.aigroupnum == 0)
			{
				this.aigroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AIGroupNum);
			}
		} //SetMaxnumKey

		public override bool UseNonStandardKeyGeneration { get { return false; } }
        #endregion
        #region Private Implementation
        #endregion
	} //class

} //namespace
