/*
 * Maps one row of the notificationlocale table, five fields, onto an object. Its setters go
 * through the base class helper, and the delegate in InitializeColumns binds its fields to their
 * columns. The primary key is composite, lcid plus notivernum, and it is never generated here. The
 * static definition from initTableDef declares two single-column indexes, one per key column.
 */
#nullable disable
namespace FenteLor
{
	[System.Serializable]
	public sealed class notificationlocale : Meldanix.Data.DataObject
	{
		private long _lcid;
		private long _itemnum;
		/// <summary>
		/// Starts at the shared default string rather than null; notilocalesubject is the only text
		/// column, at up to 250 characters.
		/// </summary>
		private string _notilocalesubject = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private long _notivernum;
		private static string _tableName;
		/// <summary>
		/// Returns the shared static definition, the same for every instance.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long lcid
		{
			get
			{
				return _lcid;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _lcid, value, "lcid");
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
		public string notilocalesubject
		{
			get
			{
				return _notilocalesubject;
			}
			set
			{
				base.setFieldIfDifferent<string>(ref _notilocalesubject, value, "notilocalesubject");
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
		public long notivernum
		{
			get
			{
				return _notivernum;
			}
			set
			{
				base.setFieldIfDifferent<long>(ref _notivernum, value, "notivernum");
			}
		}
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Filled lazily from the type name "notificationlocale", which equals the
					// table name literal in initTableDef.
					_tableName = typeof(notificationlocale).Name;
				}
				return _tableName;
			}
		}
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Fields are passed by reference so the mapper can read and load them; the five calls
			// follow the column order of initTableDef.
			builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _lcid, Columns.LCID);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _notilocalesubject, Columns.NOTILOCALESUBJECT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _notivernum, Columns.NOTIVERNUM);
			});
		}
		/// <summary>
		/// Empty because no column has a nonzero MaxNumKey, so lcid and notivernum are stored as
		/// the object holds them, including 0 if never set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration => false;
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// The key columns are at positions 0 (lcid) and 4 (notivernum); itemnum, the subject
			// and flags are plain data.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[5]
			{
				new Meldanix.Data.ColumnDefinition("lcid", Meldanix.Data.DataType.Integer)
				{
					Property = "_lcid",
					IsPrimary = true,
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
				new Meldanix.Data.ColumnDefinition("notilocalesubject", Meldanix.Data.DataType.Char, 250L)
				{
					Property = "_notilocalesubject",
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
				new Meldanix.Data.ColumnDefinition("notivernum", Meldanix.Data.DataType.Integer)
				{
					Property = "_notivernum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The indexes refer to array positions: notificationlocale1 covers columns[4],
			// notivernum, and notificationlocale2 covers columns[0], lcid, so inserting or
			// reordering columns above would shift what they index.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2]
			{
				new Meldanix.Data.IndexDefinition("notificationlocale1", new Meldanix.Data.ColumnDefinition[1] { columns[4] }, Meldanix.Data.DbSpace.Data),
				new Meldanix.Data.IndexDefinition("notificationlocale2", new Meldanix.Data.ColumnDefinition[1] { columns[0] }, Meldanix.Data.DbSpace.Data)
			};
			return new Meldanix.Data.TableDefinition("notificationlocale", columns, indexes, Meldanix.Data.DbSpace.Data, typeof(notificationlocale), "dranerel");
		}
		public notificationlocale()
		{
		}
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// The handles are built from _tableDef, so the first use of Columns starts the outer
		/// class's static setup if it has not yet run. All must stay after the five handles because
		/// static fields initialize in textual order.
		/// </summary>
		public static class Columns
		{
			public static readonly Meldanix.Data.IntegerColumn LCID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lcid", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
			public static readonly Meldanix.Data.CharColumn NOTILOCALESUBJECT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("notilocalesubject", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
			public static readonly Meldanix.Data.IntegerColumn NOTIVERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("notivernum", _tableDef);
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { LCID, ITEMNUM, NOTILOCALESUBJECT, FLAGS, NOTIVERNUM });
		}
		public static class ColumnNames
		{
			public const string LCID = "lcid";
			public const string ITEMNUM = "itemnum";
			public const string NOTILOCALESUBJECT = "notilocalesubject";
			public const string FLAGS = "flags";
			public const string NOTIVERNUM = "notivernum";
		}
	}
}
