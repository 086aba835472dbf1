/*
 * Describes the row shape of the keytablecharcs table for the Meldanix data layer: a keyword
 * number with two variable-length character values. The static initializer builds _tableDef once
 * through initTableDef. GetTableDefinition hands that definition to the base DataObject, and the
 * nested Columns objects are created against it. InitializeColumns binds the three private fields
 * to those columns, and the property setters send every change through setFieldIfDifferent.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  #region Class keytablecharcs

  [Serializable]
  [DoNotCreateTable( "This table is a record" )]
  public sealed class keytablecharcs : DataObject
  {
    #region Constructors


    public keytablecharcs()
    {
    }

    #endregion

    #region Private member variables
    // Data field variables
		private long _keywordnum;

		/// <summary>
		/// Both string fields start at the shared default string constant rather than null, so a
		/// new instance holds that value until it is assigned or mapped.
		/// </summary>
		private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;

		private string _keyvaluecharcs = Common.Default.ONBASE_DEFAULT_STRING;

		private static String _tableName = null;
    #endregion

    #region Required Functions

    /// <summary>
    /// Returns the single static definition shared by every instance, so a change in initTableDef
    /// affects all objects of this type.
    /// </summary>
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
				// Each setter passes the field by reference along with the column name as a
				// string; that name must match the one used in Columns and initTableDef.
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
				setFieldIfDifferent<string>( ref _keyvaluechar, value, "keyvaluechar" );
			} 
		}

		/// <summary>
		/// Database field accessor
		/// </summary>
    public string keyvaluecharcs
		{ 
			get
			{
				return _keyvaluecharcs;
			}
			set
			{
				setFieldIfDifferent<string>( ref _keyvaluecharcs, value, "keyvaluecharcs" );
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
				// Caches the type name, which equals the table name string given to
				// TableDefinition; renaming the class without updating that string would make the
				// two differ. Concurrent first reads each store the same string.
				if( _tableName == null )
				{
					_tableName = typeof( keytablecharcs ).Name;
				}
				return _tableName; 
			}
		}

    #endregion

    #region Abstract DataObject overrides


    protected override void InitializeColumns( DatabaseColumnBuilder builder )
    {
			// The delegate binds each private field by reference to its column object, in the same
			// order as Columns.All, so a column added to initTableDef also needs a MapColumn line
			// here.
			builder.SetMapAction
			(
        delegate ( IDataObjectMapper objectMapper )
        {
					objectMapper.MapColumn( ref _keywordnum, Columns.KEYWORDNUM );
					objectMapper.MapColumn( ref _keyvaluechar, Columns.KEYVALUECHAR );
					objectMapper.MapColumn( ref _keyvaluecharcs, Columns.KEYVALUECHARCS );
        }
			);
    }


    /// <summary>
    /// Left empty, and UseNonStandardKeyGeneration returns false, so this type contributes no key
    /// logic of its own.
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

		/// <summary>
		/// These fields read the outer _tableDef when Columns is first touched, so initTableDef
		/// must not refer to Columns; doing so would run this initializer while _tableDef is still
		/// null.
		/// </summary>
		public static class Columns
		{
        public static readonly IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>( "keywordnum", _tableDef );

        public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>( "keyvaluechar", _tableDef );

        public static readonly CharColumn KEYVALUECHARCS = DatabaseColumn.Create<CharColumn>( "keyvaluecharcs", _tableDef );

        public static readonly AllColumns All = DatabaseColumn.Create
        (
					KEYWORDNUM,
					KEYVALUECHAR,
					KEYVALUECHARCS
        );
		}

    /// <summary>
    /// Plain constant copies of the column names for places that need compile-time strings; they
    /// must stay equal to the names in Columns and initTableDef.
    /// </summary>
    public static class ColumnNames
    {
      public const string KEYWORDNUM = "keywordnum";

      public const string KEYVALUECHAR = "keyvaluechar";

      public const string KEYVALUECHARCS = "keyvaluecharcs";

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
					// keywordnum is the primary key and, through keytablecharcs1, also has its own
					// unique index.
					Property = "_keywordnum", IsPrimary = true
				},

				new ColumnDefinition
				(
					"keyvaluechar"										//Column Name
				, DataType.NCharVariable			//Column data type

     						,250										//Column Size
				)
				{
					// Both character columns hold up to 250 characters of the national-character
					// variable type.
					Property = "_keyvaluechar", IsPrimary = false
				},

				new ColumnDefinition
				(
					"keyvaluecharcs"										//Column Name
				, DataType.NCharVariable			//Column data type

     						,250										//Column Size
				)
				{
					// keyvaluecharcs is stored and mapped but appears in neither index below.
					Property = "_keyvaluecharcs", IsPrimary = false
				},

			};

			// Index fields refer to cols by position: cols[0] is keywordnum and cols[1] is
			// keyvaluechar, so reordering the column array repoints the indexes.
			IndexDefinition[] indexes = new[] 
			{
				new IndexDefinition
				(
					"keytablecharcs1" , 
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
					"keytablecharcs2" , 
					//Index fields
					new[] { cols[1 /*keyvaluechar*/] , cols[0 /*keywordnum*/] } ,
					DbSpace.Index
				)
				{

					// Because keywordnum alone is unique, any pair containing it is unique too;
					// leading with keyvaluechar lets this index serve lookups by value, such as
					// finding the keyword number stored for a given text.
					IsUnique = true,
				},

			};


			// Rows go in DbSpace.Data while both indexes above sit in DbSpace.Index.
			return new TableDefinition
			(
				"keytablecharcs",
				cols,
				indexes,
				DbSpace.Data,
				typeof(keytablecharcs),
				"dranerel"
			);
		}



		#endregion
  }

	#endregion
}
