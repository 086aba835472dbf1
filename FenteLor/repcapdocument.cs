/*
 * Maps one captured-document row to and from the repcapdocument table, with one backing field and
 * one property per column, eighteen in all. The table definition is built once into the static
 * _tableDef, which GetTableDefinition returns and which the Columns class reads to create its
 * column handles. InitializeColumns registers a delegate that ties each backing field to its
 * handle in Columns. Before saving a new row, SetMaxnumKey fills a zero document number from the
 * legacy counter. The field list, the definitions in initTableDef, Columns and ColumnNames must
 * all name the same columns in the same order.
 */
using System;

using Meldanix.Data;
using Meldanix.Diagnostics;
using Meldanix.Core.Data;

using FenteLor.Common;
    
namespace FenteLor {
/// <summary>
/// A document taken in by capture, stored with its request, position within the request, file
/// details, link to the stored item and audit fields.
/// </summary>
[System.SerializableAttribute()]
public sealed class repcapdocument : Meldanix.Data.DataObject
{
    // Backing field declarations
    private long _rcdocumentnum;
    /// <summary>
    /// Holds the request this document belongs to; together with seqnum it forms the second index,
    /// which is used to list a request's documents.
    /// </summary>
    private long _rcrequestnum;
    /// <summary>
    /// Nothing in this class assigns the sequence number, so callers must set it when adding a
    /// document to a request.
    /// </summary>
    private long _seqnum;
    /// <summary>
    /// Strings and dates start at library defaults so unset fields never hold null when mapped.
    /// </summary>
    private String _rcextdoctype = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Plain integer with no values defined in this class; any meaning for the numbers comes from
    /// callers.
    /// </summary>
    private long _status;
    private long _filetypenum;
    private String _rcfilepath = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Link to the stored item and its revision; both stay zero until a caller sets them.
    /// </summary>
    private long _itemnum;
    private long _itemrevisionnum;
    /// <summary>
    /// Neither audit date is stamped here; callers must set them, or the rows keep the library
    /// default date.
    /// </summary>
    private DateTime _datecreated = Default.ONBASE_DEFAULT_DATETIME;
    private DateTime _lastmodified = Default.ONBASE_DEFAULT_DATETIME;
    /// <summary>
    /// User numbers for the creator and the last editor are plain integers, filled only by callers.
    /// </summary>
    private long _createdusernum;
    private long _lastmodifiedusernum;
    /// <summary>
    /// These three integers are mapped and stored as given, with no checks or defaults beyond zero.
    /// </summary>
    private long _availabilityid;
    private long _processnum;
    private long _useractionid;
    private String _changereason = Default.ONBASE_DEFAULT_STRING;
    /// <summary>
    /// Marks a captured document as deleted without removing its row; the value is stored as a
    /// plain integer.
    /// </summary>
    private long _rcdeleted;

    // static tablename
    private static String _tableName;

    /// <summary>
    /// Returns the single static definition, so every instance shares the object that initTableDef
    /// built at type load.
    /// </summary>
    protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        { return _tableDef; }
    
    /// <summary>
    /// Setting a non-zero number here before SetMaxnumKey runs keeps that number, and no counter
    /// value is taken.
    /// </summary>
    public long rcdocumentnum
    {
        get { return _rcdocumentnum; }
        set { setFieldIfDifferent<long>(ref _rcdocumentnum, value, "rcdocumentnum"); }
    }

    /// <summary>
    /// Each setter passes its backing field by reference, together with a name string that matches
    /// the column name in ColumnNames.
    /// </summary>
    public long rcrequestnum
    {
        get { return _rcrequestnum; }
        set { setFieldIfDifferent<long>(ref _rcrequestnum, value, "rcrequestnum"); }
    }

    public long seqnum
    {
        get { return _seqnum; }
        set { setFieldIfDifferent<long>(ref _seqnum, value, "seqnum"); }
    }

    public String rcextdoctype
    {
        get { return _rcextdoctype; }
        set { setFieldIfDifferent<String>(ref _rcextdoctype, value, "rcextdoctype"); }
    }

    public long status
    {
        get { return _status; }
        set { setFieldIfDifferent<long>(ref _status, value, "status"); }
    }

    public long filetypenum
    {
        get { return _filetypenum; }
        set { setFieldIfDifferent<long>(ref _filetypenum, value, "filetypenum"); }
    }

