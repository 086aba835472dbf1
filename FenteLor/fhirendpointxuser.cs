/*
 * Maps rows of the fhirendpointxuser table to instances of a DataObject subclass; each row links
 * an fhirendpointnum to a usernum, with flags. GetTableDefinition and the Columns objects share
 * the static TableDefinition from initTableDef, and InitializeColumns binds the three private
 * fields to those columns. There is no primary column and SetMaxnumKey does nothing. The unique
 * index on the endpoint and user pair lets each pairing exist only once.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	#region fhirendpointxuser
	/// <summary>
	/// Represents a record in the fhirendpointxuser data file.
	/// </summary>
	[Serializable]
	public sealed class fhirendpointxuser: DataObject
	{
		#region Protected Methods

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Public Class Members

		public static class Columns
		{
			/// <summary>
			/// Created against _tableDef, which is built during the outer class's static
			/// initialization before these fields are read.
			/// </summary>
			public static readonly IntegerColumn FHIRENDPOINTNUM = DatabaseColumn.Create<IntegerColumn>("fhirendpointnum", _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(
				FHIRENDPOINTNUM,
				USERNUM,
				FLAGS
				);
		}

		public static class ColumnNames
		{
			public const String FHIRENDPOINTNUM = "fhirendpointnum";
			public const String USERNUM = "usernum";
			public const String FLAGS = "flags";
		}
		#endregion

		#region Public Properties

		public Int64 fhirendpointnum
		{
			get { return _fhirendpointnum; }
			set { setFieldIfDifferent(ref _fhirendpointnum, value, "fhirendpointnum"); }
		}

		/// <summary>
		/// Like the other properties, the setter routes the change through setFieldIfDifferent with
		/// the column name instead of assigning the field directly.
		/// </summary>
		public Int64 usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, "usernum"); }
		}

		public Int64 flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		/// <summary>
		/// Caches typeof(fhirendpointxuser).Name on first read, which matches the table name in
		/// initTableDef.
		/// </summary>
		public static String TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(fhirendpointxuser).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Protected Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper gets the fields by reference, so loading a row skips the property
			// setters.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _fhirendpointnum, Columns.FHIRENDPOINTNUM);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Empty because no column is primary or has a nonzero MaxNumKey; callers set both numbers
		/// themselves.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
			//this table does not use maxnum keys
		}

		public override Boolean UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		#endregion

		#region Internal Class Members

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] dfn = new ColumnDefinition[]
			{
				new ColumnDefinition("fhirendpointnum", DataType.Integer ) { Property = "_fhirendpointnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 1
				new ColumnDefinition("usernum", DataType.Integer ) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 2
				new ColumnDefinition("flags", DataType.Integer ) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},//data member 3
			};

			// The only index is unique over endpoint and then user, so no index starts with
			// usernum for lookups by user alone.
			IndexDefinition[] idx = new IndexDefinition[]
			{
				new IndexDefinition("fhirendpointxuser1", new ColumnDefinition[] { dfn[0], dfn[1], }, DbSpace.Dranerel) { IsUnique=true },
			};

			// This table is stored in DbSpace.Dranerel, while the matching user group table uses
			// HsSmall.
			return new TableDefinition("fhirendpointxuser", dfn, idx, DbSpace.Dranerel, typeof(fhirendpointxuser), @"dranerel");
		}

		#endregion

		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="fhirendpointxuser"/> class.
		/// </summary>
		public fhirendpointxuser()
		{
		}
		#endregion

		#region Private Fields

		/// <summary>
		/// Built once for the type and shared by every instance.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		private Int64 _fhirendpointnum;
		private Int64 _usernum;
		private Int64 _flags;

		private static String _tableName;

		#endregion
	}
	#endregion
}
