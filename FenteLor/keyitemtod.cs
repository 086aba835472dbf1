using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  #region Class keyitemtod

  /// <summary>
  /// Key item values of type date/time
  /// </summary>
  [Serializable]
  [DoNotCreateTable( "This table is a record" )]
  public sealed class keyitemtod : DataObject
  {
    #region Constructors


    public keyitemtod()
    {
    }

    #endregion

    #region Private member variables
    // Data field variables
    private long _itemnum;

		/// <summary>
		/// Starts at the shared default date/time rather than DateTime.MinValue, so an unset row
		/// still holds the value the rest of the schema treats as default.
		/// </summary>
		private DateTime _keyvaluetod = Common.Default.ONBASE_DEFAULT_DATETIME;

		private long _keysetnum;
		private static String _tableName = null;
    #endregion

    #region Required Functions

    protected internal override TableDefinition GetTableDefinition()
    {
      // Returns the single static definition built once per type, so every instance shares the
      // same table metadata.
      return _tableDef;
    }

    #endregion

    #region Field properties

		/// <summary>
		/// Database field accessor
		/// Item number
		/// </summary>
    public long itemnum
		{ 
			get
			{
				return _itemnum;
			}
			set
			{
				// Assigns and records the change under the column name only when the value
				// differs, so setting the same number again leaves the object unchanged.
				setFieldIfDifferent<long>( ref _itemnum, value, "itemnum" );
			} 
		}

		/// <summary>
		/// Database field accessor
		/// Value of key type TOD
		/// </summary>
    public DateTime keyvaluetod
		{ 
			get
			{
				return _keyvaluetod;
			}
			set
			{
				setFieldIfDifferent<DateTime>( ref _keyvaluetod, value, "keyvaluetod" );
			} 
		}

		/// <summary>
		/// Database field accessor
		/// Key set number
		/// </summary>
    public long keysetnum
		{ 
			get
			{
				return _keysetnum;
			}
			set
			{
				setFieldIfDifferent<long>( ref _keysetnum, value, "keysetnum" );
			} 
		}
		#endregion

		#region Table name property 

		/// <summary>
		/// Gets the table name for the dataObject.
		/// </summary>
		public static String TableName
		{ 
			get 
			{
				// Built lazily from the type name, so renaming the class changes the name reported
				// here while the definition below keeps "keyitemtod".
				if( _tableName == null )
				{
					_tableName = typeof( keyitemtod ).Name;
				}
				return _tableName; 
			}
		}

    #endregion

    #region Abstract DataObject overrides


    protected override void InitializeColumns( DatabaseColumnBuilder builder )
    {
			builder.SetMapAction
			(
        delegate ( IDataObjectMapper objectMapper )
        {
					// Each field is bound by reference to its column; the three calls must match
					// the three column definitions or a field will not load or save.
					objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
					objectMapper.MapColumn( ref _keyvaluetod, Columns.KEYVALUETOD );
					objectMapper.MapColumn( ref _keysetnum, Columns.KEYSETNUM );
        }
			);
    }


    public override void SetMaxnumKey( string dataSourceName )
    {
    }


    public override bool UseNonStandardKeyGeneration
    {
      get
      {
        return false;
      }
    }
    #endregion

    #region Static class containing column name/DatabaseColumn pairs

		public static class Columns
		{
        /// <summary>
        /// These static fields read _tableDef when the nested class is initialised, which happens
        /// after the outer static initialiser has already set it.
        /// </summary>
        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );

        public static readonly DateTimeColumn KEYVALUETOD = DatabaseColumn.Create<DateTimeColumn>( "keyvaluetod", _tableDef );

        public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>( "keysetnum", _tableDef );

        public static readonly AllColumns All = DatabaseColumn.Create
        (
					ITEMNUM,
					KEYVALUETOD,
					KEYSETNUM
        );
		}

    public static class ColumnNames
    {
      public const string ITEMNUM = "itemnum";

      public const string KEYVALUETOD = "keyvaluetod";

      public const string KEYSETNUM = "keysetnum";

    }

    #endregion

		#region TableDefinition

		/// <summary>
		/// Marked non-serialized so the definition is rebuilt per process and never travels with a
		/// serialized record.
		/// </summary>
		[NonSerialized]
		//This is the central definition of the table in the database. It defines the name of the table, whether the Primary
		//key is a seed or Identity, if there are unique columns, etc.
		private static TableDefinition _tableDef = initTableDef();

		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = new ColumnDefinition[]
			{
				new ColumnDefinition
				(
					"itemnum"										//Column Name
				, DataType.Integer			//Column data type

				)
				{
					// Only itemnum is flagged primary, but none of the indexes below is unique, so
					// duplicate itemnum rows are not blocked by this definition.
					Property = "_itemnum", IsPrimary = true
				},

				new ColumnDefinition
				(
					"keyvaluetod"										//Column Name
				, DataType.DateTime			//Column data type

				)
				{
					Property = "_keyvaluetod", IsPrimary = false
				},

				new ColumnDefinition
				(
					"keysetnum"										//Column Name
				, DataType.Integer			//Column data type

				)
				{
					Property = "_keysetnum", IsPrimary = false
				},

			};

			// The two indexes hold the same pair in opposite orders, so lookups by item and
			// lookups by date value both start on a leading column.
			IndexDefinition[] indexes = new[] 
			{
				new IndexDefinition
				(
					"keyitemtod1" , 
					//Index fields
					new[] { cols[0 /*itemnum*/] , cols[1 /*keyvaluetod*/] } ,
					DbSpace.Index
				),

				new IndexDefinition
				(
					"keyitemtod2" , 
					//Index fields
					new[] { cols[1 /*keyvaluetod*/] , cols[0 /*itemnum*/] } ,
					DbSpace.Index
				),

			};


			return new TableDefinition
			(
				"keyitemtod",
				cols,
				indexes,
				DbSpace.Data,
				typeof(keyitemtod),
				"dranerel"
			);
		}


		#endregion
  }

	#endregion
}
