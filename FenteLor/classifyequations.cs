using System;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// classifyequations table's data object
	/// </summary>
	[Serializable]
	public sealed class classifyequations : DataObject
	{
		#region properties

		protected internal override TableDefinition GetTableDefinition()
		{
		return _tableDef;
		}

		#region ClsequationseqnumProp

		/// <summary>
		/// Represents the clsequationseqnum field in the classifyequations table
		/// </summary>
		private long _clsequationseqnum;

		/// <summary>
		/// Gets or sets the classifyequations table's clsequationseqnum field
		/// </summary>
		public long clsequationseqnum
		{
			get { return _clsequationseqnum; }
			// Routes through setFieldIfDifferent so assigning an equal value does not mark the
			// field changed.
			set { setFieldIfDifferent<long>(ref _clsequationseqnum, value, "clsequationseqnum"); }
		}

		#endregion

		#region ClsequationProp

		/// <summary>
		/// Represents the clsequation field in the classifyequations table
		/// </summary>
		private string _clsequation = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Gets or sets the value of the classifyequations table's clsequation field
		/// </summary>
		public string clsequation
		{
			get { return _clsequation; }
			set { setFieldIfDifferent<string>(ref _clsequation, value, "clsequation"); }
		}

		#endregion

		#region ClsystemnumProp

		/// <summary>
		/// Represents the clsystemnum field in the classifyequations table
		/// </summary>
		private long _clsystemnum;

		/// <summary>
		/// Gets or sets the value of the classifyequations table's clsystemnum field
		/// </summary>
		public long clsystemnum
		{
			get { return _clsystemnum; }
			set { setFieldIfDifferent<long>(ref _clsystemnum, value, "clsystemnum"); }
		}

		#endregion

		#region ClsdoctypenumProp

		/// <summary>
		/// Represents the clsdoctypenum field in the classifyequations table
		/// </summary>
		private long _clsdoctypenum;

		/// <summary>
		/// Gets or sets the value of the classifyequations table's clsdoctypenum field
		/// </summary>
		public long clsdoctypenum
		{
			get { return _clsdoctypenum; }
			set { setFieldIfDifferent<long>(ref _clsdoctypenum, value, "clsdoctypenum"); }
		}

		#endregion

		#region ClversionProp

		/// <summary>
		/// Represents the clversion field in the classifyequations table
		/// </summary>
		private long _clversion;

		/// <summary>
		/// Gets or sets the value of the classifyequations table's clversion field
		/// </summary>
		public long clversion
		{
			get { return _clversion; }
			set { setFieldIfDifferent<long>(ref _clversion, value, "clversion"); }
		}

		#endregion

		#region ClsequationorderProp

		/// <summary>
		/// Represents the clsequationorder field in the classifyequations table
		/// </summary>
		private long _clsequationorder;

		/// <summary>
		/// Gets or sets the value of the classifyequations table's clsequationorder field
		/// </summary>
		public long clsequationorder
		{
			get { return _clsequationorder; }
			set { setFieldIfDifferent<long>(ref _clsequationorder, value, "clsequationorder"); }
		}

		#endregion

		#endregion

		#region names

		#region TableName

		/// <summary>
		/// Returns the classifyequations table's name
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Lazily cached; two threads may both compute it, which is harmless since both
				// store the same type name.
				if (_tableName == null)
				{
					_tableName = typeof(classifyequations).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#region Columns

		/// <summary>
		/// Declared above Columns so the static initializer builds the definition before the column
		/// fields read it; moving it below would hand them a null table definition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn CLSEQUATIONSEQNUM = DatabaseColumn.Create<IntegerColumn>("clsequationseqnum", _tableDef);
			public static readonly VarcharColumn CLSEQUATION = DatabaseColumn.Create<VarcharColumn>("clsequation", _tableDef);
			public static readonly IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);
			public static readonly IntegerColumn CLSDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("clsdoctypenum", _tableDef);
			public static readonly IntegerColumn CLVERSION = DatabaseColumn.Create<IntegerColumn>("clversion", _tableDef);
			public static readonly IntegerColumn CLSEQUATIONORDER = DatabaseColumn.Create<IntegerColumn>("clsequationorder", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { CLSEQUATIONSEQNUM, CLSEQUATION, CLSYSTEMNUM, CLSDOCTYPENUM, CLVERSION, CLSEQUATIONORDER });
		}

		public static class ColumnNames
		{
			public const string CLSEQUATIONSEQNUM = "clsequationseqnum";
			public const string CLSEQUATION = "clsequation";
			public const string CLSYSTEMNUM = "clsystemnum";
			public const string CLSDOCTYPENUM = "clsdoctypenum";
			public const string CLVERSION = "clversion";
			public const string CLSEQUATIONORDER = "clsequationorder";
		}

		#endregion

		#endregion

		#region constructors

		public classifyequations(	)
		{
		}

		#endregion

		#region initializeColumns

		/// <summary>
		/// Each mapping pairs a backing field by reference with its column, so a field added to the
		/// class but left out here is never loaded or saved.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _clsequationseqnum, Columns.CLSEQUATIONSEQNUM);
				objectMapper.MapColumn(ref _clsequation, Columns.CLSEQUATION);
				objectMapper.MapColumn(ref _clsystemnum, Columns.CLSYSTEMNUM);
				objectMapper.MapColumn(ref _clsdoctypenum, Columns.CLSDOCTYPENUM);
				objectMapper.MapColumn(ref _clversion, Columns.CLVERSION);
				objectMapper.MapColumn(ref _clsequationorder, Columns.CLSEQUATIONORDER);
			} );
		}

		#endregion

		#region maxnum generation

		/// <summary>
		/// Add to a table's maxnum key
		/// </summary>
		/// <remarks>
		/// Does not update the table
		/// </remarks>
		/// <param name="dataSourceName">The table's source</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is the unassigned key, so only a record with no key yet draws one; a key
			// already set is kept, and calling this twice draws at most once.
			if (clsequationseqnum == 0)
			{
				// Draws the next legacy sequence value for this data source; nothing is written to
				// the table here, the key only lands on this object.
				this.clsequationseqnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassifyEquationSequenceNum);
			}
		}

		public override bool UseNonStandardKeyGeneration 
		{
			get { return false;}
		}

		#endregion

		#region create table definition

		internal static TableDefinition initTableDef()
		{
			// Column order matters: the index below picks columns by array position, so inserting
			// or reordering entries shifts which column it covers.
			ColumnDefinition[] columns = new ColumnDefinition[]{
			new ColumnDefinition("clsequationseqnum", DataType.INTEGER) { Property = "_clsequationseqnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1095},
			new ColumnDefinition("clsequation", DataType.VARCHAR, 64000) { Property = "_clsequation", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("clsystemnum", DataType.INTEGER) { Property = "_clsystemnum", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("clsdoctypenum", DataType.INTEGER) { Property = "_clsdoctypenum", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("clversion", DataType.INTEGER) { Property = "_clversion", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("clsequationorder", DataType.INTEGER) { Property = "_clsequationorder", IsPrimary = false, IsIdentity = false}
			};

			// The unique index on the key column alone means a duplicate clsequationseqnum is
			// rejected by the database.
			IndexDefinition[] indices = new IndexDefinition[]{
				new IndexDefinition("classifyequations1", new ColumnDefinition[]{columns[0]}, DbSpace.HYPERSTORE) { IsUnique = true }
			};

			return new TableDefinition("classifyequations", columns, indices, DbSpace.HYPERSTORE, typeof(classifyequations), "dranerel");
		}

		#endregion

		#region default class members

		#endregion
	}
}
