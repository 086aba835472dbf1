/*
 * Maps one row of the idptcconfig table to an object with twelve backing fields. Each field is
 * exposed through a property whose setter passes the value and the column's name to
 * setFieldIfDifferent. A single static TableDefinition, built once by initTableDef when the type
 * is initialized, describes the columns, a unique index on idptcconfignum and the storage space,
 * and the Columns helpers are created against that same definition. InitializeColumns binds every
 * backing field by reference to its column for the mapper, and SetMaxnumKey fills in the primary
 * key from the legacy key generator only while none is set. Each column is named in three places
 * (a ColumnNames constant, a literal in initTableDef and a Property string naming the backing
 * field), and all three must agree.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
[Serializable]
public sealed class idptcconfig: DataObject
{
    /// <summary>
    /// Primary key. It stays 0 on a new object until SetMaxnumKey assigns one, and that 0 is the
    /// signal SetMaxnumKey checks.
    /// </summary>
    private long _idptcconfignum;
    /// <summary>
    /// Every string field starts from the same shared default string used by all character columns
    /// in these classes, so a new object holds that value for each column until it is assigned.
    /// </summary>
    private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _idpurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _tenant = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _providergroup = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _clientid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _clientsecret = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _grantscope = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _redirecturi = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private string _challengemethod = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
    private long _flags;
    private long _cryptotype;
    /// <summary>
    /// Returns the static definition shared by all instances, so every idptcconfig object reports
    /// the same columns, index and space.
    /// </summary>
    protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
    /// <summary>
    /// Maxnum key
    /// </summary>
    public long idptcconfignum
    {
        get { return _idptcconfignum; }
        // Besides the field, the setter passes the ColumnNames constant, so that constant must
        // stay the same text as the column defined in initTableDef.
        set { setFieldIfDifferent(ref _idptcconfignum, value, ColumnNames.IDPTCCONFIGNUM); }
    }
    public long flags
    {
        get { return _flags; }
        set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
    }
    public long cryptotype
    {
        get { return _cryptotype; }
        set { setFieldIfDifferent(ref _cryptotype, value, ColumnNames.CRYPTOTYPE); }
    }
    /// <summary>
    /// IV used to encrypt config contents
    /// </summary>
    public string initvectordata
    {
        get { return _initvectordata; }
        // Stored as text in a fixed-length column of 255 characters, like the encrypted values
        // below.
        set { setFieldIfDifferent(ref _initvectordata, value, ColumnNames.INITVECTORDATA); }
    }
    /// <summary>
    /// Encrypted. Oauth Identity Provider URL.
    /// </summary>
    public string idpurl
    {
        get { return _idpurl; }
        set { setFieldIfDifferent(ref _idpurl, value, ColumnNames.IDPURL); }
    }
    /// <summary>
    /// Encrypted. OAuth IdentityProvider Tenant for an oauth client.
    /// </summary>
    public string tenant
    {
        get { return _tenant; }
        set { setFieldIfDifferent(ref _tenant, value, ColumnNames.TENANT); }
    }
    /// <summary>
    /// Encrypted. Oauth Idp provider group this config is associated with
    /// </summary>
    public string providergroup
    {
        get { return _providergroup; }
        set { setFieldIfDifferent(ref _providergroup, value, ColumnNames.PROVIDERGROUP); }
    }
    /// <summary>
    /// Encrypted. ClientId of this config
    /// </summary>
    public string clientid
    {
        get { return _clientid; }
        set { setFieldIfDifferent(ref _clientid, value, ColumnNames.CLIENTID); }
    }
    /// <summary>
    /// Encrypted. ClientSecret associated with this clientid
    /// </summary>
    public string clientsecret
    {
        get { return _clientsecret; }
        // The class only holds the stored form of this value; nothing here encrypts or decrypts
        // it, and initvectordata and cryptotype are kept beside it as plain fields.
        set { setFieldIfDifferent(ref _clientsecret, value, ColumnNames.CLIENTSECRET); }
    }
    /// <summary>
    /// Encrypted. Scope associated with this authorization
    /// </summary>
    public string grantscope
    {
        get { return _grantscope; }
        set { setFieldIfDifferent(ref _grantscope, value, ColumnNames.GRANTSCOPE); }
    }
    /// <summary>
    /// Encrypted. Client redirect url
    /// </summary>
    public string redirecturi
    {
        get { return _redirecturi; }
        set { setFieldIfDifferent(ref _redirecturi, value, ColumnNames.REDIRECTURI); }
    }
    /// <summary>
    /// PKCE challenge method
    /// </summary>
    public string challengemethod
    {
        get { return _challengemethod; }
        // Unlike the other string columns, which are 255 characters long, this one is defined with
        // a length of 50.
        set { setFieldIfDifferent(ref _challengemethod, value, ColumnNames.CHALLENGEMETHOD); }
    }

    /// <summary>
    /// Stays null until TableName is first read, then holds the cached name.
    /// </summary>
    private static string _tableName;
    public static string TableName
    {
        get
        {
            // The first read takes the class's type name, giving "idptcconfig", which matches the
            // table name passed to TableDefinition in initTableDef; later reads return the cached
            // string.
            if (_tableName == null)
            {
                _tableName = (typeof(idptcconfig)).Name;
            }
            return _tableName;
        }
    }
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // Registers one action that hands each backing field by reference to the mapper together
        // with its column, so values can move straight between the field and the column. The order
        // follows the column array in initTableDef.
        builder.SetMapAction((IDataObjectMapper objectMapper) =>
        {
            objectMapper.MapColumn(ref _idptcconfignum, Columns.IDPTCCONFIGNUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _cryptotype, Columns.CRYPTOTYPE);
            objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
            objectMapper.MapColumn(ref _idpurl, Columns.IDPURL);
            objectMapper.MapColumn(ref _tenant, Columns.TENANT);
            objectMapper.MapColumn(ref _providergroup, Columns.PROVIDERGROUP);
            objectMapper.MapColumn(ref _clientid, Columns.CLIENTID);
            objectMapper.MapColumn(ref _clientsecret, Columns.CLIENTSECRET);
            objectMapper.MapColumn(ref _grantscope, Columns.GRANTSCOPE);
            objectMapper.MapColumn(ref _redirecturi, Columns.REDIRECTURI);
            objectMapper.MapColumn(ref _challengemethod, Columns.CHALLENGEMETHOD);
        });
    }
    /// <summary>
    /// Built once during type initialization and shared by all instances. GetTableDefinition
    /// returns it, and every Columns helper is created from it.
    /// </summary>
    [NonSerialized]
    private static TableDefinition _tableDef = initTableDef();
    public static class Columns
    {
        /// <summary>
        /// Each helper is created from its name and _tableDef. Reading a member of Columns touches
        /// _tableDef, which runs the outer class's static initializer first, so the definition
        /// already exists here.
        /// </summary>
        public static readonly IntegerColumn IDPTCCONFIGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.IDPTCCONFIGNUM, _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CRYPTOTYPE, _tableDef);
        public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>(ColumnNames.INITVECTORDATA, _tableDef);
        public static readonly CharColumn IDPURL = DatabaseColumn.Create<CharColumn>(ColumnNames.IDPURL, _tableDef);
        public static readonly CharColumn TENANT = DatabaseColumn.Create<CharColumn>(ColumnNames.TENANT, _tableDef);
        public static readonly CharColumn PROVIDERGROUP = DatabaseColumn.Create<CharColumn>(ColumnNames.PROVIDERGROUP, _tableDef);
        public static readonly CharColumn CLIENTID = DatabaseColumn.Create<CharColumn>(ColumnNames.CLIENTID, _tableDef);
        public static readonly CharColumn CLIENTSECRET = DatabaseColumn.Create<CharColumn>(ColumnNames.CLIENTSECRET, _tableDef);
        public static readonly CharColumn GRANTSCOPE = DatabaseColumn.Create<CharColumn>(ColumnNames.GRANTSCOPE, _tableDef);
        public static readonly CharColumn REDIRECTURI = DatabaseColumn.Create<CharColumn>(ColumnNames.REDIRECTURI, _tableDef);
        public static readonly CharColumn CHALLENGEMETHOD = DatabaseColumn.Create<CharColumn>(ColumnNames.CHALLENGEMETHOD, _tableDef);
        /// <summary>
        /// Collects all twelve columns in the same order as the array in initTableDef.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn> {
            IDPTCCONFIGNUM, FLAGS, CRYPTOTYPE, INITVECTORDATA, IDPURL,
            TENANT, PROVIDERGROUP, CLIENTID, CLIENTSECRET, GRANTSCOPE,
            REDIRECTURI, CHALLENGEMETHOD });
    }
    public static class ColumnNames
    {
        /// <summary>
        /// These constants must keep the same text as the literals given to ColumnDefinition in
        /// initTableDef, because the setters and Columns refer to columns by these names while the
        /// definition uses its own literals.
        /// </summary>
        public const string IDPTCCONFIGNUM = "idptcconfignum";
        public const string FLAGS = "flags";
        public const string CRYPTOTYPE = "cryptotype";
        public const string INITVECTORDATA = "initvectordata";
        public const string IDPURL = "idpurl";
        public const string TENANT = "tenant";
        public const string PROVIDERGROUP = "providergroup";
        public const string CLIENTID = "clientid";
        public const string CLIENTSECRET = "clientsecret";
        public const string GRANTSCOPE = "grantscope";
        public const string REDIRECTURI = "redirecturi";
        public const string CHALLENGEMETHOD = "challengemethod";
    }
    internal static TableDefinition initTableDef()
    {
        // The size must match the twelve entries filled below; a slot left unfilled would stay
        // null.
        ColumnDefinition[] columns = new ColumnDefinition[12];
        columns[0] = new ColumnDefinition("idptcconfignum", DataType.intcol);
        // Property names the backing field as a string, so renaming a field means changing this
        // text too.
        columns[0].Property = "_idptcconfignum";
        columns[0].IsPrimary = true;
        columns[0].IsIdentity = false;
        // Only the primary key column gets a nonzero MaxNumKey; every other column sets it to 0.
        columns[0].MaxNumKey = 1387;
        columns[1] = new ColumnDefinition("flags", DataType.intcol);
        columns[1].Property = "_flags";
        columns[1].IsPrimary = false;
        columns[1].IsIdentity = false;
        columns[1].MaxNumKey = 0;
        columns[2] = new ColumnDefinition("cryptotype", DataType.intcol);
        columns[2].Property = "_cryptotype";
        columns[2].IsPrimary = false;
        columns[2].IsIdentity = false;
        columns[2].MaxNumKey = 0;
        // Character columns are fixed length; this one and the next seven are 255.
        columns[3] = new ColumnDefinition("initvectordata", DataType.StringFixedLength, 255);
        columns[3].Property = "_initvectordata";
        columns[3].IsPrimary = false;
        columns[3].IsIdentity = false;
        columns[3].MaxNumKey = 0;
        columns[4] = new ColumnDefinition("idpurl", DataType.StringFixedLength, 255);
        columns[4].Property = "_idpurl";
        columns[4].IsPrimary = false;
        columns[4].IsIdentity = false;
        columns[4].MaxNumKey = 0;
        columns[5] = new ColumnDefinition("tenant", DataType.StringFixedLength, 255);
        columns[5].Property = "_tenant";
        columns[5].IsPrimary = false;
        columns[5].IsIdentity = false;
        columns[5].MaxNumKey = 0;
        columns[6] = new ColumnDefinition("providergroup", DataType.StringFixedLength, 255);
        columns[6].Property = "_providergroup";
        columns[6].IsPrimary = false;
        columns[6].IsIdentity = false;
        columns[6].MaxNumKey = 0;
        columns[7] = new ColumnDefinition("clientid", DataType.StringFixedLength, 255);
        columns[7].Property = "_clientid";
        columns[7].IsPrimary = false;
        columns[7].IsIdentity = false;
        columns[7].MaxNumKey = 0;
        columns[8] = new ColumnDefinition("clientsecret", DataType.StringFixedLength, 255);
        columns[8].Property = "_clientsecret";
        columns[8].IsPrimary = false;
        columns[8].IsIdentity = false;
        columns[8].MaxNumKey = 0;
        columns[9] = new ColumnDefinition("grantscope", DataType.StringFixedLength, 255);
        columns[9].Property = "_grantscope";
        columns[9].IsPrimary = false;
        columns[9].IsIdentity = false;
        columns[9].MaxNumKey = 0;
        columns[10] = new ColumnDefinition("redirecturi", DataType.StringFixedLength, 255);
        columns[10].Property = "_redirecturi";
        columns[10].IsPrimary = false;
        columns[10].IsIdentity = false;
        columns[10].MaxNumKey = 0;
        // challengemethod is the only character column sized at 50.
        columns[11] = new ColumnDefinition("challengemethod", DataType.StringFixedLength, 50);
        columns[11].Property = "_challengemethod";
        columns[11].IsPrimary = false;
        columns[11].IsIdentity = false;
        columns[11].MaxNumKey = 0;
        IndexDefinition[] indexes = new IndexDefinition[1];
        // A unique index on the primary key. It sits in the DRANERELIdx1 space, the same space as the
        // table.
        indexes[0] = new IndexDefinition("idptcconfig1", new ColumnDefinition[] { columns[0] }, DbSpace.DRANERELIdx1SpaceType);
        indexes[0].IsUnique = true;
        // The table goes in the same space as its index and is tied to this class's type and the
        // "dranerel" name, which the other two tables here also use.
        return new TableDefinition("idptcconfig", columns, indexes, DbSpace.DRANERELIdx1SpaceType, typeof(idptcconfig), "dranerel");
    } // initTableDef()
    public idptcconfig()
    {
    }
    /// <summary>
    /// Assigns a key only while idptcconfignum is 0. A new object gets a key from KeyGenerator for
    /// the given data source, while an object whose key is already, say, 42 keeps 42, so repeated
    /// calls never replace an existing key.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
        if (idptcconfignum == 0)
        {
            idptcconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IDPTCConfigNum);
        }
    }
    public override bool UseNonStandardKeyGeneration
    {
        get { return false; }
    }
}
} // namespace FenteLor
