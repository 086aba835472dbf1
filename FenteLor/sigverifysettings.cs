/*
 * Maps one row of the sigverifysettings table, owned by the dranerel schema, onto an object with
 * fifteen long settings and one string field. Each property setter passes its backing field, the
 * new value and the column name to setFieldIfDifferent from the DataObject base. At type load,
 * initTableDef builds the shared static table definition, and the nested Columns class creates its
 * column objects against it. InitializeColumns then binds each backing field by reference to those
 * column objects. No column is primary or identity; the only index is marked unique over
 * institution and configtype together.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
namespace FenteLor
{

	/// <summary>
	/// This is the class for the sigverifysettings table.
	/// </summary>
	[Serializable]
	public sealed class sigverifysettings : DataObject
	{
		/// <summary>
		/// Per-instance copies of the row's values; the mapper reads and writes these directly by
		/// reference, not through the properties.
		/// </summary>
		private long _minsample;
		private long _jobsize;
		private long _range1;
		private long _confidence1;
		private long _flags1;
		private long _range2;
		private long _confidence2;
		private long _flags2;
		/// <summary>
		/// The numbered settings come in groups of range, confidence and flags; the fourth group
		/// has only confidence and flags.
		/// </summary>
		private long _range3;
		private long _confidence3;
		private long _flags3;
		private long _confidence4;
		private long _flags4;
		/// <summary>
		/// Starts from the shared default string in Default rather than null, so a new object holds
		/// that value until it is set or loaded.
		/// </summary>
		private string _localroot = Default.ONBASE_DEFAULT_STRING;
		private long _institution;
		private long _configtype;
		/// <summary>
		/// Static, so the cached name is shared by all instances; it stays null until TableName is
		/// first read.
		/// </summary>
		private static string _tableName;


		/// <summary>
		/// Every instance returns the same static definition, built once when the type is
		/// initialized.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}


		public long minsample
		{
			get { return _minsample;}
			set
			{
				// The column name string passed here equals ColumnNames.MINSAMPLE; each setter
				// below follows the same pattern with its own column name.
				setFieldIfDifferent( ref _minsample, value, "minsample" );
			}
		}
		public long jobsize
		{
			get { return _jobsize;}
			set
			{
				setFieldIfDifferent( ref _jobsize, value, "jobsize" );
			}
		}
		public long range1
		{
			get { return _range1;}
			set
			{
				setFieldIfDifferent( ref _range1, value, "range1" );
			}
		}
		public long confidence1
		{
			get { return _confidence1;}
			set
			{
				setFieldIfDifferent( ref _confidence1, value, "confidence1" );
			}
		}
		public long flags1
		{
			get { return _flags1;}
			set
			{
				setFieldIfDifferent( ref _flags1, value, "flags1" );
			}
		}
		public long range2
		{
			get { return _range2;}
			set
			{
				setFieldIfDifferent( ref _range2, value, "range2" );
			}
		}
		public long confidence2
		{
			get { return _confidence2;}
			set
			{
				setFieldIfDifferent( ref _confidence2, value, "confidence2" );
			}
		}
		public long flags2
		{
			get { return _flags2;}
			set
			{
				setFieldIfDifferent( ref _flags2, value, "flags2" );
			}
		}
		public long range3
		{
			get { return _range3;}
			set
			{
				setFieldIfDifferent( ref _range3, value, "range3" );
			}
		}
		public long confidence3
		{
			get { return _confidence3;}
			set
			{
				setFieldIfDifferent( ref _confidence3, value, "confidence3" );
			}
		}
		public long flags3
		{
			get { return _flags3;}
			set
			{
				setFieldIfDifferent( ref _flags3, value, "flags3" );
			}
		}
		public long confidence4
		{
			get { return _confidence4;}
			set
			{
				setFieldIfDifferent( ref _confidence4, value, "confidence4" );
			}
		}
		public long flags4
		{
			get { return _flags4;}
			set
			{
				setFieldIfDifferent( ref _flags4, value, "flags4" );
			}
		}
		public string localroot
		{
			get { return _localroot;}
			set
			{
				// The column is declared as Char of width 255 in initTableDef; this setter passes
				// the value to the base without checking its length.
				setFieldIfDifferent( ref _localroot, value, "localroot" );
			}
		}
		public long institution
		{
			get { return _institution;}
			set
			{
				setFieldIfDifferent( ref _institution, value, "institution" );
			}
		}
		public long configtype
		{
			get { return _configtype;}
			set
			{
				setFieldIfDifferent( ref _configtype, value, "configtype" );
			}
		}


		/// <summary>
		/// The name of the table
		/// </summary>
		public static string TableName
		{
			get
			{
				// Fills the cache on first read; the value is always the class name, so a repeated
				// assignment from another thread stores the same string.
				if ( _tableName == null )
				{
					_tableName = nameof(sigverifysettings);
				}
				return _tableName;
			}
		}


		/// <summary>
		/// Creates the table column objects.
		/// Use the SetMapAction method to specify what column each column object represents.
		/// This should be called at the time of construction. This method is for use by derived classes only
		/// and should not be used within a construct
		/// </summary>
		/// <param name="builder">The object used for building the column objects.</param>
		protected override void InitializeColumns( DatabaseColumnBuilder builder )
		{
			// The lambda captures this instance, so the refs point at this object's fields
			// whenever the builder runs the mapper.
			builder.SetMapAction( objectMapper =>
			{
				objectMapper.MapColumn( ref _minsample, Columns.MINSAMPLE );
				objectMapper.MapColumn( ref _jobsize, Columns.JOBSIZE );
				objectMapper.MapColumn( ref _range1, Columns.RANGE1 );
				objectMapper.MapColumn( ref _confidence1, Columns.CONFIDENCE1 );
				objectMapper.MapColumn( ref _flags1, Columns.FLAGS1 );
				objectMapper.MapColumn( ref _range2, Columns.RANGE2 );
				objectMapper.MapColumn( ref _confidence2, Columns.CONFIDENCE2 );
				objectMapper.MapColumn( ref _flags2, Columns.FLAGS2 );
				objectMapper.MapColumn( ref _range3, Columns.RANGE3 );
				objectMapper.MapColumn( ref _confidence3, Columns.CONFIDENCE3 );
				objectMapper.MapColumn( ref _flags3, Columns.FLAGS3 );
				objectMapper.MapColumn( ref _confidence4, Columns.CONFIDENCE4 );
				objectMapper.MapColumn( ref _flags4, Columns.FLAGS4 );
				objectMapper.MapColumn( ref _institution, Columns.INSTITUTION );
				objectMapper.MapColumn( ref _configtype, Columns.CONFIGTYPE );
				// The string column is mapped last, in the same position it has in the definition
				// array and in Columns.All.
				objectMapper.MapColumn( ref _localroot, Columns.LOCALROOT );
			} );
		}

		/// <summary>
		/// Docs inherited from TableObject.SetMaxnumKey
		/// </summary>
		/// <param name="dataSourceName">The Oracle database link name for this table.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Nothing is prepared here, which matches MaxNumKey being 0 on every column defined in
			// initTableDef.
			return;
		}

		/// <summary>
		/// tells whether uses non standard key gen
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Reports that the standard key path applies to this table.
			get { return false; }
		}

		/// <summary>
		/// Defines the table: name , columns and primary index.
		/// </summary>
		internal static  TableDefinition initTableDef()
		{
			// The column name comes from nameof on the public property, while Property names the
			// private field. ColumnNames holds literal strings. If a property is renamed, those
			// literals must be changed to match, or Columns lookups will no longer find the
			// column. The long fields are declared as DataType.Integer.
			ColumnDefinition minsampleCol = new ColumnDefinition( nameof(minsample),DataType.Integer );
			minsampleCol.Property = nameof(_minsample);
			minsampleCol.IsPrimary = false;
			minsampleCol.IsIdentity = false;
			minsampleCol.MaxNumKey = 0;



			ColumnDefinition jobsizeCol = new ColumnDefinition( nameof(jobsize),DataType.Integer );
			jobsizeCol.Property = nameof(_jobsize);
			jobsizeCol.IsPrimary = false;
			jobsizeCol.IsIdentity = false;
			jobsizeCol.MaxNumKey = 0;



			ColumnDefinition range1Col = new ColumnDefinition( nameof(range1),DataType.Integer );
			range1Col.Property = nameof(_range1);
			range1Col.IsPrimary = false;
			range1Col.IsIdentity = false;
			range1Col.MaxNumKey = 0;



			ColumnDefinition confidence1Col = new ColumnDefinition( nameof(confidence1),DataType.Integer );
			confidence1Col.Property = nameof(_confidence1);
			confidence1Col.IsPrimary = false;
			confidence1Col.IsIdentity = false;
			confidence1Col.MaxNumKey = 0;



			ColumnDefinition flags1Col = new ColumnDefinition( nameof(flags1),DataType.Integer );
			flags1Col.Property = nameof(_flags1);
			flags1Col.IsPrimary = false;
			flags1Col.IsIdentity = false;
			flags1Col.MaxNumKey = 0;



			ColumnDefinition range2Col = new ColumnDefinition( nameof(range2),DataType.Integer );
			range2Col.Property = nameof(_range2);
			range2Col.IsPrimary = false;
			range2Col.IsIdentity = false;
			range2Col.MaxNumKey = 0;



			ColumnDefinition confidence2Col = new ColumnDefinition( nameof(confidence2),DataType.Integer );
			confidence2Col.Property = nameof(_confidence2);
			confidence2Col.IsPrimary = false;
			confidence2Col.IsIdentity = false;
			confidence2Col.MaxNumKey = 0;



			ColumnDefinition flags2Col = new ColumnDefinition( nameof(flags2),DataType.Integer );
			flags2Col.Property = nameof(_flags2);
			flags2Col.IsPrimary = false;
			flags2Col.IsIdentity = false;
			flags2Col.MaxNumKey = 0;



			ColumnDefinition range3Col = new ColumnDefinition( nameof(range3),DataType.Integer );
			range3Col.Property = nameof(_range3);
			range3Col.IsPrimary = false;
			range3Col.IsIdentity = false;
			range3Col.MaxNumKey = 0;



			ColumnDefinition confidence3Col = new ColumnDefinition( nameof(confidence3),DataType.Integer );
			confidence3Col.Property = nameof(_confidence3);
			confidence3Col.IsPrimary = false;
			confidence3Col.IsIdentity = false;
			confidence3Col.MaxNumKey = 0;



			ColumnDefinition flags3Col = new ColumnDefinition( nameof(flags3),DataType.Integer );
			flags3Col.Property = nameof(_flags3);
			flags3Col.IsPrimary = false;
			flags3Col.IsIdentity = false;
			flags3Col.MaxNumKey = 0;



			ColumnDefinition confidence4Col = new ColumnDefinition( nameof(confidence4),DataType.Integer );
			confidence4Col.Property = nameof(_confidence4);
			confidence4Col.IsPrimary = false;
			confidence4Col.IsIdentity = false;
			confidence4Col.MaxNumKey = 0;



			ColumnDefinition flags4Col = new ColumnDefinition( nameof(flags4),DataType.Integer );
			flags4Col.Property = nameof(_flags4);
			flags4Col.IsPrimary = false;
			flags4Col.IsIdentity = false;
			flags4Col.MaxNumKey = 0;



			// The only character column; its width of 255 is the third constructor argument.
			ColumnDefinition localrootCol = new ColumnDefinition( nameof(localroot),DataType.Char,255 );
			localrootCol.Property = nameof(_localroot);
			localrootCol.IsPrimary = false;
			localrootCol.IsIdentity = false;
			localrootCol.MaxNumKey = 0;



			// Together with configtype, this column makes up the key of the unique index defined
			// below.
			ColumnDefinition institutionCol = new ColumnDefinition( nameof(institution),DataType.Integer );
			institutionCol.Property = nameof(_institution);
			institutionCol.IsPrimary = false;
			institutionCol.IsIdentity = false;
			institutionCol.MaxNumKey = 0;



			ColumnDefinition configtypeCol = new ColumnDefinition( nameof(configtype),DataType.Integer );
			configtypeCol.Property = nameof(_configtype);
			configtypeCol.IsPrimary = false;
			configtypeCol.IsIdentity = false;
			configtypeCol.MaxNumKey = 0;

			// Composite index over institution then configtype. For example, rows with institution
			// 1 and configtype 2, and institution 1 and configtype 3, can both exist, but a second
			// row with 1 and 2 breaks uniqueness.
			IndexDefinition sigverifysettings2IndexDef = new IndexDefinition( "sigverifysettings2",
				institutionCol ,
				configtypeCol );
			sigverifysettings2IndexDef.IsUnique = true;
			// This is the only index in the definition; no column is flagged primary.
			IndexDefinition[] indexes = new IndexDefinition[1] { sigverifysettings2IndexDef };

			// nameof yields "sigverifysettings", the same string TableName returns. DbSpace.None
			// is passed for the data space.
			TableDefinition tDef = new TableDefinition( nameof(sigverifysettings),
				new ColumnDefinition[] { minsampleCol, jobsizeCol, range1Col, confidence1Col, flags1Col, range2Col, confidence2Col, flags2Col, range3Col, confidence3Col, flags3Col, confidence4Col, flags4Col, institutionCol, configtypeCol, localrootCol },
				indexes, DbSpace.None, typeof( sigverifysettings ),
			// The table belongs to the dranerel schema, and statements for it are qualified with that
			// owner.
				"dranerel" );

			// The result is stored in the static _tableDef field, which runs this method once per
			// type load.
			return tDef;
		} // End of initTableDef()

	
		/// <summary>
		/// Table definition that contains all the columns, indexes, and owner and data space for the table
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Static class to contain columns specific to the table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These fields initialize on first use of Columns. They read _tableDef from the outer
			/// type, which is initialized before that read completes. Each name must match a column
			/// name registered by initTableDef.
			/// </summary>
			public static readonly IntegerColumn MINSAMPLE =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.MINSAMPLE, _tableDef );
			public static readonly IntegerColumn JOBSIZE =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.JOBSIZE, _tableDef );
			public static readonly IntegerColumn RANGE1 =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.RANGE1, _tableDef );
			public static readonly IntegerColumn CONFIDENCE1 =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.CONFIDENCE1, _tableDef );
			public static readonly IntegerColumn FLAGS1 =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS1, _tableDef );
			public static readonly IntegerColumn RANGE2 =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.RANGE2, _tableDef );
			public static readonly IntegerColumn CONFIDENCE2 =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.CONFIDENCE2, _tableDef );
			public static readonly IntegerColumn FLAGS2 =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS2, _tableDef );
			public static readonly IntegerColumn RANGE3 =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.RANGE3, _tableDef );
			public static readonly IntegerColumn CONFIDENCE3 =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.CONFIDENCE3, _tableDef );
			public static readonly IntegerColumn FLAGS3 =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS3, _tableDef );
			public static readonly IntegerColumn CONFIDENCE4 =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.CONFIDENCE4, _tableDef );
			public static readonly IntegerColumn FLAGS4 =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.FLAGS4, _tableDef );
			/// <summary>
			/// Created as CharColumn to match the DataType.Char definition; every other entry is an
			/// IntegerColumn.
			/// </summary>
			public static readonly CharColumn LOCALROOT =
				DatabaseColumn.Create<CharColumn>( ColumnNames.LOCALROOT, _tableDef );
			public static readonly IntegerColumn INSTITUTION =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.INSTITUTION, _tableDef );
			public static readonly IntegerColumn CONFIGTYPE =
				DatabaseColumn.Create<IntegerColumn>( ColumnNames.CONFIGTYPE, _tableDef );
			/// <summary>
			/// All lists the columns in the same order as the definition array and the map action,
			/// with LOCALROOT after INSTITUTION and CONFIGTYPE.
			/// </summary>
			public static readonly AllColumns All =
				DatabaseColumn.Create( MINSAMPLE, JOBSIZE, RANGE1, CONFIDENCE1, FLAGS1, RANGE2, CONFIDENCE2, FLAGS2, RANGE3, CONFIDENCE3, FLAGS3, CONFIDENCE4, FLAGS4, INSTITUTION, CONFIGTYPE, LOCALROOT );
		}
		/// <summary>
		/// Constant strings of column names.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These literals must equal the nameof results used in initTableDef, since Columns
			/// looks up definitions by these strings.
			/// </summary>
			public const string MINSAMPLE = "minsample";
			public const string JOBSIZE = "jobsize";
			public const string RANGE1 = "range1";
			public const string CONFIDENCE1 = "confidence1";
			public const string FLAGS1 = "flags1";
			public const string RANGE2 = "range2";
			public const string CONFIDENCE2 = "confidence2";
			public const string FLAGS2 = "flags2";
			public const string RANGE3 = "range3";
			public const string CONFIDENCE3 = "confidence3";
			public const string FLAGS3 = "flags3";
			public const string CONFIDENCE4 = "confidence4";
			public const string FLAGS4 = "flags4";
			public const string LOCALROOT = "localroot";
			public const string INSTITUTION = "institution";
			public const string CONFIGTYPE = "configtype";
		}
	}
}
