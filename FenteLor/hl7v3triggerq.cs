/*
 * Maps one row of the hl7v3triggerq table onto a DataObject subclass with eleven columns.
 * initTableDef builds the table definition once, during type initialization, from the ColumnNames
 * constants. The resulting static _tableDef is returned by GetTableDefinition and read by the
 * typed descriptors in Columns. Each public property reads a private backing field and writes
 * through setFieldIfDifferent, while InitializeColumns hands the mapper references to those same
 * fields. SetMaxnumKey fills in the primary key from KeyGenerator only while it is still zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{

    [Serializable]
    public sealed class hl7v3triggerq : DataObject
    {
        #region Columns

        /// <summary>
        /// Typed descriptors for this table's columns, each built from a ColumnNames constant plus
        /// _tableDef; reading _tableDef here forces the outer type initializer, and so
        /// initTableDef, to run before these fields are assigned.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HL7V3TRIGGERQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3TRIGGERQNUM, _tableDef);
            public static readonly IntegerColumn HL7V3TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3TEMPLATENUM, _tableDef);
            public static readonly IntegerColumn HL7V3DESTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3DESTNUM, _tableDef);
            public static readonly IntegerColumn HL7V3STATUSCODE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3STATUSCODE, _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMTYPENUM, _tableDef);
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ITEMNUM, _tableDef);
            public static readonly IntegerColumn HL7V3LASTEXECUTEDIAPID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3LASTEXECUTEDIAPID, _tableDef);
            public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CREATEDDATE, _tableDef);
            public static readonly CharColumn CREATEDAPPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.CREATEDAPPNAME, _tableDef);
            public static readonly DateTimeColumn UPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.UPDATEDDATE, _tableDef);
            public static readonly CharColumn UPDATEDAPPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.UPDATEDAPPNAME, _tableDef);

            /// <summary>
            /// All lists the eleven columns in the same order as colDefs and the map action; a new
            /// column needs an entry here, in ColumnNames, a property and backing field, the map
            /// action and initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { HL7V3TRIGGERQNUM, HL7V3TEMPLATENUM, HL7V3DESTNUM, HL7V3STATUSCODE, ITEMTYPENUM,
               ITEMNUM, HL7V3LASTEXECUTEDIAPID, CREATEDDATE, CREATEDAPPNAME, UPDATEDDATE, UPDATEDAPPNAME });
        }

        /// <summary>
        /// These are compile-time constants, so initTableDef can use them during type
        /// initialization without touching Columns, whose fields would then read a _tableDef that
        /// is not yet assigned.
        /// </summary>
        public static class ColumnNames
        {
            public const string HL7V3TRIGGERQNUM = "hl7v3triggerqnum";
            public const string HL7V3TEMPLATENUM = "hl7v3templatenum";
            public const string HL7V3DESTNUM = "hl7v3destnum";
            public const string HL7V3STATUSCODE = "hl7v3statuscode";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string ITEMNUM = "itemnum";
            public const string HL7V3LASTEXECUTEDIAPID = "hl7v3lastexecutediapid";
            public const string CREATEDDATE = "createddate";
            public const string CREATEDAPPNAME = "createdappname";
            public const string UPDATEDDATE = "updateddate";
            public const string UPDATEDAPPNAME = "updatedappname";
        }

        #endregion

        #region Propreties

        /// <summary>
        /// Every property follows this pattern: the getter returns the backing field, and the
        /// setter passes that field by reference to setFieldIfDifferent with the column name
        /// spelled exactly as in ColumnNames.
        /// </summary>
        public long hl7v3triggerqnum
        {
            get
            {
                return _hl7v3triggerqnum;
            }
            set
            {
                this.setFieldIfDifferent(ref _hl7v3triggerqnum, value, "hl7v3triggerqnum");
            }
        }

        public long hl7v3templatenum
        {
            get
            {
                return _hl7v3templatenum;
            }
            set
            {
                this.setFieldIfDifferent(ref _hl7v3templatenum, value, "hl7v3templatenum");
            }
        }

        public long hl7v3destnum
        {
            get
            {
                return _hl7v3destnum;
            }
            set
            {
                this.setFieldIfDifferent(ref _hl7v3destnum, value, "hl7v3destnum");
            }
        }

        public long hl7v3statuscode
        {
            get
            {
                return _hl7v3statuscode;
            }
            set
            {
                this.setFieldIfDifferent(ref _hl7v3statuscode, value, "hl7v3statuscode");
            }
        }

        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                this.setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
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
                this.setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        public long hl7v3lastexecutediapid
        {
            get
            {
                return _hl7v3lastexecutediapid;
            }
            set
            {
                this.setFieldIfDifferent(ref _hl7v3lastexecutediapid, value, "hl7v3lastexecutediapid");
            }
        }

        public DateTime createddate
        {
            get
            {
                return _createddate;
            }
            set
            {
                this.setFieldIfDifferent(ref _createddate, value, "createddate");
            }
        }

        public string createdappname
        {
            get
            {
                return _createdappname;
            }
            set
            {
                this.setFieldIfDifferent(ref _createdappname, value, "createdappname");
            }
        }

        public DateTime updateddate
        {
            get
            {
                return _updateddate;
            }
            set
            {
                this.setFieldIfDifferent(ref _updateddate, value, "updateddate");
            }
        }

        public string updatedappname
        {
            get
            {
                return _updatedappname;
            }
            set
            {
                this.setFieldIfDifferent(ref _updatedappname, value, "updatedappname");
            }
        }
        /// <summary>
        /// Caches the class name, "hl7v3triggerq", on first read; it equals the table name passed
        /// to TableDefinition in initTableDef, so renaming the class would make the two differ.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    {
                        _tableName = typeof(hl7v3triggerq).Name;
                    }
                return _tableName;
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Returns the one static definition, so every instance reports the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The map action passes ref references to the backing fields rather than the properties,
        /// so any value the mapper assigns lands directly in a field without going through
        /// setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Kept in the same order as Columns.All and colDefs.
                objectMapper.MapColumn(ref _hl7v3triggerqnum, Columns.HL7V3TRIGGERQNUM);
                objectMapper.MapColumn(ref _hl7v3templatenum, Columns.HL7V3TEMPLATENUM);
                objectMapper.MapColumn(ref _hl7v3destnum, Columns.HL7V3DESTNUM);
                objectMapper.MapColumn(ref _hl7v3statuscode, Columns.HL7V3STATUSCODE);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _hl7v3lastexecutediapid, Columns.HL7V3LASTEXECUTEDIAPID);
                objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
                objectMapper.MapColumn(ref _createdappname, Columns.CREATEDAPPNAME);
                objectMapper.MapColumn(ref _updateddate, Columns.UPDATEDDATE);
                objectMapper.MapColumn(ref _updatedappname, Columns.UPDATEDAPPNAME);
            });
        }

        /// <summary>
        /// Assigns a generated key only while the key is still zero: a new object starts at 0 from
        /// its field initializer and gets a key, while calling this again, or on an object whose
        /// key is already 42, leaves the key unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (hl7v3triggerqnum == 0)
            {
                // The generated value is set through the property, so it passes through
                // setFieldIfDifferent like any caller assignment.
                hl7v3triggerqnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3TriggerQNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Numeric fields start at zero, which SetMaxnumKey treats as "no key yet" for
        /// _hl7v3triggerqnum.
        /// </summary>
        private long _hl7v3triggerqnum = 0;
        private long _hl7v3templatenum = 0;
        private long _hl7v3destnum = 0;
        private long _hl7v3statuscode = 0;
        private long _itemtypenum = 0;
        private long _itemnum = 0;
        private long _hl7v3lastexecutediapid = 0;
        /// <summary>
        /// Date and string fields start from the Default constants rather than DateTime.MinValue or
        /// null.
        /// </summary>
        private DateTime _createddate = Default.ONBASE_DEFAULT_DATETIME;
        private string _createdappname = Default.ONBASE_DEFAULT_STRING;
        private DateTime _updateddate = Default.ONBASE_DEFAULT_DATETIME;
        private string _updatedappname = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Runs once, from the _tableDef initializer, and builds the column and index definitions;
        /// the two app-name columns are character columns of length 50. Each Property string must
        /// match a backing field name exactly, because it is plain text that a field rename will
        /// not update.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[]{
                new ColumnDefinition(ColumnNames.HL7V3TRIGGERQNUM, DataType.Integer)
                {
                    // Only the key column is marked primary and carries a nonzero MaxNumKey; every
                    // other column uses 0.
                    Property = "_hl7v3triggerqnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 657
                },
                new ColumnDefinition(ColumnNames.HL7V3TEMPLATENUM, DataType.Integer)
                {
                    Property = "_hl7v3templatenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.HL7V3DESTNUM, DataType.Integer)
                {
                    Property = "_hl7v3destnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.HL7V3STATUSCODE, DataType.Integer)
                {
                    Property = "_hl7v3statuscode",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ITEMTYPENUM, DataType.Integer)
                {
                    Property = "_itemtypenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ITEMNUM, DataType.Integer)
                {
                    Property = "_itemnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.HL7V3LASTEXECUTEDIAPID, DataType.Integer)
                {
                    Property = "_hl7v3lastexecutediapid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.CREATEDDATE, DataType.DateTime)
                {
                    Property = "_createddate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.CREATEDAPPNAME, DataType.Char, 50)
                {
                    Property = "_createdappname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.UPDATEDDATE, DataType.DateTime)
                {
                    Property = "_updateddate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.UPDATEDAPPNAME, DataType.Char, 50)
                {
                    Property = "_updatedappname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }

            };

            // Indexes pick columns by array position: colDefs[0] is the key, under a unique index,
            // and colDefs[3] is hl7v3statuscode, under a non-unique one, so reordering colDefs
            // silently changes which columns are indexed.
            IndexDefinition[] indexes = new IndexDefinition[]{
                new IndexDefinition("hl7v3triggerq1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Data)
                { IsUnique = true },
                new IndexDefinition("hl7v3triggerq2", new ColumnDefinition[] { colDefs[3] }, DbSpace.Data),
            };

            // The table and both indexes are placed in DbSpace.Data, and the table name string
            // matches what TableName returns.
            return new TableDefinition("hl7v3triggerq", colDefs, indexes, DbSpace.Data,
                typeof(hl7v3triggerq), "dranerel");
        }
        /// <summary>
        /// Built once during type initialization and shared by Columns, GetTableDefinition and
        /// every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        private static string _tableName;
        #endregion

        #region Constructors

        public hl7v3triggerq()
        {

        }

        #endregion
    }
}
