using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	/// <summary><para>This class represents the properties and methods needed in order to work with 
	/// objects that are of the amminutehistory type.
	/// </para><para><markup><span class="tablename">Base Table:</span> amminutehistory</markup></para></summary>
	[System.Serializable]
	public sealed class amminutehistory : DataObject
	{
		#region Fields

		//This table's table definition
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		//The underlying field storage for the AMMinuteHistNum 
		//column, which is the parent column to 
		//this member
		private long _amminutehistnum;

		//The underlying field storage for the AMMeetingNum 
		//column, which is the parent column to 
		//this member
		private long _ammeetingnum;

		//The underlying field storage for the UserNum 
		//column, which is the parent column to 
		//this member
		private long _usernum;

		//The underlying field storage for the AMEventTime 
		//column, which is the parent column to 
		//this member
		private System.DateTime _ameventtime = Common.Default.ONBASE_DEFAULT_DATETIME;

		//The underlying field storage for the AMEventType 
		//column, which is the parent column to 
		//this member
		private string _ameventtype = Common.Default.ONBASE_DEFAULT_STRING;

		//The underlying field storage for the AMEventDetail 
		//column, which is the parent column to 
		//this member
		private string _ameventdetail = Common.Default.ONBASE_DEFAULT_STRING;

		//The underlying field storage for the AMIPAddress 
		//column, which is the parent column to 
		//this member
		private string _amipaddress = Common.Default.ONBASE_DEFAULT_STRING;

		//A cached representation of this object's TableName
		private static string _tableName;

		/// <summary><para>Provides access to all of the column name information about the amminutehistory type.
		/// </para></summary>
		public static class Columns
		{
			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn AMMINUTEHISTNUM = DatabaseColumn.Create<IntegerColumn>("amminutehistnum", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn AMMEETINGNUM = DatabaseColumn.Create<IntegerColumn>("ammeetingnum", _tableDef);

			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

			/// <summary><para><markup>Column: datetime | Nullable: No</markup></para></summary>
			public static readonly DateTimeColumn AMEVENTTIME = DatabaseColumn.Create<DateTimeColumn>("ameventtime", _tableDef);

			/// <summary><para><markup>Column: string | Nullable: No</markup></para></summary>
			public static readonly CharColumn AMEVENTTYPE = DatabaseColumn.Create<CharColumn>("ameventtype", _tableDef);

			/// <summary><para><markup>Column: string | Nullable: No</markup></para></summary>
			public static readonly CharColumn AMEVENTDETAIL = DatabaseColumn.Create<CharColumn>("ameventdetail", _tableDef);

			/// <summary><para><markup>Column: string | Nullable: No</markup></para></summary>
			public static readonly CharColumn AMIPADDRESS = DatabaseColumn.Create<CharColumn>("amipaddress", _tableDef);

			/// <summary><para>A <see cref="DatabaseColumn"/> instance that represents all of the columns of the type it's contained in.</para></summary>
			public static readonly AllColumns All = DatabaseColumn.Create(AMMINUTEHISTNUM, AMMEETINGNUM, USERNUM, AMEVENTTIME, AMEVENTTYPE, AMEVENTDETAIL, AMIPADDRESS);
		}

		/// <summary><para>Provides constant name definitions for all of columns of the amminutehistory pseudotype.</para></summary>
		public static class ColumnNames
		{
			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string AMMINUTEHISTNUM = "amminutehistnum";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string AMMEETINGNUM = "ammeetingnum";

			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string USERNUM = "usernum";

			/// <summary><para><markup>Column: datetime | Nullable: false</markup></para></summary>
			public const string AMEVENTTIME = "ameventtime";

			/// <summary><para><markup>Column: string | Nullable: false</markup></para></summary>
			public const string AMEVENTTYPE = "ameventtype";

			/// <summary><para><markup>Column: string | Nullable: false</markup></para></summary>
			public const string AMEVENTDETAIL = "ameventdetail";

			/// <summary><para><markup>Column: string | Nullable: false</markup></para></summary>
			public const string AMIPADDRESS = "amipaddress";
		}

		#endregion

		#region Initialization

		/// <summary><para>Creates a new amminutehistory instance.</para></summary>
		public amminutehistory()
		{}

		#endregion

		#region Framework Members

		/// <summary><para>Returns this class' underlying <see cref="TableDefinition"/> instance
		/// </para></summary>
		/// <returns>A <see cref="TableDefinition"/> object</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// The same static instance is returned to every object of this type, so anything that
			// changes it affects all of them.
			return _tableDef;
		}

		#endregion

		#region Properties

		/// <summary><para>Gets or sets this object's amminutehistnum field.  This maps 
		/// to the amminutehistnum column in the base table.
		/// </para></summary>
		public long amminutehistnum
		{
			get
			{
				// Zero here means no key has been assigned yet; SetMaxnumKey relies on that to
				// decide whether to reserve one.
				return _amminutehistnum;
			}
			set
			{
				// The base helper is given the column name so it can track the change; set this
				// only through the property so a new key is recorded.
				setFieldIfDifferent<long>(ref _amminutehistnum, value, ColumnNames.AMMINUTEHISTNUM);
			}
		}

		/// <summary><para>Gets or sets this object's ammeetingnum field.  This maps 
		/// to the ammeetingnum column in the base table.
		/// </para></summary>
		public long ammeetingnum
		{
			get
			{
				return _ammeetingnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _ammeetingnum, value, ColumnNames.AMMEETINGNUM);
			}
		}

		/// <summary><para>Gets or sets this object's usernum field.  This maps 
		/// to the usernum column in the base table.
		/// </para></summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _usernum, value, ColumnNames.USERNUM);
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

		/// <summary><para>Gets or sets this object's ameventtype field.  This maps 
		/// to the ameventtype column in the base table.
		/// </para></summary>
		public string ameventtype
		{
			get
			{
				return _ameventtype;
			}
			set
			{
				setFieldIfDifferent<string>(ref _ameventtype, value, ColumnNames.AMEVENTTYPE);
			}
		}

		/// <summary><para>Gets or sets this object's ameventdetail field.  This maps 
		/// to the ameventdetail column in the base table.
		/// </para></summary>
		public string ameventdetail
		{
			get
			{
				return _ameventdetail;
			}
			set
			{
				setFieldIfDifferent<string>(ref _ameventdetail, value, ColumnNames.AMEVENTDETAIL);
			}
		}

		/// <summary><para>Gets or sets this object's amipaddress field.  This maps 
		/// to the amipaddress column in the base table.
		/// </para></summary>
		public string amipaddress
		{
			get
			{
				return _amipaddress;
			}
			set
			{
				setFieldIfDifferent<string>(ref _amipaddress, value, ColumnNames.AMIPADDRESS);
			}
		}

		/// <summary><para>Returns the string name of this type.</para></summary>
		public static string TableName
		{
			get
			{
				// Two threads may both see null here and both assign, which is harmless because
				// they write the same string.
				if (_tableName == null)
				{
					// Cached on first use; typeof(amminutehistory).Name gives "amminutehistory",
					// so renaming the class renames the table.
					_tableName = typeof(amminutehistory).Name;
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
			// The map delegate pairs each backing field with its column by reference, so a field
			// missing here is neither loaded nor saved.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
					{
						// The order follows the column array in initTableDef; keep the two lists
						// matching when adding a column.
						objectMapper.MapColumn(ref _amminutehistnum, Columns.AMMINUTEHISTNUM);
						objectMapper.MapColumn(ref _ammeetingnum, Columns.AMMEETINGNUM);
						objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
						objectMapper.MapColumn(ref _ameventtime, Columns.AMEVENTTIME);
						objectMapper.MapColumn(ref _ameventtype, Columns.AMEVENTTYPE);
						objectMapper.MapColumn(ref _ameventdetail, Columns.AMEVENTDETAIL);
						objectMapper.MapColumn(ref _amipaddress, Columns.AMIPADDRESS);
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
			// A nonzero key is left alone, so calling this twice, or on a row that already has a
			// key, reserves no second number.
			if (this.amminutehistnum == 0)
			{
				// The key is reserved before the save; if the save then fails, the reserved number
				// is not reused by this code.
				// The assignment goes through the property so the new key is recorded as a changed
				// field before the insert.
				this.amminutehistnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMMinuteHistNum);
			}
		}

		/// <summary><para>Indicates whether this object's name uses standard sql sequence generation or the legacy 
		/// Meldanix generation.</para>
		/// <para>Returns false</para></summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Always false, so this type takes its primary key from SetMaxnumKey rather than
				// from a database sequence.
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
			// Each Property string must equal a private field name exactly; the C# compiler does
			// not check these strings.
			ColumnDefinition[] columnArray =
			{
				new ColumnDefinition(ColumnNames.AMMINUTEHISTNUM, DataType.LongInteger) { Property = "_amminutehistnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 834 },
				new ColumnDefinition(ColumnNames.AMMEETINGNUM, DataType.LongInteger) { Property = "_ammeetingnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.USERNUM, DataType.LongInteger) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMEVENTTIME, DataType.DateTime) { Property = "_ameventtime", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMEVENTTYPE, DataType.StringFixedLength, 50) { Property = "_ameventtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMEVENTDETAIL, DataType.StringFixedLength, 50) { Property = "_ameventdetail", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMIPADDRESS, DataType.StringFixedLength, 50) { Property = "_amipaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// The indexes refer to columns by array position: 0 is amminutehistnum and 1 is
			// ammeetingnum, so reordering the array re-targets them.
			IndexDefinition[] indexArray =
			{
				new IndexDefinition("amminutehistory1", new ColumnDefinition[] { columnArray[0] }, DbSpace.dranerel) { IsUnique = true },
				new IndexDefinition("amminutehistory2", new ColumnDefinition[] { columnArray[1] }, DbSpace.dranerel) { IsUnique = false }
			};
			// This runs from the static field initializer, which calls TableName before the
			// Columns class reads _tableDef.
			return new TableDefinition(TableName, columnArray, indexArray, DbSpace.dranerel, typeof(amminutehistory), "dranerel");
		}

		#endregion
	}
}