    public String rcfilepath
    {
        get { return _rcfilepath; }
        set { setFieldIfDifferent<String>(ref _rcfilepath, value, "rcfilepath"); }
    }

    public long itemnum
    {
        get { return _itemnum; }
        set { setFieldIfDifferent<long>(ref _itemnum, value, "itemnum"); }
    }

    public long itemrevisionnum
    {
        get { return _itemrevisionnum; }
        set { setFieldIfDifferent<long>(ref _itemrevisionnum, value, "itemrevisionnum"); }
    }

    /// <summary>
    /// A document read from the database gets this value from the mapper; a new object starts at
    /// the library default until it is set.
    /// </summary>
    public DateTime datecreated
    {
        get { return _datecreated; }
        set { setFieldIfDifferent<DateTime>(ref _datecreated, value, "datecreated"); }
    }

    public DateTime lastmodified
    {
        get { return _lastmodified; }
        set { setFieldIfDifferent<DateTime>(ref _lastmodified, value, "lastmodified"); }
    }

    public long createdusernum
    {
        get { return _createdusernum; }
        set { setFieldIfDifferent<long>(ref _createdusernum, value, "createdusernum"); }
    }

    public long lastmodifiedusernum
    {
        get { return _lastmodifiedusernum; }
        set { setFieldIfDifferent<long>(ref _lastmodifiedusernum, value, "lastmodifiedusernum"); }
    }

    public long availabilityid
    {
        get { return _availabilityid; }
        set { setFieldIfDifferent<long>(ref _availabilityid, value, "availabilityid"); }
    }

    public long processnum
    {
        get { return _processnum; }
        set { setFieldIfDifferent<long>(ref _processnum, value, "processnum"); }
    }

    public long useractionid
    {
        get { return _useractionid; }
        set { setFieldIfDifferent<long>(ref _useractionid, value, "useractionid"); }
    }

    public String changereason
    {
        get { return _changereason; }
        set { setFieldIfDifferent<String>(ref _changereason, value, "changereason"); }
    }

    /// <summary>
    /// Deletion is only this value; a row marked deleted is still returned by any query that does
    /// not filter on it.
    /// </summary>
    public long rcdeleted
    {
        get { return _rcdeleted; }
        set { setFieldIfDifferent<long>(ref _rcdeleted, value, "rcdeleted"); }
    }

    /// <summary>
    /// Computed on first read and then cached; it is the class name, which matches the table name
    /// passed in initTableDef only while the two are spelled the same.
    /// </summary>
    public static string TableName
    {
         get { if (_tableName == null) { _tableName = typeof(repcapdocument).Name; } return _tableName;
        }
    }


