/*
 * Maps one row of the licenseaffinity table to an object. The primary key is made of usergroupnum
 * and producttype together. Neither key column has a MaxNumKey, and SetMaxnumKey does nothing, so
 * callers must set both key values themselves before saving. The layout otherwise follows the
 * other persistent classes: a static table definition, column handles built from it, setters that
 * tag changes with column names, and ref bindings of the private fields.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// licenseaffinity persistent class.
	/// </summary>
	[Serializable]
	public sealed class licenseaffinity : DataObject
	{
		#region table definition
		/// <summary>
		/// Built once, when the type is first used, and shared by every instance through
		/// GetTableDefinition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#region column definitions
		public static class Columns
		{
			/// <summary>
			/// Each handle is created against _tableDef, so reading Columns first triggers the
			/// outer static initializer.
			/// </summary>
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
			public static readonly IntegerColumn PRODUCTTYPE = DatabaseColumn.Create<IntegerColumn>("producttype", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(USERGROUPNUM, PRODUCTTYPE, SEQNUM, FLAGS);
		}
		public static class ColumnNames
		{
			public const string USERGROUPNUM = "usergroupnum";
			public const string PRODUCTTYPE = "producttype";
			public const string SEQNUM = "seqnum";
			public const string FLAGS = "flags";
		}
		#endregion

		/// <summary>
		/// Initialize the table definition object.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// usergroupnum and producttype are both marked primary, forming a composite key, and
			// both have MaxNumKey 0, so no key is ever generated for this table.
			var USERGROUPNUM = new ColumnDefinition("usergroupnum", DataType.INTEGER) { Property = "_usergroupnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
			var PRODUCTTYPE = new ColumnDefinition("producttype", DataType.INTEGER) { Property = "_producttype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 };
			var SEQNUM = new ColumnDefinition("seqnum", DataType.INTEGER) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var FLAGS = new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
			var columns =
			new ColumnDefinition[]
			{
				USERGROUPNUM,
				PRODUCTTYPE,
				SEQNUM,
				FLAGS
			};

			// The only index covers usergroupnum alone and is not unique, so many rows may share a
			// user group, one per product type under the composite key.
			IndexDefinition[] indexes =
			new IndexDefinition[]
			{
				new IndexDefinition("licenseaffinity1",
				new ColumnDefinition[]
				{
					USERGROUPNUM
				}, DbSpace.SYSTEM)
			};

			// The table and its single index are both placed in DbSpace.SYSTEM.
			return new TableDefinition("licenseaffinity", columns, indexes, DbSpace.SYSTEM, typeof(licenseaffinity), "dranerel");
		}
		#endregion

		#region fields
		private long _usergroupnum;
		private long _producttype;
		private long _seqnum;
		private long _flags;
		#endregion

		#region constructor(s)
		public licenseaffinity()
		{
		}
		#endregion

		#region properties

		public long usergroupnum
		{
			get { return _usergroupnum; }
			// Every setter tags its change with the ColumnNames constant, which must match the
			// name in initTableDef.
			set { setFieldIfDifferent(ref _usergroupnum, value, ColumnNames.USERGROUPNUM); }
		}

		public long producttype
		{
			get { return _producttype; }
			set { setFieldIfDifferent(ref _producttype, value, ColumnNames.PRODUCTTYPE); }
		}

		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}
		#endregion

		#region static Serializable class info
		private static string _tableName;

		public static string TableName
		{
			get
			{
				// Cached on first read; the value is always "licenseaffinity", so a race between
				// first callers stores the same string.
				if (_tableName == null) _tableName = typeof(licenseaffinity).Name;
				return _tableName;
			}
		}
		#endregion

		#region mapping
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// configure the mapping provider for DataObject to map our private fields to
			//  the columns that they represent in the database
			builder.SetMapAction(objectMapper =>
			{
				// The fields are bound by ref in the same order as Columns.All, one line per
				// column.
				objectMapper.MapColumn(ref _usergroupnum, licenseaffinity.Columns.USERGROUPNUM);
				objectMapper.MapColumn(ref _producttype, licenseaffinity.Columns.PRODUCTTYPE);
				objectMapper.MapColumn(ref _seqnum, licenseaffinity.Columns.SEQNUM);
				objectMapper.MapColumn(ref _flags, licenseaffinity.Columns.FLAGS);
			});
		}
		#endregion

		#region max num keys

		/// <summary>
		/// Generates the max num key numbers for all primary keys in the
		/// <see cref="DataObject"/>
		/// </summary>
		/// <param name="dataSourceName">Name of the data source</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Indicates whether or not key generation is handled internally, and not
		/// externally from this object.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Returns false, and since SetMaxnumKey is empty, both key columns keep whatever
			// values the caller assigned.
			get { return false; }
		}
		#endregion
	}
}
