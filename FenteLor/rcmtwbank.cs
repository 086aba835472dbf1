/*
 * Maps one row of the rcmtwbank table onto a DataObject subclass, with one typed backing field and
 * one property per column. The table definition built by initTableDef is static and shared by
 * every instance and by the Columns descriptors. The Columns fields read _tableDef when they are
 * initialized, while initTableDef never reads Columns, so there is no initialization cycle. Column
 * values move through the map action registered in InitializeColumns, which binds each backing
 * field by reference, while property setters route changes through setFieldIfDifferent. A new row
 * gets its primary key from SetMaxnumKey, which assigns one only while the key is still zero.
 */
using System;

using Meldanix.ADCU;
using Meldanix.Data;
using Meldanix.Types;
using FenteLor;

namespace FenteLor
{
    /// <summary>
    /// Only instance fields take part in serialization. The table definition, the table name and
    /// the nested column classes are static, so a deserialized instance uses the ones already built
    /// in the running process.
    /// </summary>
    [Serializable]
    public sealed class rcmtwbank : DataObject
    {
        #region TABLE_DEFINITION

        /// <summary>
        /// Built once during type initialization by calling initTableDef. Every instance returns
        /// this same object from GetTableDefinition, and every descriptor in Columns is created
        /// against it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared static definition instead of building a new one per call, so any
        /// change to columns or indexes belongs in initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the "rcmtwbanknum" value for this instance.
        /// </summary>
        public long rcmtwbanknum
        {
            get => _rcmtwbanknum;
            // Every property follows this pattern. The getter returns the backing field, and the
            // setter passes that field by reference, the new value and the property's name to
            // setFieldIfDifferent from the base class. nameof keeps the passed name in step with
            // the property if the property is renamed.
            set => setFieldIfDifferent(ref _rcmtwbanknum, value, nameof(rcmtwbanknum));
        }
        /// <summary>
        /// Gets or sets the "bankaccountno" value for this instance.
        /// </summary>
        public string bankaccountno
        {
            get => _bankaccountno;
            // No length check happens in this class. The limits exist only in initTableDef, for
            // example 20 characters for bankaccountno, so a longer string is held here unchanged.
            set => setFieldIfDifferent(ref _bankaccountno, value, nameof(bankaccountno));
        }
        /// <summary>
        /// Gets or sets the "bankbatchno" value for this instance.
        /// </summary>
        public string bankbatchno
        {
            get => _bankbatchno;
            set => setFieldIfDifferent(ref _bankbatchno, value, nameof(bankbatchno));
        }
        /// <summary>
        /// Gets or sets the "batchamount" value for this instance.
        /// </summary>
        public decimal batchamount
        {
            get => _batchamount;
            // Held as decimal to match DataType.Currency in the column definition and
            // CurrencyColumn in Columns.
            set => setFieldIfDifferent(ref _batchamount, value, nameof(batchamount));
        }
        /// <summary>
        /// Gets or sets the "twbankcomment" value for this instance.
        /// </summary>
        public string twbankcomment
        {
            get => _twbankcomment;
            set => setFieldIfDifferent(ref _twbankcomment, value, nameof(twbankcomment));
        }
        /// <summary>
        /// Gets or sets the "deactcodenum" value for this instance.
        /// </summary>
        public long deactcodenum
        {
            get => _deactcodenum;
            set => setFieldIfDifferent(ref _deactcodenum, value, nameof(deactcodenum));
        }
        /// <summary>
        /// Gets or sets the "deactivatedcomment" value for this instance.
        /// </summary>
        public string deactivatedcomment
        {
            get => _deactivatedcomment;
            set => setFieldIfDifferent(ref _deactivatedcomment, value, nameof(deactivatedcomment));
        }
        /// <summary>
        /// Gets or sets the "deactivatedflag" value for this instance.
        /// </summary>
        public long deactivatedflag
        {
            get => _deactivatedflag;
            // Stored as a long because the column is declared DataType.Integer. It is part of the
            // rcmtwbank4 and rcmtwbank6 indexes.
            set => setFieldIfDifferent(ref _deactivatedflag, value, nameof(deactivatedflag));
        }
        /// <summary>
        /// Gets or sets the "deactivatedusernum" value for this instance.
        /// </summary>
        public long deactivatedusernum
        {
            get => _deactivatedusernum;
            set => setFieldIfDifferent(ref _deactivatedusernum, value, nameof(deactivatedusernum));
        }
        /// <summary>
        /// Gets or sets the "rcmfacilitynum" value for this instance.
        /// </summary>
        public long rcmfacilitynum
        {
            get => _rcmfacilitynum;
            // rcmfacilitynum appears in four of the six indexes: rcmtwbank2, rcmtwbank3,
            // rcmtwbank4 and rcmtwbank5.
            set => setFieldIfDifferent(ref _rcmfacilitynum, value, nameof(rcmfacilitynum));
        }
        /// <summary>
        /// Gets or sets the "lockboxdate" value for this instance.
        /// </summary>
        public DateTime lockboxdate
        {
            get => _lockboxdate;
            // An unset date holds Common.Default.ONBASE_DEFAULT_DATETIME from its field
            // initializer rather than default(DateTime). lockboxdate is part of the rcmtwbank2 and
            // rcmtwbank6 indexes.
            set => setFieldIfDifferent(ref _lockboxdate, value, nameof(lockboxdate));
        }
        /// <summary>
        /// Gets or sets the "lockboxcode" value for this instance.
        /// </summary>
        public string lockboxcode
        {
            get => _lockboxcode;
            set => setFieldIfDifferent(ref _lockboxcode, value, nameof(lockboxcode));
        }
        /// <summary>
        /// Gets or sets the "baicompanyid" value for this instance.
        /// </summary>
        public string baicompanyid
        {
            get => _baicompanyid;
            set => setFieldIfDifferent(ref _baicompanyid, value, nameof(baicompanyid));
        }
        /// <summary>
        /// Gets or sets the "rcmpayornum" value for this instance.
        /// </summary>
        public long rcmpayornum
        {
            get => _rcmpayornum;
            set => setFieldIfDifferent(ref _rcmpayornum, value, nameof(rcmpayornum));
        }
        /// <summary>
        /// Gets or sets the "processeddate" value for this instance.
        /// </summary>
        public DateTime processeddate
        {
            get => _processeddate;
            // processeddate is the leading column of index rcmtwbank3, followed by rcmfacilitynum.
            set => setFieldIfDifferent(ref _processeddate, value, nameof(processeddate));
        }
        /// <summary>
        /// Gets or sets the "createdusernum" value for this instance.
        /// </summary>
        public long createdusernum
        {
            get => _createdusernum;
            set => setFieldIfDifferent(ref _createdusernum, value, nameof(createdusernum));
        }
        /// <summary>
        /// Gets or sets the "baimerchantid" value for this instance.
        /// </summary>
        public string baimerchantid
        {
            get => _baimerchantid;
            set => setFieldIfDifferent(ref _baimerchantid, value, nameof(baimerchantid));
        }
        /// <summary>
        /// Gets or sets the "bairecipientid" value for this instance.
        /// </summary>
        public string bairecipientid
        {
            get => _bairecipientid;
            set => setFieldIfDifferent(ref _bairecipientid, value, nameof(bairecipientid));
        }
        /// <summary>
        /// Gets or sets the "bairecipientname" value for this instance.
        /// </summary>
        public string bairecipientname
        {
            get => _bairecipientname;
            set => setFieldIfDifferent(ref _bairecipientname, value, nameof(bairecipientname));
        }
        /// <summary>
        /// Gets or sets the "baicustomerid" value for this instance.
        /// </summary>
        public string baicustomerid
        {
            get => _baicustomerid;
            set => setFieldIfDifferent(ref _baicustomerid, value, nameof(baicustomerid));
        }
        /// <summary>
        /// Gets or sets the "baitransactiontypecode" value for this instance.
        /// </summary>
        public string baitransactiontypecode
        {
            get => _baitransactiontypecode;
            set => setFieldIfDifferent(ref _baitransactiontypecode, value, nameof(baitransactiontypecode));
        }
        /// <summary>
        /// Gets or sets the "twdepositcategory" value for this instance.
        /// </summary>
        public string twdepositcategory
        {
            get => _twdepositcategory;
            set => setFieldIfDifferent(ref _twdepositcategory, value, nameof(twdepositcategory));
        }
        /// <summary>
        /// Gets or sets the "twdepositcategorydtl" value for this instance.
        /// </summary>
        public string twdepositcategorydtl
        {
            get => _twdepositcategorydtl;
            set => setFieldIfDifferent(ref _twdepositcategorydtl, value, nameof(twdepositcategorydtl));
        }
        /// <summary>
        /// Gets or sets the "rcmchecknumber" value for this instance.
        /// </summary>
        public string rcmchecknumber
        {
            get => _rcmchecknumber;
            set => setFieldIfDifferent(ref _rcmchecknumber, value, nameof(rcmchecknumber));
        }
        /// <summary>
        /// Gets or sets the "baipayername" value for this instance.
        /// </summary>
        public string baipayername
        {
            get => _baipayername;
            set => setFieldIfDifferent(ref _baipayername, value, nameof(baipayername));
        }
        /// <summary>
        /// Gets or sets the "rcmtwbaistring" value for this instance.
        /// </summary>
        public string rcmtwbaistring
        {
            get => _rcmtwbaistring;
            // This is the only Varchar column, declared with length 64000. Every other text column
            // is a fixed-length Char column between 5 and 255 characters long.
            set => setFieldIfDifferent(ref _rcmtwbaistring, value, nameof(rcmtwbaistring));
        }
        /// <summary>
        /// Gets or sets the "depositslipnumber" value for this instance.
        /// </summary>
        public string depositslipnumber
        {
            get => _depositslipnumber;
            set => setFieldIfDifferent(ref _depositslipnumber, value, nameof(depositslipnumber));
        }
        /// <summary>
        /// Gets or sets the "depositsliplocation" value for this instance.
        /// </summary>
        public string depositsliplocation
        {
            get => _depositsliplocation;
            set => setFieldIfDifferent(ref _depositsliplocation, value, nameof(depositsliplocation));
        }
        /// <summary>
        /// Gets or sets the "hcclaimpayment" value for this instance.
        /// </summary>
        public string hcclaimpayment
        {
            get => _hcclaimpayment;
            set => setFieldIfDifferent(ref _hcclaimpayment, value, nameof(hcclaimpayment));
        }
        /// <summary>
        /// The name or alias of the table that this object represents.
        /// </summary>
        public static string TableName
        {
            // Filled on the first read instead of by a field initializer. That read stores
            // nameof(rcmtwbank), the text "rcmtwbank", and later reads return the stored string.
            // The same text is passed as the table name to TableDefinition in initTableDef, but
            // the two values are set independently.
            get
            {
                // _tableName is assigned nowhere else in the class, so after the first read this
                // test is false and the stored string is returned as is.
                if (_tableName == null)
                {
                    _tableName = nameof(rcmtwbank);
                }
                return _tableName;
            }
        }