    /// <summary>
    /// Every mapped field must also appear in the column list of initTableDef and in Columns, or
    /// reads and writes will miss it.
    /// </summary>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The delegate is registered here, not run; MapColumn receives each field by reference, so
        // the mapper can both read the field and write into it.
        builder.SetMapAction(
            delegate(IDataObjectMapper objectMapper) {
                // Calls follow the order from column0 to column17, so a column added later needs a
                // line here in the same place.
                objectMapper.MapColumn(ref _rcdocumentnum, Columns.RCDOCUMENTNUM);
                objectMapper.MapColumn(ref _rcrequestnum, Columns.RCREQUESTNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _rcextdoctype, Columns.RCEXTDOCTYPE);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
                objectMapper.MapColumn(ref _rcfilepath, Columns.RCFILEPATH);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _itemrevisionnum, Columns.ITEMREVISIONNUM);
                objectMapper.MapColumn(ref _datecreated, Columns.DATECREATED);
                objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
                objectMapper.MapColumn(ref _createdusernum, Columns.CREATEDUSERNUM);
                objectMapper.MapColumn(ref _lastmodifiedusernum, Columns.LASTMODIFIEDUSERNUM);
                objectMapper.MapColumn(ref _availabilityid, Columns.AVAILABILITYID);
                objectMapper.MapColumn(ref _processnum, Columns.PROCESSNUM);
                objectMapper.MapColumn(ref _useractionid, Columns.USERACTIONID);
                objectMapper.MapColumn(ref _changereason, Columns.CHANGEREASON);
                objectMapper.MapColumn(ref _rcdeleted, Columns.RCDELETED);
            });
    }
    
    /// <summary>
    /// A zero key means the row has not been numbered yet; a set key is kept, so repeated calls
    /// before saving take only one counter value.
    /// </summary>
    public override void SetMaxnumKey(String dataSourceName)
    {
            // For example, a new object has rcdocumentnum 0, so the first call stores the next
            // counter value; a second call sees that non-zero value and changes nothing.
            if (rcdocumentnum == 0)
            {
                // Draws from the legacy counter for captured documents, which matches MaxNumKey
                // 749 on the key column.
                rcdocumentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCDocumentNum);
            }
    }

    /// <summary>
    /// Fixed at false for this type; no member of the class changes it.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }


    /// <summary>
    /// Runs once through the static initialiser of _tableDef; any further call would build a
    /// separate set of definition objects. The last argument is the same value that the other
    /// tables in this namespace pass.
    /// </summary>
    internal static Meldanix.Data.TableDefinition initTableDef()
    {
        // MaxNumKey 749 links this key to the counter used in SetMaxnumKey; the database does not
        // generate it, since IsIdentity is false.
        ColumnDefinition column0 = new ColumnDefinition("rcdocumentnum", DataType.Int) { Property = "_rcdocumentnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 749 };
        // Request number and sequence number are ordinary columns, not keys; only column0 is
        // marked primary.
        ColumnDefinition column1 = new ColumnDefinition("rcrequestnum", DataType.Int) { Property = "_rcrequestnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column2 = new ColumnDefinition("seqnum", DataType.Int) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // Text limits: document type 66, file path 255, change reason 250 characters; longer
        // values must be handled before saving.
        ColumnDefinition column3 = new ColumnDefinition("rcextdoctype", DataType.Char, 66L) { Property = "_rcextdoctype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // Status is stored as a bare integer, with no length or range given.
        ColumnDefinition column4 = new ColumnDefinition("status", DataType.Int) { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column5 = new ColumnDefinition("filetypenum", DataType.Int) { Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column6 = new ColumnDefinition("rcfilepath", DataType.Char, 255L) { Property = "_rcfilepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // Item and revision numbers are stored as given; no index or key in this table covers
        // them.
        ColumnDefinition column7 = new ColumnDefinition("itemnum", DataType.Int) { Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column8 = new ColumnDefinition("itemrevisionnum", DataType.Int) { Property = "_itemrevisionnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // Both dates use DataType.DateTime, which matches the DateTimeColumn handles created for
        // them in Columns.
        ColumnDefinition column9 = new ColumnDefinition("datecreated", DataType.DateTime) { Property = "_datecreated", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column10 = new ColumnDefinition("lastmodified", DataType.DateTime) { Property = "_lastmodified", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column11 = new ColumnDefinition("createdusernum", DataType.Int) { Property = "_createdusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column12 = new ColumnDefinition("lastmodifiedusernum", DataType.Int) { Property = "_lastmodifiedusernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column13 = new ColumnDefinition("availabilityid", DataType.Int) { Property = "_availabilityid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column14 = new ColumnDefinition("processnum", DataType.Int) { Property = "_processnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column15 = new ColumnDefinition("useractionid", DataType.Int) { Property = "_useractionid", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition column16 = new ColumnDefinition("changereason", DataType.Char, 250L) { Property = "_changereason", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // The deleted mark is an Int column like the other numbers, so any integer value can be
        // stored.
        ColumnDefinition column17 = new ColumnDefinition("rcdeleted", DataType.Int) { Property = "_rcdeleted", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };

        // The first index keeps document numbers unique; the second orders by request then
        // sequence to list a request's documents, and is non-unique, so two documents may share a
        // request and sequence number.
        IndexDefinition[] indices = new IndexDefinition[] { 
            new IndexDefinition("repcapdocument1", new ColumnDefinition[] { column0 }, DbSpace.DATA) { IsUnique = true },
            new IndexDefinition("repcapdocument2", new ColumnDefinition[] { column1, column2 }, DbSpace.DATA) { IsUnique = false } };

        // Column order here follows column0 to column17, matching the map order in
        // InitializeColumns and the order in Columns.All.
        return new TableDefinition("repcapdocument", new ColumnDefinition[] { column0, column1, column2, column3, column4, column5, column6, column7, column8, column9, column10, column11, column12, column13, column14, column15, column16, column17 }, indices, DbSpace.DATA, typeof(repcapdocument), "dranerel");
    }


    /// <summary>
    /// Built once at type load; Columns reads it, so it must be declared before Columns is first
    /// used.
    /// </summary>
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
    /// <summary>
    /// Its static fields are set up the first time Columns is used; each Create call looks up its
    /// name in _tableDef, so every string here must match a name given in initTableDef.
    /// </summary>
    public static class Columns
    {
        /// <summary>
        /// Integer handles are used for each Int column, and the document number handle is the one
        /// the mapper binds to the key field.
        /// </summary>
        public static readonly IntegerColumn RCDOCUMENTNUM = DatabaseColumn.Create<IntegerColumn>("rcdocumentnum", _tableDef);
        public static readonly IntegerColumn RCREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("rcrequestnum", _tableDef);
        public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
        /// <summary>
        /// Text columns get CharColumn handles; the length limits come from the definitions, not
        /// from these handles.
        /// </summary>
        public static readonly CharColumn RCEXTDOCTYPE = DatabaseColumn.Create<CharColumn>("rcextdoctype", _tableDef);
        public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
        public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
        public static readonly CharColumn RCFILEPATH = DatabaseColumn.Create<CharColumn>("rcfilepath", _tableDef);
        public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
        public static readonly IntegerColumn ITEMREVISIONNUM = DatabaseColumn.Create<IntegerColumn>("itemrevisionnum", _tableDef);
        /// <summary>
        /// Date columns use DateTimeColumn, matching the DateTime backing fields that are mapped to
        /// them.
        /// </summary>
        public static readonly DateTimeColumn DATECREATED = DatabaseColumn.Create<DateTimeColumn>("datecreated", _tableDef);
        public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
        public static readonly IntegerColumn CREATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);
        public static readonly IntegerColumn LASTMODIFIEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("lastmodifiedusernum", _tableDef);
        public static readonly IntegerColumn AVAILABILITYID = DatabaseColumn.Create<IntegerColumn>("availabilityid", _tableDef);
        public static readonly IntegerColumn PROCESSNUM = DatabaseColumn.Create<IntegerColumn>("processnum", _tableDef);
        public static readonly IntegerColumn USERACTIONID = DatabaseColumn.Create<IntegerColumn>("useractionid", _tableDef);
        public static readonly CharColumn CHANGEREASON = DatabaseColumn.Create<CharColumn>("changereason", _tableDef);
        /// <summary>
        /// Last handle, for the deleted mark; it has to be listed in All as well.
        /// </summary>
        public static readonly IntegerColumn RCDELETED = DatabaseColumn.Create<IntegerColumn>("rcdeleted", _tableDef);
        /// <summary>
        /// All must list every column; leaving one out hides it from whatever selects through All.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(RCDOCUMENTNUM,
            RCREQUESTNUM,
            SEQNUM,
            RCEXTDOCTYPE,
            STATUS,
            FILETYPENUM,
            RCFILEPATH,
            ITEMNUM,
            ITEMREVISIONNUM,
            DATECREATED,
            LASTMODIFIED,
            CREATEDUSERNUM,
            LASTMODIFIEDUSERNUM,
            AVAILABILITYID,
            PROCESSNUM,
            USERACTIONID,
            CHANGEREASON,
            RCDELETED);
    }

    /// <summary>
    /// Constants are compiled into the code that uses them, so after a name changes here, that code
    /// must be rebuilt to see the new value.
    /// </summary>
    public static class ColumnNames
    {
        /// <summary>
        /// Each string equals the name given to the matching ColumnDefinition and Columns handle.
        /// </summary>
        public const string RCDOCUMENTNUM = "rcdocumentnum";
        public const string RCREQUESTNUM = "rcrequestnum";
        public const string SEQNUM = "seqnum";
        public const string RCEXTDOCTYPE = "rcextdoctype";
        public const string STATUS = "status";
        public const string FILETYPENUM = "filetypenum";
        public const string RCFILEPATH = "rcfilepath";
        public const string ITEMNUM = "itemnum";
        public const string ITEMREVISIONNUM = "itemrevisionnum";
        public const string DATECREATED = "datecreated";
        public const string LASTMODIFIED = "lastmodified";
        public const string CREATEDUSERNUM = "createdusernum";
        public const string LASTMODIFIEDUSERNUM = "lastmodifiedusernum";
        public const string AVAILABILITYID = "availabilityid";
        public const string PROCESSNUM = "processnum";
        public const string USERACTIONID = "useractionid";
        public const string CHANGEREASON = "changereason";
        public const string RCDELETED = "rcdeleted";
    }
}
}
