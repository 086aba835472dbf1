using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	/// <summary><para>This class represents the properties and methods needed in order to work with 
	/// objects that are of the ammotion type.
	/// </para><para><markup><span class="tablename">Base Table:</span> ammotion</markup></para></summary>
	[System.Serializable]
	public sealed class ammotion : DataObject
	{
		#region Fields

		//This table's table definition
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		//The underlying field storage for the MotionNum 
		//column, which is the parent column to 
		//this member
		private long _motionnum;

		//The underlying field storage for the MotionTypeNum 
		//column, which is the parent column to 
		//this member
		private long _motiontypenum;

		//The underlying field storage for the AgendaItemNum 
		//column, which is the parent column to 
		//this member
		private long _agendaitemnum;

		//The underlying field storage for the AMNotes 
		//column, which is the parent column to 
		//this member
		private string _amnotes = Common.Default.ONBASE_DEFAULT_STRING;

		//The underlying field storage for the AMVoteType 
		//column, which is the parent column to 
		//this member
		private long _amvotetype;

		//The underlying field storage for the AMMovedBy 
		//column, which is the parent column to 
		//this member
		private long _ammovedby;

		//The underlying field storage for the AMSecondedBy 
		//column, which is the parent column to 
		//this member
		private long _amsecondedby;

		//The underlying field storage for the AMResults 
		//column, which is the parent column to 
		//this member
		private long _amresults;

		//The underlying field storage for the Flags 
		//column, which is the parent column to 
		//this member
		private long _flags;

		//The underlying field storage for the AMMtnRsltTypeNum 
		//column, which is the parent column to 
		//this member
		private long _ammtnrslttypenum;

		//The underlying field storage for the AMAIEventOrderNum 
		//column, which is the parent column to 
		//this member
		private long _amaieventordernum;

		//The underlying field storage for the AMEventTime 
		//column, which is the parent column to 
		//this member
		private System.DateTime _ameventtime = Common.Default.ONBASE_DEFAULT_DATETIME;

		//The underlying field storage for the AMMotionSeriesNum 
		//column, which is the parent column to 
		//this member
		private long _ammotionseriesnum;

		//A cached representation of this object's TableName
		private static string _tableName;

		/// <summary><para>Provides access to all of the column name information about the ammotion type.
		/// </para></summary>
		public static class Columns
		{
			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn MOTIONNUM = DatabaseColumn.Create<IntegerColumn>("motionnum", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn MOTIONTYPENUM = DatabaseColumn.Create<IntegerColumn>("motiontypenum", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn AGENDAITEMNUM = DatabaseColumn.Create<IntegerColumn>("agendaitemnum", _tableDef);

			/// <summary><para><markup>Column: string | Nullable: No</markup></para></summary>
			public static readonly VarcharColumn AMNOTES = DatabaseColumn.Create<VarcharColumn>("amnotes", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn AMVOTETYPE = DatabaseColumn.Create<IntegerColumn>("amvotetype", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn AMMOVEDBY = DatabaseColumn.Create<IntegerColumn>("ammovedby", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn AMSECONDEDBY = DatabaseColumn.Create<IntegerColumn>("amsecondedby", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn AMRESULTS = DatabaseColumn.Create<IntegerColumn>("amresults", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn AMMTNRSLTTYPENUM = DatabaseColumn.Create<IntegerColumn>("ammtnrslttypenum", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn AMAIEVENTORDERNUM = DatabaseColumn.Create<IntegerColumn>("amaieventordernum", _tableDef);

			/// <summary><para><markup>Column: datetime | Nullable: No</markup></para></summary>
			public static readonly DateTimeColumn AMEVENTTIME = DatabaseColumn.Create<DateTimeColumn>("ameventtime", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn AMMOTIONSERIESNUM = DatabaseColumn.Create<IntegerColumn>("ammotionseriesnum", _tableDef);

			/// <summary><para>A <see cref="DatabaseColumn"/> instance that represents all of the columns of the type it's contained in.</para></summary>
			public static readonly AllColumns All = DatabaseColumn.Create(MOTIONNUM, MOTIONTYPENUM, AGENDAITEMNUM, AMNOTES, AMVOTETYPE, AMMOVEDBY, AMSECONDEDBY, AMRESULTS, FLAGS, AMMTNRSLTTYPENUM, AMAIEVENTORDERNUM, AMEVENTTIME, AMMOTIONSERIESNUM);
		}

		/// <summary><para>Provides constant name definitions for all of columns of the ammotion pseudotype.</para></summary>
		public static class ColumnNames
		{
			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string MOTIONNUM = "motionnum";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string MOTIONTYPENUM = "motiontypenum";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string AGENDAITEMNUM = "agendaitemnum";

			/// <summary><para><markup>Column: string | Nullable: false</markup></para></summary>
			public const string AMNOTES = "amnotes";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string AMVOTETYPE = "amvotetype";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string AMMOVEDBY = "ammovedby";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string AMSECONDEDBY = "amsecondedby";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string AMRESULTS = "amresults";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string FLAGS = "flags";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string AMMTNRSLTTYPENUM = "ammtnrslttypenum";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string AMAIEVENTORDERNUM = "amaieventordernum";

			/// <summary><para><markup>Column: datetime | Nullable: false</markup></para></summary>
			public const string AMEVENTTIME = "ameventtime";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string AMMOTIONSERIESNUM = "ammotionseriesnum";
		}

		#endregion

		#region Initialization

		/// <summary><para>Creates a new ammotion instance.</para></summary>
		public ammotion()
		{}

		#endregion

		#region Framework Members

		/// <summary><para>Returns this class' underlying <see cref="TableDefinition"/> instance
		/// </para></summary>
		/// <returns>A <see cref="TableDefinition"/> object</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Shared by all instances; built once by the static initializer.
			return _tableDef;
		}

		#endregion

		#region Properties

		/// <summary><para>Gets or sets this object's motionnum field.  This maps 
		/// to the motionnum column in the base table.
		/// </para></summary>
		public long motionnum
		{
			get
			{
				// A zero value is treated as "no key yet" by SetMaxnumKey.
				return _motionnum;
			}
			set
			{
				// Routed through the base helper so that setting an unchanged value records no
				// change.
				setFieldIfDifferent<long>(ref _motionnum, value, ColumnNames.MOTIONNUM);
			}
		}

		/// <summary><para>Gets or sets this object's motiontypenum field.  This maps 
		/// to the motiontypenum column in the base table.
		/// </para></summary>
		public long motiontypenum
		{
			get
			{
				return _motiontypenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _motiontypenum, value, ColumnNames.MOTIONTYPENUM);
			}
		}

		/// <summary><para>Gets or sets this object's agendaitemnum field.  This maps 
		/// to the agendaitemnum column in the base table.
		/// </para></summary>
		public long agendaitemnum
		{
			get
			{
				return _agendaitemnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _agendaitemnum, value, ColumnNames.AGENDAITEMNUM);
			}
		}

		/// <summary><para>Gets or sets this object's amnotes field.  This maps 
		/// to the amnotes column in the base table.
		/// </para></summary>
		public string amnotes
		{
			get
			{
				return _amnotes;
			}
			set
			{
				// amnotes maps to a Clob column of up to 64000 characters, far longer than the
				// 50-character strings in the history table.
				setFieldIfDifferent<string>(ref _amnotes, value, ColumnNames.AMNOTES);
			}
		}

		/// <summary><para>Gets or sets this object's amvotetype field.  This maps 
		/// to the amvotetype column in the base table.
		/// </para></summary>
		public long amvotetype
		{
			get
			{
				return _amvotetype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _amvotetype, value, ColumnNames.AMVOTETYPE);
			}
		}

		/// <summary><para>Gets or sets this object's ammovedby field.  This maps 
		/// to the ammovedby column in the base table.
		/// </para></summary>
		public long ammovedby
		{
			get
			{
				return _ammovedby;
			}
			set
			{
				setFieldIfDifferent<long>(ref _ammovedby, value, ColumnNames.AMMOVEDBY);
			}
		}

		/// <summary><para>Gets or sets this object's amsecondedby field.  This maps 
		/// to the amsecondedby column in the base table.
		/// </para></summary>
		public long amsecondedby
		{
			get
			{
				return _amsecondedby;
			}
			set
			{
				setFieldIfDifferent<long>(ref _amsecondedby, value, ColumnNames.AMSECONDEDBY);
			}
		}

		/// <summary><para>Gets or sets this object's amresults field.  This maps 
		/// to the amresults column in the base table.
		/// </para></summary>
		public long amresults
		{
			get
			{
				return _amresults;
			}
			set
			{
				setFieldIfDifferent<long>(ref _amresults, value, ColumnNames.AMRESULTS);
			}
		}

		/// <summary><para>Gets or sets this object's flags field.  This maps 
		/// to the flags column in the base table.
		/// </para></summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				// flags is stored as a plain long; this class gives its bits no meaning.
				setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS);
			}
		}

		/// <summary><para>Gets or sets this object's ammtnrslttypenum field.  This maps 
		/// to the ammtnrslttypenum column in the base table.
		/// </para></summary>
		public long ammtnrslttypenum
		{
			get
			{
				return _ammtnrslttypenum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _ammtnrslttypenum, value, ColumnNames.AMMTNRSLTTYPENUM);
			}
		}

		/// <summary><para>Gets or sets this object's amaieventordernum field.  This maps 
		/// to the amaieventordernum column in the base table.
		/// </para></summary>
		public long amaieventordernum
		{
			get
			{
				return _amaieventordernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _amaieventordernum, value, ColumnNames.AMAIEVENTORDERNUM);
			}
		}

		/// <summary><para>Gets or sets this object's ameventtime field.  This maps 
		/// to the ameventtime column in the base table.
		/// </para></summary>
		public System.DateTime ameventtime
		{
			get
			{
				return _ameventtime;
			}
			set
			{
				setFieldIfDifferent<System.DateTime>(ref _ameventtime, value, ColumnNames.AMEVENTTIME);
			}
		}

		/// <summary><para>Gets or sets this object's ammotionseriesnum field.  This maps 
		/// to the ammotionseriesnum column in the base table.
		/// </para></summary>
		public long ammotionseriesnum
		{
			get
			{
				return _ammotionseriesnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _ammotionseriesnum, value, ColumnNames.AMMOTIONSERIESNUM);
			}
		}

		/// <summary><para>Returns the string name of this type.</para></summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Cached class name, used as the table name in initTableDef.
					_tableName = typeof(ammotion).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Methods
		/// <summary><para>This is a method required by the framework.  Do not call it from your own code.</para></summary>
		/// <param name="builder">An instance of <see cref="DatabaseColumnBuilder"/></param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Thirteen fields are mapped here, matching the thirteen ColumnDefinitions; any new
			// column needs an entry in both places and in Columns.All.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
					{
						objectMapper.MapColumn(ref _motionnum, Columns.MOTIONNUM);
						objectMapper.MapColumn(ref _motiontypenum, Columns.MOTIONTYPENUM);
						objectMapper.MapColumn(ref _agendaitemnum, Columns.AGENDAITEMNUM);
						objectMapper.MapColumn(ref _amnotes, Columns.AMNOTES);
						objectMapper.MapColumn(ref _amvotetype, Columns.AMVOTETYPE);
						objectMapper.MapColumn(ref _ammovedby, Columns.AMMOVEDBY);
						objectMapper.MapColumn(ref _amsecondedby, Columns.AMSECONDEDBY);
						objectMapper.MapColumn(ref _amresults, Columns.AMRESULTS);
						objectMapper.MapColumn(ref _flags, Columns.FLAGS);
						objectMapper.MapColumn(ref _ammtnrslttypenum, Columns.AMMTNRSLTTYPENUM);
						objectMapper.MapColumn(ref _amaieventordernum, Columns.AMAIEVENTORDERNUM);
						objectMapper.MapColumn(ref _ameventtime, Columns.AMEVENTTIME);
						objectMapper.MapColumn(ref _ammotionseriesnum, Columns.AMMOTIONSERIESNUM);
					});
		}

		/// <summary>
		/// <para>Sets all maxnum key fields to a new Legacy value. This avoids a race condition where
		/// we must reserve data with a maxnum key slot prior to the data commit. Take caution in 
		/// calling this method, as you must make sure you commit all of your data that sets this 
		/// type of key on save. Also note that this method will not alter the value of any
		/// column that is <see cref="Meldanix.Data.ColumnDefinition.IsIdentity"/> (i.e. autonumber)</para>
		/// <para>Callers should check the <see cref="DataObject.UseNonStandardKeyGeneration"/> 
		/// property before setting max num fields!</para>
		/// <para>This calls the AutonumberService prior to the DataObject's save logic, and results in a background service call, but only if the max num key field is equal to 0.</para>
		/// </summary>
		/// <param name="dataSourceName">The data source name to use when 
		/// generating new maxnum keys.</param>
		/// <see cref="DataObject.UseNonStandardKeyGeneration"/>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// The key is generated only when motionnum is still 0, so existing motions keep their
			// numbers.
			if (this.motionnum == 0)
			{
				// The number comes from the MotionNum legacy sequence and is reserved before
				// commit, as the summary describes.
				this.motionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MotionNum);
			}
		}

		/// <summary><para>Indicates whether this object's name uses standard sql sequence generation or the legacy 
		/// Meldanix generation.</para>
		/// <para>Returns false</para></summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false, so motions depend on SetMaxnumKey for their primary key.
				return false;
			}
		}

		#endregion

		#region Schema

		/// <summary>
		/// <para>Provisions a new instance of the <see cref="Meldanix.Data.TableDefinition"/> class with the necessary elements based on this DataObject.</para>
		/// <para>With few exceptions (such as for unit tests), you should not call this method yourself. It is acalled automatically by the underlying framework when the type is loaded.</para>
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// The array positions matter: the indexes below use [0] motionnum, [2] agendaitemnum,
			// [10] amaieventordernum and [12] ammotionseriesnum.
			ColumnDefinition[] columnArray =
			{
				new ColumnDefinition(ColumnNames.MOTIONNUM, DataType.LongInteger) { Property = "_motionnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 719 },
				new ColumnDefinition(ColumnNames.MOTIONTYPENUM, DataType.LongInteger) { Property = "_motiontypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AGENDAITEMNUM, DataType.LongInteger) { Property = "_agendaitemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMNOTES, DataType.String, 64000) { Property = "_amnotes", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMVOTETYPE, DataType.LongInteger) { Property = "_amvotetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMMOVEDBY, DataType.LongInteger) { Property = "_ammovedby", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMSECONDEDBY, DataType.LongInteger) { Property = "_amsecondedby", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMRESULTS, DataType.LongInteger) { Property = "_amresults", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.FLAGS, DataType.LongInteger) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMMTNRSLTTYPENUM, DataType.LongInteger) { Property = "_ammtnrslttypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMAIEVENTORDERNUM, DataType.LongInteger) { Property = "_amaieventordernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMEVENTTIME, DataType.DateTime) { Property = "_ameventtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMMOTIONSERIESNUM, DataType.LongInteger) { Property = "_ammotionseriesnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// Only ammotion1 is unique; the others allow many motions per agenda item, event order
			// or series.
			IndexDefinition[] indexArray =
			{
				new IndexDefinition("ammotion1", new ColumnDefinition[] { columnArray[0] }, DbSpace.dranerel) { IsUnique = true },
				new IndexDefinition("ammotion2", new ColumnDefinition[] { columnArray[2] }, DbSpace.dranerel) { IsUnique = false },
				new IndexDefinition("ammotion3", new ColumnDefinition[] { columnArray[10] }, DbSpace.dranerel) { IsUnique = false },
				new IndexDefinition("ammotion4", new ColumnDefinition[] { columnArray[12] }, DbSpace.dranerel) { IsUnique = false }
			};
			// Built during static initialization, before the Columns fields that read _tableDef.
			return new TableDefinition(TableName, columnArray, indexArray, DbSpace.dranerel, typeof(ammotion), "dranerel");
		}

		#endregion
	}
}