        #endregion

        #region DataObject Implementation

        /// <summary>
        /// Numeric fields have no initializer and start at zero. SetMaxnumKey relies on this zero
        /// in _rcmtwbanknum to tell that no key has been assigned yet.
        /// </summary>
        private long _rcmtwbanknum;
        /// <summary>
        /// Every string field starts at Common.Default.ONBASE_DEFAULT_STRING and every DateTime
        /// field at Common.Default.ONBASE_DEFAULT_DATETIME. A new instance therefore carries those
        /// values in any column not yet set. C# runs these initializers before the base
        /// constructor, so the values are already in place during base().
        /// </summary>
        private string _bankaccountno = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bankbatchno = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// batchamount is the only decimal field. It has no initializer, so it starts at 0.
        /// </summary>
        private decimal _batchamount;
        private string _twbankcomment = Common.Default.ONBASE_DEFAULT_STRING;
        private long _deactcodenum;
        private string _deactivatedcomment = Common.Default.ONBASE_DEFAULT_STRING;
        private long _deactivatedflag;
        private long _deactivatedusernum;
        private long _rcmfacilitynum;
        private DateTime _lockboxdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _lockboxcode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _baicompanyid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _rcmpayornum;
        private DateTime _processeddate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _createdusernum;
        private string _baimerchantid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bairecipientid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _bairecipientname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _baicustomerid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _baitransactiontypecode = Common.Default.ONBASE_DEFAULT_STRING;
        private string _twdepositcategory = Common.Default.ONBASE_DEFAULT_STRING;
        private string _twdepositcategorydtl = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmchecknumber = Common.Default.ONBASE_DEFAULT_STRING;
        private string _baipayername = Common.Default.ONBASE_DEFAULT_STRING;
        private string _rcmtwbaistring = Common.Default.ONBASE_DEFAULT_STRING;
        private string _depositslipnumber = Common.Default.ONBASE_DEFAULT_STRING;
        private string _depositsliplocation = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hcclaimpayment = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Backing store for TableName. It is static and stays null until TableName is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Tells the base class how to move column values in and out of this instance. It copies
        /// nothing itself: it hands builder a map action, and inside that action each MapColumn
        /// call passes a backing field by reference. The action therefore reaches the fields
        /// directly, not through the properties.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda closes over this instance, so each object registers a map action over its
            // own fields.
            builder.SetMapAction(objectMapper =>
            {
                // Each call pairs a field with the descriptor of the matching type: long with
                // IntegerColumn, string with CharColumn or VarcharColumn, decimal with
                // CurrencyColumn, and DateTime with DateTimeColumn. Adding a column needs all of
                // these: a field, a property, a line here, an entry in Columns and in All, a
                // ColumnNames constant, and a ColumnDefinition.
                objectMapper.MapColumn(ref _rcmtwbanknum, Columns.RCMTWBANKNUM);
                objectMapper.MapColumn(ref _bankaccountno, Columns.BANKACCOUNTNO);
                objectMapper.MapColumn(ref _bankbatchno, Columns.BANKBATCHNO);
                // MapColumn receives a ref decimal here. If the column type in initTableDef
                // changes, the field, the property and the Columns descriptor must change with it.
                objectMapper.MapColumn(ref _batchamount, Columns.BATCHAMOUNT);
                objectMapper.MapColumn(ref _twbankcomment, Columns.TWBANKCOMMENT);
                objectMapper.MapColumn(ref _deactcodenum, Columns.DEACTCODENUM);
                objectMapper.MapColumn(ref _deactivatedcomment, Columns.DEACTIVATEDCOMMENT);
                objectMapper.MapColumn(ref _deactivatedflag, Columns.DEACTIVATEDFLAG);
                objectMapper.MapColumn(ref _deactivatedusernum, Columns.DEACTIVATEDUSERNUM);
                objectMapper.MapColumn(ref _rcmfacilitynum, Columns.RCMFACILITYNUM);
                objectMapper.MapColumn(ref _lockboxdate, Columns.LOCKBOXDATE);
                objectMapper.MapColumn(ref _lockboxcode, Columns.LOCKBOXCODE);
                objectMapper.MapColumn(ref _baicompanyid, Columns.BAICOMPANYID);
                objectMapper.MapColumn(ref _rcmpayornum, Columns.RCMPAYORNUM);
                objectMapper.MapColumn(ref _processeddate, Columns.PROCESSEDDATE);
                objectMapper.MapColumn(ref _createdusernum, Columns.CREATEDUSERNUM);
                objectMapper.MapColumn(ref _baimerchantid, Columns.BAIMERCHANTID);
                objectMapper.MapColumn(ref _bairecipientid, Columns.BAIRECIPIENTID);
                objectMapper.MapColumn(ref _bairecipientname, Columns.BAIRECIPIENTNAME);
                objectMapper.MapColumn(ref _baicustomerid, Columns.BAICUSTOMERID);
                objectMapper.MapColumn(ref _baitransactiontypecode, Columns.BAITRANSACTIONTYPECODE);
                objectMapper.MapColumn(ref _twdepositcategory, Columns.TWDEPOSITCATEGORY);
                objectMapper.MapColumn(ref _twdepositcategorydtl, Columns.TWDEPOSITCATEGORYDTL);
                objectMapper.MapColumn(ref _rcmchecknumber, Columns.RCMCHECKNUMBER);
                objectMapper.MapColumn(ref _baipayername, Columns.BAIPAYERNAME);
                objectMapper.MapColumn(ref _rcmtwbaistring, Columns.RCMTWBAISTRING);
                objectMapper.MapColumn(ref _depositslipnumber, Columns.DEPOSITSLIPNUMBER);
                objectMapper.MapColumn(ref _depositsliplocation, Columns.DEPOSITSLIPLOCATION);
                // These 29 calls follow the same order as columndef in initTableDef and as
                // Columns.All. Keeping that order lets a missing or extra column be spotted by
                // comparing the lists side by side.
                objectMapper.MapColumn(ref _hcclaimpayment, Columns.HCCLAIMPAYMENT);
            });
        }

