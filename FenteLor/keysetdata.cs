using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  #region Class keysetdata

  [Serializable]
  [DoNotCreateTable( "This table is a record" )]
  public sealed class keysetdata : DataObject
  {
    #region Constructors


    public keysetdata()
    {
    }

    #endregion

    #region Private member variables
    // Data field variables
    private long _keysetnum;
		/// <summary>
		/// Holds the lazily computed table name shared by all instances.
		/// </summary>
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
					// Derived from the class name, which is expected to match the table name given
					// in initTableDef.
					_tableName = typeof( keysetdata ).Name;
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
					// The only mapped field; a keyset row carries nothing but its number.
					objectMapper.MapColumn( ref _keysetnum, Columns.KEYSETNUM );
        }
			);
    }


    /// <summary>
    /// Left empty along with UseNonStandardKeyGeneration returning false, so keys follow the
    /// standard path.
    /// </summary>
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
        public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>( "keysetnum", _tableDef );

        public static readonly AllColumns All = DatabaseColumn.Create
        (
					KEYSETNUM
        );
		}

    public static class ColumnNames
    {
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
					"keysetnum"										//Column Name
				, DataType.Integer			//Column data type

				)
				{
					// Primary and also covered by a unique index, so each keyset number occurs
					// once.
					Property = "_keysetnum", IsPrimary = true
				},

			};

			IndexDefinition[] indexes = new[] 
			{
				new IndexDefinition
				(
					"keysetdata_2" , 
					//Index fields
					new[] { cols[0 /*keysetnum*/] } ,
					DbSpace.Index
				)
				{
					IsUnique = true,
				},

			};


			return new TableDefinition
			(
				"keysetdata",
				cols,
				indexes,
				DbSpace.Data,
				typeof(keysetdata),
				"dranerel"
			);
		}


		#endregion
  }

	#endregion
}
