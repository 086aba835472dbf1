/*
 * Maps one row of the sharebaseprofile table: a profile keyed by sbprofilenum. Each row holds a
 * name, an auth token, a default library id, service and webhook URLs, a flags value,
 * initialization-vector data and a crypto type. As in sbmonitorfolder, initTableDef builds the
 * definition (nine columns here) at type initialization, and Columns derives typed columns from
 * it. InitializeColumns binds each field by reference to its column, and setters route through
 * setFieldIfDifferent. SetMaxnumKey assigns sbprofilenum from the legacy key generator while it is
 * still 0. The nested Flags enum names two high bits of the flags column that can be combined.
 */
using System;

using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable]
    public sealed class sharebaseprofile : DataObject {

        /// <summary>
        /// Description: Profile configuration ID for Share Base
        /// DisplayName: Profile Number
        /// DefaultValue: 0
        /// </summary>
        private long _sbprofilenum;

        /// <summary>
        /// Description: Profile owner name
        /// DisplayName: Profile Name
        /// DefaultValue: 
        /// </summary>
        private string _profilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Description: Sharebase provided token
        /// DisplayName: Auth Token
        /// DefaultValue: 
        /// </summary>
        private string _authtoken = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Description: Default library ID that documents will be imported into
        /// DisplayName: Library ID
        /// DefaultValue: 0
        /// </summary>
        private long _defaultlibraryid;

        /// <summary>
        /// Description: URL to the sharebase api
        /// DisplayName: Sharebase URL
        /// DefaultValue: 
        /// </summary>
        private string _sharebaseurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Description: Flags that hold the profile variables
        /// DisplayName: Flags
        /// DefaultValue: 0
        /// </summary>
        private long _flags;

        /// <summary>
        /// Description: WebHook enpoint used for ShareBase auth token negotiation
        /// DisplayName: WebHook URL
        /// DefaultValue: 
        /// </summary>
        private string _webhookurl = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Description: GUID of the shared secret for AES CBC infotmation
        /// DisplayName: Initilization Vector Data
        /// DefaultValue: 
        /// </summary>
        private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Description: The type of cryptographic information passed by sharebase.
        /// DisplayName: Crypto Type
        /// DefaultValue: 0
        /// </summary>
        private long _cryptotype;

        /// <summary>
        /// Leaves the numeric fields at 0 and the string fields at ONBASE_DEFAULT_STRING, as their
        /// initializers set them.
        /// </summary>
        public sharebaseprofile() { }

        /// <summary>
        /// Bits of flags the configuration repository's ShareBase profile handler (017) sets on a
        /// saved profile: enabled, and brought in by an import. No code or data gives their bits;
        /// they take unused ones above those of ShareBaseProfile.ShareBaseProfileFlags.
        /// </summary>
        [System.Flags]
        public enum Flags : long {
            /// <summary>
            /// Bit 30; combined with IMPORTED it gives 0x60000000. Because the flags column is a
            /// long, a check is written as (flags &amp; (long)Flags.ENABLED) != 0, and flags |
            /// (long)Flags.ENABLED sets this bit while keeping any other bits already stored.
            /// </summary>
            ENABLED = 0x40000000,
            /// <summary>
            /// Bit 29; a flags value of 0x20000000 alone has IMPORTED set and ENABLED clear.
            /// </summary>
            IMPORTED = 0x20000000,
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName = null;

        /// <summary>
        /// Each column object is created from _tableDef by name, so every name here must match one
        /// passed to a ColumnDefinition in initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn SBPROFILENUM = DatabaseColumn.Create<IntegerColumn>("sbprofilenum", _tableDef);
            public static readonly CharColumn PROFILENAME = DatabaseColumn.Create<CharColumn>("profilename", _tableDef);
            /// <summary>
            /// Declared VarChar 128 in initTableDef; this class stores the token text as given and
            /// does no encoding or checking of it.
            /// </summary>
            public static readonly CharColumn AUTHTOKEN = DatabaseColumn.Create<CharColumn>("authtoken", _tableDef);
            public static readonly IntegerColumn DEFAULTLIBRARYID = DatabaseColumn.Create<IntegerColumn>("defaultlibraryid", _tableDef);
            public static readonly CharColumn SHAREBASEURL = DatabaseColumn.Create<CharColumn>("sharebaseurl", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn WEBHOOKURL = DatabaseColumn.Create<CharColumn>("webhookurl", _tableDef);
            /// <summary>
            /// Declared VarChar 255; this class only stores the text and does no cryptography with
            /// it or with cryptotype.
            /// </summary>
            public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
            public static readonly IntegerColumn CRYPTOTYPE = DatabaseColumn.Create<IntegerColumn>("cryptotype", _tableDef);

            /// <summary>
            /// Contains a list of all the columns in this table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{SBPROFILENUM,PROFILENAME,AUTHTOKEN,DEFAULTLIBRARYID,SHAREBASEURL,FLAGS,WEBHOOKURL,INITVECTORDATA,CRYPTOTYPE});
        }

        /// <summary>
        /// Compile-time constants with the same text as the Columns names and the setters' third
        /// argument, usable where a constant is required, such as switch cases or attribute
        /// arguments.
        /// </summary>
        public static class ColumnNames {
            public const string SBPROFILENUM = "sbprofilenum";
            public const string PROFILENAME = "profilename";
            public const string AUTHTOKEN = "authtoken";
            public const string DEFAULTLIBRARYID = "defaultlibraryid";
            public const string SHAREBASEURL = "sharebaseurl";
            public const string FLAGS = "flags";
            public const string WEBHOOKURL = "webhookurl";
            public const string INITVECTORDATA = "initvectordata";
            public const string CRYPTOTYPE = "cryptotype";
        }

        /// <summary>
        /// Returns the one static definition shared by all instances, built in initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        #region Properties

        public long sbprofilenum {
            get { return _sbprofilenum; }
            set { setFieldIfDifferent(ref _sbprofilenum, value, "sbprofilenum"); }
        }

        public string profilename {
            get { return _profilename; }
            set { setFieldIfDifferent(ref _profilename, value, "profilename"); }
        }

        public string authtoken {
            get { return _authtoken; }
            set { setFieldIfDifferent(ref _authtoken, value, "authtoken"); }
        }

        public long defaultlibraryid {
            get { return _defaultlibraryid; }
            set { setFieldIfDifferent(ref _defaultlibraryid, value, "defaultlibraryid"); }
        }

        public string sharebaseurl {
            get { return _sharebaseurl; }
            set { setFieldIfDifferent(ref _sharebaseurl, value, "sharebaseurl"); }
        }

        /// <summary>
        /// Assigning replaces the whole value. To change one Flags bit, read flags, OR in or mask
        /// out that bit, then assign the result; assigning a bare enum value instead drops every
        /// other bit. For example, going from 0x20000000 to 0x40000000 loses IMPORTED.
        /// </summary>
        public long flags {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        public string webhookurl {
            get { return _webhookurl; }
            set { setFieldIfDifferent(ref _webhookurl, value, "webhookurl"); }
        }

        public string initvectordata {
            get { return _initvectordata; }
            set { setFieldIfDifferent(ref _initvectordata, value, "initvectordata"); }
        }

        public long cryptotype {
            get { return _cryptotype; }
            set { setFieldIfDifferent(ref _cryptotype, value, "cryptotype"); }
        }

        #endregion


        /// <summary>
        /// The name of the table that represents this DataObject class
        /// </summary>
        public static string TableName {
            get {
                // Filled on first read and reused afterwards; it yields "sharebaseprofile", the
                // same text initTableDef passes as the table name.
                if (_tableName == null) {
                    _tableName = typeof(sharebaseprofile).Name;
                }
                return _tableName;
            }
        }

        #region Mapping Methods

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // One MapColumn call for each of the nine ColumnDefinitions, in the same order. A
            // field left out of this delegate is never handed to the mapper, even if initTableDef
            // declares its column.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _sbprofilenum, sharebaseprofile.Columns.SBPROFILENUM);
                objectMapper.MapColumn(ref _profilename, sharebaseprofile.Columns.PROFILENAME);
                objectMapper.MapColumn(ref _authtoken, sharebaseprofile.Columns.AUTHTOKEN);
                objectMapper.MapColumn(ref _defaultlibraryid, sharebaseprofile.Columns.DEFAULTLIBRARYID);
                objectMapper.MapColumn(ref _sharebaseurl, sharebaseprofile.Columns.SHAREBASEURL);
                objectMapper.MapColumn(ref _flags, sharebaseprofile.Columns.FLAGS);
                objectMapper.MapColumn(ref _webhookurl, sharebaseprofile.Columns.WEBHOOKURL);
                objectMapper.MapColumn(ref _initvectordata, sharebaseprofile.Columns.INITVECTORDATA);
                objectMapper.MapColumn(ref _cryptotype, sharebaseprofile.Columns.CRYPTOTYPE);
            });
        }

        public override void SetMaxnumKey(string dataSourceName) { 
            // Only a key still at 0 is replaced, so a profile given an explicit sbprofilenum keeps
            // it.
            if (this.sbprofilenum == 0) { //if primary key is default value(0)
			    // Uses the ShareBaseProfileNum entry of LegacyKeys, a different entry from the
			    // ShareBaseMonitorNum one that sbmonitorfolder uses for its key.
			    this.sbprofilenum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.ShareBaseProfileNum);
            }
        }

        public override bool UseNonStandardKeyGeneration {
            get { return false; }
        }

        #endregion

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] cols = new ColumnDefinition[9];
            cols[0] = new ColumnDefinition("sbprofilenum", DataType.Integer);
            cols[0].Property = "_sbprofilenum";
            // The only primary column; its MaxNumKey of 1092 is the only non-zero MaxNumKey in
            // this table.
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 1092;
            // Length 250; the other text columns in this table are declared 128, 128, 1000 and
            // 255.
            cols[1] = new ColumnDefinition("profilename", DataType.VarChar, 250);
            cols[1].Property = "_profilename";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            // The authtoken setter does not compare the value's length with this 128.
            cols[2] = new ColumnDefinition("authtoken", DataType.VarChar, 128);
            cols[2].Property = "_authtoken";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
            cols[3] = new ColumnDefinition("defaultlibraryid", DataType.Integer);
            cols[3].Property = "_defaultlibraryid";
            cols[3].IsPrimary = false;
            cols[3].IsIdentity = false;
            cols[3].MaxNumKey = 0;
            cols[4] = new ColumnDefinition("sharebaseurl", DataType.VarChar, 128);
            cols[4].Property = "_sharebaseurl";
            cols[4].IsPrimary = false;
            cols[4].IsIdentity = false;
            cols[4].MaxNumKey = 0;
            cols[5] = new ColumnDefinition("flags", DataType.Integer);
            cols[5].Property = "_flags";
            cols[5].IsPrimary = false;
            cols[5].IsIdentity = false;
            cols[5].MaxNumKey = 0;
            // The widest text column here, at 1000 characters.
            cols[6] = new ColumnDefinition("webhookurl", DataType.VarChar, 1000);
            cols[6].Property = "_webhookurl";
            cols[6].IsPrimary = false;
            cols[6].IsIdentity = false;
            cols[6].MaxNumKey = 0;
            cols[7] = new ColumnDefinition("initvectordata", DataType.VarChar, 255);
            cols[7].Property = "_initvectordata";
            cols[7].IsPrimary = false;
            cols[7].IsIdentity = false;
            cols[7].MaxNumKey = 0;
            cols[8] = new ColumnDefinition("cryptotype", DataType.Integer);
            cols[8].Property = "_cryptotype";
            cols[8].IsPrimary = false;
            cols[8].IsIdentity = false;
            cols[8].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // Unique index on the primary key, so no two profiles can share one sbprofilenum.
            indexes[0] = new IndexDefinition("sharebaseprofile1", new ColumnDefinition[]{cols[0]}, Meldanix.Data.DbSpace.Data);
            indexes[0].IsUnique = true;
            // The table name string must stay equal to TableName, which comes from
            // typeof(sharebaseprofile).Name, and both the table and its index are placed in
            // DbSpace.Data.
            return new TableDefinition("sharebaseprofile", cols, indexes, Meldanix.Data.DbSpace.Data, typeof(sharebaseprofile), "dranerel");
        }
    }
}
