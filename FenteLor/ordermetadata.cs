/*
 * Maps rows of a five-column field-definition table, keyed by fieldnum, to objects and describes
 * that table for the data layer. initTableDef runs once during static initialization, and its
 * TableDefinition is the source for the Columns handles and for GetTableDefinition. Values reach
 * instances through two paths that share the same backing fields: the properties, whose setters
 * pass the field and its column name to setFieldIfDifferent, and the map delegate registered in
 * InitializeColumns. The two text fields start at a shared default string instead of null, while
 * the three long fields start at 0.
 */
using System;
using Meldanix.Data;
using System.Diagnostics.CodeAnalysis;

namespace FenteLor
{
/// <summary>
/// Table of ordering system field definitions.
/// </summary>
[Serializable]
public sealed partial class ordermetadata:DataObject
{
#pragma warning disable 0169  //don't warn about unused fields; the fields may be used by custom extention classes
    /// <summary>
    /// Declared with an initializer so a new object holds the shared default string rather than
    /// null until a value is set or mapped in.
    /// </summary>
    private string _displayname=Common.Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// Its column is defined with a length of 30 in initTableDef, much shorter than displayname's
    /// 255.
    /// </summary>
    private string _hl7valuereference=Common.Default.ONBASE_DEFAULT_STRING;

#pragma warning restore 0169
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    public static class Columns
    { 
        public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FIELDNUM, _tableDef);
        /// <summary>
        /// CharColumn here agrees with the DataType.Char definition of this column, as
        /// IntegerColumn agrees with DataType.Long for fieldnum.
        /// </summary>
        public static readonly CharColumn DISPLAYNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.DISPLAYNAME, _tableDef);
        public static readonly CharColumn HL7VALUEREFERENCE = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7VALUEREFERENCE, _tableDef);
        public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.KEYTYPENUM, _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FIELDNUM, DISPLAYNAME, HL7VALUEREFERENCE, KEYTYPENUM, FLAGS });

    }

    public static class ColumnNames
    {
        public const string FIELDNUM = "fieldnum";
        public const string DISPLAYNAME = "displayname";
        public const string HL7VALUEREFERENCE = "hl7valuereference";
        public const string KEYTYPENUM = "keytypenum";
        public const string FLAGS = "flags";

    }

  	// Property for field fieldnum with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long fieldnum 
    {
        get { return _fieldnum; }
        set { setFieldIfDifferent<long>(ref _fieldnum, value, "fieldnum"); }
    }

  	// Property for field displayname with unsigned field type String

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public string displayname 
    {
        get { return _displayname; }
        // String values go through the same helper as the long properties; the column is defined
        // with length 255.
        set { setFieldIfDifferent<string>(ref _displayname, value, "displayname"); }
    }

  	// Property for field hl7valuereference with unsigned field type String

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public string hl7valuereference 
    {
        get { return _hl7valuereference; }
        set { setFieldIfDifferent<string>(ref _hl7valuereference, value, "hl7valuereference"); }
    }

  	// Property for field keytypenum with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long keytypenum 
    {
        get { return _keytypenum; }
        set { setFieldIfDifferent<long>(ref _keytypenum, value, "keytypenum"); }
    }

  	// Property for field flags with signed field type Long

  	[SuppressMessage("Style", "IDE1006", Justification = "Property names must match database")]
    public long flags 
    {
        get { return _flags; }
        set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
    }

    /// <summary>
    /// No initializers, so these start at 0, including the primary key fieldnum.
    /// </summary>
    private long _fieldnum;
    private long _keytypenum;
    private long _flags;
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
                _tableName = typeof(ordermetadata).Name;
            return _tableName;
        }
    }

    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // Mapping order follows Columns.All, with the two string fields bound between fieldnum and
        // keytypenum.
        builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
        {
            objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM);
            objectMapper.MapColumn(ref _displayname, Columns.DISPLAYNAME);
            objectMapper.MapColumn(ref _hl7valuereference, Columns.HL7VALUEREFERENCE);
            objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }
    /// <summary>
    /// Empty override: no key counter is prepared, matching MaxNumKey 0 on every column, the
    /// primary key included.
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
        // fieldnum is the only column marked IsPrimary; it is not an identity column, so the
        // database does not generate its value and it comes from the object.
        var columns = new[] {
            new ColumnDefinition(ColumnNames.FIELDNUM, DataType.Long) { IsPrimary = true, IsIdentity = false, MaxNumKey = 0, Property="_fieldnum" },
			new ColumnDefinition(ColumnNames.DISPLAYNAME, DataType.Char, 255) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_displayname" },
			new ColumnDefinition(ColumnNames.HL7VALUEREFERENCE, DataType.Char, 30) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_hl7valuereference" },
			new ColumnDefinition(ColumnNames.KEYTYPENUM, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_keytypenum" },
			new ColumnDefinition(ColumnNames.FLAGS, DataType.Long) { IsPrimary = false, IsIdentity = false, MaxNumKey = 0, Property="_flags" }		};

        // Single-column index on columns[0], the fieldnum primary key.
        var indexes = new[] {
        new IndexDefinition("ordermetadata1" , new[] { columns[0] }, DbSpace.Data)
        };
        // The table name string here matches TableName, which is derived from the class name.
        return new TableDefinition("ordermetadata", columns, indexes, DbSpace.Data, typeof(ordermetadata), "dranerel");
    }
    public ordermetadata() : base()
    {
    }


}
}
