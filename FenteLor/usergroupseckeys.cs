using System;
using System.Linq;
using System.Xml.Serialization;

using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Note: SecKeys is NOT used by the Workflow or Retrieval services and should
    ///  only be used by the legacy Enterprise Application.
    /// </summary>
    [Serializable]
    public sealed class usergroupseckeys : DataObject
    {
        #region Columns Class

        /// <summary>
        /// An intuitive, type-safe way to refer to column names.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Columns are built from _tableDef, which the outer static initializer creates first.
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn KEYSETNUM = DatabaseColumn.Create<IntegerColumn>("keysetnum", _tableDef);
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
            public static readonly IntegerColumn KEYWORDNUM = DatabaseColumn.Create<IntegerColumn>("keywordnum", _tableDef);
            public static readonly IntegerColumn SECKEYWORDFLAG = DatabaseColumn.Create<IntegerColumn>("seckeywordflag", _tableDef);

            /// <summary>
            /// All keeps the same order as the TableDefinition column array below.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, KEYTYPENUM, KEYSETNUM, KEYVALUECHAR, KEYWORDNUM, SECKEYWORDFLAG });
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYSETNUM = "keysetnum";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string KEYWORDNUM = "keywordnum";
            public const string SECKEYWORDFLAG = "seckeywordflag";
        }
        #endregion

        /// <summary>
        /// Shared, non-serialized table definition used by every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _usergroupnum;
        private long _keytypenum;
        private long _keysetnum;
        /// <summary>
        /// Starts at the shared default string; since keyvaluechar is part of the primary key, an
        /// unset value still keys as that default rather than null.
        /// </summary>
        private string _keyvaluechar=FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _keywordnum;
        private long _seckeywordflag;

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary Key: The usergroup affected.
        /// </summary>
        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent<long>(ref _usergroupnum,value,"usergroupnum"); }
        }
        /// <summary>
        /// Primary Key: Keytypenum from keytype.
        /// </summary>
        public long keytypenum
        {
            get { return _keytypenum; }
            set { setFieldIfDifferent<long>(ref _keytypenum,value,"keytypenum"); }
        }
        /// <summary>
        /// Keysetnum from keyset table. Currently 0 or null. Reserved for future use for dataset filter.
        /// </summary>
        public long keysetnum
        {
            get { return _keysetnum; }
            // Not part of the key, so rows differing only in keysetnum collide on the primary key.
            set { setFieldIfDifferent<long>(ref _keysetnum,value,"keysetnum"); }
        }
        /// <summary>
        /// Primary Key: Key value from keywords table.
        /// </summary>
        public string keyvaluechar
        {
            get { return _keyvaluechar; }
            set { setFieldIfDifferent<string>(ref _keyvaluechar,value,"keyvaluechar"); }
        }
        /// <summary>
        /// Keynum from keys table. This is a link to an existing keynum, not the keynum
        ///  that can have rights.
        /// </summary>
        public long keywordnum
        {
            get { return _keywordnum; }
            // Not part of the key; it only links to an existing key number.
            set { setFieldIfDifferent<long>(ref _keywordnum,value,"keywordnum"); }
        }
        /// <summary>
        /// Primary Key: Secure keyword flags.
        /// </summary>
        public long seckeywordflag
        {
            get { return _seckeywordflag; }
            set { setFieldIfDifferent<long>(ref _seckeywordflag,value,"seckeywordflag"); }
        }

        /// <summary>
        /// Defines the physical name of the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The type name stands in for the table name and must stay equal to
                // "usergroupseckeys".
                if (_tableName == null)
                {
                    _tableName = typeof(usergroupseckeys).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Sets up the mapping of object properties to table columns.  Used in conjunction with the auto-generated Columns class
        /// to provide a semantic way of referring to columns that is independent of DB type.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Fields are bound by ref, so row loading bypasses the setters.
                objectMapper.MapColumn(ref this._usergroupnum, usergroupseckeys.Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._keytypenum, usergroupseckeys.Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._keysetnum, usergroupseckeys.Columns.KEYSETNUM);
                objectMapper.MapColumn(ref this._keyvaluechar, usergroupseckeys.Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref this._keywordnum, usergroupseckeys.Columns.KEYWORDNUM);
                objectMapper.MapColumn(ref this._seckeywordflag, usergroupseckeys.Columns.SECKEYWORDFLAG);
            });
        }

        /// <summary>
        /// Apply maxnum keys on the next maxnum value for primary keys that are zero.  This will not 
        /// overwrite primary keys that are not zero, but will assume that the key has been set
        /// explicity by the calling routine.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Tables that need to use non standard key generation must override this to return true.  This should almost
        /// never be used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Note: SecKeys is NOT used by the Workflow or Retrieval services and should
        ///  only be used by the legacy Enterprise Application.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The primary key is the four columns usergroupnum, keytypenum, keyvaluechar and
            // seckeywordflag; the same value can be listed twice for a group and key type only
            // with different flags.
            ColumnDefinition usergroupnum = new ColumnDefinition("usergroupnum", DataType.Integer)
            {
              Property="_usergroupnum",
              IsPrimary=true,
              IsIdentity=false,
              MaxNumKey=0
            };
            ColumnDefinition keytypenum = new ColumnDefinition("keytypenum", DataType.Integer)
            {
              Property="_keytypenum",
              IsPrimary=true,
              IsIdentity=false,
              MaxNumKey=0
            };
            ColumnDefinition keysetnum = new ColumnDefinition("keysetnum", DataType.Integer)
            {
              Property="_keysetnum",
              IsPrimary=false,
              IsIdentity=false,
              MaxNumKey=0
            };
            // Key values are limited to 250 characters, shorter than the 255 used for certificate
            // filters.
            ColumnDefinition keyvaluechar = new ColumnDefinition("keyvaluechar", DataType.Char, 250)
            {
              Property="_keyvaluechar",
              IsPrimary=true,
              IsIdentity=false,
              MaxNumKey=0
            };
            ColumnDefinition keywordnum = new ColumnDefinition("keywordnum", DataType.Integer)
            {
              Property="_keywordnum",
              IsPrimary=false,
              IsIdentity=false,
              MaxNumKey=0
            };
            ColumnDefinition seckeywordflag = new ColumnDefinition("seckeywordflag", DataType.Integer)
            {
              Property="_seckeywordflag",
              IsPrimary=true,
              IsIdentity=false,
              MaxNumKey=0
            };

            // The only declared index is on usergroupnum alone and is non-unique; the four-part
            // key is given by IsPrimary, not by an index here.
            IndexDefinition usergroupseckeys1 = new IndexDefinition("usergroupseckeys1", new ColumnDefinition[] { usergroupnum}, DbSpace.Security);

            return new TableDefinition("usergroupseckeys", new ColumnDefinition[] { usergroupnum, keytypenum, keysetnum, keyvaluechar, keywordnum, seckeywordflag}, new IndexDefinition[] { usergroupseckeys1}, DbSpace.Security, typeof(usergroupseckeys), "dranerel");
        }
    }
}
