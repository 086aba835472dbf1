/*
 * Maps rows of a three-column integer table onto objects. The static table definition is built
 * once, when the type initializes. The nested Columns class reads that definition, and the map
 * action binds each backing field to its column. Property setters pass the column name along with
 * the new value to setFieldIfDifferent.
 */
namespace FenteLor
{
	[global::System.Serializable]
	public sealed class doctrackeytypes : global::Meldanix.Data.DataObject
	{
		[global::System.NonSerialized]
		static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

		private long _doctrackey;
		public long doctrackey {
			get { return _doctrackey; }
			set { setFieldIfDifferent(ref _doctrackey, value, "doctrackey"); }
		}
		private long _ketypenum;
		public long ketypenum {
			get { return _ketypenum; }
			set { setFieldIfDifferent(ref _ketypenum, value, "ketypenum"); }
		}
		private long _flags;
		public long flags {
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		private static string _tableName;
		public static string TableName
		{
			get
			{
				// This is lazy and has no lock. Concurrent first calls may each assign it, but
				// they store the same "doctrackeytypes" string.
				if (_tableName == null)
					_tableName = typeof(doctrackeytypes).Name;
				return _tableName;
			}
		}

		public static class Columns
		{
			public static readonly global::Meldanix.Data.IntegerColumn DOCTRACKEY = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("doctrackey", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn KETYPENUM = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("ketypenum", _tableDef);
			public static readonly global::Meldanix.Data.IntegerColumn FLAGS = global::Meldanix.Data.DatabaseColumn.Create<global::Meldanix.Data.IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the three columns in the same order as cols[0..2] in initTableDef.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = global::Meldanix.Data.DatabaseColumn.Create((global::System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new global::Meldanix.Data.DatabaseColumn[]{DOCTRACKEY, KETYPENUM, FLAGS});
		}
		
		public static class ColumnNames
		{
			public const string DOCTRACKEY = "doctrackey";
			public const string KETYPENUM = "ketypenum";
			public const string FLAGS = "flags";
		}
		
		protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The mapper gets the backing fields by ref, so values it reads or writes do not pass
			// through the property setters.
			builder.SetMapAction(delegate(global::Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _doctrackey, Columns.DOCTRACKEY); 
				objectMapper.MapColumn(ref _ketypenum, Columns.KETYPENUM); 
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		
		public override bool UseNonStandardKeyGeneration { get { return false; }}
		
		internal static global::Meldanix.Data.TableDefinition initTableDef()
		{
			// Every column is non-primary, non-identity and has MaxNumKey 0.
			global::Meldanix.Data.ColumnDefinition[] cols = new global::Meldanix.Data.ColumnDefinition[3];
			cols[0] = new global::Meldanix.Data.ColumnDefinition("doctrackey", global::Meldanix.Data.DataType.Integer);
			cols[0].Property = "_doctrackey";
			cols[0].IsPrimary = false;
			cols[0].IsIdentity = false;
			cols[0].MaxNumKey = 0;
			cols[1] = new global::Meldanix.Data.ColumnDefinition("ketypenum", global::Meldanix.Data.DataType.Integer);
			cols[1].Property = "_ketypenum";
			cols[1].IsPrimary = false;
			cols[1].IsIdentity = false;
			cols[1].MaxNumKey = 0;
			cols[2] = new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.Integer);
			cols[2].Property = "_flags";
			cols[2].IsPrimary = false;
			cols[2].IsIdentity = false;
			cols[2].MaxNumKey = 0;
			// The only index is unique on doctrackey alone, so each doctrackey value may appear at
			// most once, even though no column is marked primary.
			global::Meldanix.Data.IndexDefinition[] inds = new global::Meldanix.Data.IndexDefinition[1];
			inds[0] = new global::Meldanix.Data.IndexDefinition("doctrackeytypes1", new global::Meldanix.Data.ColumnDefinition[]{cols[0]}, global::Meldanix.Data.DbSpace.Index);
			inds[0].IsUnique = true;
			return new global::Meldanix.Data.TableDefinition("doctrackeytypes", cols, inds, global::Meldanix.Data.DbSpace.Index, typeof(doctrackeytypes), "dranerel");
		}
		public doctrackeytypes(){}
	}
}
