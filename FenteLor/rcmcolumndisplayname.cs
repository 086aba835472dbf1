/************************
 * WARNING: This file is generated and any changes to it will be overwritten.
 */
using System;
using System.CodeDom.Compiler;

namespace FenteLor {
  /// <summary>
  /// Allowable operation on rcmcolumndisplayname.
  /// @hidden
  /// </summary>
  [System.Serializable]
  public sealed class rcmcolumndisplayname : Meldanix.Data.DataObject {
   #region Primary Key Implementation

    /// <summary>
    /// rcmcolumndisplayname Table Definition.
    /// </summary>
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

   #endregion
  #region Member Variables
		private long _interfacenum;
		private long _userdefinednum;
		/// <summary>
		/// Both string fields start at the shared default rather than null. Each column is 50 wide
		/// in initTableDef.
		/// </summary>
		private string _rcmcolumnname = Common.Default.ONBASE_DEFAULT_STRING;
		private string _rcmdisplayname = Common.Default.ONBASE_DEFAULT_STRING;
  #endregion

   /// <summary>
   /// Default constructor for the rcmcolumndisplayname data object.
   /// @hidden
   /// </summary>
   public rcmcolumndisplayname() {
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
    /// This relies on the class name matching the "rcmcolumndisplayname" literal in initTableDef.
    /// </summary>
    public static string TableName {
        get {
            // Lazy fill without a lock. Racing first calls assign the same value.
            if (_tableName == null)
            {
                 _tableName = typeof(rcmcolumndisplayname).Name;
            }
            return _tableName;
        }
    }
    #endregion

  /// <summary>
  /// Nested class containing constants for database columns used in the rcmcolumndisplayname data object.
  /// </summary>
  public static class Columns {
	  /// <summary>
	  /// Column objects read _tableDef while Columns initializes, so initTableDef must not use
	  /// Columns.
	  /// </summary>
	  public static readonly Meldanix.Data.IntegerColumn INTERFACENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("interfacenum", _tableDef);
	  public static readonly Meldanix.Data.IntegerColumn USERDEFINEDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("userdefinednum", _tableDef);
	  public static readonly Meldanix.Data.CharColumn RCMCOLUMNNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmcolumnname", _tableDef);
	  public static readonly Meldanix.Data.CharColumn RCMDISPLAYNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmdisplayname", _tableDef);

     /// <summary>
     ///  Special Reference that represents ALL columns in the rcmcolumndisplayname data object.  
     /// <para> This column reference is used in the only the first positional argument of the DatabaseQueryColumns constructors ("one or more columns").
     /// Specifying this reference in the constructor will cause the query to use the "SELECT * FROM table" system and produce the best performance for queries of this type.
     /// Incorrect implementation of this special reference can result in serious performance problems if the SQL planner cannot properly handle this columns specifier.
     /// </para>
     /// </summary>
     public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
		 INTERFACENUM
		,USERDEFINEDNUM
		,RCMCOLUMNNAME
		,RCMDISPLAYNAME
	 });
  }

  /// <summary>
  /// Nested class containing constant names for database columns used in the rcmcolumndisplayname data object.
  /// </summary>
  public static class ColumnNames {
		/// <summary>
		/// These must stay in step with Columns and initTableDef. Each name appears in three
		/// places.
		/// </summary>
		public const string INTERFACENUM = "interfacenum";
		public const string USERDEFINEDNUM = "userdefinednum";
		public const string RCMCOLUMNNAME = "rcmcolumnname";
		public const string RCMDISPLAYNAME = "rcmdisplayname";
  }

  /// <summary>
  /// Property that provides access to the interfacenum field of the DataObject.
  /// </summary>
		public long interfacenum {
			get { return _interfacenum; }

			set {
				// The column name is a literal and must match the mapped column.
				base.setFieldIfDifferent(ref _interfacenum, value, "interfacenum");
			}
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
  /// Property that provides access to the rcmdisplayname field of the DataObject.
  /// </summary>
		public string rcmdisplayname {
			get { return _rcmdisplayname; }

			set {
				base.setFieldIfDifferent(ref _rcmdisplayname, value, "rcmdisplayname");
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
		// All four fields are mapped. A field dropped from this list would not move between the
		// object and the row.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref this._interfacenum, Columns.INTERFACENUM);
			objectMapper.MapColumn(ref this._userdefinednum, Columns.USERDEFINEDNUM);
			objectMapper.MapColumn(ref this._rcmcolumnname, Columns.RCMCOLUMNNAME);
			objectMapper.MapColumn(ref this._rcmdisplayname, Columns.RCMDISPLAYNAME);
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
    /// Initialize the table definition for the rcmcolumndisplayname data object.
    /// </summary>
    /// <returns></returns>
    internal static Meldanix.Data.TableDefinition initTableDef()
    {
        // No column is primary and none has a key number, which matches the empty SetMaxnumKey: no
        // key is ever generated for this table.
        Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
            new Meldanix.Data.ColumnDefinition("interfacenum", Meldanix.Data.DataType.Integer)
             { Property = "_interfacenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("userdefinednum", Meldanix.Data.DataType.Integer)
             { Property = "_userdefinednum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("rcmcolumnname", Meldanix.Data.DataType.Char, 50)
             { Property = "_rcmcolumnname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("rcmdisplayname", Meldanix.Data.DataType.Char, 50)
             { Property = "_rcmdisplayname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};
 
        // There are no indexes, so nothing here rejects duplicate rows or speeds lookups on these
        // columns.
        Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {};

        // The table uses DATA_TABLE space.
        return new Meldanix.Data.TableDefinition("rcmcolumndisplayname", columns, indexes, Meldanix.Data.DbSpace.DATA_TABLE, typeof(rcmcolumndisplayname), "dranerel");
    }

   
  }
}
