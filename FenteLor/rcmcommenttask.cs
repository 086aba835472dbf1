/************************
 * WARNING: This file is generated and any changes to it will be overwritten.
 */
using System;
using System.CodeDom.Compiler;

namespace FenteLor {
  /// <summary>
  /// Allowable operation on rcmcommenttask.
  /// @hidden
  /// </summary>
  [System.Serializable]
  public sealed class rcmcommenttask : Meldanix.Data.DataObject {
   #region Primary Key Implementation

    /// <summary>
    /// rcmcommenttask Table Definition.
    /// </summary>
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

   #endregion
  #region Member Variables
		private long _schedtasknum;
		/// <summary>
		/// tpsuse starts at the shared default rather than null and is 255 wide in initTableDef.
		/// </summary>
		private string _tpsuse = Common.Default.ONBASE_DEFAULT_STRING;
  #endregion

   /// <summary>
   /// Default constructor for the rcmcommenttask data object.
   /// @hidden
   /// </summary>
   public rcmcommenttask() {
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
    /// This relies on the class name matching the "rcmcommenttask" literal.
    /// </summary>
    public static string TableName {
        get {
            // Lazy fill without a lock. Racing first calls assign the same value.
            if (_tableName == null)
            {
                 _tableName = typeof(rcmcommenttask).Name;
            }
            return _tableName;
        }
    }
    #endregion

  /// <summary>
  /// Nested class containing constants for database columns used in the rcmcommenttask data object.
  /// </summary>
  public static class Columns {
	  /// <summary>
	  /// Columns reads _tableDef during static initialization, so initTableDef must not reference
	  /// Columns.
	  /// </summary>
	  public static readonly Meldanix.Data.IntegerColumn SCHEDTASKNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("schedtasknum", _tableDef);
	  public static readonly Meldanix.Data.CharColumn TPSUSE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("tpsuse", _tableDef);

     /// <summary>
     ///  Special Reference that represents ALL columns in the rcmcommenttask data object.  
     /// <para> This column reference is used in the only the first positional argument of the DatabaseQueryColumns constructors ("one or more columns").
     /// Specifying this reference in the constructor will cause the query to use the "SELECT * FROM table" system and produce the best performance for queries of this type.
     /// Incorrect implementation of this special reference can result in serious performance problems if the SQL planner cannot properly handle this columns specifier.
     /// </para>
     /// </summary>
     public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
		 SCHEDTASKNUM
		,TPSUSE
	 });
  }

  /// <summary>
  /// Nested class containing constant names for database columns used in the rcmcommenttask data object.
  /// </summary>
  public static class ColumnNames {
		/// <summary>
		/// These must match Columns and initTableDef exactly.
		/// </summary>
		public const string SCHEDTASKNUM = "schedtasknum";
		public const string TPSUSE = "tpsuse";
  }

  /// <summary>
  /// Property that provides access to the schedtasknum field of the DataObject.
  /// </summary>
		public long schedtasknum {
			get { return _schedtasknum; }

			set {
				base.setFieldIfDifferent(ref _schedtasknum, value, "schedtasknum");
			}
		}

  /// <summary>
  /// Property that provides access to the tpsuse field of the DataObject.
  /// </summary>
		public string tpsuse {
			get { return _tpsuse; }

			set {
				base.setFieldIfDifferent(ref _tpsuse, value, "tpsuse");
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
		// Both fields are mapped by ref to their column constants.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref this._schedtasknum, Columns.SCHEDTASKNUM);
			objectMapper.MapColumn(ref this._tpsuse, Columns.TPSUSE);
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
    /// Initialize the table definition for the rcmcommenttask data object.
    /// </summary>
    /// <returns></returns>
    internal static Meldanix.Data.TableDefinition initTableDef()
    {
        // schedtasknum is primary but has MaxNumKey 0, and SetMaxnumKey is empty. The caller must
        // set it, because nothing in this class assigns a key.
        Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
            new Meldanix.Data.ColumnDefinition("schedtasknum", Meldanix.Data.DataType.Integer)
             { Property = "_schedtasknum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("tpsuse", Meldanix.Data.DataType.Char, 255)
             { Property = "_tpsuse", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
 
        // There are no index definitions, not even on the primary column.
        Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {};

        // The table uses DATA_TABLE space.
        return new Meldanix.Data.TableDefinition("rcmcommenttask", columns, indexes, Meldanix.Data.DbSpace.DATA_TABLE, typeof(rcmcommenttask), "dranerel");
    }

   
  }
}
