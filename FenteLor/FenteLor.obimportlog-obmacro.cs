/*
 * Maps five database tables (obimportlog, obimporttables, objectcomments, objectdocumentation and
 * obmacro) onto sealed DataObject subclasses that all share one layout. Each class builds a static
 * TableDefinition in initTableDef during its type initialization. Its nested Columns class creates
 * typed column descriptors from that definition, so touching any Columns member first runs the
 * owning class's static initializer. Instance values live in private fields: properties write them
 * through setFieldIfDifferent, and InitializeColumns registers a map action that binds each field
 * to its column by reference. Only obimportlog and obmacro generate a primary key in SetMaxnumKey,
 * and only while that key is still zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenteLor.Common;
using Meldanix.Data;


namespace FenteLor
{
	/// <summary>
	/// Row type for the obimportlog table, keyed on obimportnum alone, which is its only primary
	/// column and the only column in its unique index.
	/// </summary>
	[Serializable]
	public sealed class obimportlog : DataObject
	{
		/// <summary>
		/// Each descriptor is created against _tableDef, so the first read of any member here
		/// forces obimportlog's static initializer and therefore initTableDef. The name strings
		/// must stay identical to the names given in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn OBIMPORTNUM = DatabaseColumn.Create<IntegerColumn>("obimportnum", _tableDef);
			public static readonly DateTimeColumn DATEIMPORTED = DatabaseColumn.Create<DateTimeColumn>("dateimported", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn OBPURGED = DatabaseColumn.Create<IntegerColumn>("obpurged", _tableDef);
			public static readonly IntegerColumn IMPORTCONTEXT = DatabaseColumn.Create<IntegerColumn>("importcontext", _tableDef);
			/// <summary>
			/// All holds the six descriptors in the same order as columnList in initTableDef, for
			/// callers that need every column at once. The cast to IEnumerable picks the Create
			/// overload that takes a sequence of columns.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{OBIMPORTNUM, DATEIMPORTED, USERNUM, FLAGS, OBPURGED, IMPORTCONTEXT});
		}

		/// <summary>
		/// String constants for the same column names, usable where a compile-time constant is
		/// needed, such as attribute arguments or switch labels.
		/// </summary>
		public static class ColumnNames
		{
			public const string OBIMPORTNUM = "obimportnum";
			public const string DATEIMPORTED = "dateimported";
			public const string USERNUM = "usernum";
			public const string FLAGS = "flags";
			public const string OBPURGED = "obpurged";
			public const string IMPORTCONTEXT = "importcontext";
		}
		#region Data object stuff

		private long _obimportnum;
		/// <summary>
		/// Starts from the shared default datetime in Common.Default rather than DateTime's own
		/// default, so a new row already holds that value before anything is assigned.
		/// </summary>
		private DateTime _dateimported = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _usernum;
		private long _flags;
		private long _obpurged;
		private long _importcontext;
		/// <summary>
		/// Cache behind TableName; it stays null until the first read.
		/// </summary>
		static string _tableName;

		/// <summary>
		/// Every instance returns the one static definition; nothing here depends on instance
		/// state.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return obimportlog._tableDef;
		}
		#region Class instance variables

		public long obimportnum
		{ 
			get { return _obimportnum; }
			// Writes go through the base class's setFieldIfDifferent with the field by ref and the
			// column name as spelled in ColumnNames and initTableDef, so keep all three spellings
			// identical when renaming.
			set { setFieldIfDifferent(ref _obimportnum, value, "obimportnum"); }
		}

		public DateTime dateimported
		{ 
			get { return _dateimported; }
			set { setFieldIfDifferent(ref _dateimported, value, "dateimported"); }
		}

		public long usernum
		{ 
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}

		public long flags
		{ 
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		public long obpurged
		{ 
			get { return _obpurged; }
			set { setFieldIfDifferent(ref _obpurged, value, "obpurged"); }
		}

		public long importcontext
		{ 
			get { return _importcontext; }
			set { setFieldIfDifferent(ref _importcontext, value, "importcontext"); }
		}

		#endregion Class instance variables

		/// <summary>
		/// Resolved once from typeof(obimportlog).Name and then cached. This yields "obimportlog",
		/// the same text passed as the table name in initTableDef, but only because the class and
		/// the table share a name: renaming the class changes this value and not the definition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(obimportlog).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Each MapColumn call takes a backing field by ref, so the mapper reads and writes the
		/// fields directly and bypasses the property setters. The field order follows the column
		/// order of initTableDef.
		/// </summary>
		protected override void InitializeColumns(
			DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _obimportnum, Columns.OBIMPORTNUM);
				objectMapper.MapColumn(ref _dateimported, Columns.DATEIMPORTED);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _obpurged, Columns.OBPURGED);
				objectMapper.MapColumn(ref _importcontext, Columns.IMPORTCONTEXT);
			});
		}

		/// <summary>
		/// A key is assigned only when obimportnum is still 0, so a caller-supplied key survives.
		/// Example: a new row with obimportnum 0 gets the next value KeyGenerator hands out for
		/// dataSourceName under LegacyKeys.OBImportNum, while a row built with obimportnum 42 keeps
		/// 42.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (this.obimportnum == 0 )
			{
				// The generated key goes through the property setter, the same path as any other
				// assignment to obimportnum.
				this.obimportnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OBImportNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion Data object stuff

		#region Table definitions

		/// <summary>
		/// Builds the schema: six columns in the same order as Columns.All, with obimportnum the
		/// only primary column and the only one with a nonzero MaxNumKey. Each Property string
		/// names the private field mapped in InitializeColumns, so renaming a field means updating
		/// its string here.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnList = new ColumnDefinition[6];

			columnList[0] = new ColumnDefinition("obimportnum", DataType.Integer)
			{
				Property = "_obimportnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 768
			};
			columnList[1] = new ColumnDefinition("dateimported", DataType.DateTime)
			{
				Property = "_dateimported",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[2] = new ColumnDefinition("usernum", DataType.Integer)
			{
				Property = "_usernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[3] = new ColumnDefinition("flags", DataType.Integer)
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[4] = new ColumnDefinition("obpurged", DataType.Integer)
			{
				Property = "_obpurged",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[5] = new ColumnDefinition("importcontext", DataType.Integer)
			{
				Property = "_importcontext",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};

			// A single index, unique, over obimportnum alone, placed in DbSpace.Index like the
			// table itself.
			IndexDefinition[] indicesList = new IndexDefinition[1];
			indicesList[0] = new IndexDefinition("obimportlog1", new ColumnDefinition[]{columnList[0]}, DbSpace.Index)
			{
				IsUnique = true
			};

			return new TableDefinition(
				"obimportlog",
				columnList,
				indicesList,
				DbSpace.Index,
				typeof(obimportlog),
				"dranerel");
		}

		/// <summary>
		/// Built once in obimportlog's type initializer. initTableDef must not touch Columns:
		/// Columns reads _tableDef in its own initializer and would see null during that circular
		/// initialization.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		#endregion Table definitions
	} // end of class obimportlog
} // end of namespace FenteLor





namespace FenteLor
{

	/// <summary>
	/// Row type for obimporttables, which has no primary column. Its only index is on obimportnum
	/// and is not unique, so many rows can share one obimportnum, a column name also used by
	/// obimportlog.
	/// </summary>
	[Serializable]
	public sealed class obimporttables : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn OBIMPORTNUM = DatabaseColumn.Create<IntegerColumn>("obimportnum", _tableDef);
			public static readonly CharColumn OBTABLENAME = DatabaseColumn.Create<CharColumn>("obtablename", _tableDef);
			public static readonly CharColumn BACKUPTABLENAME = DatabaseColumn.Create<CharColumn>("backuptablename", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{OBIMPORTNUM, OBTABLENAME, BACKUPTABLENAME});
		}

		public static class ColumnNames
		{
			public const string OBIMPORTNUM = "obimportnum";
			public const string OBTABLENAME = "obtablename";
			public const string BACKUPTABLENAME = "backuptablename";
		}
		#region Data object stuff

		private long _obimportnum;
		/// <summary>
		/// Both name fields start from the shared default string in Common.Default rather than
		/// null.
		/// </summary>
		private string _obtablename = Common.Default.ONBASE_DEFAULT_STRING;
		private string _backuptablename = Common.Default.ONBASE_DEFAULT_STRING;
		static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return obimporttables._tableDef;
		}
		#region Class instance variables

		public long obimportnum
		{ 
			get { return _obimportnum; }
			set { setFieldIfDifferent(ref _obimportnum, value, "obimportnum"); }
		}

		public string obtablename
		{ 
			get { return _obtablename; }
			// The same setFieldIfDifferent pattern as the other properties; the string passed must
			// match ColumnNames.OBTABLENAME.
			set { setFieldIfDifferent(ref _obtablename, value, "obtablename"); }
		}

		public string backuptablename
		{ 
			get { return _backuptablename; }
			set { setFieldIfDifferent(ref _backuptablename, value, "backuptablename"); }
		}

		#endregion Class instance variables

		/// <summary>
		/// Cached from typeof(obimporttables).Name, which matches the table name in initTableDef
		/// only while the class keeps that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(obimporttables).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Binds the three fields in definition order. The two string fields are mapped by ref,
		/// like the integers.
		/// </summary>
		protected override void InitializeColumns(
			DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _obimportnum, Columns.OBIMPORTNUM);
				objectMapper.MapColumn(ref _obtablename, Columns.OBTABLENAME);
				objectMapper.MapColumn(ref _backuptablename, Columns.BACKUPTABLENAME);
			});
		}

		/// <summary>
		/// Empty: no key is generated for this table, so obimportnum keeps whatever the caller
		/// assigned, including 0.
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
		#endregion Data object stuff

		#region Table definitions

		/// <summary>
		/// Three columns, none primary. The two name columns are fixed-width Char of 40 and 60, so
		/// a backup table name may hold 20 more characters than the table name.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnList = new ColumnDefinition[3];

			columnList[0] = new ColumnDefinition("obimportnum", DataType.Integer)
			{
				Property = "_obimportnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[1] = new ColumnDefinition("obtablename", DataType.Char, 40)
			{
				Property = "_obtablename",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[2] = new ColumnDefinition("backuptablename", DataType.Char, 60)
			{
				Property = "_backuptablename",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};

			IndexDefinition[] indicesList = new IndexDefinition[1];
			// IsUnique is not set here, unlike obimportlog1; both the index and the table sit in
			// DbSpace.Index.
			indicesList[0] = new IndexDefinition("obimporttables1", new ColumnDefinition[]{columnList[0]}, DbSpace.Index);

			return new TableDefinition(
				"obimporttables",
				columnList,
				indicesList,
				DbSpace.Index,
				typeof(obimporttables),
				"dranerel");
		}

		/// <summary>
		/// Same initialization rule as the other tables: initTableDef must not read
		/// obimporttables.Columns.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		#endregion Table definitions
	} // end of class obimporttables
} // end of namespace FenteLor





namespace FenteLor
{

	/// <summary>
	/// Row type for objectcomments, keyed by the pair objectnum and objecttype. Both are marked
	/// primary, so the same objectnum can recur with a different objecttype.
	/// </summary>
	[Serializable]
	public sealed class objectcomments : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn OBJECTNUM = DatabaseColumn.Create<IntegerColumn>("objectnum", _tableDef);
			public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
			public static readonly CharColumn OBJECTCOMMENT = DatabaseColumn.Create<CharColumn>("objectcomment", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn OBJCOMMENTTYPE = DatabaseColumn.Create<IntegerColumn>("objcommenttype", _tableDef);
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the seven descriptors in definition order, with the two key columns first.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{OBJECTNUM, OBJECTTYPE, OBJECTCOMMENT, USERNUM, OBJCOMMENTTYPE, OBBLOBNUM, FLAGS});
		}

		public static class ColumnNames
		{
			public const string OBJECTNUM = "objectnum";
			public const string OBJECTTYPE = "objecttype";
			public const string OBJECTCOMMENT = "objectcomment";
			public const string USERNUM = "usernum";
			public const string OBJCOMMENTTYPE = "objcommenttype";
			public const string OBBLOBNUM = "obblobnum";
			public const string FLAGS = "flags";
		}
		#region Data object stuff

		private long _objectnum;
		private long _objecttype;
		/// <summary>
		/// The comment text starts from the shared default string, not null.
		/// </summary>
		private string _objectcomment = Common.Default.ONBASE_DEFAULT_STRING;
		private long _usernum;
		private long _objcommenttype;
		private long _obblobnum;
		private long _flags;
		static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return objectcomments._tableDef;
		}
		#region Class instance variables

		public long objectnum
		{ 
			get { return _objectnum; }
			set { setFieldIfDifferent(ref _objectnum, value, "objectnum"); }
		}

		public long objecttype
		{ 
			get { return _objecttype; }
			set { setFieldIfDifferent(ref _objecttype, value, "objecttype"); }
		}

		public string objectcomment
		{ 
			get { return _objectcomment; }
			set { setFieldIfDifferent(ref _objectcomment, value, "objectcomment"); }
		}

		public long usernum
		{ 
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}

		public long objcommenttype
		{ 
			get { return _objcommenttype; }
			set { setFieldIfDifferent(ref _objcommenttype, value, "objcommenttype"); }
		}

		public long obblobnum
		{ 
			get { return _obblobnum; }
			set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
		}

		public long flags
		{ 
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		#endregion Class instance variables

		/// <summary>
		/// Cached from typeof(objectcomments).Name on first read, matching the table name in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(objectcomments).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Maps all seven fields, key pair first, in the column order of initTableDef.
		/// </summary>
		protected override void InitializeColumns(
			DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _objectnum, Columns.OBJECTNUM);
				objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
				objectMapper.MapColumn(ref _objectcomment, Columns.OBJECTCOMMENT);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _objcommenttype, Columns.OBJCOMMENTTYPE);
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Empty: nothing generates objectnum or objecttype here, so the caller must fill both key
		/// columns.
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
		#endregion Data object stuff

		#region Table definitions

		/// <summary>
		/// Seven columns, the first two primary. objectcomment is Char 255, the widest fixed-width
		/// text among these tables, and obblobnum is a plain integer with no index of its own.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnList = new ColumnDefinition[7];

			columnList[0] = new ColumnDefinition("objectnum", DataType.Integer)
			{
				Property = "_objectnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[1] = new ColumnDefinition("objecttype", DataType.Integer)
			{
				Property = "_objecttype",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[2] = new ColumnDefinition("objectcomment", DataType.Char, 255)
			{
				Property = "_objectcomment",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[3] = new ColumnDefinition("usernum", DataType.Integer)
			{
				Property = "_usernum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[4] = new ColumnDefinition("objcommenttype", DataType.Integer)
			{
				Property = "_objcommenttype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[5] = new ColumnDefinition("obblobnum", DataType.Integer)
			{
				Property = "_obblobnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[6] = new ColumnDefinition("flags", DataType.Integer)
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};

			IndexDefinition[] indicesList = new IndexDefinition[1];
			// The index covers both primary columns in key order, objectnum then objecttype, and
			// is not marked unique. Unlike the two tables above, the index and table sit in
			// DbSpace.Data.
			indicesList[0] = new IndexDefinition("objectcomments1", new ColumnDefinition[]{columnList[0], columnList[1]}, DbSpace.Data);

			return new TableDefinition(
				"objectcomments",
				columnList,
				indicesList,
				DbSpace.Data,
				typeof(objectcomments),
				"dranerel");
		}

		/// <summary>
		/// Same rule as the other tables: initTableDef must not read objectcomments.Columns, since
		/// Columns depends on this field.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		#endregion Table definitions
	} // end of class objectcomments
} // end of namespace FenteLor





namespace FenteLor
{

	/// <summary>
	/// Row type for objectdocumentation, with no primary column. Neither obblobnum nor seqnum is
	/// declared unique, so several rows may share one obblobnum.
	/// </summary>
	[Serializable]
	public sealed class objectdocumentation : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			/// <summary>
			/// The column declared DataType.Memo in initTableDef is exposed through a VarcharColumn
			/// descriptor.
			/// </summary>
			public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{OBBLOBNUM, SEQNUM, OBBLOBDATA});
		}

		public static class ColumnNames
		{
			public const string OBBLOBNUM = "obblobnum";
			public const string SEQNUM = "seqnum";
			public const string OBBLOBDATA = "obblobdata";
		}
		#region Data object stuff

		private long _obblobnum;
		private long _seqnum;
		/// <summary>
		/// The blob text starts from the shared default string, not null.
		/// </summary>
		private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;
		static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return objectdocumentation._tableDef;
		}
		#region Class instance variables

		public long obblobnum
		{ 
			get { return _obblobnum; }
			set { setFieldIfDifferent(ref _obblobnum, value, "obblobnum"); }
		}

		public long seqnum
		{ 
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
		}

		public string obblobdata
		{ 
			get { return _obblobdata; }
			set { setFieldIfDifferent(ref _obblobdata, value, "obblobdata"); }
		}

		#endregion Class instance variables

		/// <summary>
		/// Cached from typeof(objectdocumentation).Name, equal to the table name in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(objectdocumentation).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(
			DatabaseColumnBuilder builder)
		{
			// Binds obblobnum, seqnum and obblobdata by ref in definition order.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
			});
		}

		/// <summary>
		/// Empty: obblobnum and seqnum both come from the caller, since no key is generated here.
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
		#endregion Data object stuff

		#region Table definitions

		/// <summary>
		/// Three columns, none primary. obblobdata is Memo with length 64000, far beyond the Char
		/// widths used by the other tables.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnList = new ColumnDefinition[3];

			columnList[0] = new ColumnDefinition("obblobnum", DataType.Integer)
			{
				Property = "_obblobnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[1] = new ColumnDefinition("seqnum", DataType.Integer)
			{
				Property = "_seqnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[2] = new ColumnDefinition("obblobdata", DataType.Memo, 64000)
			{
				Property = "_obblobdata",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};

			IndexDefinition[] indicesList = new IndexDefinition[1];
			// The index covers obblobnum only and is not unique, so repeated obblobnum values are
			// allowed; seqnum is not part of it.
			indicesList[0] = new IndexDefinition("objectdocumentation1", new ColumnDefinition[]{columnList[0]}, DbSpace.Data);

			return new TableDefinition(
				"objectdocumentation",
				columnList,
				indicesList,
				DbSpace.Data,
				typeof(objectdocumentation),
				"dranerel");
		}

		/// <summary>
		/// Same rule as the other tables: initTableDef must not read objectdocumentation.Columns.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		#endregion Table definitions
	} // end of class objectdocumentation
} // end of namespace FenteLor


namespace FenteLor
{

	/// <summary>
	/// Row type for obmacro, keyed by obmacronum under a unique index. The key is drawn from a
	/// legacy key sequence when it is not preset.
	/// </summary>
	[Serializable]
	public sealed class obmacro : DataObject
	{
		public static class Columns
		{
			public static readonly IntegerColumn OBMACRONUM = DatabaseColumn.Create<IntegerColumn>("obmacronum", _tableDef);
			public static readonly CharColumn OBMACRONAME = DatabaseColumn.Create<CharColumn>("obmacroname", _tableDef);
			public static readonly IntegerColumn VIRTKEY = DatabaseColumn.Create<IntegerColumn>("virtkey", _tableDef);
			/// <summary>
			/// All lists the three descriptors in the same order as initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{OBMACRONUM, OBMACRONAME, VIRTKEY});
		}

		public static class ColumnNames
		{
			public const string OBMACRONUM = "obmacronum";
			public const string OBMACRONAME = "obmacroname";
			public const string VIRTKEY = "virtkey";
		}
		#region Data object stuff

		private long _obmacronum;
		/// <summary>
		/// The macro name starts from the shared default string; its column is Char 60.
		/// </summary>
		private string _obmacroname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _virtkey;
		static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return obmacro._tableDef;
		}
		#region Class instance variables

		public long obmacronum
		{ 
			get { return _obmacronum; }
			set { setFieldIfDifferent(ref _obmacronum, value, "obmacronum"); }
		}

		public string obmacroname
		{ 
			get { return _obmacroname; }
			set { setFieldIfDifferent(ref _obmacroname, value, "obmacroname"); }
		}

		public long virtkey
		{ 
			get { return _virtkey; }
			set { setFieldIfDifferent(ref _virtkey, value, "virtkey"); }
		}

		#endregion Class instance variables

		/// <summary>
		/// Cached from typeof(obmacro).Name, matching the table name in initTableDef while the
		/// class keeps that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if(_tableName == null)
				{
					_tableName = typeof(obmacro).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(
			DatabaseColumnBuilder builder)
		{
			// Binds obmacronum, obmacroname and virtkey by ref in definition order.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _obmacronum, Columns.OBMACRONUM);
				objectMapper.MapColumn(ref _obmacroname, Columns.OBMACRONAME);
				objectMapper.MapColumn(ref _virtkey, Columns.VIRTKEY);
			});
		}

		/// <summary>
		/// Follows the same rule as obimportlog: an obmacronum of 0 is replaced by KeyGenerator's
		/// next LegacyKeys.OBMacroNum value for dataSourceName, and any other value is left as it
		/// is.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			if (this.obmacronum == 0 )
			{
				this.obmacronum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OBMacroNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion Data object stuff

		#region Table definitions

		/// <summary>
		/// Three columns, with obmacronum the sole primary column and carrying MaxNumKey 85 where
		/// every other column carries 0.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnList = new ColumnDefinition[3];

			columnList[0] = new ColumnDefinition("obmacronum", DataType.Integer)
			{
				Property = "_obmacronum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 85
			};
			columnList[1] = new ColumnDefinition("obmacroname", DataType.Char, 60)
			{
				Property = "_obmacroname",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnList[2] = new ColumnDefinition("virtkey", DataType.Integer)
			{
				Property = "_virtkey",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};

			IndexDefinition[] indicesList = new IndexDefinition[1];
			// A unique index on obmacronum in DbSpace.Data, the same space as the table.
			indicesList[0] = new IndexDefinition("obmacro1", new ColumnDefinition[]{columnList[0]}, DbSpace.Data)
			{
				IsUnique = true
			};

			return new TableDefinition(
				"obmacro",
				columnList,
				indicesList,
				DbSpace.Data,
				typeof(obmacro),
				"dranerel");
		}

		/// <summary>
		/// Same initialization rule as the other tables: initTableDef must not read
		/// obmacro.Columns.
		/// </summary>
		[NonSerialized]
		static TableDefinition _tableDef = initTableDef();

		#endregion Table definitions
	} // end of class obmacro
} // end of namespace FenteLor
