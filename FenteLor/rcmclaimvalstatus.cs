/************************
 * WARNING: This file is generated and any changes to it will be overwritten.
 */
using System;
using System.CodeDom.Compiler;

namespace FenteLor {
  /// <summary>
  /// Allowable operation on rcmclaimvalstatus.
  /// @hidden
  /// </summary>
  [System.Serializable]
  public sealed class rcmclaimvalstatus : Meldanix.Data.DataObject {
   #region Primary Key Implementation

    /// <summary>
    /// rcmclaimvalstatus Table Definition.
    /// </summary>
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

   #endregion
  #region Member Variables
		private long _batchnum;
		private long _rcmeobchecknum;
		private long _rcmclaimnum;
		private long _rcmvalstatnum;
		private long _rcmgrdcolenum;
		/// <summary>
		/// The string field starts at the shared library default rather than null, so a new,
		/// unloaded object holds that default in rcmerrormsg.
		/// </summary>
		private string _rcmerrormsg = Common.Default.ONBASE_DEFAULT_STRING;
  #endregion

   /// <summary>
   /// Default constructor for the rcmclaimvalstatus data object.
   /// @hidden
   /// </summary>
   public rcmclaimvalstatus() {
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
        // Every instance returns the same static definition, built once when the type is first
        // used.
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
    /// The name comes from the class name, so it equals the "rcmclaimvalstatus" literal passed to
    /// TableDefinition only while the class keeps that name. If the class is renamed, update the
    /// literal too.
    /// </summary>
    public static string TableName {
        get {
            // Lazy fill without a lock. Concurrent first calls can both assign, but they write the
            // same value, so the result is unchanged.
            if (_tableName == null)
            {
                 _tableName = typeof(rcmclaimvalstatus).Name;
            }
            return _tableName;
        }
    }
    #endregion

  /// <summary>
  /// Nested class containing constants for database columns used in the rcmclaimvalstatus data object.
  /// </summary>
  public static class Columns {
	  /// <summary>
	  /// Each column object reads _tableDef while Columns initializes. initTableDef must therefore
	  /// never touch Columns: the cycle would make Columns see a null _tableDef.
	  /// </summary>
	  public static readonly Meldanix.Data.IntegerColumn BATCHNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchnum", _tableDef);
	  public static readonly Meldanix.Data.IntegerColumn RCMEOBCHECKNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmeobchecknum", _tableDef);
	  public static readonly Meldanix.Data.IntegerColumn RCMCLAIMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmclaimnum", _tableDef);
	  public static readonly Meldanix.Data.IntegerColumn RCMVALSTATNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmvalstatnum", _tableDef);
	  public static readonly Meldanix.Data.IntegerColumn RCMGRDCOLENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcmgrdcolenum", _tableDef);
	  /// <summary>
	  /// The name must match the ColumnDefinition name in initTableDef and ColumnNames.RCMERRORMSG,
	  /// where the width is 128.
	  /// </summary>
	  public static readonly Meldanix.Data.CharColumn RCMERRORMSG = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rcmerrormsg", _tableDef);

     /// <summary>
     ///  Special Reference that represents ALL columns in the rcmclaimvalstatus data object.  
     /// <para> This column reference is used in the only the first positional argument of the DatabaseQueryColumns constructors ("one or more columns").
     /// Specifying this reference in the constructor will cause the query to use the "SELECT * FROM table" system and produce the best performance for queries of this type.
     /// Incorrect implementation of this special reference can result in serious performance problems if the SQL planner cannot properly handle this columns specifier.
     /// </para>
     /// </summary>
     public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
		 BATCHNUM
		,RCMEOBCHECKNUM
		,RCMCLAIMNUM
		,RCMVALSTATNUM
		,RCMGRDCOLENUM
		,RCMERRORMSG
	 });
  }

  /// <summary>
  /// Nested class containing constant names for database columns used in the rcmclaimvalstatus data object.
  /// </summary>
  public static class ColumnNames {
		/// <summary>
		/// These literals must stay identical to the names given to Columns and to initTableDef.
		/// Nothing in this class links them, so a rename has to change all three places.
		/// </summary>
		public const string BATCHNUM = "batchnum";
		public const string RCMEOBCHECKNUM = "rcmeobchecknum";
		public const string RCMCLAIMNUM = "rcmclaimnum";
		public const string RCMVALSTATNUM = "rcmvalstatnum";
		public const string RCMGRDCOLENUM = "rcmgrdcolenum";
		public const string RCMERRORMSG = "rcmerrormsg";
  }

  /// <summary>
  /// Property that provides access to the batchnum field of the DataObject.
  /// </summary>
		public long batchnum {
			get { return _batchnum; }

			set {
				// Every setter passes the column name as a literal, so it must match the mapped
				// column name exactly.
				base.setFieldIfDifferent(ref _batchnum, value, "batchnum");
			}
		}

