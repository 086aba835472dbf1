using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  #region Class keytablechar

  [Serializable]
  [DoNotCreateTable( "This table is a record" )]
  public sealed class keytablechar : DataObject
  {
    #region Constructors


    public keytablechar()
    {
    }

    #endregion

    #region Private member variables
    // Data field variables
		private long _keywordnum;

		/// <summary>
		/// Starts at the shared default string so an unset value never reaches the mapper as null.
		/// </summary>
		private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;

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
		/// </summary>
    public string keyvaluechar
		{ 
			get
			{
				return _keyvaluechar;
			}
			set
			{
				// Change tracking here uses the string comparison made by setFieldIfDifferent; a
				// value differing only in case counts as a change or not depending on that
				// comparison.
				setFieldIfDifferent<string>( ref _keyvaluechar, value, "keyvaluechar" );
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
					_tableName = typeof( keytablechar ).Name;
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
					objectMapper.MapColumn( ref _keywordnum, Columns.KEYWORDNUM );
					objectMapper.MapColumn( ref _keyvaluechar, Columns.KEYVALUECHAR );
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
        public static readonly IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>( "keywordnum", _tableDef );

        public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>( "keyvaluechar", _tableDef );

        public static readonly AllColumns All = DatabaseColumn.Create
        (
					KEYWORDNUM,
					KEYVALUECHAR
        );
		}

    public static class ColumnNames
    {
      public const string KEYWORDNUM = "keywordnum";

      public const string KEYVALUECHAR = "keyvaluechar";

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
					"keywordnum"										//Column Name
				, DataType.Integer			//Column data type

				)
				{
					// Primary, and the unique index keytablechar1 also enforces one row per
					// keyword number.
					Property = "_keywordnum", IsPrimary = true
				},

				new ColumnDefinition
				(
					"keyvaluechar"										//Column Name
				, DataType.NCharVariable			//Column data type

     						,250										//Column Size
				)
				{
					Property = "_keyvaluechar", IsPrimary = false
				},

			};

			IndexDefinition[] indexes = new[] 
			{
				new IndexDefinition
				(
					"keytablechar1" , 
					//Index fields
					new[] { cols[0 /*keywordnum*/] } ,
					DbSpace.Index
				)
				{
					//Table constraints
					IsUnique = true,
				},

				new IndexDefinition
				(
					"keytablechar2" , 
					//Index fields
					new[] { cols[1 /*keyvaluechar*/] , cols[0 /*keywordnum*/] } ,
					DbSpace.Index
				)
				{

					// Unique on (value, number); since the number alone is already unique, this
					// index mainly serves lookups that start from the text value.
					IsUnique = true,
				},

			};


			return new TableDefinition
			(
				"keytablechar",
				cols,
				indexes,
				DbSpace.Data,
				typeof(keytablechar),
				"dranerel"
			);
		}



		#endregion
  }

	#endregion
}
