/*
 * Maps one rmconstraint row onto nine private fields, seven long and two string, each behind a
 * public property that passes the field by ref, the value and its nameof to setFieldIfDifferent.
 * initTableDef runs once to fill the static _tableDef. GetTableDefinition returns it and each
 * Columns entry is created against it, while InitializeColumns binds every field to its entry.
 * Unlike the component tables, rmconstraint defines one index only, the unique one on its key.
 */
namespace FenteLor
{
	using System;
	using Meldanix.Data;

	[Serializable]
	public sealed class rmconstraint : DataObject
	{
		private long _rmconstraintid;
		private long _constraintsetid;
		private long _sequenceid;
		/// <summary>
		/// dataaddress and attributevalue start at FenteLor.Common.Default.ONBASE_DEFAULT_STRING,
		/// and each is defined as VarCharBinary with length 255.
		/// </summary>
		private string _dataaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _rmoperator;
		private string _attributevalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// The three flag fields are stored as separate Integer columns. Each has its own property,
		/// map line, Columns entry and ColumnDefinition rather than sharing one value.
		/// </summary>
		private long _connectorflags;
		private long _groupingflags;
		private long _flags;

		public rmconstraint()
		{
		}

		#region DataObject Properties
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long rmconstraintid
		{
			get { return _rmconstraintid; }
			// nameof ties the reported name to the property, so a rename carries through to
			// setFieldIfDifferent; every setter here follows this shape.
			set { setFieldIfDifferent<long>(ref _rmconstraintid, value, nameof(rmconstraintid)); }
		}

		public long constraintsetid
		{
			get { return _constraintsetid; }
			set { setFieldIfDifferent<long>(ref _constraintsetid, value, nameof(constraintsetid)); }
		}

		public long sequenceid
		{
			get { return _sequenceid; }
			set { setFieldIfDifferent<long>(ref _sequenceid, value, nameof(sequenceid)); }
		}

		public string dataaddress
		{
			get { return _dataaddress; }
			set { setFieldIfDifferent<string>(ref _dataaddress, value, nameof(dataaddress)); }
		}

		public long rmoperator
		{
			get { return _rmoperator; }
			set { setFieldIfDifferent<long>(ref _rmoperator, value, nameof(rmoperator)); }
		}

		public string attributevalue
		{
			get { return _attributevalue; }
			set { setFieldIfDifferent<string>(ref _attributevalue, value, nameof(attributevalue)); }
		}

		public long connectorflags
		{
			get { return _connectorflags; }
			set { setFieldIfDifferent<long>(ref _connectorflags, value, nameof(connectorflags)); }
		}

		public long groupingflags
		{
			get { return _groupingflags; }
			set { setFieldIfDifferent<long>(ref _groupingflags, value, nameof(groupingflags)); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, nameof(flags)); }
		}

