/*
 * Describes four related tables as sealed DataObject types for the Meldanix.Data layer: coded
 * values, coded value sets, a link table pairing the two, and a map from a rule number and a coded
 * value number to a mapped string. Each type builds one static TableDefinition on first use and
 * creates typed column handles against it. InitializeColumns binds the type's private fields to
 * those handles, and property setters go through the base setFieldIfDifferent helper instead of
 * assigning fields. Only ihecodedvalue and ihecodedvalueset fill their own key through
 * KeyGenerator, and only while it is still zero.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	/// <summary>
	/// One row of the ihecodedvalue table, keyed by ihecodedvaluenum; ihecodedvaluesetnum is a
	/// plain integer column with no constraint declared on it here.
	/// </summary>
	[Serializable]
	public sealed class ihecodedvalue : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Each handle is built from ihecodedvalue._tableDef, and reading that field runs the
			/// outer type's static initializer, which calls initTableDef, before any handle is
			/// created. initTableDef must never reference Columns, or these handles would be
			/// created while _tableDef is still null.
			/// </summary>
			public static readonly IntegerColumn IHECODEDVALUENUM = DatabaseColumn.Create<IntegerColumn>("ihecodedvaluenum", ihecodedvalue._tableDef);
			public static readonly CharColumn HL7CODE = DatabaseColumn.Create<CharColumn>("hl7code", ihecodedvalue._tableDef);
			public static readonly CharColumn HL7ROOT = DatabaseColumn.Create<CharColumn>("hl7root", ihecodedvalue._tableDef);
			public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", ihecodedvalue._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ihecodedvalue._tableDef);
			public static readonly IntegerColumn IHECODEDVALUESETNUM = DatabaseColumn.Create<IntegerColumn>("ihecodedvaluesetnum", ihecodedvalue._tableDef);
			/// <summary>
			/// All lists every handle in the same order as the column array in initTableDef and the
			/// map action; a new column needs an entry in all three and in ColumnNames.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				ihecodedvalue.Columns.IHECODEDVALUENUM, 
				ihecodedvalue.Columns.HL7CODE, 
				ihecodedvalue.Columns.HL7ROOT, 
				ihecodedvalue.Columns.DESCRIPTION, 
				ihecodedvalue.Columns.FLAGS,

				ihecodedvalue.Columns.IHECODEDVALUESETNUM
			});
		}
		/// <summary>
		/// Compile-time copies of the column names, usable where a constant is required; each must
		/// equal the string given to the matching handle and ColumnDefinition.
		/// </summary>
		public static class ColumnNames
		{
			public const string IHECODEDVALUENUM = "ihecodedvaluenum";
			public const string HL7CODE = "hl7code";
			public const string HL7ROOT = "hl7root";
			public const string DESCRIPTION = "description";
			public const string FLAGS = "flags";
			public const string IHECODEDVALUESETNUM = "ihecodedvaluesetnum";
		}
		/// <summary>
		/// Built once for the type and shared by every instance; GetTableDefinition hands back this
		/// same object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = ihecodedvalue.initTableDef();
		private long _ihecodedvaluenum;
		/// <summary>
		/// String fields start at the shared Common.Default string constant rather than null, so a
		/// new object holds that value until a setter or the mapper changes it.
		/// </summary>
		private string _hl7code = Common.Default.ONBASE_DEFAULT_STRING;
		private string _hl7root = Common.Default.ONBASE_DEFAULT_STRING;
		private string _description = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private long _ihecodedvaluesetnum;
		/// <summary>
		/// Filled by TableName on its first read; it has no initializer, so it is null until then.
		/// </summary>
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long ihecodedvaluenum
		{
			get
			{
				return this._ihecodedvaluenum;
			}
			set
			{
				// The field is passed by reference with the new value and its column name, which
				// matches ColumnNames.IHECODEDVALUENUM; every setter in this file follows this
				// pattern.
				setFieldIfDifferent(ref this._ihecodedvaluenum, value, "ihecodedvaluenum");
			}
		}
		public string hl7code
		{
			get
			{
				return this._hl7code;
			}
			set
			{
				setFieldIfDifferent(ref this._hl7code, value, "hl7code");
			}
		}
		public string hl7root
		{
			get
			{
				return this._hl7root;
			}
			set
			{
				setFieldIfDifferent(ref this._hl7root, value, "hl7root");
			}
		}
		public string description
		{
			get
			{
				return this._description;
			}
			set
			{
				setFieldIfDifferent(ref this._description, value, "description");
			}
		}
		public long flags
		{
			get
			{
				return this._flags;
			}
			set
			{
				setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}
		public long ihecodedvaluesetnum
		{
			get
			{
				return this._ihecodedvaluesetnum;
			}
			set
			{
				setFieldIfDifferent(ref this._ihecodedvaluesetnum, value, "ihecodedvaluesetnum");
			}
		}
		public static string TableName
		{
			get
			{
				// typeof(ihecodedvalue).Name yields "ihecodedvalue", the same string initTableDef
				// passes as the table name; concurrent first reads may both assign, but they store
				// equal strings.
				if (ihecodedvalue._tableName == null)
				{
					ihecodedvalue._tableName = typeof(ihecodedvalue).Name;
				}
				return ihecodedvalue._tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this and passes each field by reference, so the mapper works
			// on the storage itself and does not go through the property setters; one call per
			// column, in Columns.All order.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._ihecodedvaluenum, ihecodedvalue.Columns.IHECODEDVALUENUM);
				objectMapper.MapColumn(ref this._hl7code, ihecodedvalue.Columns.HL7CODE);
				objectMapper.MapColumn(ref this._hl7root, ihecodedvalue.Columns.HL7ROOT);
				objectMapper.MapColumn(ref this._description, ihecodedvalue.Columns.DESCRIPTION);
				objectMapper.MapColumn(ref this._flags, ihecodedvalue.Columns.FLAGS);

				objectMapper.MapColumn(ref this._ihecodedvaluesetnum, ihecodedvalue.Columns.IHECODEDVALUESETNUM);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means unassigned: a new object holding 0 gets a key generated for the named
			// data source, while one already holding 42 keeps 42, so a second call never replaces
			// a key.
			if (this.ihecodedvaluenum == 0L)
			{
				this.ihecodedvaluenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHECodedValueNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static TableDefinition initTableDef()
		{
			// Position in this array matters because the indexes below refer to columns by index,
			// and reordering entries changes what they cover. Property is the private field name
			// as a string, so renaming a field means updating it here. Text widths are 80 for
			// hl7code, 120 for hl7root and 255 for description.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("ihecodedvaluenum", DataType.Integer)
				{
					// Only the primary column carries a nonzero MaxNumKey; every other column here
					// uses 0.
					Property = "_ihecodedvaluenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 926
				},
				new ColumnDefinition("hl7code", DataType.Char, 80L)
				{
					Property = "_hl7code",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("hl7root", DataType.Char, 120L)
				{
					Property = "_hl7root",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("description", DataType.Char, 255L)
				{
					Property = "_description",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("ihecodedvaluesetnum", DataType.Integer)
				{
					Property = "_ihecodedvaluesetnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// ihecodedvalue1 is a unique index on the key alone. ihecodedvalue3 covers columns[5],
			// [1] and [2], that is ihecodedvaluesetnum, hl7code, then hl7root, in that order, and
			// is not marked unique.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("ihecodedvalue1", new ColumnDefinition[]
				{
					columns[0]
				}, DbSpace.Default)
				{
					IsUnique = true
				},
				
				new IndexDefinition("ihecodedvalue3", new ColumnDefinition[]
				{
					columns[5],

					columns[1],
					columns[2]
				}, DbSpace.Default)
			};
			// The table name string equals what TableName derives from the class name, so renaming
			// the class would make the two disagree.
			return new TableDefinition("ihecodedvalue", columns, indexes, DbSpace.Default, typeof(ihecodedvalue), "dranerel");
		}
	}
}
namespace FenteLor
{
	/// <summary>
	/// One row of ihecodedvaluemap: a rule number and coded value number with a mapped string of up
	/// to 255 characters and flags; no column is marked primary.
	/// </summary>
	[Serializable]
	public sealed class ihecodedvaluemap : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Same rule as the other Columns classes: these read ihecodedvaluemap._tableDef, so
			/// initTableDef must not touch them.
			/// </summary>
			public static readonly IntegerColumn IHERULENUM = DatabaseColumn.Create<IntegerColumn>("iherulenum", ihecodedvaluemap._tableDef);
			public static readonly IntegerColumn IHECODEDVALUENUM = DatabaseColumn.Create<IntegerColumn>("ihecodedvaluenum", ihecodedvaluemap._tableDef);
			public static readonly CharColumn IHEMAPPEDVALUE = DatabaseColumn.Create<CharColumn>("ihemappedvalue", ihecodedvaluemap._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ihecodedvaluemap._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				ihecodedvaluemap.Columns.IHERULENUM,
				ihecodedvaluemap.Columns.IHECODEDVALUENUM,
				ihecodedvaluemap.Columns.IHEMAPPEDVALUE,
				ihecodedvaluemap.Columns.FLAGS
			});
		}
		public static class ColumnNames
		{
			public const string IHERULENUM = "iherulenum";
			public const string IHECODEDVALUENUM = "ihecodedvaluenum";
			public const string IHEMAPPEDVALUE = "ihemappedvalue";
			public const string FLAGS = "flags";
		}
		[NonSerialized]
		private static TableDefinition _tableDef = ihecodedvaluemap.initTableDef();
		private long _iherulenum;
		private long _ihecodedvaluenum;
		private string _ihemappedvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long iherulenum
		{
			get
			{
				return this._iherulenum;
			}
			set
			{
				setFieldIfDifferent(ref this._iherulenum, value, "iherulenum");
			}
		}
		public long ihecodedvaluenum
		{
			get
			{
				return this._ihecodedvaluenum;
			}
			set
			{
				setFieldIfDifferent(ref this._ihecodedvaluenum, value, "ihecodedvaluenum");
			}
		}
		public string ihemappedvalue
		{
			get
			{
				return this._ihemappedvalue;
			}
			set
			{
				setFieldIfDifferent(ref this._ihemappedvalue, value, "ihemappedvalue");
			}
		}
		public long flags
		{
			get
			{
				return this._flags;
			}
			set
			{
				setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}
		public static string TableName
		{
			get
			{
				if (ihecodedvaluemap._tableName == null)
				{
					ihecodedvaluemap._tableName = typeof(ihecodedvaluemap).Name;
				}
				return ihecodedvaluemap._tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Same by-reference mapping as the other types, four columns in Columns.All order.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._iherulenum, ihecodedvaluemap.Columns.IHERULENUM);
				objectMapper.MapColumn(ref this._ihecodedvaluenum, ihecodedvaluemap.Columns.IHECODEDVALUENUM);
				objectMapper.MapColumn(ref this._ihemappedvalue, ihecodedvaluemap.Columns.IHEMAPPEDVALUE);
				objectMapper.MapColumn(ref this._flags, ihecodedvaluemap.Columns.FLAGS);
			});
		}
		/// <summary>
		/// Generates nothing; with no primary column, iherulenum and ihecodedvaluenum stay 0 unless
		/// the caller sets them before the row is stored.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("iherulenum", DataType.Integer)
				{
					// None of the four columns is primary and every MaxNumKey is 0, consistent
					// with the empty SetMaxnumKey.
					Property = "_iherulenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("ihecodedvaluenum", DataType.Integer)
				{
					Property = "_ihecodedvaluenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("ihemappedvalue", DataType.Char, 255L)
				{
					Property = "_ihemappedvalue",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// The only index is on iherulenum and is not unique, so several rows may share one
			// rule number; this definition gives ihecodedvaluenum no index.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("ihecodedvaluemap1", new ColumnDefinition[]
				{
					columns[0]
				}, DbSpace.Default)
			};
			return new TableDefinition("ihecodedvaluemap", columns, indexes, DbSpace.Default, typeof(ihecodedvaluemap), "dranerel");
		}
	}
}

namespace FenteLor
{
	/// <summary>
	/// One row of ihecodedvalueset, keyed by ihecodedvalsetnum. The key column is spelled
	/// ihecodedvalsetnum here, while ihecodedvalue names its set column ihecodedvaluesetnum, so
	/// code joining the two must use each class's own constant.
	/// </summary>
	[Serializable]
	public sealed class ihecodedvalueset : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// These handles read ihecodedvalueset._tableDef, so the same initialization rule
			/// applies.
			/// </summary>
			public static readonly IntegerColumn IHECODEDVALSETNUM = DatabaseColumn.Create<IntegerColumn>("ihecodedvalsetnum", ihecodedvalueset._tableDef);
			public static readonly CharColumn IHEVALUESETID = DatabaseColumn.Create<CharColumn>("ihevaluesetid", ihecodedvalueset._tableDef);
			public static readonly CharColumn IHEVALUESETVERSION = DatabaseColumn.Create<CharColumn>("ihevaluesetversion", ihecodedvalueset._tableDef);
			public static readonly CharColumn DESCRIPTION = DatabaseColumn.Create<CharColumn>("description", ihecodedvalueset._tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", ihecodedvalueset._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				ihecodedvalueset.Columns.IHECODEDVALSETNUM, 
				ihecodedvalueset.Columns.IHEVALUESETID, 
				ihecodedvalueset.Columns.IHEVALUESETVERSION, 
				ihecodedvalueset.Columns.DESCRIPTION, 
				ihecodedvalueset.Columns.FLAGS
			});
		}
		public static class ColumnNames
		{
			public const string IHECODEDVALSETNUM = "ihecodedvalsetnum";
			public const string IHEVALUESETID = "ihevaluesetid";
			public const string IHEVALUESETVERSION = "ihevaluesetversion";
			public const string DESCRIPTION = "description";
			public const string FLAGS = "flags";
		}
		[NonSerialized]
		private static TableDefinition _tableDef = ihecodedvalueset.initTableDef();
		private long _ihecodedvalsetnum;
		private string _ihevaluesetid = Common.Default.ONBASE_DEFAULT_STRING;
		private string _ihevaluesetversion = Common.Default.ONBASE_DEFAULT_STRING;
		private string _description = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long ihecodedvalsetnum
		{
			get
			{
				return this._ihecodedvalsetnum;
			}
			set
			{
				setFieldIfDifferent(ref this._ihecodedvalsetnum, value, "ihecodedvalsetnum");
			}
		}
		public string ihevaluesetid
		{
			get
			{
				return this._ihevaluesetid;
			}
			set
			{
				setFieldIfDifferent(ref this._ihevaluesetid, value, "ihevaluesetid");
			}
		}
		public string ihevaluesetversion
		{
			get
			{
				return this._ihevaluesetversion;
			}
			set
			{
				setFieldIfDifferent(ref this._ihevaluesetversion, value, "ihevaluesetversion");
			}
		}
		public string description
		{
			get
			{
				return this._description;
			}
			set
			{
				setFieldIfDifferent(ref this._description, value, "description");
			}
		}
		public long flags
		{
			get
			{
				return this._flags;
			}
			set
			{
				setFieldIfDifferent(ref this._flags, value, "flags");
			}
		}
		public static string TableName
		{
			get
			{
				if (ihecodedvalueset._tableName == null)
				{
					ihecodedvalueset._tableName = typeof(ihecodedvalueset).Name;
				}
				return ihecodedvalueset._tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._ihecodedvalsetnum, ihecodedvalueset.Columns.IHECODEDVALSETNUM);
				objectMapper.MapColumn(ref this._ihevaluesetid, ihecodedvalueset.Columns.IHEVALUESETID);
				objectMapper.MapColumn(ref this._ihevaluesetversion, ihecodedvalueset.Columns.IHEVALUESETVERSION);
				objectMapper.MapColumn(ref this._description, ihecodedvalueset.Columns.DESCRIPTION);
				objectMapper.MapColumn(ref this._flags, ihecodedvalueset.Columns.FLAGS);
			});
		}
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Same zero check as in ihecodedvalue, but the key comes from the
			// LegacyKeys.IHECodedValueSetNum entry rather than IHECodedValueNum.
			if (this.ihecodedvalsetnum == 0L)
			{
				this.ihecodedvalsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHECodedValueSetNum);
			}
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static TableDefinition initTableDef()
		{
			// ihevaluesetversion is stored as text of up to 20 characters, not as a number;
			// ihevaluesetid allows 80 and description 255.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("ihecodedvalsetnum", DataType.Integer)
				{
					// The only column with a nonzero MaxNumKey in this table.
					Property = "_ihecodedvalsetnum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 927
				},
				new ColumnDefinition("ihevaluesetid", DataType.Char, 80L)
				{
					Property = "_ihevaluesetid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("ihevaluesetversion", DataType.Char, 20L)
				{
					Property = "_ihevaluesetversion",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("description", DataType.Char, 255L)
				{
					Property = "_description",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("flags", DataType.Integer)
				{
					Property = "_flags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// Only the key has an index, and it is unique; ihevaluesetid and ihevaluesetversion
			// are not indexed, so this definition does not stop two sets from sharing an id and
			// version.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("ihecodedvalueset1", new ColumnDefinition[]
				{
					columns[0]
				}, DbSpace.Default)
				{
					IsUnique = true
				}
			};
			// As with the other tables, the name here equals the class name that TableName
			// returns.
			return new TableDefinition("ihecodedvalueset", columns, indexes, DbSpace.Default, typeof(ihecodedvalueset), "dranerel");
		}
	}
}

namespace FenteLor
{
	/// <summary>
	/// One row of the link table pairing a coded value number with a coded value set number; no
	/// column is primary or unique.
	/// </summary>
	[Serializable]
	public sealed class ihecodedvaluesetxcode : DataObject
	{
		public static class Columns
		{
			/// <summary>
			/// Built from ihecodedvaluesetxcode._tableDef, so initTableDef must not reference these
			/// handles.
			/// </summary>
			public static readonly IntegerColumn IHECODEDVALUENUM = DatabaseColumn.Create<IntegerColumn>("ihecodedvaluenum", ihecodedvaluesetxcode._tableDef);
			public static readonly IntegerColumn IHECODEDVALSETNUM = DatabaseColumn.Create<IntegerColumn>("ihecodedvalsetnum", ihecodedvaluesetxcode._tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
			{
				ihecodedvaluesetxcode.Columns.IHECODEDVALUENUM, 
				ihecodedvaluesetxcode.Columns.IHECODEDVALSETNUM
			});
		}
		public static class ColumnNames
		{
			public const string IHECODEDVALUENUM = "ihecodedvaluenum";
			public const string IHECODEDVALSETNUM = "ihecodedvalsetnum";
		}
		[NonSerialized]
		private static TableDefinition _tableDef = ihecodedvaluesetxcode.initTableDef();
		private long _ihecodedvaluenum;
		private long _ihecodedvalsetnum;
		private static string _tableName;
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		public long ihecodedvaluenum
		{
			get
			{
				return this._ihecodedvaluenum;
			}
			set
			{
				setFieldIfDifferent(ref this._ihecodedvaluenum, value, "ihecodedvaluenum");
			}
		}
		public long ihecodedvalsetnum
		{
			get
			{
				return this._ihecodedvalsetnum;
			}
			set
			{
				setFieldIfDifferent(ref this._ihecodedvalsetnum, value, "ihecodedvalsetnum");
			}
		}
		public static string TableName
		{
			get
			{
				if (ihecodedvaluesetxcode._tableName == null)
				{
					ihecodedvaluesetxcode._tableName = typeof(ihecodedvaluesetxcode).Name;
				}
				return ihecodedvaluesetxcode._tableName;
			}
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Both fields are mapped by reference, in the same order as Columns.All and the column
			// array.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._ihecodedvaluenum, ihecodedvaluesetxcode.Columns.IHECODEDVALUENUM);
				objectMapper.MapColumn(ref this._ihecodedvalsetnum, ihecodedvaluesetxcode.Columns.IHECODEDVALSETNUM);
			});
		}
		/// <summary>
		/// Generates nothing; both numbers stay 0 unless the caller sets them.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition("ihecodedvaluenum", DataType.Integer)
				{
					Property = "_ihecodedvaluenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("ihecodedvalsetnum", DataType.Integer)
				{
					Property = "_ihecodedvalsetnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				}
			};
			// Two separate non-unique single-column indexes, one for each side of the pair, so
			// either number can be looked up on its own. No index covers the pair, so this
			// definition does not reject duplicate pairs.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("ihecodedvaluesetxcode1", new ColumnDefinition[]
				{
					columns[0]
				}, DbSpace.Default),
				
				new IndexDefinition("ihecodedvaluesetxcode2", new ColumnDefinition[]
				{
					columns[1]
				}, DbSpace.Default)
			};
			// The table name string must stay equal to the class name that TableName derives.
			return new TableDefinition("ihecodedvaluesetxcode", columns, indexes, DbSpace.Default, typeof(ihecodedvaluesetxcode), "dranerel");
		}
	}
}
