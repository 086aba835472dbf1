/************************
 * WARNING: This file is generated and any changes to it will be overwritten.
 */
using System;
using System.CodeDom.Compiler;

namespace FenteLor {
  /// <summary>
  /// Allowable operation on rcmcoidtoinsxref.
  /// @hidden
  /// </summary>
  [System.Serializable]
  public sealed class rcmcoidtoinsxref : Meldanix.Data.DataObject {
   #region Primary Key Implementation

    /// <summary>
    /// rcmcoidtoinsxref Table Definition.
    /// </summary>
    [NonSerialized]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

   #endregion
  #region Member Variables
		private long _coidtoinsxrefnum;
		/// <summary>
		/// baicompanyid is the only string column, 20 wide in initTableDef. It starts at the shared
		/// default rather than null.
		/// </summary>
		private string _baicompanyid = Common.Default.ONBASE_DEFAULT_STRING;
		private long _rcminsuranceconum;
		private long _baiachtype;
		private long _excludefromchkcreation;
		private long _excludefromfincreation;
  #endregion

   /// <summary>
   /// Default constructor for the rcmcoidtoinsxref data object.
   /// @hidden
   /// </summary>
   public rcmcoidtoinsxref() {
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
    /// This relies on the class name equalling the "rcmcoidtoinsxref" literal in initTableDef.
    /// </summary>
    public static string TableName {
        get {
            // Lazy fill without a lock. Racing first calls assign the same value.
            if (_tableName == null)
            {
                 _tableName = typeof(rcmcoidtoinsxref).Name;
            }
            return _tableName;
        }
    }
    #endregion

  /// <summary>
  /// Nested class containing constants for database columns used in the rcmcoidtoinsxref data object.
  /// </summary>
  public static class Columns {
	  /// <summary>
	  /// Columns reads _tableDef during its own static initialization, so initTableDef must not
	  /// reference Columns.
	  /// </summary>
	  public static readonly Meldanix.Data.IntegerColumn COIDTOINSXREFNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("coidtoinsxrefnum", _tableDef);
	  public static readonly Meldanix.Data.CharColumn BAICOMPANYID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("baicompanyid", _tableDef);
	  public static readonly Meldanix.Data.IntegerColumn RCMINSURANCECONUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rcminsuranceconum", _tableDef);
	  public static readonly Meldanix.Data.IntegerColumn BAIACHTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("baiachtype", _tableDef);
	  public static readonly Meldanix.Data.IntegerColumn EXCLUDEFROMCHKCREATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("excludefromchkcreation", _tableDef);
	  public static readonly Meldanix.Data.IntegerColumn EXCLUDEFROMFINCREATION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("excludefromfincreation", _tableDef);

     /// <summary>
     ///  Special Reference that represents ALL columns in the rcmcoidtoinsxref data object.  
     /// <para> This column reference is used in the only the first positional argument of the DatabaseQueryColumns constructors ("one or more columns").
     /// Specifying this reference in the constructor will cause the query to use the "SELECT * FROM table" system and produce the best performance for queries of this type.
     /// Incorrect implementation of this special reference can result in serious performance problems if the SQL planner cannot properly handle this columns specifier.
     /// </para>
     /// </summary>
     public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
		 COIDTOINSXREFNUM
		,BAICOMPANYID
		,RCMINSURANCECONUM
		,BAIACHTYPE
		,EXCLUDEFROMCHKCREATION
		,EXCLUDEFROMFINCREATION
	 });
  }

  /// <summary>
  /// Nested class containing constant names for database columns used in the rcmcoidtoinsxref data object.
  /// </summary>
  public static class ColumnNames {
		/// <summary>
		/// These must match the names in Columns and initTableDef exactly. Changing one place alone
		/// breaks the mapping.
		/// </summary>
		public const string COIDTOINSXREFNUM = "coidtoinsxrefnum";
		public const string BAICOMPANYID = "baicompanyid";
		public const string RCMINSURANCECONUM = "rcminsuranceconum";
		public const string BAIACHTYPE = "baiachtype";
		public const string EXCLUDEFROMCHKCREATION = "excludefromchkcreation";
		public const string EXCLUDEFROMFINCREATION = "excludefromfincreation";
  }

  /// <summary>
  /// Property that provides access to the coidtoinsxrefnum field of the DataObject.
  /// </summary>
		public long coidtoinsxrefnum {
			get { return _coidtoinsxrefnum; }

			set {
				// This assignment also happens from SetMaxnumKey, so generated keys go through the
				// same setter as user-assigned ones.
				base.setFieldIfDifferent(ref _coidtoinsxrefnum, value, "coidtoinsxrefnum");
			}
		}

  /// <summary>
  /// Property that provides access to the baicompanyid field of the DataObject.
  /// </summary>
		public string baicompanyid {
			get { return _baicompanyid; }

			set {
				base.setFieldIfDifferent(ref _baicompanyid, value, "baicompanyid");
			}
		}

