/*
 * Maps one rmcomponentscript row onto five private fields behind public properties, each setter
 * handing the field by ref, the new value and the property name to setFieldIfDifferent.
 * initTableDef builds the static _tableDef once. GetTableDefinition returns it and every Columns
 * entry is created from it, while InitializeColumns binds each field to its entry. Unlike the
 * 255-length string columns of the neighbouring tables, scripttext is declared Varchar with length
 * 2147483647, which is int.MaxValue.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class rmcomponentscript : DataObject
	{
		private long _rmcomponentscriptid;
		private long _rmcomponentid;
		private long _eventtype;
		/// <summary>
		/// Starts at FenteLor.Common.Default.ONBASE_DEFAULT_STRING rather than null; its column is
		/// the Varchar one with length int.MaxValue.
		/// </summary>
		private string _scripttext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;

		public rmcomponentscript()
		{
		}

		#region DataObject Properties
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long rmcomponentscriptid
		{
			get { return _rmcomponentscriptid; }
			set { setFieldIfDifferent<long>(ref _rmcomponentscriptid, value, nameof(rmcomponentscriptid)); }
		}

		public long rmcomponentid
		{
			get { return _rmcomponentid; }
			set { setFieldIfDifferent<long>(ref _rmcomponentid, value, nameof(rmcomponentid)); }
		}

		public long eventtype
		{
			get { return _eventtype; }
			set { setFieldIfDifferent<long>(ref _eventtype, value, nameof(eventtype)); }
		}

		public string scripttext
		{
			get { return _scripttext; }
			set { setFieldIfDifferent<string>(ref _scripttext, value, nameof(scripttext)); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, nameof(flags)); }
		}

		private static string _tableName = null;
		/// <summary>
		/// Returns typeof(rmcomponentscript).Name, cached after the first read. It equals the
		/// "rmcomponentscript" literal in initTableDef only while the class keeps that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rmcomponentscript).Name;
				}

				return _tableName;
			}
		}

		#endregion
		#region Properties

		#region DataObject Methods
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field goes to the mapper by ref with its Columns entry, in the same order as
			// initTableDef. A field left out here would not be bound by this action.
			builder.SetMapAction( (objectMapper) =>
			{
				objectMapper.MapColumn(ref _rmcomponentscriptid, Columns.RMCOMPONENTSCRIPTID);
				objectMapper.MapColumn(ref _rmcomponentid, Columns.RMCOMPONENTID);
				objectMapper.MapColumn(ref _eventtype, Columns.EVENTTYPE);
				objectMapper.MapColumn(ref _scripttext, Columns.SCRIPTTEXT);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// The body is empty, so it does no work; all five ColumnDefinitions set MaxNumKey to 0.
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
		/// Each entry reads _tableDef, which runs the outer static initializer first, so every
		/// column is created against the built definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RMCOMPONENTSCRIPTID = DatabaseColumn.Create<IntegerColumn>("rmcomponentscriptid", _tableDef);
			public static readonly IntegerColumn RMCOMPONENTID = DatabaseColumn.Create<IntegerColumn>("rmcomponentid", _tableDef);
			public static readonly IntegerColumn EVENTTYPE = DatabaseColumn.Create<IntegerColumn>("eventtype", _tableDef);
			/// <summary>
			/// VarcharColumn matches the DataType.Varchar definition of scripttext. The string
			/// columns of the other tables pair VarCharBinary with CharColumn instead.
			/// </summary>
			public static readonly VarcharColumn SCRIPTTEXT = DatabaseColumn.Create<VarcharColumn>("scripttext", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RMCOMPONENTSCRIPTID, RMCOMPONENTID, EVENTTYPE, SCRIPTTEXT, FLAGS });
		}

		public static class ColumnNames
		{
			public const string RMCOMPONENTSCRIPTID = "rmcomponentscriptid";
			public const string RMCOMPONENTID = "rmcomponentid";
			public const string EVENTTYPE = "eventtype";
			public const string SCRIPTTEXT = "scripttext";
			public const string FLAGS = "flags";
		}

		#region Class Definition
		/// <summary>
		/// Computed once at type initialization. Columns reads this field from its own
		/// initializers, so initTableDef must not reference Columns, or those initializers would
		/// see null.
		/// </summary>
		[NonSerialized]private static TableDefinition _tableDef =
			initTableDef();
 
 
		internal static TableDefinition initTableDef()
		{
			// The index array refers to these by position: columns[0], rmcomponentscriptid, is the
			// only IsPrimary column, and columns[1] is rmcomponentid. Each Property string must
			// equal a backing field name, which the compiler does not check.
			ColumnDefinition[] columns =
			{
				new ColumnDefinition("rmcomponentscriptid", DataType.Integer)
				{
					Property = "_rmcomponentscriptid",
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
				new ColumnDefinition("eventtype", DataType.Integer)
				{
					Property = "_eventtype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("scripttext", DataType.Varchar, 2147483647)
				{
					Property = "_scripttext",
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
			// The unique index rmcomponentscript1 covers the primary key. rmcomponentscript2 on
			// rmcomponentid is not unique, so one rmcomponentid may appear on many rows.
			IndexDefinition[] indexes =
			{
				new IndexDefinition("rmcomponentscript1", new ColumnDefinition[]{columns[0]}, DbSpace.XModule){IsUnique = true},
				new IndexDefinition("rmcomponentscript2", new ColumnDefinition[]{columns[1]}, DbSpace.XModule)
			};
			return new TableDefinition("rmcomponentscript", columns, indexes, DbSpace.XModule, typeof(rmcomponentscript), "dranerel");
		}
		
		#endregion
	}
}
