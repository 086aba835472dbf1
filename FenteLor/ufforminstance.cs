/*
 * Maps one row of the ufforminstance table onto a DataObject subclass with nine fields, each a
 * long except the char column uflang. The static initTableDef builds the schema once, when the
 * type is initialised. The nested Columns class wraps that same definition in typed column
 * handles, and All lists them in table order. Setters pass each changed field by ref, with its
 * column name, to setFieldIfDifferent. InitializeColumns registers a map action that binds each
 * private field to its column. No column is marked primary, so the definition carries no key, only
 * the two indexes declared at the end of initTableDef.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Represents a single row in the ufforminstance table
	/// </summary>

	[Serializable]
	public sealed class ufforminstance : DataObject
	{
		#region Member Variables

		private long _itemnum;
		private long _ufformnum;
		private long _formrevnum;
		private long _ufinstancetype;
		private long _ufitemtype;
		private long _ufobjectnum;
		/// <summary>
		/// Starts from Default.ONBASE_DEFAULT_STRING rather than the CLR default for string, so a
		/// new object that has not been mapped or set holds that shared value; initTableDef sizes
		/// this column at 20 characters.
		/// </summary>
		private string _uflang = Default.ONBASE_DEFAULT_STRING;
		private long _origformrevnum;
		private long _prevformrevnum;

		#endregion

		#region Table Definition

		/// <summary>
		/// Returns the single static definition shared by every instance, built by initTableDef
		/// during type initialisation.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		public long itemnum
		{
			get { return _itemnum; }
			// Each setter passes the backing field by ref together with a column name string; that
			// string must match the ColumnDefinition name in initTableDef and the ColumnNames
			// constant, since only the literal text ties them together.
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}
		public long ufformnum
		{
			get { return _ufformnum; }
			set { setFieldIfDifferent(ref _ufformnum, value, "ufformnum"); }
		}
		public long formrevnum
		{
			get { return _formrevnum; }
			set { setFieldIfDifferent(ref _formrevnum, value, "formrevnum"); }
		}
		public long ufinstancetype
		{
			get { return _ufinstancetype; }
			set { setFieldIfDifferent(ref _ufinstancetype, value, "ufinstancetype"); }
		}
		public long ufitemtype
		{
			get { return _ufitemtype; }
			set { setFieldIfDifferent(ref _ufitemtype, value, "ufitemtype"); }
		}
		public long ufobjectnum
		{
			get { return _ufobjectnum; }
			set { setFieldIfDifferent(ref _ufobjectnum, value, "ufobjectnum"); }
		}
		public string uflang
		{
			get { return _uflang; }
			set { setFieldIfDifferent(ref _uflang, value, "uflang"); }
		}
		public long origformrevnum
		{
			get { return _origformrevnum; }
			set { setFieldIfDifferent(ref _origformrevnum, value, "origformrevnum"); }
		}
		public long prevformrevnum
		{
			get { return _prevformrevnum; }
			set { setFieldIfDifferent(ref _prevformrevnum, value, "prevformrevnum"); }
		}
		/// <summary>
		/// Each handle is created from _tableDef by column name. Reading any member here first runs
		/// the outer type's static initialiser, so _tableDef is already built. initTableDef never
		/// reads Columns, so the two initialisations do not depend on each other.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
			public static readonly IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
			public static readonly IntegerColumn UFINSTANCETYPE = DatabaseColumn.Create<IntegerColumn>("ufinstancetype", _tableDef);
			public static readonly IntegerColumn UFITEMTYPE = DatabaseColumn.Create<IntegerColumn>("ufitemtype", _tableDef);
			public static readonly IntegerColumn UFOBJECTNUM = DatabaseColumn.Create<IntegerColumn>("ufobjectnum", _tableDef);
			public static readonly CharColumn UFLANG = DatabaseColumn.Create<CharColumn>("uflang", _tableDef);
			public static readonly IntegerColumn ORIGFORMREVNUM = DatabaseColumn.Create<IntegerColumn>("origformrevnum", _tableDef);
			public static readonly IntegerColumn PREVFORMREVNUM = DatabaseColumn.Create<IntegerColumn>("prevformrevnum", _tableDef);
			/// <summary>
			/// All lists the nine handles in the same order as the column array passed to
			/// TableDefinition in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ITEMNUM, UFFORMNUM, FORMREVNUM, UFINSTANCETYPE, UFITEMTYPE, UFOBJECTNUM, UFLANG, ORIGFORMREVNUM, PREVFORMREVNUM });
		}

		/// <summary>
		/// Filled once, during static initialisation of the type, by initTableDef; every instance
		/// and the Columns handles share this one object.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName = null;
		public static string TableName
		{
			// Computed on first read from the type name, giving ufforminstance, the same text as
			// the table name in initTableDef, and returned from the cache afterwards.
			get { return _tableName ?? (_tableName = typeof(ufforminstance).Name); }
		}

		#region Mapping

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The map action binds the private fields, not the public properties, so loading or
			// saving through it does not go through setFieldIfDifferent; the ref arguments let the
			// mapper read and write each field in place.
			builder.SetMapAction(m =>
			{
				m.MapColumn(ref _itemnum, Columns.ITEMNUM);
				m.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
				m.MapColumn(ref _formrevnum, Columns.FORMREVNUM);
				m.MapColumn(ref _ufinstancetype, Columns.UFINSTANCETYPE);
				m.MapColumn(ref _ufitemtype, Columns.UFITEMTYPE);
				m.MapColumn(ref _ufobjectnum, Columns.UFOBJECTNUM);
				m.MapColumn(ref _uflang, Columns.UFLANG);
				m.MapColumn(ref _origformrevnum, Columns.ORIGFORMREVNUM);
				m.MapColumn(ref _prevformrevnum, Columns.PREVFORMREVNUM);
			});
		}


		#endregion Mapping

		#region Key Management

		/// <summary>
		/// Empty body, so the call has no effect for this table; every column below is defined with
		/// MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		#endregion

		/// <summary>
		/// Builds one ColumnDefinition per field, each naming its backing field through Property,
		/// none primary or identity. The same ColumnDefinition objects are reused in the index
		/// definitions, so each index refers to the exact column instances listed in the table.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition ITEMNUM = new ColumnDefinition("itemnum", DataType.Integer)
			{
				Property = "_itemnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition UFFORMNUM = new ColumnDefinition("ufformnum", DataType.Integer)
			{
				Property = "_ufformnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition FORMREVNUM = new ColumnDefinition("formrevnum", DataType.Integer)
			{
				Property = "_formrevnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition UFINSTANCETYPE = new ColumnDefinition("ufinstancetype", DataType.Integer)
			{
				Property = "_ufinstancetype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition UFITEMTYPE = new ColumnDefinition("ufitemtype", DataType.Integer)
			{
				Property = "_ufitemtype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition UFOBJECTNUM = new ColumnDefinition("ufobjectnum", DataType.Integer)
			{
				Property = "_ufobjectnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			// The only sized column in this table: Char with length 20, backing the uflang string.
			ColumnDefinition UFLANG = new ColumnDefinition("uflang", DataType.Char, 20)
			{
				Property = "_uflang",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition ORIGFORMREVNUM = new ColumnDefinition("origformrevnum", DataType.Integer)
			{
				Property = "_origformrevnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition PREVFORMREVNUM = new ColumnDefinition("prevformrevnum", DataType.Integer)
			{
				Property = "_prevformrevnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			// Two indexes, neither declared unique: ufforminstance3 on itemnum alone, and
			// ufforminstance4 on ufobjectnum, ufitemtype and ufinstancetype in that order, so
			// ufobjectnum is its leading column.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("ufforminstance3", new ColumnDefinition[] { ITEMNUM }, DbSpace.Table),  
				new IndexDefinition("ufforminstance4", new ColumnDefinition[] { UFOBJECTNUM, UFITEMTYPE, UFINSTANCETYPE }, DbSpace.Table),  
			};
			// This column array fixes the table's column order, the same order used by Columns.All
			// and by the map action; table and indexes all sit in DbSpace.Table.
			return new TableDefinition("ufforminstance", new ColumnDefinition[] { ITEMNUM, UFFORMNUM, FORMREVNUM, UFINSTANCETYPE, UFITEMTYPE, UFOBJECTNUM, UFLANG, ORIGFORMREVNUM, PREVFORMREVNUM }, indexDefs, DbSpace.Table, typeof(ufforminstance), "dranerel");
		}
		/// <summary>
		/// Compile-time string constants for the nine column names; they repeat the literals in
		/// initTableDef and Columns, and nothing here checks that they stay equal.
		/// </summary>
		public static class ColumnNames
		{
			public const string ITEMNUM = "itemnum";
			public const string UFFORMNUM = "ufformnum";
			public const string FORMREVNUM = "formrevnum";
			public const string UFINSTANCETYPE = "ufinstancetype";
			public const string UFITEMTYPE = "ufitemtype";
			public const string UFOBJECTNUM = "ufobjectnum";
			public const string UFLANG = "uflang";
			public const string ORIGFORMREVNUM = "origformrevnum";
			public const string PREVFORMREVNUM = "prevformrevnum";
		}
	}
}