		private static string _tableName = null;
		/// <summary>
		/// Caches typeof(rmconstraint).Name on first read. It matches the "rmconstraint" literal in
		/// initTableDef only while the class keeps this name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rmconstraint).Name;
				}

				return _tableName;
			}
		}

		#endregion
		#region Properties

		#region DataObject Methods
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// There are nine map lines, one per field, in the order of initTableDef. A field
			// missing here would not be bound by this action even if it had a ColumnDefinition.
			builder.SetMapAction( (objectMapper) =>
			{
				objectMapper.MapColumn(ref _rmconstraintid, Columns.RMCONSTRAINTID);
				objectMapper.MapColumn(ref _constraintsetid, Columns.CONSTRAINTSETID);
				objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
				objectMapper.MapColumn(ref _dataaddress, Columns.DATAADDRESS);
				objectMapper.MapColumn(ref _rmoperator, Columns.RMOPERATOR);
				objectMapper.MapColumn(ref _attributevalue, Columns.ATTRIBUTEVALUE);
				objectMapper.MapColumn(ref _connectorflags, Columns.CONNECTORFLAGS);
				objectMapper.MapColumn(ref _groupingflags, Columns.GROUPINGFLAGS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// The body is empty, so no key setup happens here; all nine ColumnDefinitions carry
		/// MaxNumKey 0 and IsIdentity false.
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
		/// Each entry reads _tableDef, so the outer type's static initializer has already built it
		/// before the first column is created. All lists the nine columns in definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn RMCONSTRAINTID = DatabaseColumn.Create<IntegerColumn>("rmconstraintid", _tableDef);
			public static readonly IntegerColumn CONSTRAINTSETID = DatabaseColumn.Create<IntegerColumn>("constraintsetid", _tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
			/// <summary>
			/// The two string columns use CharColumn while their definitions use VarCharBinary; the
			/// other seven are IntegerColumn.
			/// </summary>
			public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);
			public static readonly IntegerColumn RMOPERATOR = DatabaseColumn.Create<IntegerColumn>("rmoperator", _tableDef);
			public static readonly CharColumn ATTRIBUTEVALUE = DatabaseColumn.Create<CharColumn>("attributevalue", _tableDef);
			public static readonly IntegerColumn CONNECTORFLAGS = DatabaseColumn.Create<IntegerColumn>("connectorflags", _tableDef);
			public static readonly IntegerColumn GROUPINGFLAGS = DatabaseColumn.Create<IntegerColumn>("groupingflags", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RMCONSTRAINTID, CONSTRAINTSETID, SEQUENCEID, DATAADDRESS, RMOPERATOR, ATTRIBUTEVALUE, CONNECTORFLAGS, GROUPINGFLAGS, FLAGS });
		}

		public static class ColumnNames
		{
			public const string RMCONSTRAINTID = "rmconstraintid";
			public const string CONSTRAINTSETID = "constraintsetid";
			public const string SEQUENCEID = "sequenceid";
			public const string DATAADDRESS = "dataaddress";
			public const string RMOPERATOR = "rmoperator";
			public const string ATTRIBUTEVALUE = "attributevalue";
			public const string CONNECTORFLAGS = "connectorflags";
			public const string GROUPINGFLAGS = "groupingflags";
			public const string FLAGS = "flags";
		}

		#region Class Definition
		/// <summary>
		/// Assigned once during type initialization. If initTableDef referred to Columns, the
		/// Columns initializers would read this field before assignment and capture null.
		/// </summary>
		[NonSerialized]private static TableDefinition _tableDef =
			initTableDef();
 
 
		internal static TableDefinition initTableDef()
		{
			// columns[0], rmconstraintid, is the only IsPrimary column and the only one the index
			// array uses by position. The Property strings repeat the backing field names by hand.
			ColumnDefinition[] columns =
			{
				new ColumnDefinition("rmconstraintid", DataType.Integer)
				{
					Property = "_rmconstraintid",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("constraintsetid", DataType.Integer)
				{
					Property = "_constraintsetid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("sequenceid", DataType.Integer)
				{
					Property = "_sequenceid",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("dataaddress", DataType.VarCharBinary, 255)
				{
					Property = "_dataaddress",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("rmoperator", DataType.Integer)
				{
					Property = "_rmoperator",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("attributevalue", DataType.VarCharBinary, 255)
				{
					Property = "_attributevalue",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("connectorflags", DataType.Integer)
				{
					Property = "_connectorflags",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0
				},
				new ColumnDefinition("groupingflags", DataType.Integer)
				{
					Property = "_groupingflags",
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
			// This is a single unique index on rmconstraintid. constraintsetid and sequenceid have
			// no index here, so these definitions allow duplicate sequenceid values within one
			// constraintsetid.
			IndexDefinition[] indexes =
			{
				new IndexDefinition("rmconstraint1", new ColumnDefinition[]{columns[0]}, DbSpace.XModule){IsUnique = true}
			};
			// The table and its index both sit in DbSpace.XModule, and typeof(rmconstraint) links
			// the definition back to this class.
			return new TableDefinition("rmconstraint", columns, indexes, DbSpace.XModule, typeof(rmconstraint), "dranerel");
		}
		
		#endregion
	}
}
