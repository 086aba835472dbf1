/*
 * Maps one row of the roirequestpkt table to an object: seven integer columns, each held in a long
 * field and exposed as a property whose setter calls setFieldIfDifferent with the column's name.
 * The static table definition is built once by initTableDef when the class is first used. The
 * nested Columns class builds its typed column handles from that same definition, so typed queries
 * and the load mapping in InitializeColumns share one description of the table. Packets point to a
 * request through roirequestnum, and on save SetMaxnumKey fills in the packet key only when none
 * has been set.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class roirequestpkt : DataObject
    {
        #region Private member variables

        /// <summary>
        /// Primary key; zero means no key has been assigned yet, which is the case SetMaxnumKey
        /// tests for.
        /// </summary>
        private long _roirequestpktnum;
        private long _itemnum;
        /// <summary>
        /// Request this packet belongs to; the second index is on this column and is not unique, so
        /// many packets may carry the same value.
        /// </summary>
        private long _roirequestnum;
        private long _seqnum;
        private long _percentcomplete;
        private long _status;
        private long _flags;
        
        #endregion

        #region Constructors

        public roirequestpkt()
            : base()
        {
        }

        /// <summary>
        /// Built once by initTableDef during static initialization and shared by every instance and
        /// by the nested Columns class.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Hands the shared definition to the DataObject base, so every instance describes the same
        /// table.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Public properties

        public long roirequestpktnum
        {
            get
            {
                return this._roirequestpktnum;
            }

            set
            {
                // The name string passed here matches both the ColumnNames constant and the column
                // definition for this field; keep all three in step when renaming a column.
                this.setFieldIfDifferent(ref this._roirequestpktnum, value, "roirequestpktnum");
            }
        }

        public long itemnum
        {
            get
            {
                return this._itemnum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._itemnum, value, "itemnum");
            }
        }

        public long roirequestnum
        {
            get
            {
                return this._roirequestnum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._roirequestnum, value, "roirequestnum");
            }
        }

        public long seqnum
        {
            get
            {
                return this._seqnum;
            }

            set
            {
                this.setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }

        public long percentcomplete
        {
            get
            {
                return this._percentcomplete;
            }

            set
            {
                this.setFieldIfDifferent(ref this._percentcomplete, value, "percentcomplete");
            }
        }

        public long status
        {
            get
            {
                return this._status;
            }

            set
            {
                this.setFieldIfDifferent(ref this._status, value, "status");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }

            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // nameof gives the text roirequestpkt, the same as the literal passed to
                    // TableDefinition; renaming the class would change this value but not the
                    // definition's table name.
                    _tableName = nameof(roirequestpkt);
                }
                return _tableName;
            }
        }
        #endregion

        #region appserver methods
        // This function is executed after reading a row from the database. The mapper will contain the loaded column data.
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each field by reference to its typed column from Columns, so a
            // loaded row is written straight into the private fields and not through the property
            // setters.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._roirequestpktnum, Columns.ROIREQUESTPKTNUM);
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._roirequestnum, Columns.ROIREQUESTNUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._percentcomplete, Columns.PERCENTCOMPLETE);
                objectMapper.MapColumn(ref this._status, Columns.STATUS);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                
            });
        }

        /// <summary>
        /// This function will set the primary key for the object.
        /// It should only be called if the object being saved does not have a primary key already set, and will set the
        /// primary key to the next Maxnum key value for this table, in the format of:
        /// (Keyname, Checkdigit).
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Example: a new packet with roirequestpktnum 0 receives a key from
            // KeyGenerator.GenerateLegacyKey for the packet key kind, while one already holding 57
            // keeps 57. Calling this twice therefore draws at most one key.
            if (this.roirequestpktnum == 0)
            {
                // Assigned through the property, so the new key goes through setFieldIfDifferent
                // like any other edit.
                this.roirequestpktnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ReleaseOfInformationRequestPacketNum);
            }
        }

        /// <summary>
        /// This property defines whether or not the object being saved needs to have its primary key set in a non-standard fashion,
        /// i.e. the object cannot use the SetMaxnumKey() method to handle key generation.
        /// By default this returns false;
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        private static string _tableName = null;

        /// <summary>
        /// Inside this method the local array named Columns hides the nested Columns class, so
        /// Columns[0] and Columns[2] below index this array: [0] is the packet key and [2] is
        /// roirequestnum.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
        // Only the first entry is marked IsPrimary and given a non-zero MaxNumKey; the rest are
        // plain integers. Array order fixes the positions the index definitions refer to.
        ColumnDefinition [] Columns = new ColumnDefinition []
        {
            new ColumnDefinition("roirequestpktnum",DataType.Integer) { Property="_roirequestpktnum" , IsPrimary=true, MaxNumKey = 1238},
            new ColumnDefinition("itemnum",DataType.Integer) { Property="_itemnum" , MaxNumKey = 0},
            new ColumnDefinition("roirequestnum",DataType.Integer) { Property="_roirequestnum" , MaxNumKey = 0},
            new ColumnDefinition("seqnum",DataType.Integer) { Property="_seqnum" , MaxNumKey = 0},
            new ColumnDefinition("percentcomplete",DataType.Integer) { Property="_percentcomplete" , MaxNumKey = 0},
            new ColumnDefinition("status",DataType.Integer) { Property="_status" , MaxNumKey = 0},
            new ColumnDefinition("flags",DataType.Integer) { Property="_flags" , MaxNumKey = 0}
        };
        // Index 1 is unique on the packet key. Index 2 is on the request number (Columns[2]), so a
        // request can have many packets. Both are in the DRANERELData space.
        IndexDefinition[] Indexes = new IndexDefinition[]
        {
            new IndexDefinition("roirequestpkt1",new ColumnDefinition[1]{Columns[0]},DbSpace.DRANERELData) { IsUnique = true },
            new IndexDefinition("roirequestpkt2",new ColumnDefinition[1]{Columns[2]},DbSpace.DRANERELData),
        };
            // Ties the table name, the column array, the index array and the data space to the
            // roirequestpkt type.
            return new TableDefinition("roirequestpkt",Columns,Indexes, DbSpace.DRANERELData, typeof(roirequestpkt),"dranerel"); 
        }
        #endregion
        #region Column and Column_name definitions for typed queries & QCL support
        /// <summary>
        /// Each handle is created against _tableDef, so the names passed here must match the names
        /// in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn ROIREQUESTPKTNUM = DatabaseColumn.Create<IntegerColumn>("roirequestpktnum", _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn ROIREQUESTNUM = DatabaseColumn.Create<IntegerColumn>("roirequestnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn PERCENTCOMPLETE = DatabaseColumn.Create<IntegerColumn>("percentcomplete", _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            
            /// <summary>
            /// All lists the seven columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(ROIREQUESTPKTNUM, ITEMNUM, ROIREQUESTNUM, SEQNUM, PERCENTCOMPLETE, STATUS, FLAGS);
        }
        
        /// <summary>
        /// Plain string constants for code that needs a column name without the typed handles; each
        /// value equals the name used in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string ROIREQUESTPKTNUM = "roirequestpktnum";
            public const string ITEMNUM = "itemnum";
            public const string ROIREQUESTNUM = "roirequestnum";
            public const string SEQNUM = "seqnum";
            public const string PERCENTCOMPLETE = "percentcomplete";
            public const string STATUS = "status";
            public const string FLAGS = "flags";
        }
        #endregion
    }
}
