/*
 * Describes one row of the "olisorder2" table as a data object with eleven columns: ten character
 * fields and one integer field. Each public property keeps its value in a private field and routes
 * writes through setFieldIfDifferent, naming the matching column. InitializeColumns gives the
 * builder a map action that binds every field by reference to its entry in the nested Columns
 * class. The static table definition from initTableDef is built once and shared by all instances.
 * The Columns entries, GetTableDefinition and that definition all depend on it, so the per-column
 * names, order and widths must stay the same in each place.
 */
using System;

using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// Only the eleven instance fields carry per-row data; the static _tableDef and _tableName are
    /// type-wide, and instance serialization does not touch them.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class olisorder2 : DataObject
    {
        #region Members

    /// <summary>
    /// Built once, from the static field initializer, by calling initTableDef. It is shared by
    /// every instance and by each column created in Columns, so it must exist before those columns
    /// are created.
    /// </summary>
    [System.NonSerializedAttribute()]
    private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null, so a fresh
    /// instance holds that default until a setter or the mapper assigns a value.
    /// </summary>
    private string _orderpractid = Common.Default.ONBASE_DEFAULT_STRING;
    private string _orderpractfname = Common.Default.ONBASE_DEFAULT_STRING;
    private string _orderpractmname = Common.Default.ONBASE_DEFAULT_STRING;
    private string _orderpractsuffix = Common.Default.ONBASE_DEFAULT_STRING;
    private string _orderpractprefix = Common.Default.ONBASE_DEFAULT_STRING;
    private string _orderpracttype = Common.Default.ONBASE_DEFAULT_STRING;
    private string _orderpractjuristext = Common.Default.ONBASE_DEFAULT_STRING;
    private string _orderpriority = Common.Default.ONBASE_DEFAULT_STRING;
    private string _specimensrccode = Common.Default.ONBASE_DEFAULT_STRING;
    private string _specimencodingsys = Common.Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Has no initializer, so it starts at 0 as a C# long does. It is the only non-string column
    /// and the only indexed one.
    /// </summary>
    private long _olisordernum;
    /// <summary>
    /// Left null until the first read of TableName, which fills it.
    /// </summary>
    private static string _tableName;

        #endregion

    /// <returns>Table definition object describing this type.</returns>
    protected internal override TableDefinition GetTableDefinition()
    {
        // Returns the same static object for every instance, so no row can change the table
        // layout.
        return _tableDef;
    }
    /// <summary>
    /// Order Civil Practitioner ID
    /// </summary>
    public string orderpractid
    {
        get { return _orderpractid; }
        // The third argument is the column name and must equal ColumnNames.ORDERPRACTID and the
        // name in initTableDef. Renaming one without the others makes them disagree.
        set { this.setFieldIfDifferent(ref _orderpractid, value, "orderpractid"); }
    }
    /// <summary>
    /// Order Civil Practitioner
    /// </summary>
    public string orderpractfname
    {
        get { return _orderpractfname; }
        // initTableDef declares this column as Char of width 20. Nothing in this property checks
        // the length of the value it is given.
        set { this.setFieldIfDifferent(ref _orderpractfname, value, "orderpractfname"); }
    }
    /// <summary>
    /// Order Civil Practitioner
    /// </summary>
    public string orderpractmname
    {
        get { return _orderpractmname; }
        set { this.setFieldIfDifferent(ref _orderpractmname, value, "orderpractmname"); }
    }
    /// <summary>
    /// Order Civil Practitioner
    /// </summary>
    public string orderpractsuffix
    {
        get { return _orderpractsuffix; }
        // Its column is Char of width 10, as for orderpractprefix, the narrowest practitioner name
        // parts besides orderpracttype.
        set { this.setFieldIfDifferent(ref _orderpractsuffix, value, "orderpractsuffix"); }
    }
    /// <summary>
    /// Order Civil Practitioner
    /// </summary>
    public string orderpractprefix
    {
        get { return _orderpractprefix; }
        set { this.setFieldIfDifferent(ref _orderpractprefix, value, "orderpractprefix"); }
    }
    /// <summary>
    /// Order Civil Practitioner
    /// </summary>
    public string orderpracttype
    {
        get { return _orderpracttype; }
        // Its column is Char of width 5, the narrowest column in the table.
        set { this.setFieldIfDifferent(ref _orderpracttype, value, "orderpracttype"); }
    }
    /// <summary>
    /// Order Civil Practitioner
    /// </summary>
    public string orderpractjuristext
    {
        get { return _orderpractjuristext; }
        set { this.setFieldIfDifferent(ref _orderpractjuristext, value, "orderpractjuristext"); }
    }
    /// <summary>
    /// 062
    /// </summary>
    public string orderpriority
    {
        get { return _orderpriority; }
        // Its column is Char of width 6.
        set { this.setFieldIfDifferent(ref _orderpriority, value, "orderpriority"); }
    }
    /// <summary>
    /// Specimen Source Code
    /// </summary>
    public string specimensrccode
    {
        get { return _specimensrccode; }
        set { this.setFieldIfDifferent(ref _specimensrccode, value, "specimensrccode"); }
    }
    /// <summary>
    /// HL70396
    /// </summary>
    public string specimencodingsys
    {
        get { return _specimencodingsys; }
        set { this.setFieldIfDifferent(ref _specimencodingsys, value, "specimencodingsys"); }
    }
    /// <summary>
    /// 4
    /// </summary>
    public long olisordernum
    {
        get { return _olisordernum; }
        // The field is a long, while initTableDef declares the column as DataType.Integer with no
        // width, and Columns maps it as an IntegerColumn.
        set { this.setFieldIfDifferent(ref _olisordernum, value, "olisordernum"); }
    }
    /// <summary>
    /// Name of the table backing this data object.
    /// </summary>
    public static string TableName
    {
        get
        {
            // Fills the name lazily on the first read. If two threads race, both assign the same
            // text, so the result is the same either way.
            if (_tableName == null)
            {
                // typeof(olisorder2).Name gives "olisorder2", the same literal that initTableDef
                // passes as the table name. Renaming the class changes this value but not that
                // literal.
                _tableName = typeof( olisorder2 ).Name;
            }
            return _tableName;
        }
    }
    /// <summary>
    /// Initialize columns for this data object
    /// </summary>
    /// <param name="builder">Template and column builder.</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The delegate captures this instance, and each MapColumn passes a field by reference, so
        // the mapper can both read and write the fields directly, skipping the property setters
        // and setFieldIfDifferent.
        builder.SetMapAction( delegate(IDataObjectMapper objectMapper)
        {
            // The pairs follow the same order as Columns.All and the tColumns indexes 0 to 10.
            // Keeping that order makes a missing or extra column easy to spot when the list
            // changes.
            objectMapper.MapColumn(ref _orderpractid, Columns.ORDERPRACTID);
            objectMapper.MapColumn(ref _orderpractfname, Columns.ORDERPRACTFNAME);
            objectMapper.MapColumn(ref _orderpractmname, Columns.ORDERPRACTMNAME);
            objectMapper.MapColumn(ref _orderpractsuffix, Columns.ORDERPRACTSUFFIX);
            objectMapper.MapColumn(ref _orderpractprefix, Columns.ORDERPRACTPREFIX);
            objectMapper.MapColumn(ref _orderpracttype, Columns.ORDERPRACTTYPE);
            objectMapper.MapColumn(ref _orderpractjuristext, Columns.ORDERPRACTJURISTEXT);
            objectMapper.MapColumn(ref _orderpriority, Columns.ORDERPRIORITY);
            objectMapper.MapColumn(ref _specimensrccode, Columns.SPECIMENSRCCODE);
            objectMapper.MapColumn(ref _specimencodingsys, Columns.SPECIMENCODINGSYS);
            // The long field is paired with the IntegerColumn, the only non-char mapping in the
            // list.
            objectMapper.MapColumn(ref _olisordernum, Columns.OLISORDERNUM);
        } );
    }

    /// <summary>
    /// This data object does not use MaxNumKeys.
    /// </summary>
    /// <param name="dataSourceName">Data source name</param>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }
    /// <summary>
    /// This data object does not use non-standard key generation. Non-standard key generation defers to the SetMaxnumKeys method.
    /// </summary>
    public override bool UseNonStandardKeyGeneration => false;
    #region Column Names Definitions


        /// <summary>
        /// Defines column names.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Order Civil Practitioner ID
            /// </summary>
            public const string ORDERPRACTID = "orderpractid";
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public const string ORDERPRACTFNAME = "orderpractfname";
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public const string ORDERPRACTMNAME = "orderpractmname";
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public const string ORDERPRACTSUFFIX = "orderpractsuffix";
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public const string ORDERPRACTPREFIX = "orderpractprefix";
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public const string ORDERPRACTTYPE = "orderpracttype";
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public const string ORDERPRACTJURISTEXT = "orderpractjuristext";
            /// <summary>
            /// 062
            /// </summary>
            public const string ORDERPRIORITY = "orderpriority";
            /// <summary>
            /// Specimen Source Code
            /// </summary>
            public const string SPECIMENSRCCODE = "specimensrccode";
            /// <summary>
            /// HL70396
            /// </summary>
            public const string SPECIMENCODINGSYS = "specimencodingsys";
            /// <summary>
            /// 4
            /// </summary>
            public const string OLISORDERNUM = "olisordernum";
        }
    #endregion

    #region Columns

        /// <summary>
        /// Defines columns.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Order Civil Practitioner ID
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ORDERPRACTID = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("orderpractid", _tableDef);
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ORDERPRACTFNAME = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("orderpractfname", _tableDef);
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ORDERPRACTMNAME = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("orderpractmname", _tableDef);
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ORDERPRACTSUFFIX = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("orderpractsuffix", _tableDef);
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ORDERPRACTPREFIX = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("orderpractprefix", _tableDef);
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ORDERPRACTTYPE = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("orderpracttype", _tableDef);
            /// <summary>
            /// Order Civil Practitioner
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ORDERPRACTJURISTEXT = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("orderpractjuristext", _tableDef);
            /// <summary>
            /// 062
            /// </summary>
            public static readonly Meldanix.Data.CharColumn ORDERPRIORITY = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("orderpriority", _tableDef);
            /// <summary>
            /// Specimen Source Code
            /// </summary>
            public static readonly Meldanix.Data.CharColumn SPECIMENSRCCODE = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("specimensrccode", _tableDef);
            /// <summary>
            /// HL70396
            /// </summary>
            public static readonly Meldanix.Data.CharColumn SPECIMENCODINGSYS = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.CharColumn >("specimencodingsys", _tableDef);
            /// <summary>
            /// 4
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn OLISORDERNUM = Meldanix.Data.DatabaseColumn.Create< Meldanix.Data.IntegerColumn >("olisordernum", _tableDef);
            
            /// <summary>
            /// All columns for the table this class represents.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                ORDERPRACTID,
                ORDERPRACTFNAME,
                ORDERPRACTMNAME,
                ORDERPRACTSUFFIX,
                ORDERPRACTPREFIX,
                ORDERPRACTTYPE,
                ORDERPRACTJURISTEXT,
                ORDERPRIORITY,
                SPECIMENSRCCODE,
                SPECIMENCODINGSYS,
                OLISORDERNUM });
        }
    #endregion

	#region Table Definition

        /// <summary>
        /// Constructor for TableDefinition used to create this data object's database table definition.
        /// </summary>
        /// <returns>TableDefinition object that describes the database table for this data object.</returns>
        internal static TableDefinition initTableDef()
        {            		
            // The array length of 11 must equal the number of column slots filled below, indexes 0
            // to 10. Adding a column means growing this array and also adding a field, property,
            // ColumnNames constant, Columns entry, an item in All and a MapColumn line.
            ColumnDefinition[] tColumns = new ColumnDefinition[11];
                // Each ColumnDefinition takes the column name, the type and, for Char, a width.
                // Here the width is 15, the other char columns use 20, 10, 5 or 6, and the integer
                // column at index 10 has none.
                tColumns[0] = new ColumnDefinition("orderpractid", DataType.Char, 15);
                // Property holds the private field name with its underscore, not the public
                // property name. Its text must match the field declared in this class.
                tColumns[0].Property = "_orderpractid"; 
			    // Every column in this table sets IsPrimary and IsIdentity to false, so the
			    // definition declares no primary key and no identity column.
			    tColumns[0].IsPrimary = false;
			    tColumns[0].IsIdentity = false;
                // MaxNumKey is 0 for all eleven columns. This agrees with SetMaxnumKey having an
                // empty body and UseNonStandardKeyGeneration returning false.
                tColumns[0].MaxNumKey = 0;
                tColumns[1] = new ColumnDefinition("orderpractfname", DataType.Char, 20);
                tColumns[1].Property = "_orderpractfname"; 
			    tColumns[1].IsPrimary = false;
			    tColumns[1].IsIdentity = false;
                tColumns[1].MaxNumKey = 0;
                tColumns[2] = new ColumnDefinition("orderpractmname", DataType.Char, 20);
                tColumns[2].Property = "_orderpractmname"; 
			    tColumns[2].IsPrimary = false;
			    tColumns[2].IsIdentity = false;
                tColumns[2].MaxNumKey = 0;
                tColumns[3] = new ColumnDefinition("orderpractsuffix", DataType.Char, 10);
                tColumns[3].Property = "_orderpractsuffix"; 
			    tColumns[3].IsPrimary = false;
			    tColumns[3].IsIdentity = false;
                tColumns[3].MaxNumKey = 0;
                tColumns[4] = new ColumnDefinition("orderpractprefix", DataType.Char, 10);
                tColumns[4].Property = "_orderpractprefix"; 
			    tColumns[4].IsPrimary = false;
			    tColumns[4].IsIdentity = false;
                tColumns[4].MaxNumKey = 0;
                tColumns[5] = new ColumnDefinition("orderpracttype", DataType.Char, 5);
                tColumns[5].Property = "_orderpracttype"; 
			    tColumns[5].IsPrimary = false;
			    tColumns[5].IsIdentity = false;
                tColumns[5].MaxNumKey = 0;
                tColumns[6] = new ColumnDefinition("orderpractjuristext", DataType.Char, 20);
                tColumns[6].Property = "_orderpractjuristext"; 
			    tColumns[6].IsPrimary = false;
			    tColumns[6].IsIdentity = false;
                tColumns[6].MaxNumKey = 0;
                tColumns[7] = new ColumnDefinition("orderpriority", DataType.Char, 6);
                tColumns[7].Property = "_orderpriority"; 
			    tColumns[7].IsPrimary = false;
			    tColumns[7].IsIdentity = false;
                tColumns[7].MaxNumKey = 0;
                tColumns[8] = new ColumnDefinition("specimensrccode", DataType.Char, 20);
                tColumns[8].Property = "_specimensrccode"; 
			    tColumns[8].IsPrimary = false;
			    tColumns[8].IsIdentity = false;
                tColumns[8].MaxNumKey = 0;
                tColumns[9] = new ColumnDefinition("specimencodingsys", DataType.Char, 20);
                tColumns[9].Property = "_specimencodingsys"; 
			    tColumns[9].IsPrimary = false;
			    tColumns[9].IsIdentity = false;
                tColumns[9].MaxNumKey = 0;
                // The integer column takes no width argument, unlike the char columns above.
                tColumns[10] = new ColumnDefinition("olisordernum", DataType.Integer);
                tColumns[10].Property = "_olisordernum"; 
			    tColumns[10].IsPrimary = false;
			    tColumns[10].IsIdentity = false;
                tColumns[10].MaxNumKey = 0;
		    #region Index Definitions


							// There is only one index, so this array has a single slot.
							IndexDefinition[] tIndexes = new IndexDefinition[1];
                // The index covers the single column tColumns[10], olisordernum. It is placed in
                // DbSpace.Data, the same space that the table definition uses.
                IndexDefinition indx1 = new IndexDefinition("olisorder21", new ColumnDefinition[] { tColumns[10] }, DbSpace.Data);
            tIndexes[0] = indx1;
			
            // The table name here is a literal and must stay equal to TableName. Along with it
            // come the column and index arrays, DbSpace.Data, this class type and a final string
            // argument. Because this runs from the _tableDef initializer, the result is built only
            // once for the type.
            return new TableDefinition("olisorder2", tColumns, tIndexes, DbSpace.Data, typeof(olisorder2), "dranerel");
        
        #endregion

        }
	#endregion
    }
}
