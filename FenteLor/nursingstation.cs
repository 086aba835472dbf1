/*
 * Maps one row of the nursingstation table, a generated numeric key plus two text columns, to a
 * DataObject. initTableDef builds the static definition once and places the table and all three of
 * its indexes in DbSpace.Container8. Columns binds to that definition, and InitializeColumns gives
 * the mapper direct access to the fields. SetMaxnumKey assigns nursestationnum from a legacy
 * counter while it is still 0. Each of the three columns has its own unique index.
 */
using System;
using Meldanix;
using Meldanix.Data;
using Meldanix.Types;
namespace FenteLor {
[Serializable]
public sealed partial class nursingstation : DataObject {
    protected internal override TableDefinition GetTableDefinition() {
        return nursingstation._tableDef;
    }
    
    #region Nested Columns Classes
    
    public static class Columns {
        
        /// <summary>
        /// Reading _tableDef here first completes the outer class's static initialization, so the
        /// columns bind to the finished definition. initTableDef must not read Columns for the same
        /// reason.
        /// </summary>
        public static readonly IntegerColumn NURSESTATIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NURSESTATIONNUM, _tableDef);
        
        public static readonly CharColumn NURSESTATIONNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.NURSESTATIONNAME, _tableDef);
        
        public static readonly CharColumn NURSESTATIONHL7 = DatabaseColumn.Create<CharColumn>(ColumnNames.NURSESTATIONHL7, _tableDef);
        
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    NURSESTATIONNUM,
                    NURSESTATIONNAME,
                    NURSESTATIONHL7});
    }
    
    /// <summary>
    /// The names of columns in <see cref="nursingstation"/> are provided by static fields in this nested class.
    /// </summary>
    /// <remarks>
    /// By using a nested class to provide table names and columns, we remove some ambiguity for code completion
    /// and intellisense, namely that we will only ever return columns associated with this table for a DataObject
    /// or a DatabaseColumnBuilder.
    /// </remarks>
    public static class ColumnNames {
        
        public const string NURSESTATIONNUM = "nursestationnum";
        
        public const string NURSESTATIONNAME = "nursestationname";
        
        public const string NURSESTATIONHL7 = "nursestationhl7";
    }
    #endregion
    
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
}
}
namespace FenteLor {
public sealed partial class nursingstation : DataObject {
    
    private long _nursestationnum;

    /// <summary>
    /// The text fields start at the shared default string from Common.Default. The key starts at 0,
    /// which SetMaxnumKey treats as unassigned.
    /// </summary>
    private string _nursestationname = Common.Default.ONBASE_DEFAULT_STRING;

    private string _nursestationhl7 = Common.Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// System generated key.
    /// </summary>
    public long nursestationnum {
        get {
            return this._nursestationnum;
        }
        set {
            // All three setters pass the field by reference and its column name to
            // setFieldIfDifferent instead of assigning directly.
            this.setFieldIfDifferent<long>(ref this._nursestationnum, value, "nursestationnum");
        }
    }

    public string nursestationname {
        get {
            return this._nursestationname;
        }
        set {
            this.setFieldIfDifferent<string>(ref this._nursestationname, value, "nursestationname");
        }
    }

    public string nursestationhl7 {
        get {
            return this._nursestationhl7;
        }
        set {
            this.setFieldIfDifferent<string>(ref this._nursestationhl7, value, "nursestationhl7");
        }
    }
    private static string _tableName;
    public static string TableName {
        get {
            if ((_tableName == null)) {
                // Cached after the first read. The result, "nursingstation", matches the table
                // name given in initTableDef.
                _tableName = typeof(nursingstation).Name;
            }
            return _tableName;
        }
    }
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
            // Each backing field is passed by reference, so the mapper fills or reads it without
            // calling the setters.
            objectMapper.MapColumn(ref this._nursestationnum, Columns.NURSESTATIONNUM);
            objectMapper.MapColumn(ref this._nursestationname, Columns.NURSESTATIONNAME);
            objectMapper.MapColumn(ref this._nursestationhl7, Columns.NURSESTATIONHL7);
        });
    }
    public override void SetMaxnumKey(string dataSourceName) {

		// For example, a new station with key 0 receives the generated value, while a station
		// loaded with key 7 keeps 7. The assignment below goes through the property, so it reaches
		// setFieldIfDifferent like any other write.
		if (nursestationnum == 0)
		{
			this.nursestationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.NursingStationNum);
		}

    }
    public override bool UseNonStandardKeyGeneration {
        get { return false; }
    }
    #region Schema Definitions

    /// <summary>
    /// Initializes table definition.
    /// </summary>
    internal static Meldanix.Data.TableDefinition initTableDef() {
        Meldanix.Data.ColumnDefinition[] columns = new ColumnDefinition[3];
        columns[0] = new ColumnDefinition("nursestationnum", DataType.Integer);
        columns[0].Property = "_nursestationnum";
        // This is the only primary column and the only one with a nonzero MaxNumKey.
        columns[0].IsPrimary = true;
        columns[0].IsIdentity = false;
        columns[0].MaxNumKey = (long)192;
        columns[1] = new ColumnDefinition("nursestationname", DataType.Char, (long)50);
        columns[1].Property = "_nursestationname";
        columns[1].IsPrimary = false;
        columns[1].IsIdentity = false;
        columns[1].MaxNumKey = 0;
        // Declared widths are 50 for nursestationname and 30 for nursestationhl7.
        columns[2] = new ColumnDefinition("nursestationhl7", DataType.Char, (long)30);
        columns[2].Property = "_nursestationhl7";
        columns[2].IsPrimary = false;
        columns[2].IsIdentity = false;
        columns[2].MaxNumKey = 0;
        IndexDefinition[] indices = new IndexDefinition[3];
        // Every column gets its own unique index, so besides the key, no two rows may share a
        // nursestationname or a nursestationhl7 value. For example, a second row whose
        // nursestationname matches an existing one conflicts with nursingstation2.
        indices[0] = new IndexDefinition("nursingstation1", new ColumnDefinition[] {
                    columns[0]}, Meldanix.Data.DbSpace.Container8);
        indices[0].IsUnique = true;
        indices[1] = new IndexDefinition("nursingstation2", new ColumnDefinition[] {
                    columns[1]}, Meldanix.Data.DbSpace.Container8);
        indices[1].IsUnique = true;
        indices[2] = new IndexDefinition("nursingstation3", new ColumnDefinition[] {
                    columns[2]}, Meldanix.Data.DbSpace.Container8);
        indices[2].IsUnique = true;
        return new TableDefinition("nursingstation", columns, indices, Meldanix.Data.DbSpace.Container8, typeof(nursingstation), "dranerel");
    }
    #endregion
}
}
