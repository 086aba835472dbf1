using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  #region Class keyxitemchar

  /// <summary>
  /// Character key values or key values of type char
  /// </summary>
  [Serializable]
  [DoNotCreateTable( "This table is a record" )]
  public sealed class keyxitemchar : DataObject
  {
    #region Constructors


    public keyxitemchar()
    {
    }

    #endregion

    #region Private member variables
    // Data field variables
    private long _itemnum;

		/// <summary>
		/// A number pointing to a keyword row, not the text itself, despite the property summary.
		/// </summary>
		private long _keywordnum;

		private long _keysetnum;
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
				// Item, keyword and keyset are stored as plain numbers; nothing here checks that
				// the referenced rows exist.
				setFieldIfDifferent<long>( ref _itemnum, value, "itemnum" );
			} 
		}

		/// <summary>
		/// Database field accessor
		/// Keyword value
		/// </summary>
    public long keywordnum
		{ 
			get
			{
				return _keywordnum;
			}
			set
			{
				setFieldIfDifferent<long>( ref _keywordnum, value, "keywordnum" );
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
				if( _tableName == null )
				{
					_tableName = typeof( keyxitemchar ).Name;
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
					objectMapper.MapColumn( ref _itemnum, Columns.ITEMNUM );
					objectMapper.MapColumn( ref _keywordnum, Columns.KEYWORDNUM );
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
        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>( "itemnum", _tableDef );

        public static readonly IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>( "keywordnum", _tableDef );

        public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>( "keysetnum", _tableDef );

        public static readonly AllColumns All = DatabaseColumn.Create
        (
					ITEMNUM,
					KEYWORDNUM,
					KEYSETNUM
        );
		}

    public static class ColumnNames
    {
      public const string ITEMNUM = "itemnum";

      public const string KEYWORDNUM = "keywordnum";

      public const string KEYSETNUM = "keysetnum";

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
					// Marked primary, yet the indexes are not unique, so an item may be linked to
					// several keywords.
					Property = "_itemnum", IsPrimary = true
				},

				new ColumnDefinition
				(
					"keywordnum"										//Column Name
				, DataType.Integer			//Column data type

				)
				{
					Property = "_keywordnum", IsPrimary = false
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

			// Both indexes go to the temporary index area to match the table's temporary data area
			// below.
			IndexDefinition[] indexes = new[] 
			{
				new IndexDefinition
				(
					"keyxitemchar1" , 
					//Index fields
					new[] { cols[0 /*itemnum*/] , cols[1 /*keywordnum*/] } ,
					DbSpace.TempIndex
				),

				new IndexDefinition
				(
					"keyxitemchar2" , 
					//Index fields
					new[] { cols[1 /*keywordnum*/] , cols[0 /*itemnum*/] } ,
					DbSpace.TempIndex
				),

			};


			return new TableDefinition
			(
				"keyxitemchar",
				cols,
				indexes,
				DbSpace.Temp,
				typeof(keyxitemchar),
				"dranerel"
			);
		}


		#endregion
  }

	#endregion
}
