using System;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// classifyfeedbackhints table's data object
	/// </summary>
	[Serializable]
	public sealed class classifyfeedbackhints : DataObject
	{
        #region properties

		protected internal override TableDefinition GetTableDefinition()
		{
		return _tableDef;
		}

		#region FeedbackhintnumProp

		/// <summary>
		/// Represents the feedbackhintnum field in the classifyfeedbackhints table
		/// </summary>
		private long _feedbackhintnum;

		/// <summary>
		/// Gets or sets the classifyfeedbackhints table's feedbackhintnum field
		/// </summary>
		public long feedbackhintnum
		{
			get { return _feedbackhintnum; }
			set { setFieldIfDifferent<long>(ref _feedbackhintnum, value, "feedbackhintnum"); }
		}

		#endregion

		#region BatchnumProp

		/// <summary>
		/// Represents the batchnum field in the classifyfeedbackhints table
		/// </summary>
		private long _batchnum;

		/// <summary>
		/// Gets or sets the classifyfeedbackhints table's batchnum field
		/// </summary>
		public long batchnum
		{
			get { return _batchnum; }
			set { setFieldIfDifferent<long>(ref _batchnum, value, "batchnum"); }
		}

		#endregion

		#region ClsystemnumProp

		/// <summary>
		/// Represents the clsystemnum field in the classifyfeedbackhints table
		/// </summary>
		private long _clsystemnum;

		/// <summary>
		/// Gets or sets the value of the classifyfeedbackhints table's clsystemnum field
		/// </summary>
		public long clsystemnum
		{
			get { return _clsystemnum; }
			set { setFieldIfDifferent<long>(ref _clsystemnum, value, "clsystemnum"); }
		}

		#endregion

		#region ElapsedtimeProp

		/// <summary>
		/// Represents the elapsedtime field in the classifyfeedbackhints table
		/// </summary>
		private long _elapsedtime;

		/// <summary>
		/// Gets or sets the value of the classifyfeedbackhints table's elapsedtime field
		/// </summary>
		public long elapsedtime
		{
			get { return _elapsedtime; }
			set { setFieldIfDifferent<long>(ref _elapsedtime, value, "elapsedtime"); }
		}

		#endregion

		#region CltooltypeProp

		/// <summary>
		/// Represents the cltooltype field in the classifyfeedbackhints table
		/// </summary>
		private long _cltooltype;

		/// <summary>
		/// Gets or sets the value of the classifyfeedbackhints table's cltooltype field
		/// </summary>
		public long cltooltype
		{
			get { return _cltooltype; }
			set { setFieldIfDifferent<long>(ref _cltooltype, value, "cltooltype"); }
		}

		#endregion

		#region ImageoffsetProp

		/// <summary>
		/// Represents the imageoffset field in the classifyfeedbackhints table
		/// </summary>
		private long _imageoffset;

		/// <summary>
		/// Gets or sets the value of the classifyfeedbackhints table's imageoffset field
		/// </summary>
		public long imageoffset
		{
			get { return _imageoffset; }
			set { setFieldIfDifferent<long>(ref _imageoffset, value, "imageoffset"); }
		}

		#endregion

		#region DocumentsetnumProp

		/// <summary>
		/// Represents the documentsetnum field in the classifyfeedbackhints table
		/// </summary>
		private long _documentsetnum;

		/// <summary>
		/// Gets or sets the value of the classifyfeedbackhints table's documentsetnum field
		/// </summary>
		public long documentsetnum
		{
			get { return _documentsetnum; }
			set { setFieldIfDifferent<long>(ref _documentsetnum, value, "documentsetnum"); }
		}

		#endregion

		#endregion

		#region names

		#region TableName

		/// <summary>
		/// Returns the classifyfeedbackhints table's name
		/// </summary>
		private static string _tableName;
		public static string TableName
		{
			get
			{
				// Lazily cached; concurrent first reads only recompute the same type name.
				if (_tableName == null)
				{
					_tableName = typeof(classifyfeedbackhints).Name;
				}
				return _tableName;
			}
		}

		#endregion

		#region Columns

		/// <summary>
		/// Must precede Columns so the column fields see an initialized _tableDef during static
		/// initialization.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn FEEDBACKHINTNUM = DatabaseColumn.Create<IntegerColumn>("feedbackhintnum", _tableDef);
			public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);
			public static readonly IntegerColumn CLSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>("clsystemnum", _tableDef);
			public static readonly IntegerColumn ELAPSEDTIME = DatabaseColumn.Create<IntegerColumn>("elapsedtime", _tableDef);
			public static readonly IntegerColumn CLTOOLTYPE = DatabaseColumn.Create<IntegerColumn>("cltooltype", _tableDef);
			public static readonly IntegerColumn IMAGEOFFSET = DatabaseColumn.Create<IntegerColumn>("imageoffset", _tableDef);
			public static readonly IntegerColumn DOCUMENTSETNUM = DatabaseColumn.Create<IntegerColumn>("documentsetnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FEEDBACKHINTNUM, BATCHNUM, CLSYSTEMNUM, ELAPSEDTIME, CLTOOLTYPE, IMAGEOFFSET, DOCUMENTSETNUM });
		}

		public static class ColumnNames
		{
			public const string FEEDBACKHINTNUM = "feedbackhintnum";
			public const string BATCHNUM = "batchnum";
			public const string CLSYSTEMNUM = "clsystemnum";
			public const string ELAPSEDTIME = "elapsedtime";
			public const string CLTOOLTYPE = "cltooltype";
			public const string IMAGEOFFSET = "imageoffset";
			public const string DOCUMENTSETNUM = "documentsetnum";
		}

		#endregion

		#endregion

		#region constructors

		public classifyfeedbackhints(	)
		{
		}

		#endregion

		#region initializeColumns

		/// <summary>
		/// Each field is mapped by reference; leaving one out means that column is never read into
		/// or written from this object.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref _feedbackhintnum, Columns.FEEDBACKHINTNUM);
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _clsystemnum, Columns.CLSYSTEMNUM);
				objectMapper.MapColumn(ref _elapsedtime, Columns.ELAPSEDTIME);
				objectMapper.MapColumn(ref _cltooltype, Columns.CLTOOLTYPE);
				objectMapper.MapColumn(ref _imageoffset, Columns.IMAGEOFFSET);
				objectMapper.MapColumn(ref _documentsetnum, Columns.DOCUMENTSETNUM);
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
			// Zero means no key assigned yet; only then is a new key drawn, so an existing or
			// copied key is never overwritten.
			if (feedbackhintnum == 0)
			{
				// Uses the feedback hint sequence, a separate one from the equations table; the
				// value is set on this object only and the table is not updated here.
				this.feedbackhintnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ClassificationFeedbackHintNum);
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
			// Indexes refer to columns by array position, so reordering these entries changes
			// which columns are indexed.
			ColumnDefinition[] columns = new ColumnDefinition[]{
			new ColumnDefinition("feedbackhintnum", DataType.INTEGER) { Property = "_feedbackhintnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1110},
			new ColumnDefinition("batchnum", DataType.INTEGER) { Property = "_batchnum", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("clsystemnum", DataType.INTEGER) { Property = "_clsystemnum", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("elapsedtime", DataType.INTEGER) { Property = "_elapsedtime", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("cltooltype", DataType.INTEGER) { Property = "_cltooltype", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("imageoffset", DataType.INTEGER) { Property = "_imageoffset", IsPrimary = false, IsIdentity = false},
			new ColumnDefinition("documentsetnum", DataType.INTEGER) { Property = "_documentsetnum", IsPrimary = false, IsIdentity = false}
			};

			// Index 1 is unique on the key column; index 2 on documentsetnum (position 6) is not
			// unique, so many hints may share a document set.
			IndexDefinition[] indices = new IndexDefinition[]{
				new IndexDefinition("classifyfeedbackhints1", new ColumnDefinition[]{columns[0]}, DbSpace.USER) { IsUnique = true },
				new IndexDefinition("classifyfeedbackhints2", new ColumnDefinition[]{columns[6]}, DbSpace.USER)
			};

			return new TableDefinition("classifyfeedbackhints", columns, indices, DbSpace.USER, typeof(classifyfeedbackhints), "dranerel");
		}

		#endregion

		#region default class members

		#endregion
	}
}
