/*
 * Maps one rmcomponentprop row onto six private fields, read through public properties whose
 * setters pass the field by ref, the new value and the property name to setFieldIfDifferent.
 * initTableDef builds the table layout once into the static _tableDef. GetTableDefinition returns
 * that layout, and each Columns entry is created against it. InitializeColumns pairs each field
 * with its Columns entry. Column names are repeated as literals in Columns, ColumnNames and
 * initTableDef, so the three must be kept in step.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class rmcomponentprop : DataObject
	{
		private long _rmcomponentpropid;
		private long _rmcomponentid;
		private long _rmoperationid;
		private long _rmcomponentproperty;
		/// <summary>
		/// Starts at FenteLor.Common.Default.ONBASE_DEFAULT_STRING rather than the language default
		/// of null. initTableDef declares this column VarCharBinary with length 255, while
		/// Columns.VALUE is a CharColumn.
		/// </summary>
		private string _value = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		public rmcomponentprop()
		{
		}

		#region DataObject Properties
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long rmcomponentpropid
		{
			get { return _rmcomponentpropid; }
			// Because nameof supplies the name, renaming this property also changes the string
			// handed to setFieldIfDifferent; every setter below has this shape.
			set { setFieldIfDifferent<long>(ref _rmcomponentpropid, value, nameof(rmcomponentpropid)); }
		}

		public long rmcomponentid
		{
			get { return _rmcomponentid; }
			set { setFieldIfDifferent<long>(ref _rmcomponentid, value, nameof(rmcomponentid)); }
		}

		public long rmoperationid
		{
			get { return _rmoperationid; }
			set { setFieldIfDifferent<long>(ref _rmoperationid, value, nameof(rmoperationid)); }
		}

		public long rmcomponentproperty
		{
			get { return _rmcomponentproperty; }
			set { setFieldIfDifferent<long>(ref _rmcomponentproperty, value, nameof(rmcomponentproperty)); }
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
		/// Caches typeof(rmcomponentprop).Name on first read, giving "rmcomponentprop", the same
		/// text passed to TableDefinition in initTableDef. Renaming the class would change this
		/// value but not that literal.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rmcomponentprop).Name;
				}

				return _tableName;
			}
		}

		#endregion
		#region Properties

		#region DataObject Methods
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper receives each field by ref together with its Columns entry. A new column
			// needs a field, a property, a line here, a Columns entry, a ColumnNames constant and
			// a ColumnDefinition.
			builder.SetMapAction( (objectMapper) =>
			{
				objectMapper.MapColumn(ref _rmcomponentpropid, Columns.RMCOMPONENTPROPID);
				objectMapper.MapColumn(ref _rmcomponentid, Columns.RMCOMPONENTID);
				objectMapper.MapColumn(ref _rmoperationid, Columns.RMOPERATIONID);
				objectMapper.MapColumn(ref _rmcomponentproperty, Columns.RMCOMPONENTPROPERTY);
				objectMapper.MapColumn(ref _value, Columns.VALUE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// The body is empty, so calling it does nothing for this type; every ColumnDefinition in
		/// initTableDef also sets MaxNumKey to 0.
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
		/// Reading any entry first runs the outer class's static initializer, so _tableDef is
		/// already built when these columns are created. All lists the six columns in the same
		/// order as initTableDef.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RMCOMPONENTPROPID = DatabaseColumn.Create<IntegerColumn>("rmcomponentpropid", _tableDef);
			public static readonly IntegerColumn RMCOMPONENTID = DatabaseColumn.Create<IntegerColumn>("rmcomponentid", _tableDef);
			public static readonly IntegerColumn RMOPERATIONID = DatabaseColumn.Create<IntegerColumn>("rmoperationid", _tableDef);
			public static readonly IntegerColumn RMCOMPONENTPROPERTY = DatabaseColumn.Create<IntegerColumn>("rmcomponentproperty", _tableDef);
			public static readonly CharColumn VALUE = DatabaseColumn.Create<CharColumn>("value", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RMCOMPONENTPROPID, RMCOMPONENTID, RMOPERATIONID, RMCOMPONENTPROPERTY, VALUE, FLAGS });
		}

		public static class ColumnNames
		{
			public const string RMCOMPONENTPROPID = "rmcomponentpropid";
			public const string RMCOMPONENTID = "rmcomponentid";
			public const string RMOPERATIONID = "rmoperationid";
			public const string RMCOMPONENTPROPERTY = "rmcomponentproperty";
			public const string VALUE = "value";
			public const string FLAGS = "flags";
		}

		#region Class Definition
		/// <summary>
		/// Built once during type initialization. initTableDef must not touch Columns, because the
		/// Columns initializers read this field, which is still null while it is being assigned.
		/// </summary>
		[NonSerialized]private static TableDefinition _tableDef =
			initTableDef();
 
 
		internal static TableDefinition initTableDef()
		{
			// The indexes below pick columns by position, so reordering this array changes what
			// they cover. Here columns[0] is rmcomponentpropid, the only IsPrimary column, and
			// columns[1] is rmcomponentid. Each Property string names a backing field and is not
			// checked by the compiler.
			ColumnDefinition[] columns =
			{
				new ColumnDefinition("rmcomponentpropid", DataType.Integer)
				{
					Property = "_rmcomponentpropid",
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
				new ColumnDefinition("rmoperationid", DataType.Integer)
				{
					Property = "_rmoperationid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rmcomponentproperty", DataType.Integer)
				{
					Property = "_rmcomponentproperty",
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
			// rmcomponentprop1 is unique and covers only the primary key. rmcomponentprop2 covers
			// rmcomponentid without IsUnique, so several rows may share one rmcomponentid.
			IndexDefinition[] indexes =
			{
				new IndexDefinition("rmcomponentprop1", new ColumnDefinition[]{columns[0]}, DbSpace.XModule){IsUnique = true},
				new IndexDefinition("rmcomponentprop2", new ColumnDefinition[]{columns[1]}, DbSpace.XModule)
			};
			return new TableDefinition("rmcomponentprop", columns, indexes, DbSpace.XModule, typeof(rmcomponentprop), "dranerel");
		}
		
		#endregion
	}
}