        /// <summary>
        /// Assigns the primary key of a new row from a generator, called with the data source name
        /// and the LegacyKeys.RevenueCycleManagementTWBankNum identifier.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is the default of the unset long field, so a row whose key is already set,
            // whether loaded or assigned by an earlier call, keeps its key. For example, a fresh
            // instance with rcmtwbanknum 0 gets a generated key. A second call then sees a nonzero
            // value and does nothing, provided the generator returned a nonzero key.
            if (rcmtwbanknum == 0)
            {
                // The key comes from the legacy key generator for the given data source, not from
                // a database identity; this matches IsIdentity = false on the primary column.
                // Assigning through the property instead of the field sends the new key through
                // setFieldIfDifferent, like any other property change.
                rcmtwbanknum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementTWBankNum);
            }
        }

        /// <summary>
        /// A constant false for every instance of this type, whatever the current key value is.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        #endregion

        #region ColumnDefinitionContainers

        /// <summary>
        /// Typed descriptors for each column, all created against the shared _tableDef. They are
        /// static readonly, built once when Columns is first used, and are the objects passed to
        /// MapColumn in InitializeColumns.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each Create call names its column with the same lowercase text used in the matching
            /// ColumnDefinition, so a rename must change both strings. The generic type argument
            /// follows the DataType given in initTableDef.
            /// </summary>
            public static readonly IntegerColumn RCMTWBANKNUM = DatabaseColumn.Create<IntegerColumn>("rcmtwbanknum", _tableDef);
            public static readonly CharColumn BANKACCOUNTNO = DatabaseColumn.Create<CharColumn>("bankaccountno", _tableDef);
            public static readonly CharColumn BANKBATCHNO = DatabaseColumn.Create<CharColumn>("bankbatchno", _tableDef);
            public static readonly CurrencyColumn BATCHAMOUNT = DatabaseColumn.Create<CurrencyColumn>("batchamount", _tableDef);
            public static readonly CharColumn TWBANKCOMMENT = DatabaseColumn.Create<CharColumn>("twbankcomment", _tableDef);
            public static readonly IntegerColumn DEACTCODENUM = DatabaseColumn.Create<IntegerColumn>("deactcodenum", _tableDef);
            public static readonly CharColumn DEACTIVATEDCOMMENT = DatabaseColumn.Create<CharColumn>("deactivatedcomment", _tableDef);
            public static readonly IntegerColumn DEACTIVATEDFLAG = DatabaseColumn.Create<IntegerColumn>("deactivatedflag", _tableDef);
            public static readonly IntegerColumn DEACTIVATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("deactivatedusernum", _tableDef);
            public static readonly IntegerColumn RCMFACILITYNUM = DatabaseColumn.Create<IntegerColumn>("rcmfacilitynum", _tableDef);
            public static readonly DateTimeColumn LOCKBOXDATE = DatabaseColumn.Create<DateTimeColumn>("lockboxdate", _tableDef);
            public static readonly CharColumn LOCKBOXCODE = DatabaseColumn.Create<CharColumn>("lockboxcode", _tableDef);
            public static readonly CharColumn BAICOMPANYID = DatabaseColumn.Create<CharColumn>("baicompanyid", _tableDef);
            public static readonly IntegerColumn RCMPAYORNUM = DatabaseColumn.Create<IntegerColumn>("rcmpayornum", _tableDef);
            public static readonly DateTimeColumn PROCESSEDDATE = DatabaseColumn.Create<DateTimeColumn>("processeddate", _tableDef);
            public static readonly IntegerColumn CREATEDUSERNUM = DatabaseColumn.Create<IntegerColumn>("createdusernum", _tableDef);
            public static readonly CharColumn BAIMERCHANTID = DatabaseColumn.Create<CharColumn>("baimerchantid", _tableDef);
            public static readonly CharColumn BAIRECIPIENTID = DatabaseColumn.Create<CharColumn>("bairecipientid", _tableDef);
            public static readonly CharColumn BAIRECIPIENTNAME = DatabaseColumn.Create<CharColumn>("bairecipientname", _tableDef);
            public static readonly CharColumn BAICUSTOMERID = DatabaseColumn.Create<CharColumn>("baicustomerid", _tableDef);
            public static readonly CharColumn BAITRANSACTIONTYPECODE = DatabaseColumn.Create<CharColumn>("baitransactiontypecode", _tableDef);
            public static readonly CharColumn TWDEPOSITCATEGORY = DatabaseColumn.Create<CharColumn>("twdepositcategory", _tableDef);
            public static readonly CharColumn TWDEPOSITCATEGORYDTL = DatabaseColumn.Create<CharColumn>("twdepositcategorydtl", _tableDef);
            public static readonly CharColumn RCMCHECKNUMBER = DatabaseColumn.Create<CharColumn>("rcmchecknumber", _tableDef);
            public static readonly CharColumn BAIPAYERNAME = DatabaseColumn.Create<CharColumn>("baipayername", _tableDef);
            /// <summary>
            /// VarcharColumn here matches DataType.Varchar with length 64000 in the definition. It
            /// is the only descriptor of that type.
            /// </summary>
            public static readonly VarcharColumn RCMTWBAISTRING = DatabaseColumn.Create<VarcharColumn>("rcmtwbaistring", _tableDef);
            public static readonly CharColumn DEPOSITSLIPNUMBER = DatabaseColumn.Create<CharColumn>("depositslipnumber", _tableDef);
            public static readonly CharColumn DEPOSITSLIPLOCATION = DatabaseColumn.Create<CharColumn>("depositsliplocation", _tableDef);
            public static readonly CharColumn HCCLAIMPAYMENT = DatabaseColumn.Create<CharColumn>("hcclaimpayment", _tableDef);

            /// <summary>
            /// Collects all 29 descriptors, in table order, into one AllColumns value. Static field
            /// initializers run in textual order, so this field must stay below the individual
            /// columns; placed above them, it would collect null entries.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                RCMTWBANKNUM,
                BANKACCOUNTNO,
                BANKBATCHNO,
                BATCHAMOUNT,
                TWBANKCOMMENT,
                DEACTCODENUM,
                DEACTIVATEDCOMMENT,
                DEACTIVATEDFLAG,
                DEACTIVATEDUSERNUM,
                RCMFACILITYNUM,
                LOCKBOXDATE,
                LOCKBOXCODE,
                BAICOMPANYID,
                RCMPAYORNUM,
                PROCESSEDDATE,
                CREATEDUSERNUM,
                BAIMERCHANTID,
                BAIRECIPIENTID,
                BAIRECIPIENTNAME,
                BAICUSTOMERID,
                BAITRANSACTIONTYPECODE,
                TWDEPOSITCATEGORY,
                TWDEPOSITCATEGORYDTL,
                RCMCHECKNUMBER,
                BAIPAYERNAME,
                RCMTWBAISTRING,
                DEPOSITSLIPNUMBER,
                DEPOSITSLIPLOCATION,
                HCCLAIMPAYMENT
            });
        }

        /// <summary>
        /// String constants, each equal to a property name through nameof, and here also equal to
        /// the column name text. Because they are const, they are fixed at compile time and can be
        /// used where a constant is required, such as attribute arguments or switch case labels.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// nameof on a member of rcmtwbank yields only the member name, here "rcmtwbanknum",
            /// not a qualified name.
            /// </summary>
            public const string RCMTWBANKNUM = nameof(rcmtwbank.rcmtwbanknum);
            public const string BANKACCOUNTNO = nameof(rcmtwbank.bankaccountno);
            public const string BANKBATCHNO = nameof(rcmtwbank.bankbatchno);
            public const string BATCHAMOUNT = nameof(rcmtwbank.batchamount);
            public const string TWBANKCOMMENT = nameof(rcmtwbank.twbankcomment);
            public const string DEACTCODENUM = nameof(rcmtwbank.deactcodenum);
            public const string DEACTIVATEDCOMMENT = nameof(rcmtwbank.deactivatedcomment);
            public const string DEACTIVATEDFLAG = nameof(rcmtwbank.deactivatedflag);
            public const string DEACTIVATEDUSERNUM = nameof(rcmtwbank.deactivatedusernum);
            public const string RCMFACILITYNUM = nameof(rcmtwbank.rcmfacilitynum);
            public const string LOCKBOXDATE = nameof(rcmtwbank.lockboxdate);
            public const string LOCKBOXCODE = nameof(rcmtwbank.lockboxcode);
            public const string BAICOMPANYID = nameof(rcmtwbank.baicompanyid);
            public const string RCMPAYORNUM = nameof(rcmtwbank.rcmpayornum);
            public const string PROCESSEDDATE = nameof(rcmtwbank.processeddate);
            public const string CREATEDUSERNUM = nameof(rcmtwbank.createdusernum);
            public const string BAIMERCHANTID = nameof(rcmtwbank.baimerchantid);
            public const string BAIRECIPIENTID = nameof(rcmtwbank.bairecipientid);
            public const string BAIRECIPIENTNAME = nameof(rcmtwbank.bairecipientname);
            public const string BAICUSTOMERID = nameof(rcmtwbank.baicustomerid);
            public const string BAITRANSACTIONTYPECODE = nameof(rcmtwbank.baitransactiontypecode);
            public const string TWDEPOSITCATEGORY = nameof(rcmtwbank.twdepositcategory);
            public const string TWDEPOSITCATEGORYDTL = nameof(rcmtwbank.twdepositcategorydtl);
            public const string RCMCHECKNUMBER = nameof(rcmtwbank.rcmchecknumber);
            public const string BAIPAYERNAME = nameof(rcmtwbank.baipayername);
            public const string RCMTWBAISTRING = nameof(rcmtwbank.rcmtwbaistring);
            public const string DEPOSITSLIPNUMBER = nameof(rcmtwbank.depositslipnumber);
            public const string DEPOSITSLIPLOCATION = nameof(rcmtwbank.depositsliplocation);
            public const string HCCLAIMPAYMENT = nameof(rcmtwbank.hcclaimpayment);
        }

        #endregion

        #region TableDefinition
        
        /// <summary>
        /// Builds the table layout for the static _tableDef: 29 column definitions, six indexes and
        /// the table itself. Any other call builds a separate new definition instead of returning
        /// the shared one.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The order of this array matters beyond layout. The index definitions below pick
            // columns by array position, so inserting, removing or moving an entry changes which
            // columns the indexes cover.
            ColumnDefinition[] columndef = new ColumnDefinition[]
            {
                  new ColumnDefinition("rcmtwbanknum", DataType.Integer)
                  {
                     // Property holds the backing field's name as plain text, not through nameof,
                     // so renaming a field means changing this string by hand. This primary column
                     // is the only one with IsPrimary true and the only one with a nonzero
                     // MaxNumKey. Every column sets IsIdentity false.
                     Property = "_rcmtwbanknum",
                     IsPrimary = true,
                     IsIdentity = false,
                     MaxNumKey = 1030
                  }
                , new ColumnDefinition("bankaccountno", DataType.Char, columnLength: 20l)
                  {
                     Property = "_bankaccountno",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("bankbatchno", DataType.Char, columnLength: 50l)
                  {
                     Property = "_bankbatchno",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("batchamount", DataType.Currency)
                  {
                     Property = "_batchamount",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("twbankcomment", DataType.Char, columnLength: 255l)
                  {
                     Property = "_twbankcomment",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("deactcodenum", DataType.Integer)
                  {
                     Property = "_deactcodenum",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("deactivatedcomment", DataType.Char, columnLength: 255l)
                  {
                     Property = "_deactivatedcomment",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("deactivatedflag", DataType.Integer)
                  {
                     Property = "_deactivatedflag",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("deactivatedusernum", DataType.Integer)
                  {
                     Property = "_deactivatedusernum",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("rcmfacilitynum", DataType.Integer)
                  {
                     Property = "_rcmfacilitynum",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("lockboxdate", DataType.DateTime)
                  {
                     Property = "_lockboxdate",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("lockboxcode", DataType.Char, columnLength: 20l)
                  {
                     Property = "_lockboxcode",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("baicompanyid", DataType.Char, columnLength: 20l)
                  {
                     Property = "_baicompanyid",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("rcmpayornum", DataType.Integer)
                  {
                     Property = "_rcmpayornum",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("processeddate", DataType.DateTime)
                  {
                     Property = "_processeddate",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("createdusernum", DataType.Integer)
                  {
                     Property = "_createdusernum",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("baimerchantid", DataType.Char, columnLength: 50l)
                  {
                     Property = "_baimerchantid",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("bairecipientid", DataType.Char, columnLength: 50l)
                  {
                     Property = "_bairecipientid",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("bairecipientname", DataType.Char, columnLength: 50l)
                  {
                     Property = "_bairecipientname",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("baicustomerid", DataType.Char, columnLength: 50l)
                  {
                     Property = "_baicustomerid",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("baitransactiontypecode", DataType.Char, columnLength: 5l)
                  {
                     Property = "_baitransactiontypecode",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("twdepositcategory", DataType.Char, columnLength: 50l)
                  {
                     Property = "_twdepositcategory",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("twdepositcategorydtl", DataType.Char, columnLength: 50l)
                  {
                     Property = "_twdepositcategorydtl",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("rcmchecknumber", DataType.Char, columnLength: 50l)
                  {
                     Property = "_rcmchecknumber",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("baipayername", DataType.Char, columnLength: 60l)
                  {
                     Property = "_baipayername",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("rcmtwbaistring", DataType.Varchar, columnLength: 64000l)
                  {
                     Property = "_rcmtwbaistring",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("depositslipnumber", DataType.Char, columnLength: 20l)
                  {
                     Property = "_depositslipnumber",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("depositsliplocation", DataType.Char, columnLength: 20l)
                  {
                     Property = "_depositsliplocation",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
                , new ColumnDefinition("hcclaimpayment", DataType.Char, columnLength: 50l)
                  {
                     Property = "_hcclaimpayment",
                     IsPrimary = false,
                     IsIdentity = false,
                     MaxNumKey = 0
                  }
            };

            // Positions used here, traced against columndef: 0 is rcmtwbanknum, 1 bankaccountno, 3
            // batchamount, 7 deactivatedflag, 9 rcmfacilitynum, 10 lockboxdate, 11 lockboxcode and
            // 14 processeddate. So rcmtwbank2 covers lockboxdate then rcmfacilitynum, and
            // rcmtwbank3 covers processeddate then rcmfacilitynum. rcmtwbank4 covers rcmtwbanknum,
            // rcmfacilitynum and deactivatedflag, and rcmtwbank5 covers rcmfacilitynum,
            // rcmtwbanknum and bankaccountno. rcmtwbank6 covers batchamount, lockboxdate,
            // lockboxcode, deactivatedflag and rcmtwbanknum.
            IndexDefinition[] indexdef = new IndexDefinition[]
            {
                  new IndexDefinition("rcmtwbank1", new ColumnDefinition[] { columndef[0] }, DbSpace.Index)
                  {
                     // Only rcmtwbank1, on the primary key alone, sets IsUnique. The other five
                     // indexes keep whatever IndexDefinition gives by default, although rcmtwbank4
                     // and rcmtwbank6 each contain the primary key and so cannot repeat a
                     // combination while rcmtwbank1 holds.
                     IsUnique = true
                  }
                , new IndexDefinition("rcmtwbank2", new ColumnDefinition[] { columndef[10], columndef[9] }, DbSpace.Index)
                , new IndexDefinition("rcmtwbank3", new ColumnDefinition[] { columndef[14], columndef[9] }, DbSpace.Index)
                , new IndexDefinition("rcmtwbank4", new ColumnDefinition[] { columndef[0], columndef[9], columndef[7] }, DbSpace.Index)
                , new IndexDefinition("rcmtwbank5", new ColumnDefinition[] { columndef[9], columndef[0], columndef[1] }, DbSpace.Index)
                , new IndexDefinition("rcmtwbank6", new ColumnDefinition[] { columndef[3], columndef[10], columndef[11], columndef[7], columndef[0] }, DbSpace.Index)
            };

            // The table is registered as "rcmtwbank" with the "dranerel" argument, and tables and
            // indexes are placed in DbSpace.Index.
            return new TableDefinition("rcmtwbank", columndef, indexdef, DbSpace.Index, typeof(rcmtwbank), "dranerel");
        }

        #endregion

        /// <summary>
        /// A public parameterless constructor that only chains to the base one. Because instance
        /// field initializers run before base() is entered, the default strings, dates and zeros
        /// are already set when base-class construction code runs.
        /// </summary>
        public rcmtwbank()
			: base()
		{
        }
    }
}
