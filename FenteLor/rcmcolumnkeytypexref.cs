/************************
 * WARNING: This file is generated and any changes to it will be overwritten.
 */
using System;
using System.CodeDom.Compiler;

namespace FenteLor {
  /// <summary>
  /// Allowable operation on rcmcolumnkeytypexref.
  /// @hidden
  /// </summary>
  [System.Serializable]
  public sealed class rcmcolumnkeytypexref : Meldanix.Data.DataObject {
   #region Primary Key Implementation

    /// <summary>
    /// rcmcolumnkeytypexref Table Definition.
    /// </summary>
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

   #endregion
  #region Member Variables
		private long _userdefinednum;
		/// <summary>
		/// rcmcolumnname starts at the shared default rather than null and is 50 wide, the same
		/// width as rcmcolumnname in rcmcolumndisplayname.
		/// </summary>
		private string _rcmcolumnname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _keytypenum;
  #endregion

   /// <summary>
   /// Default constructor for the rcmcolumnkeytypexref data object.
   /// @hidden
   /// </summary>
   public rcmcolumnkeytypexref() {
   }

   #region Table Information
    /// <summary>
    /// Returns a reference to the table definition for this class.
    /// </summary>
    /// <returns>
    /// Reference to the table definition for this class.
    /// </returns>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
    {
        // This is the shared static definition, built once per type.
        return _tableDef;
    }

    /// <summary>
    /// Returns the physical table name.
    /// </summary>
    /// <returns>
    /// String that contains the name of the table.
    /// </returns>
    private static string _tableName;
    /// <summary>
    /// This relies on the class name matching the "rcmcolumnkeytypexref" literal.
    /// </summary>
    public static string TableName {
        get {
            // Lazy fill without a lock. Racing first calls assign the same value.
            if (_tableName == null)
            {
                 _tableName = typeof(rcmcolumnkeytypexref).Name;
            }
            return _tableName;
        }
    }
    #endregion

  /// <summary>
  /// Nested class containing constants for database columns used in the rcmcolumnkeytypexref data object.
  /// </summary>
  public static class Columns {
	  /// <summary>
	  /// Column objects depend on _tableDef already being built, so initTableDef must not reference
	  /// Columns.
	  /// </summary>
	  public static readonly Meldanix.Data.IntegerColumn USERDEFINEDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("userdefinednum", _tableDef);
	  public static readonly Meldanix.Data.CharColumn RCMCOLUMNNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmcolumnname", _tableDef);
	  public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);

     /// <summary>
     ///  Special Reference that represents ALL columns in the rcmcolumnkeytypexref data object.  
     /// <para> This column reference is used in the only the first positional argument of the DatabaseQueryColumns constructors ("one or more columns").
     /// Specifying this reference in the constructor will cause the query to use the "SELECT * FROM table" system and produce the best performance for queries of this type.
     /// Incorrect implementation of this special reference can result in serious performance problems if the SQL planner cannot properly handle this columns specifier.
     /// </para>
     /// </summary>
     public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
		 USERDEFINEDNUM
		,RCMCOLUMNNAME
		,KEYTYPENUM
	 });
  }

  /// <summary>
  /// Nested class containing constant names for database columns used in the rcmcolumnkeytypexref data object.
  /// </summary>
  public static class ColumnNames {
		/// <summary>
		/// These literals must match Columns and initTableDef.
		/// </summary>
		public const string USERDEFINEDNUM = "userdefinednum";
		public const string RCMCOLUMNNAME = "rcmcolumnname";
		public const string KEYTYPENUM = "keytypenum";
  }

  /// <summary>
  /// Property that provides access to the userdefinednum field of the DataObject.
  /// </summary>
		public long userdefinednum {
			get { return _userdefinednum; }

			set {
				base.setFieldIfDifferent(ref _userdefinednum, value, "userdefinednum");
			}
		}

  /// <summary>
  /// Property that provides access to the rcmcolumnname field of the DataObject.
  /// </summary>
		public string rcmcolumnname {
			get { return _rcmcolumnname; }

			set {
				base.setFieldIfDifferent(ref _rcmcolumnname, value, "rcmcolumnname");
			}
		}

  /// <summary>
  /// Property that provides access to the keytypenum field of the DataObject.
  /// </summary>
		public long keytypenum {
			get { return _keytypenum; }

			set {
				base.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
			}
		}
  #region Object Initializers
  /// <summary>
  /// Initializes the column definitions for the data object database mappings.  This method is marked
  /// as virtual and non-abstract to maintain backwards compatibility with older data objects that may
  /// not be regenerated as part of an upgrade process.
  /// </summary>
  /// <param name="builder">The database column builder instance populated by the method.</param>
  protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
		// All three fields are mapped by ref to their column constants.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref this._userdefinednum, Columns.USERDEFINEDNUM);
			objectMapper.MapColumn(ref this._rcmcolumnname, Columns.RCMCOLUMNNAME);
			objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
		});
  }

    /// <summary>
    /// Generate key data for columns in use. This method is used to populate the maxnum_key
    /// table as well as assign key values to instances of the data object.
    /// </summary>
    /// <param name="dataSourceName">A reference to the data source which is used for any database access.</param>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <summary>
    /// False, like the other tables here.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      get {
        return false;
      }
    }

  #endregion

    /// <summary>
    /// Initialize the table definition for the rcmcolumnkeytypexref data object.
    /// </summary>
    /// <returns></returns>
    internal static Meldanix.Data.TableDefinition initTableDef()
    {
        // There is no primary column and no key number, which matches the empty SetMaxnumKey.
        Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
            new Meldanix.Data.ColumnDefinition("userdefinednum", Meldanix.Data.DataType.Integer)
             { Property = "_userdefinednum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("rcmcolumnname", Meldanix.Data.DataType.Char, 50)
             { Property = "_rcmcolumnname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer)
             { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
 
        // With no indexes, duplicate rows are not prevented by this definition.
        Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {};

        return new Meldanix.Data.TableDefinition("rcmcolumnkeytypexref", columns, indexes, Meldanix.Data.DbSpace.DATA_TABLE, typeof(rcmcolumnkeytypexref), "dranerel");
    }

   
  }
}
