/*
 * Maps one row of the mpchannel table onto a serializable data object. Each column has a private
 * backing field and a property whose setter passes the new value and the column name to
 * setFieldIfDifferent. Each column also has a typed entry in Columns and a name constant in
 * ColumnNames. The static definition built by initTableDef is what every Columns entry is created
 * against, and InitializeColumns binds each backing field to its Columns entry. SetMaxnumKey fills
 * in the primary key, but only while it is still zero.
 */
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Every column appears in six places in this class: backing field, property, Columns,
	/// ColumnNames, the map action and initTableDef. A new or renamed column needs all six changed
	/// together, and the lists that enumerate columns kept in the same order.
	/// </summary>
	[global::System.Serializable] public sealed class
		mpchannel : global::Meldanix.Data.DataObject
	{
		/* Constructors */
		public mpchannel () {}
		/* End of Constructors */

		/* Properties */
		private long _mpchannelnum;
		/// <summary>
		/// Numeric columns are held as long whatever they mean and start at 0; for the key field
		/// just above, that zero is the value SetMaxnumKey reads as not yet assigned.
		/// </summary>
		private long _mpencodernum;
		private long _mpencodertype;
		private long _mpactivedevicenum;
		/// <summary>
		/// dvrenabled, continuousstream and gpuenabled look like flags but are plain long columns,
		/// and nothing in this class limits them to 0 or 1.
		/// </summary>
		private long _dvrenabled;
		private long _dvrlength;
		private long _continuousstream;
		private long _overlayitemnum;
		private long _gpuenabled;
		private long _gpuposition;
		private long _gpustreams;
		/// <summary>
		/// String and date fields start from the shared values in FenteLor.Common.Default rather
		/// than null, so a freshly constructed object carries those until they are assigned.
		/// </summary>
		private string _mpchannelname = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _mpconfiguration = global::FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private global::System.DateTime _datemodified = global::FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		/* Column: mpchannelnum */
		public long mpchannelnum
		{
			get
			{
				return _mpchannelnum;
			}
			set
			{
				// The setter never assigns the field itself; it hands the field by reference, the
				// value and the column name to setFieldIfDifferent, and that name is the same text
				// as ColumnNames.MPCHANNELNUM.
				setFieldIfDifferent<long>(ref _mpchannelnum, value, "mpchannelnum");
			}
		}

		/* Column: mpchannelname */
		public string mpchannelname
		{
			get
			{
				return _mpchannelname;
			}
			set
			{
				// No trimming or length check happens here, although initTableDef declares this
				// column as char with a width of 50.
				setFieldIfDifferent<string>(ref _mpchannelname, value, "mpchannelname");
			}
		}

		/* Column: mpencodernum */
		public long mpencodernum
		{
			get
			{
				return _mpencodernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _mpencodernum, value, "mpencodernum");
			}
		}

		/* Column: mpencodertype */
		public long mpencodertype
		{
			get
			{
				return _mpencodertype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _mpencodertype, value, "mpencodertype");
			}
		}
		
		/* Column: mpconfiguration */
		public string mpconfiguration
		{
			get
			{
				return _mpconfiguration;
			}
			set
			{
				// The configuration text is declared as varchar of 64000 in initTableDef, and its
				// Columns entry is a VarcharColumn to match, unlike the CharColumn used for
				// mpchannelname.
				setFieldIfDifferent<string>(ref _mpconfiguration, value, "mpconfiguration");
			}
		}

		/* Column: mpactivedevicenum */
		public long mpactivedevicenum
		{
			get
			{
				return _mpactivedevicenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _mpactivedevicenum, value, "mpactivedevicenum");
			}
		}

		/* Column: datemodified */
		public global::System.DateTime datemodified
		{
			get
			{
				return _datemodified;
			}
			set
			{
				// Nothing in this class stamps datemodified; it changes only when a caller assigns
				// it.
				setFieldIfDifferent<global::System.DateTime>(ref _datemodified, value, "datemodified");
			}
		}
		
		/* Column: dvrenabled */
		public long dvrenabled
		{
			get
			{
				return _dvrenabled;
			}
			set
			{
				setFieldIfDifferent<long>(ref _dvrenabled, value, "dvrenabled");
			}
		}
		
		/* Column: dvrlength */
		public long dvrlength
		{
			get
			{
				return _dvrlength;
			}
			set
			{
				setFieldIfDifferent<long>(ref _dvrlength, value, "dvrlength");
			}
		}
		
		/* Column: continuousstream */
		public long continuousstream
		{
			get
			{
				return _continuousstream;
			}
			set
			{
				setFieldIfDifferent<long>(ref _continuousstream, value, "continuousstream");
			}
		}
		
		/* Column: overlayitemnum */
		public long overlayitemnum
		{
			get
			{
				return _overlayitemnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _overlayitemnum, value, "overlayitemnum");
			}
		}
		
		/* Column: gpuenabled */
		public long gpuenabled
		{
			get
			{
				return _gpuenabled;
			}
			set
			{
				setFieldIfDifferent<long>(ref _gpuenabled, value, "gpuenabled");
			}
		}
		
		/* Column: gpuposition */
		public long gpuposition
		{
			get
			{
				return _gpuposition;
			}
			set
			{
				setFieldIfDifferent<long>(ref _gpuposition, value, "gpuposition");
			}
		}
		
		/* Column: gpustreams */
		public long gpustreams
		{
			get
			{
				return _gpustreams;
			}
			set
			{
				setFieldIfDifferent<long>(ref _gpustreams, value, "gpustreams");
			}
		}

		/* End of Properties */

		/* Columns Class */
		public static class Columns
		{
			/// <summary>
			/// Each entry is built from the outer class's _tableDef, and reading it runs
			/// mpchannel's static initializer first. initTableDef must therefore never reference
			/// Columns, or these entries would be created while _tableDef is still null.
			/// </summary>
			public static readonly IntegerColumn MPCHANNELNUM = DatabaseColumn.Create<IntegerColumn>("mpchannelnum", _tableDef);
			public static readonly CharColumn MPCHANNELNAME = DatabaseColumn.Create<CharColumn>("mpchannelname", _tableDef);
			public static readonly IntegerColumn MPENCODERNUM = DatabaseColumn.Create<IntegerColumn>("mpencodernum", _tableDef);
			public static readonly IntegerColumn MPENCODERTYPE = DatabaseColumn.Create<IntegerColumn>("mpencodertype", _tableDef);
			public static readonly VarcharColumn MPCONFIGURATION = DatabaseColumn.Create<VarcharColumn>("mpconfiguration", _tableDef);
			public static readonly IntegerColumn MPACTIVEDEVICENUM = DatabaseColumn.Create<IntegerColumn>("mpactivedevicenum", _tableDef);
			public static readonly DateTimeColumn DATEMODIFIED = DatabaseColumn.Create<DateTimeColumn>("datemodified", _tableDef);
			public static readonly IntegerColumn DVRENABLED = DatabaseColumn.Create<IntegerColumn>("dvrenabled", _tableDef);
			public static readonly IntegerColumn DVRLENGTH = DatabaseColumn.Create<IntegerColumn>("dvrlength", _tableDef);
			public static readonly IntegerColumn CONTINUOUSSTREAM = DatabaseColumn.Create<IntegerColumn>("continuousstream", _tableDef);
			public static readonly IntegerColumn OVERLAYITEMNUM = DatabaseColumn.Create<IntegerColumn>("overlayitemnum", _tableDef);
			public static readonly IntegerColumn GPUENABLED = DatabaseColumn.Create<IntegerColumn>("gpuenabled", _tableDef);
			public static readonly IntegerColumn GPUPOSITION = DatabaseColumn.Create<IntegerColumn>("gpuposition", _tableDef);
			public static readonly IntegerColumn GPUSTREAMS = DatabaseColumn.Create<IntegerColumn>("gpustreams", _tableDef);

			/// <summary>
			/// All holds the same 14 columns, in the same order as the columns array in
			/// initTableDef and the map action.
			/// </summary>
			public static readonly global::Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
				MPCHANNELNUM,
				MPCHANNELNAME,
				MPENCODERNUM,
				MPENCODERTYPE,
				MPCONFIGURATION,
				MPACTIVEDEVICENUM,
				DATEMODIFIED,
				DVRENABLED,
				DVRLENGTH,
				CONTINUOUSSTREAM,
				OVERLAYITEMNUM,
				GPUENABLED,
				GPUPOSITION,
				GPUSTREAMS});
		}
		/* End of Columns Class */

		/* ColumnNames Class */
		public static class ColumnNames
		{
			/// <summary>
			/// Compile-time constants with the database column names, usable where a constant is
			/// required, such as attribute arguments or switch labels.
			/// </summary>
			public const string MPCHANNELNUM = "mpchannelnum";
			public const string MPCHANNELNAME = "mpchannelname";
			public const string MPENCODERNUM = "mpencodernum";
			public const string MPENCODERTYPE = "mpencodertype";
			public const string MPCONFIGURATION = "mpconfiguration";
			public const string MPACTIVEDEVICENUM = "mpactivedevicenum";
			public const string DATEMODIFIED = "datemodified";
			public const string DVRENABLED = "dvrenabled";
			public const string DVRLENGTH = "dvrlength";
			public const string CONTINUOUSSTREAM = "continuousstream";
			public const string OVERLAYITEMNUM = "overlayitemnum";
			public const string GPUENABLED = "gpuenabled";
			public const string GPUPOSITION = "gpuposition";
			public const string GPUSTREAMS = "gpustreams";
		}
		/* End of ColumnNames Class */

		/* DataObject Overrides/Implemented Interfaces/Other functions */
		[global::System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Every instance returns the one shared static definition, so it is not per-object state.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() {return _tableDef;}
		private static string _tableName;
		public static string TableName
		{
		  	get
		  	{
				if(_tableName == null){
					// Computed on first read and then cached. typeof(mpchannel).Name yields
					// "mpchannel", the same text passed as the table name in initTableDef, but
					// renaming the class would change only this value. Two threads racing here
					// both store the same string.
					_tableName = typeof(mpchannel).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate captures this instance, so each ref below reaches the fields of the
			// object that InitializeColumns was called on. Fields are paired with Columns entries
			// in the order of the columns array.
			builder.SetMapAction(new global::System.Action<IDataObjectMapper>(delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _mpchannelnum, Columns.MPCHANNELNUM);
					objectMapper.MapColumn(ref _mpchannelname, Columns.MPCHANNELNAME);
					objectMapper.MapColumn(ref _mpencodernum, Columns.MPENCODERNUM);
					objectMapper.MapColumn(ref _mpencodertype, Columns.MPENCODERTYPE);
					objectMapper.MapColumn(ref _mpconfiguration, Columns.MPCONFIGURATION);
					objectMapper.MapColumn(ref _mpactivedevicenum, Columns.MPACTIVEDEVICENUM);
					objectMapper.MapColumn(ref _datemodified, Columns.DATEMODIFIED);
					objectMapper.MapColumn(ref _dvrenabled, Columns.DVRENABLED);
					objectMapper.MapColumn(ref _dvrlength, Columns.DVRLENGTH);
					objectMapper.MapColumn(ref _continuousstream, Columns.CONTINUOUSSTREAM);
					objectMapper.MapColumn(ref _overlayitemnum, Columns.OVERLAYITEMNUM);
					objectMapper.MapColumn(ref _gpuenabled, Columns.GPUENABLED);
					objectMapper.MapColumn(ref _gpuposition, Columns.GPUPOSITION);
					objectMapper.MapColumn(ref _gpustreams, Columns.GPUSTREAMS);
				}));
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Only exactly 0 triggers generation. A new mpchannel with mpchannelnum 0 gets a key
			// from KeyGenerator, while one already set to, say, 42 keeps 42, and so does a
			// negative value.
			if (mpchannelnum == 0)
			{
				// The generated key is assigned through the property, so it goes through the same
				// setFieldIfDifferent call as any other change.
				mpchannelnum = KeyGenerator.GenerateLegacyKey(dataSourceName, global::FenteLor.LegacyKeys.MPChannelNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Returns false for every instance, the same as the other table classes in this
				// namespace.
				return false;
			}
		}

		internal static TableDefinition initTableDef ()
		{
			// The size must equal the number of columns assigned below. With 14 slots filled from
			// 0 to 13, adding a column without raising it throws IndexOutOfRangeException, and
			// raising it without filling the slot leaves a null entry.
			ColumnDefinition[] columns = new ColumnDefinition[14];
			 ColumnDefinition col;
			  col = new global::Meldanix.Data.ColumnDefinition("mpchannelnum", global::Meldanix.Data.DataType.TypeInteger);
			  // Property holds the backing field's name as plain text, so renaming the field does
			  // not update it; each string must stay equal to the field it names.
			  col.Property = "_mpchannelnum";
			  // This is the only primary column and the only one with a nonzero MaxNumKey; every
			  // other column sets MaxNumKey to 0.
			  col.IsPrimary = true;
			  col.IsIdentity = false;
			  col.MaxNumKey = 861;
			  columns[0] = col;
			  // The third argument is the char width; integer and datetime columns are created
			  // without one.
			  col = new global::Meldanix.Data.ColumnDefinition("mpchannelname", global::Meldanix.Data.DataType.TypeChar, 50);
			  col.Property = "_mpchannelname";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[1] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("mpencodernum", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_mpencodernum";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[2] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("mpencodertype", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_mpencodertype";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[3] = col;
			col = new global::Meldanix.Data.ColumnDefinition("mpconfiguration", global::Meldanix.Data.DataType.TypeVarchar, 64000);
			col.Property = "_mpconfiguration";
			col.IsPrimary = false;
			col.IsIdentity = false;
			col.MaxNumKey = 0;
			columns[4] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("mpactivedevicenum", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_mpactivedevicenum";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[5] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("datemodified", global::Meldanix.Data.DataType.TypeDateTime);
			  col.Property = "_datemodified";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[6] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("dvrenabled", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_dvrenabled";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[7] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("dvrlength", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_dvrlength";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[8] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("continuousstream", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_continuousstream";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[9] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("overlayitemnum", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_overlayitemnum";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[10] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("gpuenabled", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_gpuenabled";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[11] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("gpuposition", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_gpuposition";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[12] = col;
			  col = new global::Meldanix.Data.ColumnDefinition("gpustreams", global::Meldanix.Data.DataType.TypeInteger);
			  col.Property = "_gpustreams";
			  col.IsPrimary = false;
			  col.IsIdentity = false;
			  col.MaxNumKey = 0;
			  columns[13] = col;
			IndexDefinition[] indexes = new IndexDefinition[2];
			  // The first index covers the primary column alone and is marked unique; the second,
			  // on mpencodernum, leaves IsUnique unset.
			  indexes[0] = new global::Meldanix.Data.IndexDefinition("mpchannel1", new global::Meldanix.Data.ColumnDefinition[]{columns[0]}, DbSpace.dranerel);
			  indexes[0].IsUnique = true;
			  indexes[1] = new global::Meldanix.Data.IndexDefinition("mpchannel2", new global::Meldanix.Data.ColumnDefinition[]{columns[2]}, DbSpace.dranerel);
			// The table, both indexes and the dranerel argument all sit in DbSpace.dranerel.
			return new TableDefinition("mpchannel", columns, indexes, DbSpace.dranerel, typeof(mpchannel), "dranerel");
		}
		/* End of DataObject Overrides/Implemented Interfaces/Other functions */
	}
}