  /// <summary>
  /// Property that provides access to the rcmeobchecknum field of the DataObject.
  /// </summary>
		public long rcmeobchecknum {
			get { return _rcmeobchecknum; }

			set {
				base.setFieldIfDifferent(ref _rcmeobchecknum, value, "rcmeobchecknum");
			}
		}

  /// <summary>
  /// Property that provides access to the rcmclaimnum field of the DataObject.
  /// </summary>
		public long rcmclaimnum {
			get { return _rcmclaimnum; }

			set {
				base.setFieldIfDifferent(ref _rcmclaimnum, value, "rcmclaimnum");
			}
		}

  /// <summary>
  /// Property that provides access to the rcmvalstatnum field of the DataObject.
  /// </summary>
		public long rcmvalstatnum {
			get { return _rcmvalstatnum; }

			set {
				base.setFieldIfDifferent(ref _rcmvalstatnum, value, "rcmvalstatnum");
			}
		}

  /// <summary>
  /// Property that provides access to the rcmgrdcolenum field of the DataObject.
  /// </summary>
		public long rcmgrdcolenum {
			get { return _rcmgrdcolenum; }

			set {
				base.setFieldIfDifferent(ref _rcmgrdcolenum, value, "rcmgrdcolenum");
			}
		}

  /// <summary>
  /// Property that provides access to the rcmerrormsg field of the DataObject.
  /// </summary>
		public string rcmerrormsg {
			get { return _rcmerrormsg; }

			set {
				base.setFieldIfDifferent(ref _rcmerrormsg, value, "rcmerrormsg");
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
		// Each MapColumn pairs a backing field, by ref, with its column constant. A field left out
		// here is not carried between the object and the row.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref this._batchnum, Columns.BATCHNUM);
			objectMapper.MapColumn(ref this._rcmeobchecknum, Columns.RCMEOBCHECKNUM);
			objectMapper.MapColumn(ref this._rcmclaimnum, Columns.RCMCLAIMNUM);
			objectMapper.MapColumn(ref this._rcmvalstatnum, Columns.RCMVALSTATNUM);
			objectMapper.MapColumn(ref this._rcmgrdcolenum, Columns.RCMGRDCOLENUM);
			// rcmerrormsg is the only string field; the other five are long.
			objectMapper.MapColumn(ref this._rcmerrormsg, Columns.RCMERRORMSG);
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
    /// False for this table, as for every table in this set, so any key handling goes through
    /// SetMaxnumKey.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      get {
        return false;
      }
    }

  #endregion

    /// <summary>
    /// Initialize the table definition for the rcmclaimvalstatus data object.
    /// </summary>
    /// <returns></returns>
    internal static Meldanix.Data.TableDefinition initTableDef()
    {
        // The positions in this array matter: the index definitions below pick columns by index,
        // so reordering entries changes what gets indexed.
        Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
            new Meldanix.Data.ColumnDefinition("batchnum", Meldanix.Data.DataType.Integer)
             { Property = "_batchnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("rcmeobchecknum", Meldanix.Data.DataType.Integer)
             { Property = "_rcmeobchecknum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("rcmclaimnum", Meldanix.Data.DataType.Integer)
             { Property = "_rcmclaimnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("rcmvalstatnum", Meldanix.Data.DataType.Integer)
             { Property = "_rcmvalstatnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("rcmgrdcolenum", Meldanix.Data.DataType.Integer)
             { Property = "_rcmgrdcolenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("rcmerrormsg", Meldanix.Data.DataType.Char, 128)
             { Property = "_rcmerrormsg", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};

        // Index 1 covers columns[0] (batchnum) and index 2 covers columns[2] (rcmclaimnum). No
        // index is unique and no column is primary, so duplicate rows are not rejected by this
        // definition.
        Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
            new Meldanix.Data.IndexDefinition("rcmclaimvalstatus1",
                new Meldanix.Data.ColumnDefinition[] {
                    columns[0]
                }, Meldanix.Data.DbSpace.STANDARD_TABLE),
            new Meldanix.Data.IndexDefinition("rcmclaimvalstatus2",
                new Meldanix.Data.ColumnDefinition[] {
                    columns[2]
                }, Meldanix.Data.DbSpace.STANDARD_TABLE)};

        // The table and both indexes use STANDARD_TABLE space. The other tables in this set use
        // DATA_TABLE.
        return new Meldanix.Data.TableDefinition("rcmclaimvalstatus", columns, indexes, Meldanix.Data.DbSpace.STANDARD_TABLE, typeof(rcmclaimvalstatus), "dranerel");
    }

   
  }
}
