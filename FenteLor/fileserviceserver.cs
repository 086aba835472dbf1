/*
 * Maps rows of the fileserviceserver table, each a server entry keyed by servernum with its
 * address, port, flags, display name and key data. The properties wrap private fields through
 * setFieldIfDifferent. InitializeColumns gives the mapper a delegate that binds those fields by
 * ref to the Columns entries, and every Columns entry is built against the static _tableDef that
 * initTableDef creates once. No key is generated, so servernum keeps whatever value a caller or a
 * loaded row puts there, and stays 0 when neither does.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of fileserviceserver: a file service server's address, port, flags, display
    /// name and encryption key data. Only the columns that callers use are mapped.
    /// </summary>
    [Serializable]
    public sealed class fileserviceserver: DataObject
    {
        override protected internal TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _servernum;
        public long servernum
        {
            get
            {
                return _servernum;
            }
            set
            {
                setFieldIfDifferent(ref _servernum, value, "servernum");
            }
        }
        /// <summary>
        /// The three string fields start at the shared default string and the three numeric fields
        /// at 0, so an unset column never holds null.
        /// </summary>
        private string _serveraddress = Default.ONBASE_DEFAULT_STRING;
        public string serveraddress
        {
            get
            {
                return _serveraddress;
            }
            set
            {
                setFieldIfDifferent(ref _serveraddress, value, "serveraddress");
            }
        }
        /// <summary>
        /// serverport is held as a long with no range check in this class, so a value outside 0 to
        /// 65535 is stored as given.
        /// </summary>
        private long _serverport;
        public long serverport
        {
            get
            {
                return _serverport;
            }
            set
            {
                setFieldIfDifferent(ref _serverport, value, "serverport");
            }
        }
        /// <summary>
        /// flags is read and written as one whole long; this class gives no meaning to any of its
        /// bits.
        /// </summary>
        private long _flags;
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }
        private string _prettyservername = Default.ONBASE_DEFAULT_STRING;
        public string prettyservername
        {
            get
            {
                return _prettyservername;
            }
            set
            {
                setFieldIfDifferent(ref _prettyservername, value, "prettyservername");
            }
        }
        /// <summary>
        /// encryptkeydata is the only column typed as DataType.String, with length 64000, and
        /// exposed as a VarcharColumn; the other text columns are CHAR 255 and exposed as
        /// CharColumn.
        /// </summary>
        private string _encryptkeydata = Default.ONBASE_DEFAULT_STRING;
        public string encryptkeydata
        {
            get
            {
                return _encryptkeydata;
            }
            set
            {
                setFieldIfDifferent(ref _encryptkeydata, value, "encryptkeydata");
            }
        }

        private static String _tableName;
        public static String TableName
        {
            get
            {
                // Stores the type name "fileserviceserver", which equals the name passed to
                // TableDefinition only while the class is not renamed. The check has no lock;
                // concurrent first calls each store the same string.
                if (_tableName == null)
                    _tableName = typeof(fileserviceserver).Name;

                return _tableName;
            }
        }

        override protected void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The builder keeps this delegate and runs it whenever a row is mapped. Because each
            // field goes by ref, the mapper fills the backing fields directly rather than through
            // the setters.
            builder.SetMapAction((objectMapper) =>
                {
                    objectMapper.MapColumn(ref this._servernum, Columns.SERVERNUM);
                    objectMapper.MapColumn(ref this._serveraddress, Columns.SERVERADDRESS);
                    objectMapper.MapColumn(ref this._serverport, Columns.SERVERPORT);
                    objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref this._prettyservername, Columns.PRETTYSERVERNAME);
                    objectMapper.MapColumn(ref this._encryptkeydata, Columns.ENCRYPTKEYDATA);
                });
        }

        /// <summary>
        /// Empty: the code here only reads these rows, so no key is drawn.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Columns creates each of its fields from this one during its own static initialization.
        /// initTableDef must not read Columns, since that would run those initializers while this
        /// field is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
#pragma warning restore 0169

        public static class Columns
        {
            public readonly static IntegerColumn SERVERNUM = DatabaseColumn.Create<IntegerColumn>("servernum", _tableDef);
            public readonly static CharColumn SERVERADDRESS = DatabaseColumn.Create<CharColumn>("serveraddress", _tableDef);
            public readonly static IntegerColumn SERVERPORT = DatabaseColumn.Create<IntegerColumn>("serverport", _tableDef);
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public readonly static CharColumn PRETTYSERVERNAME = DatabaseColumn.Create<CharColumn>("prettyservername", _tableDef);
            public readonly static VarcharColumn ENCRYPTKEYDATA = DatabaseColumn.Create<VarcharColumn>("encryptkeydata", _tableDef);

            /// <summary>
            /// Every column, in definition order.
            /// </summary>
            public readonly static AllColumns All = Meldanix.Data.DatabaseColumn.Create(new List<Meldanix.Data.DatabaseColumn>{SERVERNUM, SERVERADDRESS, SERVERPORT, FLAGS, PRETTYSERVERNAME, ENCRYPTKEYDATA});
        }

        public static class ColumnNames
        {
            public const string SERVERNUM = "servernum";
            public const string SERVERADDRESS = "serveraddress";
            public const string SERVERPORT = "serverport";
            public const string FLAGS = "flags";
            public const string PRETTYSERVERNAME = "prettyservername";
            public const string ENCRYPTKEYDATA = "encryptkeydata";
        }

        internal static TableDefinition initTableDef()
        {
            // servernum is the only primary column. Its MaxNumKey is 0, like every other column
            // here, which matches the empty SetMaxnumKey.
            ColumnDefinition[] cols = new ColumnDefinition [] {
                new ColumnDefinition("servernum", DataType.SIGNED_INT)
                {
                    Property = "_servernum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("serveraddress", DataType.CHAR, columnLength: 255)
                {
                    Property = "_serveraddress",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("serverport", DataType.SIGNED_INT)
                {
                    Property = "_serverport",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("flags", DataType.SIGNED_INT)
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("prettyservername", DataType.CHAR, columnLength: 255)
                {
                    Property = "_prettyservername",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("encryptkeydata", DataType.String, columnLength: 64000)
                {
                    Property = "_encryptkeydata",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // fileserviceserver1 covers cols[0], which is servernum, so a reorder of cols must
            // keep servernum first or the index moves to another column.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition(
                    "fileserviceserver1",
                    new ColumnDefinition[]{ cols[0] },
                    DbSpace.DatabaseUserTable
                )
            };

            // The table and its index both use DbSpace.DatabaseUserTable; "dranerel" is passed as
            // given.
            return new TableDefinition(
                 "fileserviceserver",
                 cols,
                 indexes,
                 DbSpace.DatabaseUserTable,
                 typeof(fileserviceserver),
                 "dranerel"
                );
        }
    }
}
