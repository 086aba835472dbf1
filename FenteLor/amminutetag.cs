using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	/// <summary><para>This class represents the properties and methods needed in order to work with 
	/// objects that are of the amminutetag type.
	/// </para><para><markup><span class="tablename">Base Table:</span> amminutetag</markup></para></summary>
	[System.Serializable]
	public sealed class amminutetag : DataObject
	{
		#region Fields

		//This table's table definition
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		//The underlying field storage for the AMMinuteTagNum 
		//column, which is the parent column to 
		//this member
		private long _amminutetagnum;

		//The underlying field storage for the AMMinuteTagName 
		//column, which is the parent column to 
		//this member
		private string _amminutetagname = Common.Default.ONBASE_DEFAULT_STRING;

		//The underlying field storage for the AMMinuteTagValue 
		//column, which is the parent column to 
		//this member
		private string _amminutetagvalue = Common.Default.ONBASE_DEFAULT_STRING;

		//A cached representation of this object's TableName
		private static string _tableName;

		/// <summary><para>Provides access to all of the column name information about the amminutetag type.
		/// </para></summary>
		public static class Columns
		{
			/// <summary><para><markup>Column: int32 | Nullable: No</markup></para></summary>
			public static readonly IntegerColumn AMMINUTETAGNUM = DatabaseColumn.Create<IntegerColumn>("amminutetagnum", _tableDef);

			/// <summary><para><markup>Column: string | Nullable: No</markup></para></summary>
			public static readonly CharColumn AMMINUTETAGNAME = DatabaseColumn.Create<CharColumn>("amminutetagname", _tableDef);

			/// <summary><para><markup>Column: string | Nullable: No</markup></para></summary>
			public static readonly CharColumn AMMINUTETAGVALUE = DatabaseColumn.Create<CharColumn>("amminutetagvalue", _tableDef);

			/// <summary><para>A <see cref="DatabaseColumn"/> instance that represents all of the columns of the type it's contained in.</para></summary>
			public static readonly AllColumns All = DatabaseColumn.Create(AMMINUTETAGNUM, AMMINUTETAGNAME, AMMINUTETAGVALUE);
		}

		/// <summary><para>Provides constant name definitions for all of columns of the amminutetag pseudotype.</para></summary>
		public static class ColumnNames
		{
			/// <summary><para><markup>Column: int32 | Nullable: false</markup></para></summary>
			public const string AMMINUTETAGNUM = "amminutetagnum";

			/// <summary><para><markup>Column: string | Nullable: false</markup></para></summary>
			public const string AMMINUTETAGNAME = "amminutetagname";

			/// <summary><para><markup>Column: string | Nullable: false</markup></para></summary>
			public const string AMMINUTETAGVALUE = "amminutetagvalue";
		}

		#endregion

		#region Initialization

		/// <summary><para>Creates a new amminutetag instance.</para></summary>
		public amminutetag()
		{}

		#endregion

		#region Framework Members

		/// <summary><para>Returns this class' underlying <see cref="TableDefinition"/> instance
		/// </para></summary>
		/// <returns>A <see cref="TableDefinition"/> object</returns>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// One shared definition per type, built once when the type initializes.
			return _tableDef;
		}

		#endregion

		#region Properties

		/// <summary><para>Gets or sets this object's amminutetagnum field.  This maps 
		/// to the amminutetagnum column in the base table.
		/// </para></summary>
		public long amminutetagnum
		{
			get
			{
				// A value of 0 marks a row that has no key yet; see SetMaxnumKey.
				return _amminutetagnum;
			}
			set
			{
				// The change is recorded under the column name so the save writes only fields that
				// were touched.
				setFieldIfDifferent<long>(ref _amminutetagnum, value, ColumnNames.AMMINUTETAGNUM);
			}
		}

		/// <summary><para>Gets or sets this object's amminutetagname field.  This maps 
		/// to the amminutetagname column in the base table.
		/// </para></summary>
		public string amminutetagname
		{
			get
			{
				return _amminutetagname;
			}
			set
			{
				setFieldIfDifferent<string>(ref _amminutetagname, value, ColumnNames.AMMINUTETAGNAME);
			}
		}

		/// <summary><para>Gets or sets this object's amminutetagvalue field.  This maps 
		/// to the amminutetagvalue column in the base table.
		/// </para></summary>
		public string amminutetagvalue
		{
			get
			{
				return _amminutetagvalue;
			}
			set
			{
				setFieldIfDifferent<string>(ref _amminutetagvalue, value, ColumnNames.AMMINUTETAGVALUE);
			}
		}

		/// <summary><para>Returns the string name of this type.</para></summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Taken from the class name, so the table name follows any rename of the
					// class.
					_tableName = typeof(amminutetag).Name;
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
			// Every column must be mapped here, or its value is never read from or written to the
			// table.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
					{
						objectMapper.MapColumn(ref _amminutetagnum, Columns.AMMINUTETAGNUM);
						objectMapper.MapColumn(ref _amminutetagname, Columns.AMMINUTETAGNAME);
						objectMapper.MapColumn(ref _amminutetagvalue, Columns.AMMINUTETAGVALUE);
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
			// Only a zero key triggers generation, so a key set by hand or loaded from the
			// database is kept.
			if (this.amminutetagnum == 0)
			{
				// Each call with a zero key takes a fresh number from the AMMinuteTagNum sequence,
				// even if the object is never saved.
				this.amminutetagnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AMMinuteTagNum);
			}
		}

		/// <summary><para>Indicates whether this object's name uses standard sql sequence generation or the legacy 
		/// Meldanix generation.</para>
		/// <para>Returns false</para></summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// False means the legacy key path in SetMaxnumKey supplies the primary key.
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
			// Tag names may hold at most 30 characters and values at most 255.
			ColumnDefinition[] columnArray =
			{
				new ColumnDefinition(ColumnNames.AMMINUTETAGNUM, DataType.LongInteger) { Property = "_amminutetagnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 840 },
				new ColumnDefinition(ColumnNames.AMMINUTETAGNAME, DataType.StringFixedLength, 30) { Property = "_amminutetagname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.AMMINUTETAGVALUE, DataType.StringFixedLength, 255) { Property = "_amminutetagvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};
			// Only the primary key is indexed, so lookups by tag name scan the table.
			IndexDefinition[] indexArray =
			{
				new IndexDefinition("amminutetag1", new ColumnDefinition[] { columnArray[0] }, DbSpace.settings) { IsUnique = true }
			};
			// This table sits in the settings space, unlike the two meeting tables, which use the
			// dranerel space.
			return new TableDefinition(TableName, columnArray, indexArray, DbSpace.settings, typeof(amminutetag), "dranerel");
		}

		#endregion
	}
}
