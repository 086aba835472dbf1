/*
 * Maps a row of the cadviewoptions table, one per user number, holding seven integer fields and
 * four numeric-looking settings stored as 16-character text. initTableDef builds the table
 * definition once during static setup, and the nested Columns class derives a typed handle per
 * column from it. InitializeColumns binds each of the eleven private fields by reference to its
 * handle. Every setter passes through setFieldIfDifferent with its property name. usernum is both
 * the primary key and the only unique index column, and no key is generated, so the caller assigns
 * it.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This class corresponds to the <see cref="FenteLor.cadviewoptions" /> table, which stores
	/// records in the database.
	/// <para>
	/// Warning: This class is custom built, any changes made in this file will be lost if the source code is regenerated.
	/// </para>
	/// </summary>
	[Serializable]
	public sealed class cadviewoptions : DataObject
	{


		private long _usernum;
		private long _displayflags;
		private long _scalerotateflags;
		/// <summary>
		/// This is kept as text, not a number: the column is a 16-character fixed string, and this
		/// class does no parsing or range checking, so any conversion to a numeric value is left to
		/// callers.
		/// </summary>
		private string _scalefactor = Default.ONBASE_DEFAULT_STRING;
		private long _showflags;
		private long _gridflags;
		/// <summary>
		/// gridspacing, scrollstepsize and zoomstepsize follow the same pattern as scalefactor:
		/// text limited to 16 characters, starting from the shared default string.
		/// </summary>
		private string _gridspacing = Default.ONBASE_DEFAULT_STRING;
		private long _gridspacingdim;
		private long _gridcolor;
		private string _scrollstepsize = Default.ONBASE_DEFAULT_STRING;
		private string _zoomstepsize = Default.ONBASE_DEFAULT_STRING;
		[NonSerialized]
		private static string _tableName;



		/// <summary>
		/// Every instance returns the same static definition, built once in initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}



		#region Public Accessors

		public long usernum
		{
			get => _usernum;
			set => setFieldIfDifferent(ref _usernum, value, nameof( usernum ) );
		}






		public long displayflags
		{
			get => _displayflags;
			set => setFieldIfDifferent(ref _displayflags, value, nameof( displayflags ) );
		}






		public long scalerotateflags
		{
			get => _scalerotateflags;
			set => setFieldIfDifferent(ref _scalerotateflags, value, nameof( scalerotateflags ) );
		}






		public string scalefactor
		{
			get => _scalefactor;
			// Like every setter here, this one hands the field by reference and the property name
			// to setFieldIfDifferent instead of assigning directly, so new properties should copy
			// this form rather than write the field.
			set => setFieldIfDifferent(ref _scalefactor, value, nameof( scalefactor ) );
		}






		public long showflags
		{
			get => _showflags;
			set => setFieldIfDifferent(ref _showflags, value, nameof( showflags ) );
		}






		public long gridflags
		{
			get => _gridflags;
			set => setFieldIfDifferent(ref _gridflags, value, nameof( gridflags ) );
		}






		public string gridspacing
		{
			get => _gridspacing;
			set => setFieldIfDifferent(ref _gridspacing, value, nameof( gridspacing ) );
		}






		public long gridspacingdim
		{
			get => _gridspacingdim;
			set => setFieldIfDifferent(ref _gridspacingdim, value, nameof( gridspacingdim ) );
		}






		public long gridcolor
		{
			get => _gridcolor;
			set => setFieldIfDifferent(ref _gridcolor, value, nameof( gridcolor ) );
		}






		public string scrollstepsize
		{
			get => _scrollstepsize;
			set => setFieldIfDifferent(ref _scrollstepsize, value, nameof( scrollstepsize ) );
		}






		public string zoomstepsize
		{
			get => _zoomstepsize;
			set => setFieldIfDifferent(ref _zoomstepsize, value, nameof( zoomstepsize ) );
		}



		public static string TableName
		{
			get
			{
				// The name is lazily cached from the class name, giving "cadviewoptions", the same
				// text passed as the table name in initTableDef; renaming the class would break
				// that match.
				if ( _tableName == null )
				{
					_tableName = typeof( cadviewoptions ).Name;
				}
				return _tableName;
			}
		}
		#endregion


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The eleven fields are bound in the same order as the ColumnDefinition array and
			// Columns.All. Each field needs a matching Columns handle, and a field left out here
			// gets no column binding from this method.
			builder.SetMapAction( delegate(IDataObjectMapper objectMapper )
				{
					objectMapper.MapColumn(ref _usernum, cadviewoptions.Columns.USERNUM );
objectMapper.MapColumn(ref _displayflags, cadviewoptions.Columns.DISPLAYFLAGS );
objectMapper.MapColumn(ref _scalerotateflags, cadviewoptions.Columns.SCALEROTATEFLAGS );
objectMapper.MapColumn(ref _scalefactor, cadviewoptions.Columns.SCALEFACTOR );
objectMapper.MapColumn(ref _showflags, cadviewoptions.Columns.SHOWFLAGS );
objectMapper.MapColumn(ref _gridflags, cadviewoptions.Columns.GRIDFLAGS );
objectMapper.MapColumn(ref _gridspacing, cadviewoptions.Columns.GRIDSPACING );
objectMapper.MapColumn(ref _gridspacingdim, cadviewoptions.Columns.GRIDSPACINGDIM );
objectMapper.MapColumn(ref _gridcolor, cadviewoptions.Columns.GRIDCOLOR );
objectMapper.MapColumn(ref _scrollstepsize, cadviewoptions.Columns.SCROLLSTEPSIZE );
objectMapper.MapColumn(ref _zoomstepsize, cadviewoptions.Columns.ZOOMSTEPSIZE );
				} );
		}




		/// <summary>
		/// Generates no key: usernum is the primary key, but its MaxNumKey is 0 and nothing here
		/// assigns it. A new object therefore keeps the user number the caller set, or zero if none
		/// was set.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName)
		{
		}

        ///<inheritdoc />
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }


		internal static TableDefinition initTableDef()
		{

			ColumnDefinition columnusernum = new ColumnDefinition( "usernum", DataType.Integer );
			columnusernum.Property = "_usernum";
			// usernum is primary, and together with the unique index below this allows one row per
			// user number, so the definition rules out two rows with the same usernum.
			columnusernum.IsPrimary = true;
			columnusernum.IsIdentity = false;
			columnusernum.MaxNumKey = 0;


			ColumnDefinition columndisplayflags = new ColumnDefinition( "displayflags", DataType.Integer );
			columndisplayflags.Property = "_displayflags";
			columndisplayflags.IsPrimary = false;
			columndisplayflags.IsIdentity = false;
			columndisplayflags.MaxNumKey = 0;


			ColumnDefinition columnscalerotateflags = new ColumnDefinition( "scalerotateflags", DataType.Integer );
			columnscalerotateflags.Property = "_scalerotateflags";
			columnscalerotateflags.IsPrimary = false;
			columnscalerotateflags.IsIdentity = false;
			columnscalerotateflags.MaxNumKey = 0;


			// This is fixed-length text of 16 characters, the same size used for the other three
			// text columns.
			ColumnDefinition columnscalefactor = new ColumnDefinition( "scalefactor", DataType.StringFixedLength, ( long ) 16 );
			columnscalefactor.Property = "_scalefactor";
			columnscalefactor.IsPrimary = false;
			columnscalefactor.IsIdentity = false;
			columnscalefactor.MaxNumKey = 0;


			ColumnDefinition columnshowflags = new ColumnDefinition( "showflags", DataType.Integer );
			columnshowflags.Property = "_showflags";
			columnshowflags.IsPrimary = false;
			columnshowflags.IsIdentity = false;
			columnshowflags.MaxNumKey = 0;


			ColumnDefinition columngridflags = new ColumnDefinition( "gridflags", DataType.Integer );
			columngridflags.Property = "_gridflags";
			columngridflags.IsPrimary = false;
			columngridflags.IsIdentity = false;
			columngridflags.MaxNumKey = 0;


			ColumnDefinition columngridspacing = new ColumnDefinition( "gridspacing", DataType.StringFixedLength, ( long ) 16 );
			columngridspacing.Property = "_gridspacing";
			columngridspacing.IsPrimary = false;
			columngridspacing.IsIdentity = false;
			columngridspacing.MaxNumKey = 0;


			ColumnDefinition columngridspacingdim = new ColumnDefinition( "gridspacingdim", DataType.Integer );
			columngridspacingdim.Property = "_gridspacingdim";
			columngridspacingdim.IsPrimary = false;
			columngridspacingdim.IsIdentity = false;
			columngridspacingdim.MaxNumKey = 0;


			ColumnDefinition columngridcolor = new ColumnDefinition( "gridcolor", DataType.Integer );
			columngridcolor.Property = "_gridcolor";
			columngridcolor.IsPrimary = false;
			columngridcolor.IsIdentity = false;
			columngridcolor.MaxNumKey = 0;


			ColumnDefinition columnscrollstepsize = new ColumnDefinition( "scrollstepsize", DataType.StringFixedLength, ( long ) 16 );
			columnscrollstepsize.Property = "_scrollstepsize";
			columnscrollstepsize.IsPrimary = false;
			columnscrollstepsize.IsIdentity = false;
			columnscrollstepsize.MaxNumKey = 0;


			ColumnDefinition columnzoomstepsize = new ColumnDefinition( "zoomstepsize", DataType.StringFixedLength, ( long ) 16 );
			columnzoomstepsize.Property = "_zoomstepsize";
			columnzoomstepsize.IsPrimary = false;
			columnzoomstepsize.IsIdentity = false;
			columnzoomstepsize.MaxNumKey = 0;



			// This is a unique single-column index on usernum, placed in the Applications space
			// like the table.
			var indexcadviewoptions1 = new IndexDefinition( "cadviewoptions1", new ColumnDefinition[] { columnusernum }, DbSpace.Applications );
			var indexes = new IndexDefinition[] { indexcadviewoptions1 };
			indexcadviewoptions1.IsUnique = true;

			// All eleven columns are listed here; keeping this order aligned with
			// InitializeColumns and Columns.All keeps the three descriptions of the table
			// consistent.
			return new TableDefinition( "cadviewoptions", new ColumnDefinition[] { columnusernum, columndisplayflags, columnscalerotateflags, columnscalefactor, columnshowflags, columngridflags, columngridspacing, columngridspacingdim, columngridcolor, columnscrollstepsize, columnzoomstepsize }, indexes, DbSpace.Applications, typeof( cadviewoptions ), "dranerel" );
		}
		public static class Columns
		{
			/// <summary>
			/// Reading any handle first runs the outer class's static setup, so _tableDef is
			/// already built when these initializers pass it to DatabaseColumn.Create.
			/// </summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create< IntegerColumn >("usernum", _tableDef );
			public static readonly IntegerColumn DISPLAYFLAGS = DatabaseColumn.Create< IntegerColumn >("displayflags", _tableDef );
			public static readonly IntegerColumn SCALEROTATEFLAGS = DatabaseColumn.Create< IntegerColumn >("scalerotateflags", _tableDef );
			public static readonly CharColumn SCALEFACTOR = DatabaseColumn.Create< CharColumn >("scalefactor", _tableDef );
			public static readonly IntegerColumn SHOWFLAGS = DatabaseColumn.Create< IntegerColumn >("showflags", _tableDef );
			public static readonly IntegerColumn GRIDFLAGS = DatabaseColumn.Create< IntegerColumn >("gridflags", _tableDef );
			public static readonly CharColumn GRIDSPACING = DatabaseColumn.Create< CharColumn >("gridspacing", _tableDef );
			public static readonly IntegerColumn GRIDSPACINGDIM = DatabaseColumn.Create< IntegerColumn >("gridspacingdim", _tableDef );
			public static readonly IntegerColumn GRIDCOLOR = DatabaseColumn.Create< IntegerColumn >("gridcolor", _tableDef );
			public static readonly CharColumn SCROLLSTEPSIZE = DatabaseColumn.Create< CharColumn >("scrollstepsize", _tableDef );
			public static readonly CharColumn ZOOMSTEPSIZE = DatabaseColumn.Create< CharColumn >("zoomstepsize", _tableDef );

			/// <summary>
			/// Gets all columns in this table.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
				USERNUM, DISPLAYFLAGS, SCALEROTATEFLAGS, SCALEFACTOR, SHOWFLAGS, GRIDFLAGS, GRIDSPACING, GRIDSPACINGDIM, GRIDCOLOR, SCROLLSTEPSIZE, ZOOMSTEPSIZE
			} );
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These are plain constant copies of the column names and are compiled into callers as
			/// literals. They are not tied to the ColumnDefinition objects, so they must be kept in
			/// step by hand.
			/// </summary>
			public const string USERNUM = "usernum";
			public const string DISPLAYFLAGS = "displayflags";
			public const string SCALEROTATEFLAGS = "scalerotateflags";
			public const string SCALEFACTOR = "scalefactor";
			public const string SHOWFLAGS = "showflags";
			public const string GRIDFLAGS = "gridflags";
			public const string GRIDSPACING = "gridspacing";
			public const string GRIDSPACINGDIM = "gridspacingdim";
			public const string GRIDCOLOR = "gridcolor";
			public const string SCROLLSTEPSIZE = "scrollstepsize";
			public const string ZOOMSTEPSIZE = "zoomstepsize";
		}

		/// <summary>
		/// This static initializer runs initTableDef once per type. initTableDef does not read
		/// Columns, which matters because Columns reads this field and would find it null if
		/// reached while this initializer was still running.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
	}
}
