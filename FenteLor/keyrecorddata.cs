using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  #region Class keyrecorddata

  [Serializable]
  [DoNotCreateTable( "This table is a record" )]
  public sealed class keyrecorddata : DataObject
  {
    #region Constructors


    public keyrecorddata()
    {
    }

    #endregion

    #region Private member variables
    // Data field variables
    private long _itemnum;

		/// <summary>
		/// Item and record numbers together form the unique pair enforced by the index below.
		/// </summary>
		private long _recordnum;
		private static String _tableName = null;
    #endregion

    #region Required Functions

    protected internal override TableDefinition GetTableDefinition()
    {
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
				setFieldIfDifferent<long>( ref _itemnum, value, "itemnum" );
			} 
		}

		/// <summary>
		/// Database field accessor
		/// Record number assigned to unique key values
		/// </summary>
    public long recordnum
		{ 
			get
			{
				return _recordnum;
			}
			set
			{
				setFieldIfDifferent<long>( ref _recordnum, value, "recordnum" );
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
				// Filled on first read from the type name; two threads racing here both store the
				// same string.
				if( _tableName == null )
				{
					_tableName = typeof( keyrecorddata ).Name;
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
					// The mapping order follows the column definitions; a new column needs a line
					// here as well as in Columns and initTableDef.
					objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
					objectMapper.MapColumn( ref _recordnum, Columns.RECORDNUM );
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
        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );

        public static readonly IntegerColumn RECORDNUM = DatabaseColumn.Create<IntegerColumn>( "recordnum", _tableDef );

        public static readonly AllColumns All = DatabaseColumn.Create
        (
					ITEMNUM,
					RECORDNUM
        );
		}

    public static class ColumnNames
    {
      public const string ITEMNUM = "itemnum";

      public const string RECORDNUM = "recordnum";

    }

    #endregion

		#region TableDefinition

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
					// Neither column is primary, so an item can appear many times, once per
					// distinct record number.
					Property = "_itemnum", IsPrimary = false
				},

				new ColumnDefinition
				(
					"recordnum"										//Column Name
				, DataType.Integer			//Column data type

				)
				{
					Property = "_recordnum", IsPrimary = false
				},

			};

			IndexDefinition[] indexes = new[] 
			{
				new IndexDefinition
				(
					"keyrecorddata_2" , 
					//Index fields
					new[] { cols[0 /*itemnum*/] , cols[1 /*recordnum*/] } ,
					DbSpace.Index
				)
				{

					// Unique on (itemnum, recordnum): the same record number may repeat across
					// items but not within one item.
					IsUnique = true,
				},

			};


			return new TableDefinition
			(
				"keyrecorddata",
				cols,
				indexes,
				DbSpace.Data,
				typeof(keyrecorddata),
				"dranerel"
			);
		}


		#endregion
  }

	#endregion
}
