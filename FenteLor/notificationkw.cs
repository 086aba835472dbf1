/*
 * Maps one row of the notificationkw table onto an object. Six private fields hold the row, and
 * the public properties read them and send every write through the base class's
 * setFieldIfDifferent along with the column name. InitializeColumns gives the data layer a
 * delegate that binds each field by reference to its column. The static definition from
 * initTableDef describes the schema: a four-column composite primary key and one index. The nested
 * Columns class builds its typed handles from that same definition, so the definition must exist
 * before any handle is read.
 */
#nullable disable
namespace FenteLor
{
	[System.Serializable]
	public sealed class notificationkw : Meldanix.Data.DataObject
	{
		private long _notilistnum;
		private long _keytypenum;
		private long _mappingtype;
		/// <summary>
		/// The string field starts at the shared default string rather than null, so a new object
		/// carries that value in propertyname until it is set or loaded.
		/// </summary>
		private string _propertyname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _srckeytypenum;
		private long _flags;
		private static string _tableName;
		/// <summary>
		/// Every instance returns the same static definition, which is built once when the class's
		/// static fields are initialized.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long notilistnum
		{
			get
			{
				return _notilistnum;
			}
			set
			{
				// Writes pass the field by reference together with the column's name to the base
				// helper instead of assigning directly, and every setter below follows the same
				// pattern.
				base.setFieldIfDifferent<long>(ref _notilistnum, value, "notilistnum");
			}
		}
		public long keytypenum
		{
			get
			{
				return _keytypenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum");
			}
		}
		public long mappingtype
		{
			get
			{
				return _mappingtype;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _mappingtype, value, "mappingtype");
			}
		}
		public string propertyname
		{
			get
			{
				return _propertyname;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref _propertyname, value, "propertyname");
			}
		}
		public long srckeytypenum
		{
			get
			{
				return _srckeytypenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _srckeytypenum, value, "srckeytypenum");
			}
		}
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}
		public static string TableName
		{
			get
			{
				// Filled lazily from the type name, which gives "notificationkw", the same text
				// initTableDef passes as the table name; the two are written separately, so
				// renaming the class alone would make them differ.
				if (_tableName == null)
				{
					_tableName = typeof(notificationkw).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Each field is handed over by reference, so the mapper can both read and load the
			// object's state; the six calls list the same columns, in the same order, that
			// initTableDef declares.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _notilistnum, Columns.NOTILISTNUM);
				objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref _mappingtype, Columns.MAPPINGTYPE);
				objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
				objectMapper.MapColumn(ref _srckeytypenum, Columns.SRCKEYTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		/// <summary>
		/// Left empty: no column in this table has a nonzero MaxNumKey, so no key is generated and
		/// the key columns are stored with whatever values the object holds.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration => false;
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// notilistnum, keytypenum, propertyname and srckeytypenum are all marked IsPrimary and
			// together form the key, while mappingtype and flags are plain data; propertyname is
			// limited to 64 characters.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[6]
			{
				new Meldanix.Data.ColumnDefinition("notilistnum", Meldanix.Data.DataType.Integer)
				{
					Property = "_notilistnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer)
				{
					Property = "_keytypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("mappingtype", Meldanix.Data.DataType.Integer)
				{
					Property = "_mappingtype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("propertyname", Meldanix.Data.DataType.Char, 64L)
				{
					Property = "_propertyname",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("srckeytypenum", Meldanix.Data.DataType.Integer)
				{
					Property = "_srckeytypenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The index is built from columns[0] by array position, so reordering the array above
			// would move the index to a different column.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1]
			{
				new Meldanix.Data.IndexDefinition("notificationkw1", new Meldanix.Data.ColumnDefinition[1] { columns[0] }, Meldanix.Data.DbSpace.Data)
			};
			return new Meldanix.Data.TableDefinition("notificationkw", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(notificationkw), "dranerel");
		}
		public notificationkw()
		{
		}
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn NOTILISTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notilistnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn MAPPINGTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mappingtype", _tableDef);
			public static readonly Meldanix.Data.CharColumn PROPERTYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("propertyname", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SRCKEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("srckeytypenum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { NOTILISTNUM, KEYTYPENUM, MAPPINGTYPE, PROPERTYNAME, SRCKEYTYPENUM, FLAGS });
		}
		public static class ColumnNames
		{
			public const string NOTILISTNUM = "notilistnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string MAPPINGTYPE = "mappingtype";
			public const string PROPERTYNAME = "propertyname";
			public const string SRCKEYTYPENUM = "srckeytypenum";
			public const string FLAGS = "flags";
		}
	}
}
