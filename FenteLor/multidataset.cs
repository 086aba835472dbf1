/*
 * Describes the row shape of the multidataset table: a multikeysetnum, a character value of up to
 * 250 characters, and the integer fields parentnum, dslevel and seqnum. The static initializer
 * builds _tableDef through initTableDef, and the nested Columns objects are then created against
 * it. InitializeColumns binds the five private fields to those columns by reference. No column is
 * marked primary, so uniqueness rests on the index over multikeysetnum.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
  #region Class multidataset

  [Serializable]
  [DoNotCreateTable( "This table is a record" )]
  public sealed class multidataset : DataObject
  {
    #region Constructors


    public multidataset()
    {
    }

    #endregion

    #region Private member variables
    // Data field variables
		private long _multikeysetnum;

		/// <summary>
		/// Starts at the shared default string constant, so keyvaluechar is not null on a new
		/// instance; the integer fields start at zero.
		/// </summary>
		private string _keyvaluechar = Common.Default.ONBASE_DEFAULT_STRING;

		private long _parentnum;

		private long _dslevel;

		private long _seqnum;
		private static String _tableName = null;
    #endregion

    #region Required Functions

    /// <summary>
    /// Returns the shared static definition that the base class uses for every instance.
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
    public long multikeysetnum
		{ 
			get
			{
				return _multikeysetnum;
			}
			set
			{
				setFieldIfDifferent<long>( ref _multikeysetnum, value, "multikeysetnum" );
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
    public long parentnum
		{ 
			get
			{
				return _parentnum;
			}
			set
			{
				// Like the other setters, this passes the column name as a string to
				// setFieldIfDifferent; it has to match the name in Columns and initTableDef.
				setFieldIfDifferent<long>( ref _parentnum, value, "parentnum" );
			} 
		}

		/// <summary>
		/// Database field accessor
		/// </summary>
    public long dslevel
		{ 
			get
			{
				return _dslevel;
			}
			set
			{
				setFieldIfDifferent<long>( ref _dslevel, value, "dslevel" );
			} 
		}

		/// <summary>
		/// Database field accessor
		/// </summary>
    public long seqnum
		{ 
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent<long>( ref _seqnum, value, "seqnum" );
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
					// Yields "multidataset", the same text passed as the table name in
					// initTableDef, and is cached after the first read.
					_tableName = typeof( multidataset ).Name;
				}
				return _tableName; 
			}
		}

    #endregion

    #region Abstract DataObject overrides


    protected override void InitializeColumns( DatabaseColumnBuilder builder )
    {
			// Field order here follows Columns.All. A new column needs a field, a property, a
			// Columns entry, a ColumnNames constant, a ColumnDefinition and a MapColumn line, all
			// kept in step.
			builder.SetMapAction
			(
        delegate ( IDataObjectMapper objectMapper )
        {
					objectMapper.MapColumn( ref _multikeysetnum, Columns.MULTIKEYSETNUM );
					objectMapper.MapColumn( ref _keyvaluechar, Columns.KEYVALUECHAR );
					objectMapper.MapColumn( ref _parentnum, Columns.PARENTNUM );
					objectMapper.MapColumn( ref _dslevel, Columns.DSLEVEL );
					objectMapper.MapColumn( ref _seqnum, Columns.SEQNUM );
        }
			);
    }


    /// <summary>
    /// Empty override; with UseNonStandardKeyGeneration returning false, this type supplies no key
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
		/// Created against _tableDef on first use of Columns, so initTableDef must not read these
		/// fields, or they would be built while _tableDef is still null.
		/// </summary>
		public static class Columns
		{
        public static readonly IntegerColumn MULTIKEYSETNUM = DatabaseColumn.Create<IntegerColumn>( "multikeysetnum", _tableDef );

        public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>( "keyvaluechar", _tableDef );

        public static readonly IntegerColumn PARENTNUM = DatabaseColumn.Create<IntegerColumn>( "parentnum", _tableDef );

        public static readonly IntegerColumn DSLEVEL = DatabaseColumn.Create<IntegerColumn>( "dslevel", _tableDef );

        public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>( "seqnum", _tableDef );

        public static readonly AllColumns All = DatabaseColumn.Create
        (
					MULTIKEYSETNUM,
					KEYVALUECHAR,
					PARENTNUM,
					DSLEVEL,
					SEQNUM
        );
		}

    /// <summary>
    /// Constant copies of the column names for places that need compile-time strings; they must
    /// match the names used in Columns.
    /// </summary>
    public static class ColumnNames
    {
      public const string MULTIKEYSETNUM = "multikeysetnum";

      public const string KEYVALUECHAR = "keyvaluechar";

      public const string PARENTNUM = "parentnum";

      public const string DSLEVEL = "dslevel";

      public const string SEQNUM = "seqnum";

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
					"multikeysetnum"										//Column Name
				, DataType.Integer			//Column data type

				)
				{
					// No column here is primary, so row identity comes only from the unique index
					// on multikeysetnum below.
					Property = "_multikeysetnum", IsPrimary = false
				},

				new ColumnDefinition
				(
					"keyvaluechar"										//Column Name
				, DataType.NCharVariable			//Column data type

     						,250										//Column Size
				)
				{
					// Holds up to 250 characters of the national-character variable type.
					Property = "_keyvaluechar", IsPrimary = false
				},

				new ColumnDefinition
				(
					"parentnum"										//Column Name
				, DataType.Integer			//Column data type

				)
				{
					// parentnum, dslevel and seqnum are plain integers with no constraint beyond
					// parentnum leading the non-unique Amultidataset index.
					Property = "_parentnum", IsPrimary = false
				},

				new ColumnDefinition
				(
					"dslevel"										//Column Name
				, DataType.Integer			//Column data type

				)
				{
					Property = "_dslevel", IsPrimary = false
				},

				new ColumnDefinition
				(
					"seqnum"										//Column Name
				, DataType.Integer			//Column data type

				)
				{
					Property = "_seqnum", IsPrimary = false
				},

			};

			// Index fields refer to cols by zero-based position: cols[2] is parentnum and cols[1]
			// is keyvaluechar, so inserting a column before them would shift these references.
			IndexDefinition[] indexes = new[] 
			{
				new IndexDefinition
				(
					"Amultidataset" , 
					//Index fields
					new[] { cols[2 /*parentnum*/] , cols[1 /*keyvaluechar*/] } ,
					DbSpace.Index
				),

				new IndexDefinition
				(
					"multidataset_2" , 
					//Index fields
					new[] { cols[0 /*multikeysetnum*/] } ,
					DbSpace.Index
				)
				{

					// Only multikeysetnum must be unique. Amultidataset is not unique, so two rows
					// with parentnum 5 and the same keyvaluechar can both exist.
					IsUnique = true,
				},

			};


			// Rows are placed in DbSpace.Data and both indexes in DbSpace.Index.
			return new TableDefinition
			(
				"multidataset",
				cols,
				indexes,
				DbSpace.Data,
				typeof(multidataset),
				"dranerel"
			);
		}


		#endregion
  }

	#endregion
}
