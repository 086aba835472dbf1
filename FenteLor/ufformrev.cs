/*
 * Maps one row of the ufformrev table onto a DataObject subclass, keyed by the pair ufformnum and
 * formrevnum. initTableDef marks both columns primary and adds a unique index on the same pair, so
 * each combination of the two may occur once. ufforminstance uses the same two column names.
 * Setters pass each changed field by ref with its column name to setFieldIfDifferent, and
 * InitializeColumns binds the fields directly to the typed handles in Columns. Both share the
 * single static _tableDef. Besides integer columns it carries one DateTime and a 250-character
 * comment.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Represents a single row in the ufformrev table
	/// </summary>

	[Serializable]
	public sealed class ufformrev : DataObject
	{
		#region Member Variables

		private long _ufformnum;
		private long _formrevnum;
		private long _itemnum;
		private long _flags;
		private long _lastmodifieduser;
		/// <summary>
		/// Starts from Default.ONBASE_DEFAULT_DATETIME instead of default(DateTime), so a new
		/// object that has not been loaded or set reports that shared value.
		/// </summary>
		private DateTime _lastmodifieddate = Default.ONBASE_DEFAULT_DATETIME;
		private long _ufthemenum;
		private long _revisiontype;
		/// <summary>
		/// Likewise starts from Default.ONBASE_DEFAULT_STRING; initTableDef sizes this column at
		/// 250 characters.
		/// </summary>
		private string _ufcomment = Default.ONBASE_DEFAULT_STRING;
		private long _imagedoctype;

		#endregion

		#region Table Definition

		/// <summary>
		/// Returns the one static definition built by initTableDef, shared by every instance and by
		/// the Columns handles.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion

		/// <summary>
		/// ufformnum and formrevnum together form the primary key, so setting either through its
		/// property changes the key values this object carries.
		/// </summary>
		public long ufformnum
		{
			get { return _ufformnum; }
			// As for every property here, the column name string passed to setFieldIfDifferent
			// must match the ColumnDefinition name and the ColumnNames constant.
			set { setFieldIfDifferent(ref _ufformnum, value, "ufformnum"); }
		}
		public long formrevnum
		{
			get { return _formrevnum; }
			set { setFieldIfDifferent(ref _formrevnum, value, "formrevnum"); }
		}
		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}
		public long lastmodifieduser
		{
			get { return _lastmodifieduser; }
			set { setFieldIfDifferent(ref _lastmodifieduser, value, "lastmodifieduser"); }
		}
		public DateTime lastmodifieddate
		{
			get { return _lastmodifieddate; }
			set { setFieldIfDifferent(ref _lastmodifieddate, value, "lastmodifieddate"); }
		}
		public long ufthemenum
		{
			get { return _ufthemenum; }
			set { setFieldIfDifferent(ref _ufthemenum, value, "ufthemenum"); }
		}
		public long revisiontype
		{
			get { return _revisiontype; }
			set { setFieldIfDifferent(ref _revisiontype, value, "revisiontype"); }
		}
		public string ufcomment
		{
			get { return _ufcomment; }
			set { setFieldIfDifferent(ref _ufcomment, value, "ufcomment"); }
		}
		public long imagedoctype
		{
			get { return _imagedoctype; }
			set { setFieldIfDifferent(ref _imagedoctype, value, "imagedoctype"); }
		}
		/// <summary>
		/// Typed handles built from _tableDef by name. LASTMODIFIEDDATE is a DateTimeColumn and
		/// UFCOMMENT a CharColumn, matching their DataType in initTableDef; the other eight are
		/// IntegerColumn. Reading any of them first triggers the outer type's static initialiser,
		/// so _tableDef is ready.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
			public static readonly IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>("lastmodifieduser", _tableDef);
			public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", _tableDef);
			public static readonly IntegerColumn UFTHEMENUM = DatabaseColumn.Create<IntegerColumn>("ufthemenum", _tableDef);
			public static readonly IntegerColumn REVISIONTYPE = DatabaseColumn.Create<IntegerColumn>("revisiontype", _tableDef);
			public static readonly CharColumn UFCOMMENT = DatabaseColumn.Create<CharColumn>("ufcomment", _tableDef);
			public static readonly IntegerColumn IMAGEDOCTYPE = DatabaseColumn.Create<IntegerColumn>("imagedoctype", _tableDef);
			/// <summary>
			/// All holds the ten handles in the same order as the column array in initTableDef, key
			/// pair first.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { UFFORMNUM, FORMREVNUM, ITEMNUM, FLAGS, LASTMODIFIEDUSER, LASTMODIFIEDDATE, UFTHEMENUM, REVISIONTYPE, UFCOMMENT, IMAGEDOCTYPE });
		}

		/// <summary>
		/// Set once during static initialisation; initTableDef does not read Columns, so building
		/// it cannot depend on the handles that are built from it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName = null;
		public static string TableName
		{
			// Lazily cached from the type name, which is the same text, ufformrev, as the table
			// name given in initTableDef.
			get { return _tableName ?? (_tableName = typeof(ufformrev).Name); }
		}

		#region Mapping

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Binds all ten fields by ref, including the two key fields, in the order of
			// Columns.All; because the lambda writes fields directly, values mapped here skip
			// setFieldIfDifferent.
			builder.SetMapAction(m =>
			{
				m.MapColumn(ref _ufformnum, Columns.UFFORMNUM);
				m.MapColumn(ref _formrevnum, Columns.FORMREVNUM);
				m.MapColumn(ref _itemnum, Columns.ITEMNUM);
				m.MapColumn(ref _flags, Columns.FLAGS);
				m.MapColumn(ref _lastmodifieduser, Columns.LASTMODIFIEDUSER);
				m.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
				m.MapColumn(ref _ufthemenum, Columns.UFTHEMENUM);
				m.MapColumn(ref _revisiontype, Columns.REVISIONTYPE);
				m.MapColumn(ref _ufcomment, Columns.UFCOMMENT);
				m.MapColumn(ref _imagedoctype, Columns.IMAGEDOCTYPE);
			});
		}


		#endregion Mapping

		#region Key Management

		/// <summary>
		/// Empty, so calling it changes nothing here; both key columns, like all others, are
		/// defined with IsIdentity false and MaxNumKey 0.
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
		/// Unlike the other two row types in this namespace, two columns here are IsPrimary true:
		/// ufformnum and formrevnum. Their order in the column array and in the unique index puts
		/// ufformnum first and formrevnum second.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition UFFORMNUM = new ColumnDefinition("ufformnum", DataType.Integer)
			{
				Property = "_ufformnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition FORMREVNUM = new ColumnDefinition("formrevnum", DataType.Integer)
			{
				Property = "_formrevnum",
				IsPrimary = true,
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
			ColumnDefinition FLAGS = new ColumnDefinition("flags", DataType.Integer)
			{
				Property = "_flags",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition LASTMODIFIEDUSER = new ColumnDefinition("lastmodifieduser", DataType.Integer)
			{
				Property = "_lastmodifieduser",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			// The one DateTime column, bound to _lastmodifieddate and exposed through a
			// DateTimeColumn handle.
			ColumnDefinition LASTMODIFIEDDATE = new ColumnDefinition("lastmodifieddate", DataType.DateTime)
			{
				Property = "_lastmodifieddate",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition UFTHEMENUM = new ColumnDefinition("ufthemenum", DataType.Integer)
			{
				Property = "_ufthemenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition REVISIONTYPE = new ColumnDefinition("revisiontype", DataType.Integer)
			{
				Property = "_revisiontype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			// Char column of length 250, the widest text column among these three tables.
			ColumnDefinition UFCOMMENT = new ColumnDefinition("ufcomment", DataType.Char, 250)
			{
				Property = "_ufcomment",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			ColumnDefinition IMAGEDOCTYPE = new ColumnDefinition("imagedoctype", DataType.Integer)
			{
				Property = "_imagedoctype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			};
			// ufformrev1 is the only index in these tables declared unique, and it covers the key
			// pair. For example, rows (7, 1) and (7, 2) can coexist, but a second row with (7, 1)
			// conflicts with the index. It is placed in DbSpace.Index, as is the table itself.
			IndexDefinition[] indexDefs = new IndexDefinition[]
			{
				new IndexDefinition("ufformrev1", new ColumnDefinition[] { UFFORMNUM, FORMREVNUM }, DbSpace.Index) { IsUnique = true },  
			};
			// Column array order here is the table order that Columns.All and the map action
			// repeat.
			return new TableDefinition("ufformrev", new ColumnDefinition[] { UFFORMNUM, FORMREVNUM, ITEMNUM, FLAGS, LASTMODIFIEDUSER, LASTMODIFIEDDATE, UFTHEMENUM, REVISIONTYPE, UFCOMMENT, IMAGEDOCTYPE }, indexDefs, DbSpace.Index, typeof(ufformrev), "dranerel");
		}
		/// <summary>
		/// Compile-time copies of the ten column names; they duplicate the literals in initTableDef
		/// and Columns, with no check tying them together.
		/// </summary>
		public static class ColumnNames
		{
			public const string UFFORMNUM = "ufformnum";
			public const string FORMREVNUM = "formrevnum";
			public const string ITEMNUM = "itemnum";
			public const string FLAGS = "flags";
			public const string LASTMODIFIEDUSER = "lastmodifieduser";
			public const string LASTMODIFIEDDATE = "lastmodifieddate";
			public const string UFTHEMENUM = "ufthemenum";
			public const string REVISIONTYPE = "revisiontype";
			public const string UFCOMMENT = "ufcomment";
			public const string IMAGEDOCTYPE = "imagedoctype";
		}
	}
}
