/*
 * Maps one rmcomponentstyles row onto five private fields, two of them strings, behind public
 * properties whose setters pass the field by ref, the value and the property name to
 * setFieldIfDifferent. initTableDef builds the static _tableDef once. GetTableDefinition returns
 * it, every Columns entry is created against it, and InitializeColumns pairs each field with its
 * entry. Column names are repeated as literals in Columns, ColumnNames and initTableDef, so a
 * rename must touch all three.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class rmcomponentstyles : DataObject
	{
		private long _rmcomponentstyleid;
		private long _rmcomponentid;
		/// <summary>
		/// Both string fields start at FenteLor.Common.Default.ONBASE_DEFAULT_STRING, and
		/// initTableDef declares each as VarCharBinary with length 255.
		/// </summary>
		private string _rmname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _value = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		public rmcomponentstyles()
		{
		}

		#region DataObject Properties
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long rmcomponentstyleid
		{
			get { return _rmcomponentstyleid; }
			set { setFieldIfDifferent<long>(ref _rmcomponentstyleid, value, nameof(rmcomponentstyleid)); }
		}

		public long rmcomponentid
		{
			get { return _rmcomponentid; }
			set { setFieldIfDifferent<long>(ref _rmcomponentid, value, nameof(rmcomponentid)); }
		}

		public string rmname
		{
			get { return _rmname; }
			set { setFieldIfDifferent<string>(ref _rmname, value, nameof(rmname)); }
		}

		public string value
		{
			get { return _value; }
			set { setFieldIfDifferent<string>(ref _value, value, nameof(value)); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, nameof(flags)); }
		}

		private static string _tableName = null;
		/// <summary>
		/// Caches typeof(rmcomponentstyles).Name, the plural "rmcomponentstyles", which matches the
		/// literal in initTableDef. The key field and property use the singular rmcomponentstyleid.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rmcomponentstyles).Name;
				}

				return _tableName;
			}
		}

		#endregion
		#region Properties

		#region DataObject Methods
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is paired by ref with its Columns entry, in definition order. A new
			// column also needs a field, a property, a Columns entry, a ColumnNames constant and a
			// ColumnDefinition.
			builder.SetMapAction( (objectMapper) =>
			{
				objectMapper.MapColumn(ref _rmcomponentstyleid, Columns.RMCOMPONENTSTYLEID);
				objectMapper.MapColumn(ref _rmcomponentid, Columns.RMCOMPONENTID);
				objectMapper.MapColumn(ref _rmname, Columns.RMNAME);
				objectMapper.MapColumn(ref _value, Columns.VALUE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// The body is empty, so nothing happens when this is called; every column below also has
		/// MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// True if the class use a nonstandard method of generating key
		/// values.  A nonstandard key is not a standard numeric and needs
		/// to override the InitKeyValue() method.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get{ return true; }
		}
		#endregion
		#endregion
		
		/// <summary>
		/// Reading these triggers the outer type's static initializer, so _tableDef is set before
		/// any column is created from it. All holds the five columns in definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RMCOMPONENTSTYLEID = DatabaseColumn.Create<IntegerColumn>("rmcomponentstyleid", _tableDef);
			public static readonly IntegerColumn RMCOMPONENTID = DatabaseColumn.Create<IntegerColumn>("rmcomponentid", _tableDef);
			/// <summary>
			/// Both string columns are CharColumn here, while their definitions use
			/// DataType.VarCharBinary.
			/// </summary>
			public static readonly CharColumn RMNAME = DatabaseColumn.Create<CharColumn>("rmname", _tableDef);
			public static readonly CharColumn VALUE = DatabaseColumn.Create<CharColumn>("value", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RMCOMPONENTSTYLEID, RMCOMPONENTID, RMNAME, VALUE, FLAGS });
		}

		public static class ColumnNames
		{
			public const string RMCOMPONENTSTYLEID = "rmcomponentstyleid";
			public const string RMCOMPONENTID = "rmcomponentid";
			public const string RMNAME = "rmname";
			public const string VALUE = "value";
			public const string FLAGS = "flags";
		}

		#region Class Definition
		/// <summary>
		/// Built during type initialization. initTableDef must not reference Columns, whose
		/// initializers read this field and would get null while it is still being assigned.
		/// </summary>
		[NonSerialized]private static TableDefinition _tableDef =
			initTableDef();
 
 
		internal static TableDefinition initTableDef()
		{
			// The indexes take columns[0], rmcomponentstyleid, and columns[1], rmcomponentid, by
			// position, so reordering this array retargets them. The Property strings are plain
			// field names that a field rename would not update.
			ColumnDefinition[] columns =
			{
				new ColumnDefinition("rmcomponentstyleid", DataType.Integer)
				{
					Property = "_rmcomponentstyleid",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rmcomponentid", DataType.Integer)
				{
					Property = "_rmcomponentid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rmname", DataType.VarCharBinary, 255)
				{
					Property = "_rmname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("value", DataType.VarCharBinary, 255)
				{
					Property = "_value",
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
			// Only the key index is unique. rmcomponentstyles2 on rmcomponentid is not unique, and
			// no index covers rmname, so these definitions allow one rmcomponentid to have two
			// rows with the same rmname.
			IndexDefinition[] indexes =
			{
				new IndexDefinition("rmcomponentstyles1", new ColumnDefinition[]{columns[0]}, DbSpace.XModule){IsUnique = true},
				new IndexDefinition("rmcomponentstyles2", new ColumnDefinition[]{columns[1]}, DbSpace.XModule)
			};
			return new TableDefinition("rmcomponentstyles", columns, indexes, DbSpace.XModule, typeof(rmcomponentstyles), "dranerel");
		}
		
		#endregion
	}
}
