using System;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// classifyequcompresults table's data object
	/// </summary>
	[Serializable]
	public sealed class classifyequcompresults : DataObject
	{
        #region properties

		protected internal override TableDefinition GetTableDefinition()
		{
		return _tableDef;
		}

		#region BatchnumProp

		/// <summary>
		/// Represents the batchnum field in the classifyequcompresults table
		/// </summary>
		private long _batchnum;

		/// <summary>
		/// Gets or sets the classifyequcompresults table's batchnum field
		/// </summary>
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent<long>(ref _batchnum, value, "batchnum"); }
		}

		#endregion

		#region ImageoffsetProp

		/// <summary>
		/// Represents the imageoffset field in the classifyequcompresults table
		/// </summary>
		private long _imageoffset;

		/// <summary>
		/// Gets or sets the classifyequcompresults table's imageoffset field
		/// </summary>
		public long imageoffset
		{
			get { return _imageoffset; }
			set { setFieldIfDifferent<long>(ref _imageoffset, value, "imageoffset"); }
		}

		#endregion

		#region ClsystemnumProp

		/// <summary>
		/// Represents the clsystemnum field in the classifyequcompresults table
		/// </summary>
		private long _clsystemnum;

		/// <summary>
		/// Gets or sets the value of the classifyequcompresults table's clsystemnum field
		/// </summary>
		public long clsystemnum
		{
			get { return _clsystemnum; }
			set { setFieldIfDifferent<long>(ref _clsystemnum, value, "clsystemnum"); }
		}

		#endregion

		#region ClsdoctypenumProp

		/// <summary>
		/// Represents the clsdoctypenum field in the classifyequcompresults table
		/// </summary>
		private long _clsdoctypenum;

		/// <summary>
		/// Gets or sets the value of the classifyequcompresults table's clsdoctypenum field
		/// </summary>
		public long clsdoctypenum
		{
			get { return _clsdoctypenum; }
			set { setFieldIfDifferent<long>(ref _clsdoctypenum, value, "clsdoctypenum"); }
		}

		#endregion

		#region ComponentidProp

		/// <summary>
		/// Represents the componentid field in the classifyequcompresults table
		/// </summary>
		private long _componentid;

		/// <summary>
		/// Gets or sets the value of the classifyequcompresults table's componentid field
		/// </summary>
		public long componentid
		{
			get { return _componentid; }
			set { setFieldIfDifferent<long>(ref _componentid, value, "componentid"); }
		}

		#endregion

		#region ElapsedtimeProp

		/// <summary>
		/// Represents the elapsedtime field in the classifyequcompresults table
		/// </summary>
		private long _elapsedtime;

		/// <summary>
		/// Gets or sets the value of the classifyequcompresults table's elapsedtime field
		/// </summary>
		public long elapsedtime
		{
			get { return _elapsedtime; }
			set { setFieldIfDifferent<long>(ref _elapsedtime, value, "elapsedtime"); }
		}

		#endregion

		#region ComponentresultProp

		/// <summary>
		/// Represents the componentresult field in the classifyequcompresults table
		/// </summary>
		private long _componentresult;

		/// <summary>
		/// Gets or sets the value of the classifyequcompresults table's componentresult field
		/// </summary>
		public long componentresult
		{
			get { return _componentresult; }
			set { setFieldIfDifferent<long>(ref _componentresult, value, "componentresult"); }
		}

		#endregion

		#endregion

		#region names

		#region TableName

		/// <summary>
		/// Returns the classifyequcompresults table's name
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Cached on first read; a race only recomputes the same type name.
				if (_tableName == null)
				{
					_tableName = typeof(classifyequcompresults).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#region Columns

		/// <summary>
		/// Must stay above Columns: the column fields are created from _tableDef during static
		/// initialization and read it in declaration order.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn IMAGEOFFSET = DatabaseColumn.Create<IntegerColumn>("imageoffset", _tableDef);
			public static readonly IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);
			public static readonly IntegerColumn CLSDOCTYPENUM = DatabaseColumn.Create<IntegerColumn>("clsdoctypenum", _tableDef);
			public static readonly IntegerColumn COMPONENTID = DatabaseColumn.Create<IntegerColumn>("componentid", _tableDef);
			public static readonly IntegerColumn ELAPSEDTIME = DatabaseColumn.Create<IntegerColumn>("elapsedtime", _tableDef);
			public static readonly IntegerColumn COMPONENTRESULT = DatabaseColumn.Create<IntegerColumn>("componentresult", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHNUM, IMAGEOFFSET, CLSYSTEMNUM, CLSDOCTYPENUM, COMPONENTID, ELAPSEDTIME, COMPONENTRESULT });
		}

		public static class ColumnNames
		{
			public const string BATCHNUM = "batchnum";
			public const string IMAGEOFFSET = "imageoffset";
			public const string CLSYSTEMNUM = "clsystemnum";
			public const string CLSDOCTYPENUM = "clsdoctypenum";
			public const string COMPONENTID = "componentid";
			public const string ELAPSEDTIME = "elapsedtime";
			public const string COMPONENTRESULT = "componentresult";
		}

		#endregion

		#endregion

		#region constructors

		public classifyequcompresults(	)
		{
		}

		#endregion

		#region initializeColumns

		/// <summary>
		/// Mapping order follows the column array; every backing field must appear here or it is
		/// skipped when reading and writing rows.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _imageoffset, Columns.IMAGEOFFSET);
				objectMapper.MapColumn(ref _clsystemnum, Columns.CLSYSTEMNUM);
				objectMapper.MapColumn(ref _clsdoctypenum, Columns.CLSDOCTYPENUM);
				objectMapper.MapColumn(ref _componentid, Columns.COMPONENTID);
				objectMapper.MapColumn(ref _elapsedtime, Columns.ELAPSEDTIME);
				objectMapper.MapColumn(ref _componentresult, Columns.COMPONENTRESULT);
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
		
		}

		public override bool UseNonStandardKeyGeneration 
		{
			get { return false;}
		}

		#endregion

		#region create table definition

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columns = new ColumnDefinition[]{
			new ColumnDefinition("batchnum", DataType.INTEGER) { Property = "_batchnum", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("imageoffset", DataType.INTEGER) { Property = "_imageoffset", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("clsystemnum", DataType.INTEGER) { Property = "_clsystemnum", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("clsdoctypenum", DataType.INTEGER) { Property = "_clsdoctypenum", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("componentid", DataType.INTEGER) { Property = "_componentid", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("elapsedtime", DataType.INTEGER) { Property = "_elapsedtime", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("componentresult", DataType.INTEGER) { Property = "_componentresult", IsPrimary = false, IsIdentity = false}
			};

			// Unique on batchnum, imageoffset and clsystemnum together (positions 0, 1, 2); a
			// second result with the same three values is rejected even if componentid differs.
			IndexDefinition[] indices = new IndexDefinition[]{
				new IndexDefinition("classifyequcompresults2", new ColumnDefinition[]{columns[0], columns[1], columns[2]}, DbSpace.USER) { IsUnique = true }
			};

			// Table and index both live in the USER space, unlike classifyequations, which uses
			// HYPERSTORE.
			return new TableDefinition("classifyequcompresults", columns, indices, DbSpace.USER, typeof(classifyequcompresults), "dranerel");
		}

		#endregion

		#region default class members

		#endregion
	}
}
