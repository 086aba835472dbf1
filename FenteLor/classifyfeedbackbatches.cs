using System;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// classifyfeedbackbatches table's data object
	/// </summary>
	[Serializable]
	public sealed class classifyfeedbackbatches : DataObject
	{
        #region properties

		protected internal override TableDefinition GetTableDefinition()
		{
		return _tableDef;
		}

		#region BatchnumProp

		/// <summary>
		/// Represents the batchnum field in the classifyfeedbackbatches table
		/// </summary>
		private long _batchnum;

		/// <summary>
		/// Gets or sets the classifyfeedbackbatches table's batchnum field
		/// </summary>
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent<long>(ref _batchnum, value, "batchnum"); }
		}

		#endregion

		#region ClsystemnumProp

		/// <summary>
		/// Represents the clsystemnum field in the classifyfeedbackbatches table
		/// </summary>
		private long _clsystemnum;

		/// <summary>
		/// Gets or sets the value of the classifyfeedbackbatches table's clsystemnum field
		/// </summary>
		public long clsystemnum
		{
			get { return _clsystemnum; }
			set { setFieldIfDifferent<long>(ref _clsystemnum, value, "clsystemnum"); }
		}

		#endregion

		#region StarttimeProp

		/// <summary>
		/// Represents the starttime field in the classifyfeedbackbatches table
		/// </summary>
		private DateTime _starttime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		/// <summary>
		/// Gets or sets the classifyfeedbackbatches table's starttime field
		/// </summary>
		public DateTime starttime
		{
			get { return _starttime; }
			set { setFieldIfDifferent<DateTime>(ref _starttime, value, "starttime"); }
		}

		#endregion

		#region ElapsedtimeProp

		/// <summary>
		/// Represents the elapsedtime field in the classifyfeedbackbatches table
		/// </summary>
		private long _elapsedtime;

		/// <summary>
		/// Gets or sets the value of the classifyfeedbackbatches table's elapsedtime field
		/// </summary>
		public long elapsedtime
		{
			get { return _elapsedtime; }
			set { setFieldIfDifferent<long>(ref _elapsedtime, value, "elapsedtime"); }
		}

		#endregion

		#region ClassifiedProp

		/// <summary>
		/// Represents the classified field in the classifyfeedbackbatches table
		/// </summary>
		private long _classified;

		/// <summary>
		/// Gets or sets the value of the classifyfeedbackbatches table's classified field
		/// </summary>
		public long classified
		{
			get { return _classified; }
			set { setFieldIfDifferent<long>(ref _classified, value, "classified"); }
		}

		#endregion

		#endregion

		#region names

		#region TableName

		/// <summary>
		/// Returns the classifyfeedbackbatches table's name
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(classifyfeedbackbatches).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#region Columns

		/// <summary>
		/// Declared before Columns so _tableDef is already built when the column fields are
		/// initialized from it.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);
			public static readonly DateTimeColumn STARTTIME = DatabaseColumn.Create<DateTimeColumn>("starttime", _tableDef);
			public static readonly IntegerColumn ELAPSEDTIME = DatabaseColumn.Create<IntegerColumn>("elapsedtime", _tableDef);
			public static readonly IntegerColumn CLASSIFIED = DatabaseColumn.Create<IntegerColumn>("classified", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { BATCHNUM, CLSYSTEMNUM, STARTTIME, ELAPSEDTIME, CLASSIFIED });
		}

		public static class ColumnNames
		{
			public const string BATCHNUM = "batchnum";
			public const string CLSYSTEMNUM = "clsystemnum";
			public const string STARTTIME = "starttime";
			public const string ELAPSEDTIME = "elapsedtime";
			public const string CLASSIFIED = "classified";
		}

		#endregion

		#endregion

		#region constructors

		public classifyfeedbackbatches(	)
		{
		}

		#endregion

		#region initializeColumns

		/// <summary>
		/// Every backing field must be mapped here by reference, or that column is silently not
		/// loaded or saved.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _clsystemnum, Columns.CLSYSTEMNUM);
				objectMapper.MapColumn(ref _starttime, Columns.STARTTIME);
				objectMapper.MapColumn(ref _elapsedtime, Columns.ELAPSEDTIME);
				objectMapper.MapColumn(ref _classified, Columns.CLASSIFIED);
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
			new ColumnDefinition("clsystemnum", DataType.INTEGER) { Property = "_clsystemnum", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("starttime", DataType.DATETIME) { Property = "_starttime", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("elapsedtime", DataType.INTEGER) { Property = "_elapsedtime", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("classified", DataType.INTEGER) { Property = "_classified", IsPrimary = false, IsIdentity = false}
			};

			// Unique on batchnum with clsystemnum (positions 0 and 1), so the same batch number
			// may repeat across different clsystemnum values but not within one.
			IndexDefinition[] indices = new IndexDefinition[]{
				new IndexDefinition("classifyfeedbackbatches1", new ColumnDefinition[]{columns[0], columns[1]}, DbSpace.USER) { IsUnique = true }
			};

			return new TableDefinition("classifyfeedbackbatches", columns, indices, DbSpace.USER, typeof(classifyfeedbackbatches), "dranerel");
		}

		#endregion

		#region default class members

		#endregion
	}
}
