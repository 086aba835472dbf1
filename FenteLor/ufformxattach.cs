/*
 * Maps one row of the ufformxattach table, eight long columns, onto a DataObject subclass. It uses
 * the same layout as its neighbours. Setters pass each field by ref with its column name to
 * setFieldIfDifferent. A static _tableDef is built once by initTableDef, and typed Columns handles
 * come from that definition. A map action binds the fields directly. No column is primary, and the
 * only index, on itemnum, is not declared unique, so the definition itself does not stop two rows
 * with equal values. It carries the same ufinstancetype, ufitemtype and ufobjectnum column names
 * as ufforminstance.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Represents a single row in the ufformxattach table
	/// </summary>

	[Serializable]
	public sealed class ufformxattach : DataObject
	{
		#region Member Variables

		private long _ufattachdoctypenum;
		private long _itemnum;
		private long _ufattachmentitemnum;
		private long _seqnum;
		private long _ufinstancetype;
		private long _ufitemtype;
		private long _ufobjectnum;
		private long _flags;

		#endregion

		#region Table Definition

		/// <summary>
		/// Returns the shared static definition, built once by initTableDef during type
		/// initialisation.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		public long ufattachdoctypenum
		{
			get { return _ufattachdoctypenum; }
			// Each setter hands the field by ref and its column name to setFieldIfDifferent; the
			// name must match the ColumnDefinition in initTableDef and the ColumnNames constant.
			set { setFieldIfDifferent(ref _ufattachdoctypenum, value, "ufattachdoctypenum"); }
		}
		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}
		public long ufattachmentitemnum
		{
			get { return _ufattachmentitemnum; }
			set { setFieldIfDifferent(ref _ufattachmentitemnum, value, "ufattachmentitemnum"); }
		}
		public long seqnum
		{
			get { return _seqnum; }
			set { setFieldIfDifferent(ref _seqnum, value, "seqnum"); }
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
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		/// <summary>
		/// All eight handles are IntegerColumn, since every column here is DataType.Integer;
		/// building them reads _tableDef, which the outer type's static initialiser has already
		/// set.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn UFATTACHDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("ufattachdoctypenum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn UFATTACHMENTITEMNUM = DatabaseColumn.Create<IntegerColumn>("ufattachmentitemnum", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly IntegerColumn UFINSTANCETYPE = DatabaseColumn.Create<IntegerColumn>("ufinstancetype", _tableDef);
			public static readonly IntegerColumn UFITEMTYPE = DatabaseColumn.Create<IntegerColumn>("ufitemtype", _tableDef);
			public static readonly IntegerColumn UFOBJECTNUM = DatabaseColumn.Create<IntegerColumn>("ufobjectnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// All keeps the same order as the column array in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { UFATTACHDOCTYPENUM, ITEMNUM, UFATTACHMENTITEMNUM, SEQNUM, UFINSTANCETYPE, UFITEMTYPE, UFOBJECTNUM, FLAGS });
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName = null;
		public static string TableName
		{
			// Cached on first read from the type name, which matches the table name ufformxattach
			// passed to TableDefinition.
			get { return _tableName ?? (_tableName = typeof(ufformxattach).Name); }
		}

		#region Mapping

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Writes and reads the private fields directly by ref, in table order, so values moved
			// by the mapper do not pass through the property setters.
			builder.SetMapAction(m =>
			{
				m.MapColumn(ref _ufattachdoctypenum, Columns.UFATTACHDOCTYPENUM);
				m.MapColumn(ref _itemnum, Columns.ITEMNUM);
				m.MapColumn(ref _ufattachmentitemnum, Columns.UFATTACHMENTITEMNUM);
				m.MapColumn(ref _seqnum, Columns.SEQNUM);
				m.MapColumn(ref _ufinstancetype, Columns.UFINSTANCETYPE);
				m.MapColumn(ref _ufitemtype, Columns.UFITEMTYPE);
				m.MapColumn(ref _ufobjectnum, Columns.UFOBJECTNUM);
				m.MapColumn(ref _flags, Columns.FLAGS);
			});
		}


		#endregion Mapping

		#region Key Management

		/// <summary>
		/// Empty, so the call has no effect; every column here is defined with MaxNumKey 0 and
		/// IsIdentity false.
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
		/// Every column is Integer, not primary and not identity, with MaxNumKey 0, so these
		/// definitions give the table no key and no generated values.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition UFATTACHDOCTYPENUM = new ColumnDefinition("ufattachdoctypenum", DataType.Integer)
			{
				Property = "_ufattachdoctypenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition ITEMNUM = new ColumnDefinition("itemnum", DataType.Integer)
			{
				Property = "_itemnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition UFATTACHMENTITEMNUM = new ColumnDefinition("ufattachmentitemnum", DataType.Integer)
			{
				Property = "_ufattachmentitemnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition SEQNUM = new ColumnDefinition("seqnum", DataType.Integer)
			{
				Property = "_seqnum",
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
			ColumnDefinition FLAGS = new ColumnDefinition("flags", DataType.Integer)
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			// The single index ufformxattach1 covers itemnum alone and is not declared unique, so
			// several rows may share one itemnum value.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("ufformxattach1", new ColumnDefinition[] { ITEMNUM }, DbSpace.Table),  
			};
			// Table and index are both placed in DbSpace.Table; this column order is the one
			// repeated by Columns.All and the map action.
			return new TableDefinition("ufformxattach", new ColumnDefinition[] { UFATTACHDOCTYPENUM, ITEMNUM, UFATTACHMENTITEMNUM, SEQNUM, UFINSTANCETYPE, UFITEMTYPE, UFOBJECTNUM, FLAGS }, indexDefs, DbSpace.Table, typeof(ufformxattach), "dranerel");
		}
		/// <summary>
		/// Compile-time copies of the eight column names, repeating the literals in initTableDef
		/// and Columns without any check between them.
		/// </summary>
		public static class ColumnNames
		{
			public const string UFATTACHDOCTYPENUM = "ufattachdoctypenum";
			public const string ITEMNUM = "itemnum";
			public const string UFATTACHMENTITEMNUM = "ufattachmentitemnum";
			public const string SEQNUM = "seqnum";
			public const string UFINSTANCETYPE = "ufinstancetype";
			public const string UFITEMTYPE = "ufitemtype";
			public const string UFOBJECTNUM = "ufobjectnum";
			public const string FLAGS = "flags";
		}
	}
}
