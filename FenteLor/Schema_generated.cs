/*
 * Declares seven sealed DataObject row classes, each describing one table that has a usergroupnum
 * column next to one other number column, and in five of them a third value such as flags or
 * geolayerprivs. Each class builds its TableDefinition once in a static initializer. That one
 * instance is returned by GetTableDefinition and is passed to every handle in the nested Columns
 * class, which the mapping delegate registered in InitializeColumns uses. Property setters send
 * writes through the inherited setFieldIfDifferent. The map delegate passes the mapper the same
 * private fields by reference. SetMaxnumKey is empty in every class, and
 * UseNonStandardKeyGeneration returns false in every one.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Meldanix.Data;

namespace FenteLor
{
	#pragma warning disable 1591
	/// <summary>
	/// Row type for a three-column table in which no column sets IsPrimary to true, so its own
	/// columns form no declared primary key.
	/// </summary>
	[Serializable]
	public sealed  class usergsystemactions : DataObject
	{
		/// <summary>
		/// Builds the schema: three ColumnDefinitions in the array order usergroupnum,
		/// sysactionnum, flags, then two indexes that reuse those same ColumnDefinition objects
		/// from the array instead of creating new ones.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] aclsColumns = new ColumnDefinition[3];
			aclsColumns[0] = new ColumnDefinition("usergroupnum", DataType.Integer);
			// Property holds the exact name of the private backing field declared further down, so
			// renaming either one leaves them naming different things.
			aclsColumns[0].Property = "_usergroupnum";
			aclsColumns[0].IsPrimary = false;
			aclsColumns[0].IsIdentity = false;
			// MaxNumKey stays 0 on every column of every table here, which matches the empty
			// SetMaxnumKey override.
			aclsColumns[0].MaxNumKey = 0;
			aclsColumns[1] = new ColumnDefinition("sysactionnum", DataType.Integer);
			aclsColumns[1].Property = "_sysactionnum";
			aclsColumns[1].IsPrimary = false;
			aclsColumns[1].IsIdentity = false;
			aclsColumns[1].MaxNumKey = 0;
			aclsColumns[2] = new ColumnDefinition("flags", DataType.Integer);
			aclsColumns[2].Property = "_flags";
			aclsColumns[2].IsPrimary = false;
			aclsColumns[2].IsIdentity = false;
			aclsColumns[2].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[2];
			// Neither index sets IsUnique, so this definition declares no uniqueness at all. One
			// index covers sysactionnum alone and the other covers usergroupnum alone, and both
			// sit in the same DbSpace as the table.
			indexes[0] = new IndexDefinition("usergsystemactions1", new ColumnDefinition[]{aclsColumns[1]}, DbSpace.DbSpace1);
			indexes[1] = new IndexDefinition("usergsystemactions2", new ColumnDefinition[]{aclsColumns[0]}, DbSpace.DbSpace1);
			// The class's own Type is passed in with the table name. That name is the same text
			// that TableName later derives from typeof(usergsystemactions).Name.
			return new TableDefinition("usergsystemactions", aclsColumns, indexes, DbSpace.DbSpace1, typeof(usergsystemactions), "dranerel");
		}
		/// <summary>
		/// Runs once, during static initialization of the class, so every instance and the Columns
		/// class share this single TableDefinition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Typed column handles bound to _tableDef. Reading any of them first triggers the outer
		/// class's static initialization, so _tableDef is already built when these initializers
		/// read it.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn SYSACTIONNUM = DatabaseColumn.Create<IntegerColumn>("sysactionnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All lists the three handles in column-array order, and each element is the same
			/// object as the named field above it.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{USERGROUPNUM, SYSACTIONNUM, FLAGS});

		}

		/// <summary>
		/// Plain string constants equal to the column names, usable where C# requires a
		/// compile-time constant, such as a switch case label.
		/// </summary>
		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string SYSACTIONNUM = "sysactionnum";
			public const string FLAGS = "flags";
		}

		/// <summary>
		/// Integer columns are stored as long. These fields are read and written both by the
		/// properties and, by reference, by the map delegate in InitializeColumns.
		/// </summary>
		private long _usergroupnum;
		private long _sysactionnum;
		private long _flags;
		/// <summary>
		/// Cache for TableName that starts null and is filled on first read.
		/// </summary>
		private static string _tableName;


		/// <summary>
		/// Returns the shared static definition, so every instance reports the very same object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				// Writes go through the inherited setFieldIfDifferent, passing the field by
				// reference, the new value and the column name. The getter reads the field
				// directly.
				setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
			}
		}

		public long sysactionnum
		{
			get
			{
				return _sysactionnum;
			}
			set
			{
				setFieldIfDifferent(ref _sysactionnum, value, "sysactionnum");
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
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		/// <summary>
		/// Computes the class name on first read and returns the cached string afterwards. Because
		/// the class name equals the table name given to TableDefinition, both yield
		/// usergsystemactions.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(usergsystemactions).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Registers a delegate instead of mapping right away. Whoever invokes it with a mapper
		/// gets each private field passed by reference with its matching Columns handle: three
		/// pairs, in column order.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _sysactionnum, Columns.SYSACTIONNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Empty override, so calling it with any dataSourceName, null included, leaves the object
		/// unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Always false here, in line with MaxNumKey being 0 on every column.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;
	}
	#pragma warning restore 1591
}
namespace FenteLor
{
	#pragma warning disable 1591
	/// <summary>
	/// Same layout as usergsystemactions, but apitasknum is the second column and the table and
	/// index are placed in DbSpace8.
	/// </summary>
	[Serializable]
	public sealed  class usergwfapitask : DataObject
	{
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] aclsColumns = new ColumnDefinition[3];
			aclsColumns[0] = new ColumnDefinition("usergroupnum", DataType.Integer);
			aclsColumns[0].Property = "_usergroupnum";
			aclsColumns[0].IsPrimary = false;
			aclsColumns[0].IsIdentity = false;
			aclsColumns[0].MaxNumKey = 0;
			aclsColumns[1] = new ColumnDefinition("apitasknum", DataType.Integer);
			aclsColumns[1].Property = "_apitasknum";
			aclsColumns[1].IsPrimary = false;
			aclsColumns[1].IsIdentity = false;
			aclsColumns[1].MaxNumKey = 0;
			aclsColumns[2] = new ColumnDefinition("flags", DataType.Integer);
			aclsColumns[2].Property = "_flags";
			aclsColumns[2].IsPrimary = false;
			aclsColumns[2].IsIdentity = false;
			aclsColumns[2].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// One composite index over usergroupnum then apitasknum. IsUnique is left unset,
			// unlike the composite indexes in the classes that follow.
			indexes[0] = new IndexDefinition("usergwfapitask1", new ColumnDefinition[]{aclsColumns[0], aclsColumns[1]}, DbSpace.DbSpace8);
			return new TableDefinition("usergwfapitask", aclsColumns, indexes, DbSpace.DbSpace8, typeof(usergwfapitask), "dranerel");
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Each handle is created from a name string plus _tableDef, and the strings here are
		/// identical to the names given in initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn APITASKNUM = DatabaseColumn.Create<IntegerColumn>("apitasknum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{USERGROUPNUM, APITASKNUM, FLAGS});

		}

		/// <summary>
		/// Constants mirror the three column names exactly.
		/// </summary>
		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string APITASKNUM = "apitasknum";
			public const string FLAGS = "flags";
		}

		private long _usergroupnum;
		private long _apitasknum;
		private long _flags;
		private static string _tableName;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
			}
		}

		public long apitasknum
		{
			get
			{
				return _apitasknum;
			}
			set
			{
				setFieldIfDifferent(ref _apitasknum, value, "apitasknum");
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
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(usergwfapitask).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// A new column would need a field, a Columns entry and its own MapColumn line here before
		/// the delegate carries it.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _apitasknum, Columns.APITASKNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}
	#pragma warning restore 1591
}
namespace FenteLor
{
	#pragma warning disable 1591
	/// <summary>
	/// Three-column table shaped like usergwfapitask, with bpnum second, but its composite index is
	/// marked unique.
	/// </summary>
	[Serializable]
	public sealed  class usergxbusinessprocess : DataObject
	{
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] aclsColumns = new ColumnDefinition[3];
			aclsColumns[0] = new ColumnDefinition("usergroupnum", DataType.Integer);
			aclsColumns[0].Property = "_usergroupnum";
			aclsColumns[0].IsPrimary = false;
			aclsColumns[0].IsIdentity = false;
			aclsColumns[0].MaxNumKey = 0;
			aclsColumns[1] = new ColumnDefinition("bpnum", DataType.Integer);
			aclsColumns[1].Property = "_bpnum";
			aclsColumns[1].IsPrimary = false;
			aclsColumns[1].IsIdentity = false;
			aclsColumns[1].MaxNumKey = 0;
			aclsColumns[2] = new ColumnDefinition("flags", DataType.Integer);
			aclsColumns[2].Property = "_flags";
			aclsColumns[2].IsPrimary = false;
			aclsColumns[2].IsIdentity = false;
			aclsColumns[2].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			indexes[0] = new IndexDefinition("usergxbusinessprocess1", new ColumnDefinition[]{aclsColumns[0], aclsColumns[1]}, DbSpace.DbSpace8);
			// Marks the (usergroupnum, bpnum) index unique, so under this definition one group
			// paired with one bpnum value forms at most one row. Flags sits outside the index and
			// may repeat freely.
			indexes[0].IsUnique = true;
			return new TableDefinition("usergxbusinessprocess", aclsColumns, indexes, DbSpace.DbSpace8, typeof(usergxbusinessprocess), "dranerel");
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn BPNUM = DatabaseColumn.Create<IntegerColumn>("bpnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All holds the three handles in column order, usergroupnum first.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{USERGROUPNUM, BPNUM, FLAGS});

		}

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string BPNUM = "bpnum";
			public const string FLAGS = "flags";
		}

		private long _usergroupnum;
		private long _bpnum;
		private long _flags;
		private static string _tableName;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
			}
		}

		public long bpnum
		{
			get
			{
				return _bpnum;
			}
			set
			{
				setFieldIfDifferent(ref _bpnum, value, "bpnum");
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
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(usergxbusinessprocess).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Pairs usergroupnum, bpnum and flags with their handles, in the same order as the column
		/// array.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _bpnum, Columns.BPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}
	#pragma warning restore 1591
}
namespace FenteLor
{
	#pragma warning disable 1591
	/// <summary>
	/// Two-column table in which both columns are primary and are also covered by a unique
	/// composite index.
	/// </summary>
	[Serializable]
	public sealed  class usergxdistproc : DataObject
	{
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] aclsColumns = new ColumnDefinition[2];
			aclsColumns[0] = new ColumnDefinition("usergroupnum", DataType.Integer);
			aclsColumns[0].Property = "_usergroupnum";
			// Both usergroupnum and distprocessnum set IsPrimary, forming a two-part key. Neither
			// is an identity column.
			aclsColumns[0].IsPrimary = true;
			aclsColumns[0].IsIdentity = false;
			aclsColumns[0].MaxNumKey = 0;
			aclsColumns[1] = new ColumnDefinition("distprocessnum", DataType.Integer);
			aclsColumns[1].Property = "_distprocessnum";
			aclsColumns[1].IsPrimary = true;
			aclsColumns[1].IsIdentity = false;
			aclsColumns[1].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// The unique index repeats the primary columns in the same order, usergroupnum first.
			indexes[0] = new IndexDefinition("usergxdistproc1", new ColumnDefinition[]{aclsColumns[0], aclsColumns[1]}, DbSpace.DbSpace8);
			indexes[0].IsUnique = true;
			return new TableDefinition("usergxdistproc", aclsColumns, indexes, DbSpace.DbSpace8, typeof(usergxdistproc), "dranerel");
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn DISTPROCESSNUM = DatabaseColumn.Create<IntegerColumn>("distprocessnum", _tableDef);
			/// <summary>
			/// All holds only two handles here, because this table has no flags column.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{USERGROUPNUM, DISTPROCESSNUM});

		}

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string DISTPROCESSNUM = "distprocessnum";
		}

		private long _usergroupnum;
		private long _distprocessnum;
		private static string _tableName;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
			}
		}

		public long distprocessnum
		{
			get
			{
				return _distprocessnum;
			}
			set
			{
				setFieldIfDifferent(ref _distprocessnum, value, "distprocessnum");
			}
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(usergxdistproc).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Only two fields are mapped, one for each column in the definition.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _distprocessnum, Columns.DISTPROCESSNUM);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}
	#pragma warning restore 1591
}
namespace FenteLor
{
	#pragma warning disable 1591
	/// <summary>
	/// Two-column table with no primary flag on either column. The two are tied together only by a
	/// unique index.
	/// </summary>
	[Serializable]
	public sealed  class usergxfoldertemplate : DataObject
	{
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] aclsColumns = new ColumnDefinition[2];
			aclsColumns[0] = new ColumnDefinition("usergroupnum", DataType.Integer);
			aclsColumns[0].Property = "_usergroupnum";
			aclsColumns[0].IsPrimary = false;
			aclsColumns[0].IsIdentity = false;
			aclsColumns[0].MaxNumKey = 0;
			aclsColumns[1] = new ColumnDefinition("templatenum", DataType.Integer);
			aclsColumns[1].Property = "_templatenum";
			aclsColumns[1].IsPrimary = false;
			aclsColumns[1].IsIdentity = false;
			aclsColumns[1].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// The index lists templatenum before usergroupnum, the reverse of the array order, and
			// IsUnique makes each pair occur once. For example, (templatenum 5, usergroupnum 2)
			// and (5, 3) may both exist, but a second (5, 2) may not.
			indexes[0] = new IndexDefinition("usergxfoldertemplate1", new ColumnDefinition[]{aclsColumns[1], aclsColumns[0]}, DbSpace.DbSpace8);
			indexes[0].IsUnique = true;
			return new TableDefinition("usergxfoldertemplate", aclsColumns, indexes, DbSpace.DbSpace8, typeof(usergxfoldertemplate), "dranerel");
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("templatenum", _tableDef);
			/// <summary>
			/// All follows the column array, so USERGROUPNUM comes first here even though the index
			/// starts with templatenum.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{USERGROUPNUM, TEMPLATENUM});

		}

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string TEMPLATENUM = "templatenum";
		}

		private long _usergroupnum;
		private long _templatenum;
		private static string _tableName;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
			}
		}

		public long templatenum
		{
			get
			{
				return _templatenum;
			}
			set
			{
				setFieldIfDifferent(ref _templatenum, value, "templatenum");
			}
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(usergxfoldertemplate).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Mapping order follows the column array, not the index order.
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _templatenum, Columns.TEMPLATENUM);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}
	#pragma warning restore 1591
}
namespace FenteLor
{
	#pragma warning disable 1591
	/// <summary>
	/// Table keyed on usergroupnum and geolayerid, whose third column, geolayerprivs, takes the
	/// place that flags holds in other tables.
	/// </summary>
	[Serializable]
	public sealed  class usergxgeolayer : DataObject
	{
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] aclsColumns = new ColumnDefinition[3];
			aclsColumns[0] = new ColumnDefinition("usergroupnum", DataType.Integer);
			aclsColumns[0].Property = "_usergroupnum";
			// usergroupnum and geolayerid are primary while geolayerprivs is not, so it is the
			// only column here that belongs to neither the key nor the index.
			aclsColumns[0].IsPrimary = true;
			aclsColumns[0].IsIdentity = false;
			aclsColumns[0].MaxNumKey = 0;
			aclsColumns[1] = new ColumnDefinition("geolayerid", DataType.Integer);
			aclsColumns[1].Property = "_geolayerid";
			aclsColumns[1].IsPrimary = true;
			aclsColumns[1].IsIdentity = false;
			aclsColumns[1].MaxNumKey = 0;
			aclsColumns[2] = new ColumnDefinition("geolayerprivs", DataType.Integer);
			aclsColumns[2].Property = "_geolayerprivs";
			aclsColumns[2].IsPrimary = false;
			aclsColumns[2].IsIdentity = false;
			aclsColumns[2].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// The unique index covers exactly the two primary columns, in the same order.
			indexes[0] = new IndexDefinition("usergxgeolayer1", new ColumnDefinition[]{aclsColumns[0], aclsColumns[1]}, DbSpace.DbSpace8);
			indexes[0].IsUnique = true;
			return new TableDefinition("usergxgeolayer", aclsColumns, indexes, DbSpace.DbSpace8, typeof(usergxgeolayer), "dranerel");
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn GEOLAYERID = DatabaseColumn.Create<IntegerColumn>("geolayerid", _tableDef);
			public static readonly IntegerColumn GEOLAYERPRIVS = DatabaseColumn.Create<IntegerColumn>("geolayerprivs", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{USERGROUPNUM, GEOLAYERID, GEOLAYERPRIVS});

		}

		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string GEOLAYERID = "geolayerid";
			public const string GEOLAYERPRIVS = "geolayerprivs";
		}

		private long _usergroupnum;
		private long _geolayerid;
		private long _geolayerprivs;
		private static string _tableName;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
			}
		}

		public long geolayerid
		{
			get
			{
				return _geolayerid;
			}
			set
			{
				setFieldIfDifferent(ref _geolayerid, value, "geolayerid");
			}
		}

		/// <summary>
		/// geolayerprivs goes through the same setFieldIfDifferent path as the key columns.
		/// </summary>
		public long geolayerprivs
		{
			get
			{
				return _geolayerprivs;
			}
			set
			{
				setFieldIfDifferent(ref _geolayerprivs, value, "geolayerprivs");
			}
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(usergxgeolayer).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Maps all three fields, including the non-key geolayerprivs.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _geolayerid, Columns.GEOLAYERID);
				objectMapper.MapColumn(ref _geolayerprivs, Columns.GEOLAYERPRIVS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}
	#pragma warning restore 1591
}
namespace FenteLor
{
	#pragma warning disable 1591
	/// <summary>
	/// Three-column table whose definition passes DataType and DbSpace as casts of numeric values
	/// instead of named members, and whose column array puts licenselistnum ahead of usergroupnum.
	/// </summary>
	[Serializable]
	public sealed  class usergxlicenselist : DataObject
	{
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] aclsColumns = new ColumnDefinition[3];
			// The DataType here is cast from a number, while the Columns handles below still
			// expose this column as an IntegerColumn.
			aclsColumns[0] = new ColumnDefinition("licenselistnum", (DataType)1);
			aclsColumns[0].Property = "_licenselistnum";
			aclsColumns[0].IsPrimary = false;
			aclsColumns[0].IsIdentity = false;
			aclsColumns[0].MaxNumKey = 0;
			aclsColumns[1] = new ColumnDefinition("usergroupnum", (DataType)1);
			aclsColumns[1].Property = "_usergroupnum";
			aclsColumns[1].IsPrimary = false;
			aclsColumns[1].IsIdentity = false;
			aclsColumns[1].MaxNumKey = 0;
			aclsColumns[2] = new ColumnDefinition("flags", (DataType)1);
			aclsColumns[2].Property = "_flags";
			aclsColumns[2].IsPrimary = false;
			aclsColumns[2].IsIdentity = false;
			aclsColumns[2].MaxNumKey = 0;
			IndexDefinition[] indexes = new IndexDefinition[1];
			// The unique index runs licenselistnum then usergroupnum, matching this table's
			// column-array order.
			indexes[0] = new IndexDefinition("usergxlicenselist1", new ColumnDefinition[]{aclsColumns[0], aclsColumns[1]}, (DbSpace)8);
			indexes[0].IsUnique = true;
			// The definition is held in a local before being returned, and it becomes the single
			// instance kept in _tableDef.
			TableDefinition schemaDef = new TableDefinition("usergxlicenselist", aclsColumns, indexes, (DbSpace)8, typeof(usergxlicenselist), "dranerel");
			return schemaDef;
		}
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		public static class Columns
		{
			public static readonly IntegerColumn LICENSELISTNUM = DatabaseColumn.Create<IntegerColumn>("licenselistnum", _tableDef);
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All starts with LICENSELISTNUM here, following this table's own column order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]{LICENSELISTNUM, USERGROUPNUM, FLAGS});

		}

		public static class ColumnNames
		{
			public const string LICENSELISTNUM = "licenselistnum";
			public const string USERGROUPNUM = "usergroupnum";
			public const string FLAGS = "flags";
		}

		private long _licenselistnum;
		private long _usergroupnum;
		private long _flags;
		private static string _tableName;


		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long licenselistnum
		{
			get
			{
				return _licenselistnum;
			}
			set
			{
				setFieldIfDifferent(ref _licenselistnum, value, "licenselistnum");
			}
		}

		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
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
				setFieldIfDifferent(ref _flags, value, "flags");
			}
		}

		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(usergxlicenselist).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Maps the three fields in column order, licenselistnum first.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _licenselistnum, Columns.LICENSELISTNUM);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// False, as in the other classes, with MaxNumKey at 0 on all three columns.
		/// </summary>
		public override bool UseNonStandardKeyGeneration => false;
	}
	#pragma warning restore 1591
}