  /// <summary>
  /// Property that provides access to the rcminsuranceconum field of the DataObject.
  /// </summary>
		public long rcminsuranceconum {
			get { return _rcminsuranceconum; }

			set {
				base.setFieldIfDifferent(ref _rcminsuranceconum, value, "rcminsuranceconum");
			}
		}

  /// <summary>
  /// Property that provides access to the baiachtype field of the DataObject.
  /// </summary>
		public long baiachtype {
			get { return _baiachtype; }

			set {
				base.setFieldIfDifferent(ref _baiachtype, value, "baiachtype");
			}
		}

  /// <summary>
  /// Property that provides access to the excludefromchkcreation field of the DataObject.
  /// </summary>
		public long excludefromchkcreation {
			get { return _excludefromchkcreation; }

			set {
				base.setFieldIfDifferent(ref _excludefromchkcreation, value, "excludefromchkcreation");
			}
		}

  /// <summary>
  /// Property that provides access to the excludefromfincreation field of the DataObject.
  /// </summary>
		public long excludefromfincreation {
			get { return _excludefromfincreation; }

			set {
				base.setFieldIfDifferent(ref _excludefromfincreation, value, "excludefromfincreation");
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
		// Each field is mapped by ref to its column constant. The order follows the column order
		// but carries no other rule.
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref this._coidtoinsxrefnum, Columns.COIDTOINSXREFNUM);
			objectMapper.MapColumn(ref this._baicompanyid, Columns.BAICOMPANYID);
			objectMapper.MapColumn(ref this._rcminsuranceconum, Columns.RCMINSURANCECONUM);
			objectMapper.MapColumn(ref this._baiachtype, Columns.BAIACHTYPE);
			objectMapper.MapColumn(ref this._excludefromchkcreation, Columns.EXCLUDEFROMCHKCREATION);
			objectMapper.MapColumn(ref this._excludefromfincreation, Columns.EXCLUDEFROMFINCREATION);
		});
  }

    /// <summary>
    /// Generate key data for columns in use. This method is used to populate the maxnum_key
    /// table as well as assign key values to instances of the data object.
    /// </summary>
    /// <param name="dataSourceName">A reference to the data source which is used for any database access.</param>
    public override void SetMaxnumKey(string dataSourceName)
    {
        // Zero marks an unassigned key. A nonzero key, whether set by the caller or by an earlier
        // call, is kept, so repeated calls never draw a second key.
        if (this.coidtoinsxrefnum == 0)
        {
            // A new key is drawn only when one is needed. This is the only table in this set whose
            // SetMaxnumKey does anything.
            this.coidtoinsxrefnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.CompanyIdToInsuranceCrossReferenceNum);
        }
    }

    /// <summary>
    /// False here too. The key comes from the legacy generator in SetMaxnumKey, not from an
    /// identity column, which is IsIdentity = false.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
      get {
        return false;
      }
    }

  #endregion

    /// <summary>
    /// Initialize the table definition for the rcmcoidtoinsxref data object.
    /// </summary>
    /// <returns></returns>
    internal static Meldanix.Data.TableDefinition initTableDef()
    {
        // coidtoinsxrefnum is the only primary column and the only one with a nonzero MaxNumKey,
        // which pairs it with key generation. Keep its position at 0, because the unique index
        // below refers to columns[0].
        Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
            new Meldanix.Data.ColumnDefinition("coidtoinsxrefnum", Meldanix.Data.DataType.Integer)
             { Property = "_coidtoinsxrefnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1190 },
            new Meldanix.Data.ColumnDefinition("baicompanyid", Meldanix.Data.DataType.Char, 20)
             { Property = "_baicompanyid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("rcminsuranceconum", Meldanix.Data.DataType.Integer)
             { Property = "_rcminsuranceconum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("baiachtype", Meldanix.Data.DataType.Integer)
             { Property = "_baiachtype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("excludefromchkcreation", Meldanix.Data.DataType.Integer)
             { Property = "_excludefromchkcreation", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new Meldanix.Data.ColumnDefinition("excludefromfincreation", Meldanix.Data.DataType.Integer)
             { Property = "_excludefromfincreation", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }};

        // Index 1 is on columns[0], the primary key. Index 2 is on columns[2], rcminsuranceconum.
        Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
            new Meldanix.Data.IndexDefinition("rcmcoidtoinsxref1", 
                new Meldanix.Data.ColumnDefinition[] {
                    columns[0]
                }, Meldanix.Data.DbSpace.DATA_TABLE)
            {
                // A unique key index means a duplicate coidtoinsxrefnum is refused by the
                // database. Generating keys only when the value is 0 avoids creating such
                // duplicates from this object.
                IsUnique = true
            },
            new Meldanix.Data.IndexDefinition("rcmcoidtoinsxref2",
                new Meldanix.Data.ColumnDefinition[] {
                    columns[2]
                }, Meldanix.Data.DbSpace.DATA_TABLE)};

        // The table and its indexes share DATA_TABLE space.
        return new Meldanix.Data.TableDefinition("rcmcoidtoinsxref", columns, indexes, Meldanix.Data.DbSpace.DATA_TABLE, typeof(rcmcoidtoinsxref), "dranerel");
    }

   
  }
}
