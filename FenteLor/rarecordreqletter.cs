/*
 * Maps one row of the rarecordreqletter table onto a serializable object with twelve columns,
 * keyed by racreqletternum and indexed as well on racclaimnum. Static setup runs once per type:
 * initTableDef builds the shared TableDefinition from the ColumnNames constants, and the nested
 * Columns class then creates its typed column objects against that definition. Property setters
 * route each change through the inherited setFieldIfDifferent with the matching column name, and
 * InitializeColumns binds all twelve backing fields by reference to their columns for the base
 * mapper. SetMaxnumKey draws a primary key from the key generator only while racreqletternum is
 * still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
[Serializable()]
public sealed class rarecordreqletter : DataObject
{
    /// <summary>
    /// Returns the one static definition shared by all instances, so its columns and indexes never
    /// differ between rows.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    public long racreqletternum
    {
        get
        {
            return _racreqletternum;
        }
        set
        {
            // Changes go through the inherited helper together with the column name; assigning
            // _racreqletternum directly would bypass that call.
            setFieldIfDifferent<long>(ref _racreqletternum, value, ColumnNames.RACREQLETTERNUM);
        }
    }

    public long racclaimnum
    {
        get
        {
            return _racclaimnum;
        }
        set
        {
            // racclaimnum is the column covered by the second, non-unique index
            // rarecordreqletter2.
            setFieldIfDifferent<long>(ref _racclaimnum, value, ColumnNames.RACCLAIMNUM);
        }
    }

    public string rarequestletterid
    {
        get
        {
            return _rarequestletterid;
        }
        set
        {
            // Stored in a character column of length 50 according to initTableDef.
            setFieldIfDifferent<string>(ref _rarequestletterid, value, ColumnNames.RAREQUESTLETTERID);
        }
    }

    public System.DateTime dateappearsonletter
    {
        get
        {
            return _dateappearsonletter;
        }
        set
        {
            // dateappearsonletter, datereceived, dateenteredonbase and datesent are the four
            // DateTime columns, each starting at the shared default DateTime rather than
            // DateTime.MinValue.
            setFieldIfDifferent<System.DateTime>(ref _dateappearsonletter, value, ColumnNames.DATEAPPEARSONLETTER);
        }
    }

    public System.DateTime datereceived
    {
        get
        {
            return _datereceived;
        }
        set
        {
            setFieldIfDifferent<System.DateTime>(ref _datereceived, value, ColumnNames.DATERECEIVED);
        }
    }

    public System.DateTime dateenteredonbase
    {
        get
        {
            return _dateenteredonbase;
        }
        set
        {
            setFieldIfDifferent<System.DateTime>(ref _dateenteredonbase, value, ColumnNames.DATEENTEREDONBASE);
        }
    }

    public long letterenteredbyuser
    {
        get
        {
            return _letterenteredbyuser;
        }
        set
        {
            setFieldIfDifferent<long>(ref _letterenteredbyuser, value, ColumnNames.LETTERENTEREDBYUSER);
        }
    }

    public long itemnum
    {
        get
        {
            return _itemnum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _itemnum, value, ColumnNames.ITEMNUM);
        }
    }

    public string requestcomment
    {
        get
        {
            return _requestcomment;
        }
        set
        {
            // requestcomment is the only variable-length column, declared with a length of 64000,
            // and its Columns entry is a VarcharColumn while rarequestletterid uses a CharColumn.
            setFieldIfDifferent<string>(ref _requestcomment, value, ColumnNames.REQUESTCOMMENT);
        }
    }

    public System.DateTime datesent
    {
        get
        {
            return _datesent;
        }
        set
        {
            setFieldIfDifferent<System.DateTime>(ref _datesent, value, ColumnNames.DATESENT);
        }
    }

    public long shippedbyuserid
    {
        get
        {
            return _shippedbyuserid;
        }
        set
        {
            setFieldIfDifferent<long>(ref _shippedbyuserid, value, ColumnNames.SHIPPEDBYUSERID);
        }
    }

    public long seqnum
    {
        get
        {
            return _seqnum;
        }
        set
        {
            setFieldIfDifferent<long>(ref _seqnum, value, ColumnNames.SEQNUM);
        }
    }

    public static string TableName
    {
        get
        {
            if (_tableName == null)
            {
                // The cached name equals the class name, which is also the table name passed to
                // TableDefinition; concurrent first calls each store the same string.
                _tableName = typeof(rarecordreqletter).Name;
            }

            return _tableName;
        }
    }

    /// <summary>
    /// The delegate must list every persisted field; a field added to the class but not mapped here
    /// is not read from or written to its column by this mapper.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction
        (
		 objectMapper =>
            { 
                objectMapper.MapColumn(ref _racreqletternum, Columns.RACREQLETTERNUM);
                objectMapper.MapColumn(ref _racclaimnum, Columns.RACCLAIMNUM);
                objectMapper.MapColumn(ref _rarequestletterid, Columns.RAREQUESTLETTERID);
                objectMapper.MapColumn(ref _dateappearsonletter, Columns.DATEAPPEARSONLETTER);
                objectMapper.MapColumn(ref _datereceived, Columns.DATERECEIVED);
                objectMapper.MapColumn(ref _dateenteredonbase, Columns.DATEENTEREDONBASE);
                objectMapper.MapColumn(ref _letterenteredbyuser, Columns.LETTERENTEREDBYUSER);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _requestcomment, Columns.REQUESTCOMMENT);
                objectMapper.MapColumn(ref _datesent, Columns.DATESENT);
                objectMapper.MapColumn(ref _shippedbyuserid, Columns.SHIPPEDBYUSERID);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			}
        );
    }

    public override void SetMaxnumKey(string dataSourceName)
    {
        // Zero is the starting value of _racreqletternum, so it stands for no key yet: a new
        // object gets a generated key, while one already holding 17 keeps 17 and repeated calls do
        // not generate again.
        if (racreqletternum == 0L)
        {
            this.racreqletternum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RACReqLetterNum);
        }
    }

    public override bool UseNonStandardKeyGeneration
    {
        // Always false, so this type relies on the standard key path, which here is SetMaxnumKey.
        get { return false; }
    }

    /// <summary>
    /// The long key, claim, user, item, shipping user and sequence fields start at zero.
    /// </summary>
    private long _racreqletternum;
    private long _racclaimnum;
    /// <summary>
    /// String and DateTime fields start at the shared Common.Default values instead of null or
    /// DateTime.MinValue.
    /// </summary>
    private string _rarequestletterid = Common.Default.ONBASE_DEFAULT_STRING;
    private System.DateTime _dateappearsonletter = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.DateTime _datereceived = Common.Default.ONBASE_DEFAULT_DATETIME;
    private System.DateTime _dateenteredonbase = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _letterenteredbyuser;
    private long _itemnum;
    private string _requestcomment = Common.Default.ONBASE_DEFAULT_STRING;
    private System.DateTime _datesent = Common.Default.ONBASE_DEFAULT_DATETIME;
    private long _shippedbyuserid;
    private long _seqnum;
    private static string _tableName;

    public rarecordreqletter() { }

    /// <summary>
    /// Built by a static initializer, so the definition exists before any instance, property or
    /// Columns member can ask for it.
    /// </summary>
    [field: NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();


    // ************************
    // Column/Constraint Names
    // ************************

    public static class Columns
    {
        /// <summary>
        /// Accessing the outer _tableDef runs the outer type's static initializer first, so each
        /// column here binds to an already built definition.
        /// </summary>
        public static readonly IntegerColumn RACREQLETTERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RACREQLETTERNUM, _tableDef);
        public static readonly IntegerColumn RACCLAIMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RACCLAIMNUM, _tableDef);
        public static readonly CharColumn RAREQUESTLETTERID = DatabaseColumn.Create<CharColumn>(ColumnNames.RAREQUESTLETTERID, _tableDef);
        public static readonly DateTimeColumn DATEAPPEARSONLETTER = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEAPPEARSONLETTER, _tableDef);
        public static readonly DateTimeColumn DATERECEIVED = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATERECEIVED, _tableDef);
        public static readonly DateTimeColumn DATEENTEREDONBASE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATEENTEREDONBASE, _tableDef);
        public static readonly IntegerColumn LETTERENTEREDBYUSER = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LETTERENTEREDBYUSER, _tableDef);
        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
        /// <summary>
        /// The column class has to agree with the DataType in initTableDef: VarcharColumn here
        /// pairs with DataType.Varchar, CharColumn with DataType.Char, IntegerColumn with
        /// DataType.Integer.
        /// </summary>
        public static readonly VarcharColumn REQUESTCOMMENT = DatabaseColumn.Create<VarcharColumn>(ColumnNames.REQUESTCOMMENT, _tableDef);
        public static readonly DateTimeColumn DATESENT = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.DATESENT, _tableDef);
        public static readonly IntegerColumn SHIPPEDBYUSERID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SHIPPEDBYUSERID, _tableDef);
        public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
        /// <summary>
        /// All holds the twelve columns in the same order as the mapping delegate and the table
        /// definition's column array.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { RACREQLETTERNUM, RACCLAIMNUM, RAREQUESTLETTERID, DATEAPPEARSONLETTER,
              DATERECEIVED, DATEENTEREDONBASE, LETTERENTEREDBYUSER, ITEMNUM, REQUESTCOMMENT, DATESENT, SHIPPEDBYUSERID, SEQNUM});
    }

    // Provides a short-hand for the name of each column (primarily for internal use).
    public static class ColumnNames
    {
        public const string RACREQLETTERNUM = "racreqletternum";
        public const string RACCLAIMNUM = "racclaimnum";
        public const string RAREQUESTLETTERID = "rarequestletterid";
        public const string DATEAPPEARSONLETTER = "dateappearsonletter";
        public const string DATERECEIVED = "datereceived";
        public const string DATEENTEREDONBASE = "dateenteredonbase";
        public const string LETTERENTEREDBYUSER = "letterenteredbyuser";
        public const string ITEMNUM = "itemnum";
        public const string REQUESTCOMMENT = "requestcomment";
        public const string DATESENT = "datesent";
        public const string SHIPPEDBYUSERID = "shippedbyuserid";
        public const string SEQNUM = "seqnum";
    }


    /// <summary>
    /// Only ColumnNames constants are read here, which are compile-time values; reading Columns
    /// instead would run its initializers while _tableDef is still null.
    /// </summary>
    internal static TableDefinition initTableDef()
    {
        ColumnDefinition racreqletternum = new ColumnDefinition(ColumnNames.RACREQLETTERNUM , DataType.Integer);
        // Holds the backing field's name as text, so it has to be edited by hand if
        // _racreqletternum is renamed.
        racreqletternum.Property="_racreqletternum";
        racreqletternum.IsPrimary=true;
        racreqletternum.IsIdentity=false;
        // The primary key is the only column given a nonzero MaxNumKey; each of the other eleven
        // sets it to 0.
        racreqletternum.MaxNumKey=443;
        ColumnDefinition racclaimnum = new ColumnDefinition(ColumnNames.RACCLAIMNUM , DataType.Integer);
        racclaimnum.Property="_racclaimnum";
        racclaimnum.IsPrimary=false;
        racclaimnum.IsIdentity=false;
        racclaimnum.MaxNumKey=0;
        ColumnDefinition rarequestletterid = new ColumnDefinition(ColumnNames.RAREQUESTLETTERID , DataType.Char,50L);
        rarequestletterid.Property="_rarequestletterid";
        rarequestletterid.IsPrimary=false;
        rarequestletterid.IsIdentity=false;
        rarequestletterid.MaxNumKey=0;
        ColumnDefinition dateappearsonletter = new ColumnDefinition(ColumnNames.DATEAPPEARSONLETTER , DataType.DateTime);
        dateappearsonletter.Property="_dateappearsonletter";
        dateappearsonletter.IsPrimary=false;
        dateappearsonletter.IsIdentity=false;
        dateappearsonletter.MaxNumKey=0;
        ColumnDefinition datereceived = new ColumnDefinition(ColumnNames.DATERECEIVED , DataType.DateTime);
        datereceived.Property="_datereceived";
        datereceived.IsPrimary=false;
        datereceived.IsIdentity=false;
        datereceived.MaxNumKey=0;
        ColumnDefinition dateenteredonbase = new ColumnDefinition(ColumnNames.DATEENTEREDONBASE , DataType.DateTime);
        dateenteredonbase.Property="_dateenteredonbase";
        dateenteredonbase.IsPrimary=false;
        dateenteredonbase.IsIdentity=false;
        dateenteredonbase.MaxNumKey=0;
        ColumnDefinition letterenteredbyuser = new ColumnDefinition(ColumnNames.LETTERENTEREDBYUSER , DataType.Integer);
        letterenteredbyuser.Property="_letterenteredbyuser";
        letterenteredbyuser.IsPrimary=false;
        letterenteredbyuser.IsIdentity=false;
        letterenteredbyuser.MaxNumKey=0;
        ColumnDefinition itemnum = new ColumnDefinition(ColumnNames.ITEMNUM , DataType.Integer);
        itemnum.Property="_itemnum";
        itemnum.IsPrimary=false;
        itemnum.IsIdentity=false;
        itemnum.MaxNumKey=0;
        // The declared length 64000 belongs only to this Varchar column; the Char column above is
        // declared with 50.
        ColumnDefinition requestcomment = new ColumnDefinition(ColumnNames.REQUESTCOMMENT , DataType.Varchar,64000L);
        requestcomment.Property="_requestcomment";
        requestcomment.IsPrimary=false;
        requestcomment.IsIdentity=false;
        requestcomment.MaxNumKey=0;
        ColumnDefinition datesent = new ColumnDefinition(ColumnNames.DATESENT , DataType.DateTime);
        datesent.Property="_datesent";
        datesent.IsPrimary=false;
        datesent.IsIdentity=false;
        datesent.MaxNumKey=0;
        ColumnDefinition shippedbyuserid = new ColumnDefinition(ColumnNames.SHIPPEDBYUSERID , DataType.Integer);
        shippedbyuserid.Property="_shippedbyuserid";
        shippedbyuserid.IsPrimary=false;
        shippedbyuserid.IsIdentity=false;
        shippedbyuserid.MaxNumKey=0;
        ColumnDefinition seqnum = new ColumnDefinition(ColumnNames.SEQNUM , DataType.Integer);
        seqnum.Property="_seqnum";
        seqnum.IsPrimary=false;
        seqnum.IsIdentity=false;
        seqnum.MaxNumKey=0;
        // The first index covers the primary key alone and is marked unique.
        IndexDefinition Index1 = new IndexDefinition("rarecordreqletter1", new ColumnDefinition[] {racreqletternum}, DbSpace.DATA_1K);
        Index1.IsUnique = true;
        // The second index covers racclaimnum and leaves IsUnique unset.
        IndexDefinition Index2 = new IndexDefinition("rarecordreqletter2", new ColumnDefinition[] {racclaimnum}, DbSpace.DATA_1K);
        // The column array order matches Columns.All and the mapping delegate, and both indexes
        // are attached here with the same storage space as the table.
        return new TableDefinition ("rarecordreqletter", new ColumnDefinition[] {racreqletternum, racclaimnum, rarequestletterid, dateappearsonletter, datereceived, dateenteredonbase, letterenteredbyuser, itemnum, requestcomment, datesent, shippedbyuserid, seqnum}, new IndexDefinition[] { Index1, Index2}, DbSpace.DATA_1K, typeof (rarecordreqletter), "dranerel");
    }
	
}
}
