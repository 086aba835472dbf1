/*
 * Maps rows of a three-column configuration table holding a user name, a string in the phrpassword
 * column and a long encryptionkey value, and describes that table for the data layer. initTableDef
 * builds one static TableDefinition used by the Columns handles and by GetTableDefinition, and
 * InitializeColumns binds the backing fields to those handles. Property setters pass each field
 * with its column name to setFieldIfDifferent. The table declares no primary key and no indexes.
 */
using System;
using Meldanix.Data;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor
{
[Serializable]
public sealed partial class phrenvconfig:DataObject
{
#pragma warning disable 0169  //don't warn about unused fields; the fields may be used by custom extention classes
    /// <summary>
    /// Both string fields start at the shared default string rather than null.
    /// </summary>
    private string _username=Common.Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Its column is defined with length 1000 in initTableDef, against 75 for username.
    /// </summary>
    private string _phrpassword=Common.Default.ONBASE_DEFAULT_STRING;

#pragma warning restore 0169
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    public static class Columns
    { 
        public static readonly CharColumn USERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.USERNAME, _tableDef);
        public static readonly CharColumn PHRPASSWORD = DatabaseColumn.Create<CharColumn>(ColumnNames.PHRPASSWORD, _tableDef);
        /// <summary>
        /// An IntegerColumn handle, matching the DataType.Long definition of encryptionkey.
        /// </summary>
        public static readonly IntegerColumn ENCRYPTIONKEY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ENCRYPTIONKEY, _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNAME, PHRPASSWORD, ENCRYPTIONKEY });

    }

    public static class ColumnNames
    {
        public const string USERNAME = "username";
        public const string PHRPASSWORD = "phrpassword";
        public const string ENCRYPTIONKEY = "encryptionkey";

    }

  	// Property for field username with unsigned field type String

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public string username 
    {
        get { return _username; }
        set { setFieldIfDifferent<string>(ref _username, value, "username"); }
    }

  	// Property for field phrpassword with unsigned field type String

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public string phrpassword 
    {
        get { return _phrpassword; }
        set { setFieldIfDifferent<string>(ref _phrpassword, value, "phrpassword"); }
    }

  	// Property for field encryptionkey with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long encryptionkey 
    {
        get { return _encryptionkey; }
        set { setFieldIfDifferent<long>(ref _encryptionkey, value, "encryptionkey"); }
    }

    /// <summary>
    /// Starts at 0; it is the only field without an initializer.
    /// </summary>
    private long _encryptionkey;
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }
    private static string _tableName;

    /// <summary>
    /// Name of underlying table in DB.
    /// </summary>

    public static string TableName
    {
        get
        {
            if (_tableName == null)
                _tableName = typeof(phrenvconfig).Name;
            return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The three MapColumn calls follow Columns.All order and bind the backing fields by
        // reference.
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
        {
            objectMapper.MapColumn(ref _username, Columns.USERNAME);
            objectMapper.MapColumn(ref _phrpassword, Columns.PHRPASSWORD);
            objectMapper.MapColumn(ref _encryptionkey, Columns.ENCRYPTIONKEY);
        });
    }
    /// <summary>
    /// Empty, as no column is marked primary and every column declares MaxNumKey 0.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }
    internal static TableDefinition initTableDef()
    {
        var columns = new[] {
            new ColumnDefinition(ColumnNames.USERNAME, DataType.Char, 75) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_username" },
			new ColumnDefinition(ColumnNames.PHRPASSWORD, DataType.Char, 1000) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_phrpassword" },
			new ColumnDefinition(ColumnNames.ENCRYPTIONKEY, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_encryptionkey" }		};

        // Typed explicitly because an empty implicitly typed array has no element type to infer;
        // the table is defined with zero indexes.
        var indexes = new IndexDefinition[] {
        };
        // TableName returns the same string, taken from the class name.
        return new TableDefinition("phrenvconfig", columns, indexes, DbSpace.Data, typeof(phrenvconfig), "dranerel");
    }
    public phrenvconfig() : base()
    {
    }


}
}
