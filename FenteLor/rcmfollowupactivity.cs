/*
 * Maps one row of rcmfollowupactivity onto a Meldanix.Data object; unlike the link tables, it has
 * a primary key, rcmfollowupactnum, which SetMaxnumKey asks KeyGenerator for while it is still 0.
 * initTableDef builds the static table definition once, shared by the Columns fields and
 * GetTableDefinition, and InitializeColumns binds each of the nine backing fields by reference to
 * its column. The public setters send changes through setFieldIfDifferent. The definition adds a
 * unique index on the key and plain indexes on rcmacttypenum and rcmworklistnum, whose names match
 * the key of rcmfollowupactivitytype and a column of rcmflwactconstraints.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// ONBASE_DB_DICTIONARY - rcmfollowupactivity
    /// </summary>
    [Serializable]
    public sealed class rcmfollowupactivity : DataObject
    {
        /// <summary>
        /// Each column object is created against _tableDef, so the first read of Columns runs the
        /// outer static initializer and initTableDef before any column exists.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn RCMFOLLOWUPACTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMFOLLOWUPACTNUM, _tableDef);
            /// <summary>
            /// RCMFOLLOWUPACTNAME is the one text column; all the others, flags included, are
            /// IntegerColumn.
            /// </summary>
            public static readonly CharColumn RCMFOLLOWUPACTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.RCMFOLLOWUPACTNAME, _tableDef);
            /// <summary>
            /// RCMACTTYPENUM has the same name as the primary column of rcmfollowupactivitytype,
            /// and RCMWORKLISTNUM the same name as a column of rcmflwactconstraints.
            /// </summary>
            public static readonly IntegerColumn RCMACTTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMACTTYPENUM, _tableDef);
            public static readonly IntegerColumn RCMWORKLISTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMWORKLISTNUM, _tableDef);
            public static readonly IntegerColumn RCMHOSTPOSTPOLNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMHOSTPOSTPOLNUM, _tableDef);
            public static readonly IntegerColumn ISACTIVE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISACTIVE, _tableDef);
            public static readonly IntegerColumn APPEALSUSPENDNODAYS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPEALSUSPENDNODAYS, _tableDef);
            public static readonly IntegerColumn ISCLOSINGACTIVITY = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISCLOSINGACTIVITY, _tableDef);
            public static readonly IntegerColumn TEMPLATEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TEMPLATEID, _tableDef);
            /// <summary>
            /// All follows the column order of initTableDef and of the map action in
            /// InitializeColumns.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RCMFOLLOWUPACTNUM, RCMFOLLOWUPACTNAME, RCMACTTYPENUM, RCMWORKLISTNUM, RCMHOSTPOSTPOLNUM, ISACTIVE, APPEALSUSPENDNODAYS, ISCLOSINGACTIVITY, TEMPLATEID });
            
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Each constant equals the name given to the matching ColumnDefinition; Columns builds
            /// its objects from these strings.
            /// </summary>
            public const string RCMFOLLOWUPACTNUM = "rcmfollowupactnum";
            public const string RCMFOLLOWUPACTNAME = "rcmfollowupactname";
            public const string RCMACTTYPENUM = "rcmacttypenum";
            public const string RCMWORKLISTNUM = "rcmworklistnum";
            public const string RCMHOSTPOSTPOLNUM = "rcmhostpostpolnum";
            public const string ISACTIVE = "isactive";
            public const string APPEALSUSPENDNODAYS = "appealsuspendnodays";
            public const string ISCLOSINGACTIVITY = "isclosingactivity";
            public const string TEMPLATEID = "templateid";
            
        }


        /// <summary>
        /// The definition of the table in the database.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Every instance returns the same static definition built by initTableDef.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Access the 'rcmfollowupactnum' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long rcmfollowupactnum
        {
            get
            {
                return _rcmfollowupactnum;
            }
            set
            {
                // The key defaults to 0, the value SetMaxnumKey reads as not yet assigned; setting
                // any nonzero key beforehand stops it from generating one.
                setFieldIfDifferent(ref _rcmfollowupactnum, value, "rcmfollowupactnum");
            }
        }
        /// <summary>
        /// Both the primary key column and the field SetMaxnumKey tests through the property.
        /// </summary>
        private long _rcmfollowupactnum;

        /// <summary>
        /// Access the 'rcmfollowupactname' column value.
        /// </summary>
        /// <value>
        /// This property is a String.  Type.
        /// </value>
        public string rcmfollowupactname
        {
            get
            {
                return _rcmfollowupactname;
            }
            set
            {
                setFieldIfDifferent(ref _rcmfollowupactname, value, "rcmfollowupactname");
            }
        }
        /// <summary>
        /// Starts at Common.Default.ONBASE_DEFAULT_STRING, not null; initTableDef limits the column
        /// to 30 characters.
        /// </summary>
        private string _rcmfollowupactname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Access the 'rcmacttypenum' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long rcmacttypenum
        {
            get
            {
                return _rcmacttypenum;
            }
            set
            {
                // Holds a number of the same name as the rcmfollowupactivitytype key; nothing in
                // this class checks that a matching row exists.
                setFieldIfDifferent(ref _rcmacttypenum, value, "rcmacttypenum");
            }
        }
        private long _rcmacttypenum;

        /// <summary>
        /// Access the 'rcmworklistnum' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long rcmworklistnum
        {
            get
            {
                return _rcmworklistnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmworklistnum, value, "rcmworklistnum");
            }
        }
        private long _rcmworklistnum;

        /// <summary>
        /// Access the 'rcmhostpostpolnum' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long rcmhostpostpolnum
        {
            get
            {
                return _rcmhostpostpolnum;
            }
            set
            {
                setFieldIfDifferent(ref _rcmhostpostpolnum, value, "rcmhostpostpolnum");
            }
        }
        /// <summary>
        /// Not indexed by initTableDef, unlike rcmacttypenum and rcmworklistnum.
        /// </summary>
        private long _rcmhostpostpolnum;

        /// <summary>
        /// Access the 'isactive' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long isactive
        {
            get
            {
                return _isactive;
            }
            set
            {
                // isactive is a long, stored as DataType.Integer, not a bool; the class gives no
                // meaning to particular values.
                setFieldIfDifferent(ref _isactive, value, "isactive");
            }
        }
        private long _isactive;

        /// <summary>
        /// Access the 'appealsuspendnodays' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long appealsuspendnodays
        {
            get
            {
                return _appealsuspendnodays;
            }
            set
            {
                // A plain long like the flags; nothing in this class bounds the number of days.
                setFieldIfDifferent(ref _appealsuspendnodays, value, "appealsuspendnodays");
            }
        }
        private long _appealsuspendnodays;

        /// <summary>
        /// Access the 'isclosingactivity' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long isclosingactivity
        {
            get
            {
                return _isclosingactivity;
            }
            set
            {
                // Like isactive, this flag is a plain long with no range kept by the class.
                setFieldIfDifferent(ref _isclosingactivity, value, "isclosingactivity");
            }
        }
        private long _isclosingactivity;

        /// <summary>
        /// Access the 'templateid' column value.
        /// </summary>
        /// <value>
        /// This property is a Int64.  Type.
        /// </value>
        public long templateid
        {
            get
            {
                return _templateid;
            }
            set
            {
                setFieldIfDifferent(ref _templateid, value, "templateid");
            }
        }
        /// <summary>
        /// Not indexed, and left at 0 until set or mapped.
        /// </summary>
        private long _templateid;

        /// <summary>
        /// Get the table name associated with this  Data Object.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Filled on first read from the type name, the same text initTableDef passes as
                // the table name.
                if (_tableName == null)
                {
                    _tableName = typeof(rcmfollowupactivity).Name;
                }
                return _tableName;
            }
        }
        private static string _tableName;


        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and hands each field to the mapper by reference,
            // so loaded values skip the setters and setFieldIfDifferent.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
                            {
                                objectMapper.MapColumn(ref _rcmfollowupactnum, Columns.RCMFOLLOWUPACTNUM);
                                objectMapper.MapColumn(ref _rcmfollowupactname, Columns.RCMFOLLOWUPACTNAME);
                                objectMapper.MapColumn(ref _rcmacttypenum, Columns.RCMACTTYPENUM);
                                objectMapper.MapColumn(ref _rcmworklistnum, Columns.RCMWORKLISTNUM);
                                objectMapper.MapColumn(ref _rcmhostpostpolnum, Columns.RCMHOSTPOSTPOLNUM);
                                objectMapper.MapColumn(ref _isactive, Columns.ISACTIVE);
                                objectMapper.MapColumn(ref _appealsuspendnodays, Columns.APPEALSUSPENDNODAYS);
                                objectMapper.MapColumn(ref _isclosingactivity, Columns.ISCLOSINGACTIVITY);
                                objectMapper.MapColumn(ref _templateid, Columns.TEMPLATEID);
                            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A long field defaults to 0, so 0 stands for no key yet; a row that already has a key
            // keeps it, and calling the method again does not replace it.
            if (rcmfollowupactnum == 0)
            {
                // The key comes from the legacy generator under this table's own key name, not
                // from a database identity column. The definition sets IsIdentity to false.
                // The key goes through the property, so it is assigned like any other change.
                rcmfollowupactnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementFollowupActivityNum);
            }
        }

        /// <summary>
        /// Always false for this table, as for the key-less tables rcmfacilityxusergroup and
        /// rcmflwactconstraints.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // Nine columns in the order of Columns.All; Property holds the private field name with
            // its underscore, not the public property name.
            ColumnDefinition[] columns = {
                new ColumnDefinition("rcmfollowupactnum", DataType.Integer)
                    {
                        // This is the only column with IsPrimary true and a nonzero MaxNumKey; the
                        // other eight have 0.
                        Property = "_rcmfollowupactnum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 1124,
                    },
                new ColumnDefinition("rcmfollowupactname", DataType.Char, 30)
                    {
                        Property = "_rcmfollowupactname",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("rcmacttypenum", DataType.Integer)
                    {
                        Property = "_rcmacttypenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("rcmworklistnum", DataType.Integer)
                    {
                        Property = "_rcmworklistnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("rcmhostpostpolnum", DataType.Integer)
                    {
                        Property = "_rcmhostpostpolnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("isactive", DataType.Integer)
                    {
                        Property = "_isactive",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("appealsuspendnodays", DataType.Integer)
                    {
                        Property = "_appealsuspendnodays",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("isclosingactivity", DataType.Integer)
                    {
                        Property = "_isclosingactivity",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
                new ColumnDefinition("templateid", DataType.Integer)
                    {
                        Property = "_templateid",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0,
                    },
            };

            // rcmfollowupactivity1 makes the key unique; rcmfollowupactivity2 and 3 index
            // columns[2], rcmacttypenum, and columns[3], rcmworklistnum, without uniqueness, so
            // lookups by activity type or worklist have a matching index. Reordering the column
            // array shifts what these positions point at.
            IndexDefinition[] indexes = {
                    new IndexDefinition("rcmfollowupactivity1",new ColumnDefinition[] { columns[0] }, DbSpace.Dranerel)
                    {        IsUnique = true,
                    },
                    new IndexDefinition("rcmfollowupactivity2",new ColumnDefinition[] { columns[2] }, DbSpace.Dranerel)
                    {
                        
                    },
                    new IndexDefinition("rcmfollowupactivity3",new ColumnDefinition[] { columns[3] }, DbSpace.Dranerel)
                    {
                        
                    },
            };

            // The table goes in the Dranerel space under the "dranerel" owner.
            return new TableDefinition("rcmfollowupactivity", columns, indexes, DbSpace.Dranerel, typeof(rcmfollowupactivity), "dranerel");
        }
    }
}
