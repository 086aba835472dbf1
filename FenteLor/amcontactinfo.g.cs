using System;
using System.Linq;

using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

using Microsoft.Extensions.Logging;

namespace FenteLor
{
    [Serializable()]
    public sealed class amcontactinfo : DataObject
    {
        static public class Columns
        {
            public static readonly IntegerColumn CONTACTINFONUM = DatabaseColumn.Create<IntegerColumn>("contactinfonum", _tableDef);
            public static readonly IntegerColumn AMMEMBERNUM = DatabaseColumn.Create<IntegerColumn>("ammembernum", _tableDef);
            public static readonly CharColumn CONTACTTYPE = DatabaseColumn.Create<CharColumn>("contacttype", _tableDef);
            public static readonly CharColumn ADDRESS1 = DatabaseColumn.Create<CharColumn>("address1", _tableDef);
            public static readonly CharColumn ADDRESS2 = DatabaseColumn.Create<CharColumn>("address2", _tableDef);
            public static readonly CharColumn CITY = DatabaseColumn.Create<CharColumn>("city", _tableDef);
            public static readonly CharColumn STATE = DatabaseColumn.Create<CharColumn>("state", _tableDef);
            public static readonly CharColumn ZIPCODE = DatabaseColumn.Create<CharColumn>("zipcode", _tableDef);
            public static readonly CharColumn PHONENUMBER = DatabaseColumn.Create<CharColumn>("phonenumber", _tableDef);
            public static readonly CharColumn MOBILEPHONE = DatabaseColumn.Create<CharColumn>("mobilephone", _tableDef);
            public static readonly CharColumn FAXNUM = DatabaseColumn.Create<CharColumn>("faxnum", _tableDef);
            public static readonly CharColumn EMAILADDRESS = DatabaseColumn.Create<CharColumn>("emailaddress", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(
                CONTACTINFONUM,
                AMMEMBERNUM,
                CONTACTTYPE,
                ADDRESS1,
                ADDRESS2,
                CITY,
                STATE,
                ZIPCODE,
                PHONENUMBER,
                MOBILEPHONE,
                FAXNUM,
                EMAILADDRESS
            );
        }
        public static class ColumnNames
        {
            public const string CONTACTINFONUM = "contactinfonum";
            public const string AMMEMBERNUM = "ammembernum";
            public const string CONTACTTYPE = "contacttype";
            public const string ADDRESS1 = "address1";
            public const string ADDRESS2 = "address2";
            public const string CITY = "city";
            public const string STATE = "state";
            public const string ZIPCODE = "zipcode";
            public const string PHONENUMBER = "phonenumber";
            public const string MOBILEPHONE = "mobilephone";
            public const string FAXNUM = "faxnum";
            public const string EMAILADDRESS = "emailaddress";
        }
        [NonSerialized()]
        static private TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        #region Fields

        private long _contactinfonum;
        private long _ammembernum;
        private string _contacttype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _address1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _address2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _city = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _state = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _zipcode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _phonenumber = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _mobilephone = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _faxnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _emailaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region Properties

        public long contactinfonum
        {
            get { return _contactinfonum; }
            set { setFieldIfDifferent<long>(ref _contactinfonum, value, "contactinfonum"); }
        }
        public long ammembernum
        {
            get { return _ammembernum; }
            set { setFieldIfDifferent<long>(ref _ammembernum, value, "ammembernum"); }
        }
        public string contacttype
        {
            get { return _contacttype; }
            set { setFieldIfDifferent<string>(ref _contacttype, value, "contacttype"); }
        }
        public string address1
        {
            get { return _address1; }
            set { setFieldIfDifferent<string>(ref _address1, value, "address1"); }
        }
        public string address2
        {
            get { return _address2; }
            set { setFieldIfDifferent<string>(ref _address2, value, "address2"); }
        }
        public string city
        {
            get { return _city; }
            set { setFieldIfDifferent<string>(ref _city, value, "city"); }
        }
        public string state
        {
            get { return _state; }
            set { setFieldIfDifferent<string>(ref _state, value, "state"); }
        }
        public string zipcode
        {
            get { return _zipcode; }
            set { setFieldIfDifferent<string>(ref _zipcode, value, "zipcode"); }
        }
        public string phonenumber
        {
            get { return _phonenumber; }
            set { setFieldIfDifferent<string>(ref _phonenumber, value, "phonenumber"); }
        }
        public string mobilephone
        {
            get { return _mobilephone; }
            set { setFieldIfDifferent<string>(ref _mobilephone, value, "mobilephone"); }
        }
        public string faxnum
        {
            get { return _faxnum; }
            set { setFieldIfDifferent<string>(ref _faxnum, value, "faxnum"); }
        }
        public string emailaddress
        {
            get { return _emailaddress; }
            set { setFieldIfDifferent<string>(ref _emailaddress, value, "emailaddress"); }
        }
        #endregion

        #region Table

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(amcontactinfo).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
            objectMapper.MapColumn(ref this._contactinfonum, Columns.CONTACTINFONUM);
            objectMapper.MapColumn(ref this._ammembernum, Columns.AMMEMBERNUM);
            objectMapper.MapColumn(ref this._contacttype, Columns.CONTACTTYPE);
            objectMapper.MapColumn(ref this._address1, Columns.ADDRESS1);
            objectMapper.MapColumn(ref this._address2, Columns.ADDRESS2);
            objectMapper.MapColumn(ref this._city, Columns.CITY);
            objectMapper.MapColumn(ref this._state, Columns.STATE);
            objectMapper.MapColumn(ref this._zipcode, Columns.ZIPCODE);
            objectMapper.MapColumn(ref this._phonenumber, Columns.PHONENUMBER);
            objectMapper.MapColumn(ref this._mobilephone, Columns.MOBILEPHONE);
            objectMapper.MapColumn(ref this._faxnum, Columns.FAXNUM);
            objectMapper.MapColumn(ref this._emailaddress, Columns.EMAILADDRESS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.contactinfonum == 0)
            {
                this.contactinfonum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ContactInfoNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            var columns = new ColumnDefinition[]
            {
                new ColumnDefinition("contactinfonum", DataType.Integer) { Property = "_contactinfonum", IsPrimary = true, IsIdentity = false, MaxNumKey = 379 },
                new ColumnDefinition("ammembernum", DataType.Integer) { Property = "_ammembernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("contacttype", DataType.Char, 50) { Property = "_contacttype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("address1", DataType.Char, 80) { Property = "_address1", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("address2", DataType.Char, 80) { Property = "_address2", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("city", DataType.Char, 200) { Property = "_city", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("state", DataType.Char, 100) { Property = "_state", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("zipcode", DataType.Char, 10) { Property = "_zipcode", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("phonenumber", DataType.Char, 32) { Property = "_phonenumber", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("mobilephone", DataType.Char, 32) { Property = "_mobilephone", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("faxnum", DataType.Char, 30) { Property = "_faxnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                new ColumnDefinition("emailaddress", DataType.Char, 255) { Property = "_emailaddress", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
            };
            
            var indexC = new IndexDefinition[]
            {
                new IndexDefinition("amcontactinfo1", new ColumnDefinition[] { columns[0] }, DbSpace.Index) { IsUnique = true }
            };
            
            return new TableDefinition("amcontactinfo", columns, indexC, DbSpace.Index, typeof(amcontactinfo), "dranerel");
        }
        #endregion
    }
}
