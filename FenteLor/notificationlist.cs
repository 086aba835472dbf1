/*
 * Maps one row of the notificationlist table, fourteen fields, onto an object. Properties read the
 * fields and send writes through the base class's setFieldIfDifferent, and InitializeColumns gives
 * the data layer a delegate that binds each field by reference to its column. Unlike the other two
 * tables here, this one has a single-column primary key, notilistnum. SetMaxnumKey fills that key
 * from the legacy key generator while it is still zero. The static definition built by
 * initTableDef supplies the schema, and the nested Columns class builds its typed handles from
 * that definition.
 */
#nullable disable
namespace FenteLor
{
	[System.Serializable]
	public sealed class notificationlist : Meldanix.Data.DataObject
	{
		private long _notilistnum;
		/// <summary>
		/// All seven string fields start at the shared default string, not null, so a fresh object
		/// carries that value into any text column it never sets.
		/// </summary>
		private string _notilistname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _notilisttext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _notilisthelp = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _scope;
		private string _notilistlongtext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _noteseparator = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _notelastseparator = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _processscope;
		private long _flags;
		private long _itemnum;
		private long _notitype;
		private long _maxnotiversion;
		private long _itemtypenum;
		private static string _tableName;
		/// <summary>
		/// Every instance returns the same static definition, created once during static field
		/// initialization.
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
				base.setFieldIfDifferent<long>(ref _notilistnum, value, "notilistnum");
			}
		}
		public string notilistname
		{
			get
			{
				return _notilistname;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref _notilistname, value, "notilistname");
			}
		}
		public string notilisttext
		{
			get
			{
				return _notilisttext;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref _notilisttext, value, "notilisttext");
			}
		}
		public string notilisthelp
		{
			get
			{
				return _notilisthelp;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref _notilisthelp, value, "notilisthelp");
			}
		}
		public long scope
		{
			get
			{
				return _scope;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _scope, value, "scope");
			}
		}
		public string notilistlongtext
		{
			get
			{
				return _notilistlongtext;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref _notilistlongtext, value, "notilistlongtext");
			}
		}
		public string noteseparator
		{
			get
			{
				return _noteseparator;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref _noteseparator, value, "noteseparator");
			}
		}
		public string notelastseparator
		{
			get
			{
				return _notelastseparator;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref _notelastseparator, value, "notelastseparator");
			}
		}
		public long processscope
		{
			get
			{
				return _processscope;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _processscope, value, "processscope");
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
		public long itemnum
		{
			get
			{
				return _itemnum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
			}
		}
		public long notitype
		{
			get
			{
				return _notitype;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _notitype, value, "notitype");
			}
		}
		public long maxnotiversion
		{
			get
			{
				return _maxnotiversion;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _maxnotiversion, value, "maxnotiversion");
			}
		}
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
			}
		}
		public static string TableName
		{
			get
			{
				// Filled lazily from the type name, "notificationlist", which matches the table
				// name literal in initTableDef; the two are independent, so renaming the class
				// alone would break the match.
				if (_tableName == null)
				{
					_tableName = typeof(notificationlist).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// The mapper receives each field by reference so it can load and read values directly;
			// the fourteen calls follow the order of the column array in initTableDef.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _notilistnum, Columns.NOTILISTNUM);
				objectMapper.MapColumn(ref _notilistname, Columns.NOTILISTNAME);
				objectMapper.MapColumn(ref _notilisttext, Columns.NOTILISTTEXT);
				objectMapper.MapColumn(ref _notilisthelp, Columns.NOTILISTHELP);
				objectMapper.MapColumn(ref _scope, Columns.SCOPE);
				objectMapper.MapColumn(ref _notilistlongtext, Columns.NOTILISTLONGTEXT);
				objectMapper.MapColumn(ref _noteseparator, Columns.NOTESEPARATOR);
				objectMapper.MapColumn(ref _notelastseparator, Columns.NOTELASTSEPARATOR);
				objectMapper.MapColumn(ref _processscope, Columns.PROCESSSCOPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _notitype, Columns.NOTITYPE);
				objectMapper.MapColumn(ref _maxnotiversion, Columns.MAXNOTIVERSION);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
			});
		}
		/// <summary>
		/// Zero means "no key yet". An object with notilistnum 0 gets a key from
		/// KeyGenerator.GenerateLegacyKey for the given data source under LegacyKeys.Notification.
		/// An object whose notilistnum is already, say, 17 keeps 17, and the generator is not
		/// called. Any other nonzero value, negative included, is also kept.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (notilistnum == 0L)
			{
				// The key is assigned through the property rather than the field, so a generated
				// key goes through setFieldIfDifferent like any other write.
				notilistnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.Notification);
			}
		}
		public override bool UseNonStandardKeyGeneration => false;
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// notilistnum is the only primary-key column and the only one with a nonzero
			// MaxNumKey, which pairs with the generation in SetMaxnumKey. notilistname holds 50
			// characters, notilisttext 255, notilisthelp 250 and both separators 10, all as Char.
			// notilistlongtext is the only Varchar column, at 64000.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[14]
			{
				new Meldanix.Data.ColumnDefinition("notilistnum", Meldanix.Data.DataType.Integer)
				{
					// Property names the private backing field, not the public property, matching
					// the fields bound in InitializeColumns.
					Property = "_notilistnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 43
				},
				new Meldanix.Data.ColumnDefinition("notilistname", Meldanix.Data.DataType.Char, 50L)
				{
					Property = "_notilistname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("notilisttext", Meldanix.Data.DataType.Char, 255L)
				{
					Property = "_notilisttext",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("notilisthelp", Meldanix.Data.DataType.Char, 250L)
				{
					Property = "_notilisthelp",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("scope", Meldanix.Data.DataType.Integer)
				{
					Property = "_scope",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("notilistlongtext", Meldanix.Data.DataType.Varchar, 64000L)
				{
					Property = "_notilistlongtext",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("noteseparator", Meldanix.Data.DataType.Char, 10L)
				{
					Property = "_noteseparator",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("notelastseparator", Meldanix.Data.DataType.Char, 10L)
				{
					Property = "_notelastseparator",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("processscope", Meldanix.Data.DataType.Integer)
				{
					Property = "_processscope",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Integer)
				{
					Property = "_itemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("notitype", Meldanix.Data.DataType.Integer)
				{
					Property = "_notitype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("maxnotiversion", Meldanix.Data.DataType.Integer)
				{
					Property = "_maxnotiversion",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer)
				{
					Property = "_itemtypenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The single index covers columns[0], which is notilistnum, by array position.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1]
			{
				new Meldanix.Data.IndexDefinition("notificationlist1", new Meldanix.Data.ColumnDefinition[1] { columns[0] }, Meldanix.Data.DbSpace.Data)
			};
			// Ties the schema to this class through typeof(notificationlist), placing the table in
			// the same DbSpace.Data space as its index.
			return new Meldanix.Data.TableDefinition("notificationlist", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(notificationlist), "dranerel");
		}
		public notificationlist()
		{
		}
		/// <summary>
		/// Assigned by calling initTableDef during static setup; initTableDef must not read
		/// Columns, since Columns itself needs this field to be assigned first.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			/// <summary>
			/// Each handle pairs a column name with _tableDef. The names repeat the
			/// ColumnDefinition names and the ColumnNames constants, so renaming a column means
			/// changing all three.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn NOTILISTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notilistnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn NOTILISTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("notilistname", _tableDef);
			public static readonly Meldanix.Data.CharColumn NOTILISTTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("notilisttext", _tableDef);
			public static readonly Meldanix.Data.CharColumn NOTILISTHELP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("notilisthelp", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn SCOPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("scope", _tableDef);
			/// <summary>
			/// NOTILISTNLONGTEXT is the one VarcharColumn, matching its Varchar definition; the
			/// other text columns use CharColumn.
			/// </summary>
			public static readonly Meldanix.Data.VarcharColumn NOTILISTLONGTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("notilistlongtext", _tableDef);
			public static readonly Meldanix.Data.CharColumn NOTESEPARATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("noteseparator", _tableDef);
			public static readonly Meldanix.Data.CharColumn NOTELASTSEPARATOR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("notelastseparator", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn PROCESSSCOPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("processscope", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn NOTITYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notitype", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn MAXNOTIVERSION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("maxnotiversion", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
			/// <summary>
			/// All lists the fourteen handles in definition order. Static readonly fields
			/// initialize in textual order, so All must stay after the handles it lists, or it
			/// would collect nulls.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { NOTILISTNUM, NOTILISTNAME, NOTILISTTEXT, NOTILISTHELP, SCOPE, NOTILISTLONGTEXT, NOTESEPARATOR, NOTELASTSEPARATOR, PROCESSSCOPE, FLAGS, ITEMNUM, NOTITYPE, MAXNOTIVERSION, ITEMTYPENUM });
		}
		public static class ColumnNames
		{
			/// <summary>
			/// Compile-time constants with the same names, usable where a constant string is
			/// required, such as attribute arguments or switch cases.
			/// </summary>
			public const string NOTILISTNUM = "notilistnum";
			public const string NOTILISTNAME = "notilistname";
			public const string NOTILISTTEXT = "notilisttext";
			public const string NOTILISTHELP = "notilisthelp";
			public const string SCOPE = "scope";
			public const string NOTILISTLONGTEXT = "notilistlongtext";
			public const string NOTESEPARATOR = "noteseparator";
			public const string NOTELASTSEPARATOR = "notelastseparator";
			public const string PROCESSSCOPE = "processscope";
			public const string FLAGS = "flags";
			public const string ITEMNUM = "itemnum";
			public const string NOTITYPE = "notitype";
			public const string MAXNOTIVERSION = "maxnotiversion";
			public const string ITEMTYPENUM = "itemtypenum";
		}
	}
}
