/*
 * Maps one name/value pair row of the hl7v3triggerqdata table that hangs off a queued trigger
 * through hl7v3triggerqnum. initTableDef turns the ColumnNames constants into a TableDefinition
 * that is built once and held in the static _tableDef, and the Columns handles are created from
 * that definition. InitializeColumns ties each backing field to its column handle, and the
 * property setters pass every write to setFieldIfDifferent together with the column name.
 * SetMaxnumKey gives a new row its own key from a legacy counter while the key is still 0.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{

    /// <summary>
    /// Maps one name/value pair attached to a queued trigger. hl7v3triggerqnum holds the owning
    /// hl7v3triggerq key, so one trigger can have many rows here.
    /// </summary>
    [Serializable]
    public sealed class hl7v3triggerqdata : DataObject
    {
        #region Columns

        /// <summary>
        /// These are the typed column handles that InitializeColumns uses. They are built the first
        /// time Columns is touched, and by then the outer class has already set up _tableDef.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// These fields read the outer _tableDef, so initTableDef must keep using only
            /// ColumnNames and never Columns.
            /// </summary>
            public static readonly IntegerColumn HL7V3TRIGQDATANUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3TRIGQDATANUM, _tableDef);
            /// <summary>
            /// Each handle gets this class's _tableDef, so this handle belongs to the data table
            /// even though hl7v3triggerq has a column with the same name.
            /// </summary>
            public static readonly IntegerColumn HL7V3TRIGGERQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3TRIGGERQNUM, _tableDef);
            public static readonly CharColumn HL7V3NAME = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3NAME, _tableDef);
            public static readonly CharColumn HL7V3VALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3VALUE, _tableDef);
            /// <summary>
            /// The four audit columns have the same names as the ones in hl7v3triggerq, but these
            /// handles are bound to this table's definition.
            /// </summary>
            public static readonly DateTimeColumn CREATEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CREATEDDATE, _tableDef);
            public static readonly CharColumn CREATEDAPPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.CREATEDAPPNAME, _tableDef);
            public static readonly DateTimeColumn UPDATEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.UPDATEDDATE, _tableDef);
            public static readonly CharColumn UPDATEDAPPNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.UPDATEDAPPNAME, _tableDef);

            /// <summary>
            /// Keep this list in step with colDefs, with the same columns in the same order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { HL7V3TRIGQDATANUM, HL7V3TRIGGERQNUM, HL7V3NAME, HL7V3VALUE, CREATEDDATE,
               CREATEDAPPNAME, UPDATEDDATE, UPDATEDAPPNAME });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// This is the key column. colDefs[0] defines it and the only index,
            /// hl7v3triggerqdata1, covers it.
            /// </summary>
            public const string HL7V3TRIGQDATANUM = "hl7v3trigqdatanum";
            /// <summary>
            /// This is the same column name as the trigger queue key, which is how a data row names
            /// its trigger.
            /// </summary>
            public const string HL7V3TRIGGERQNUM = "hl7v3triggerqnum";
            public const string HL7V3NAME = "hl7v3name";
            public const string HL7V3VALUE = "hl7v3value";
            public const string CREATEDDATE = "createddate";
            public const string CREATEDAPPNAME = "createdappname";
            public const string UPDATEDDATE = "updateddate";
            public const string UPDATEDAPPNAME = "updatedappname";
        }

        #endregion

        #region Propreties

        /// <summary>
        /// The primary key. A value of 0 means no key has been assigned yet, and SetMaxnumKey
        /// checks for exactly that.
        /// </summary>
        public long hl7v3trigqdatanum
        {
            get
            {
                return _hl7v3trigqdatanum;
            }
            set
            {
                // The name passed here matches the column name constant.
                this.setFieldIfDifferent(ref _hl7v3trigqdatanum, value, "hl7v3trigqdatanum");
            }
        }

        /// <summary>
        /// This is the owning trigger's key, kept as a plain number. Changing it attaches the pair
        /// to a different trigger row. It starts at 0 until a caller sets it.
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

        /// <summary>
        /// The name half of the pair. Its column is declared with 50 characters, so a longer name
        /// is bigger than the column allows.
        /// </summary>
        public string hl7v3name
        {
            get
            {
                return _hl7v3name;
            }
            set
            {
                this.setFieldIfDifferent(ref _hl7v3name, value, "hl7v3name");
            }
        }

        /// <summary>
        /// The value half of the pair. Its column allows 255 characters, which is five times the
        /// room given to the name.
        /// </summary>
        public string hl7v3value
        {
            get
            {
                return _hl7v3value;
            }
            set
            {
                this.setFieldIfDifferent(ref _hl7v3value, value, "hl7v3value");
            }
        }

        /// <summary>
        /// Apart from loading through the map action, this setter is the only code in the class
        /// that changes createddate. A new row keeps the shared default date until a caller assigns
        /// one.
        /// </summary>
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
        /// This is the class name, equal to the literal table name in initTableDef only while the
        /// two are kept alike.
        /// </summary>
        public static string TableName
        {
            // The lazy fill takes no lock, but every thread stores the same string,
            // "hl7v3triggerqdata", so a race does no harm.
            get
            {
                if (_tableName == null)
                    {
                        _tableName = typeof(hl7v3triggerqdata).Name;
                    }
                return _tableName;
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Every instance returns the same static definition object, so there is one schema for the
        /// class and not one per row.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The map action links each backing field by reference to its column handle. Any field
        /// left out of this list is not connected to its column by this action.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The lambda uses this instance's fields, so each object registers its own storage
            // with the mapper.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _hl7v3trigqdatanum, Columns.HL7V3TRIGQDATANUM);
                objectMapper.MapColumn(ref _hl7v3triggerqnum, Columns.HL7V3TRIGGERQNUM);
                objectMapper.MapColumn(ref _hl7v3name, Columns.HL7V3NAME);
                objectMapper.MapColumn(ref _hl7v3value, Columns.HL7V3VALUE);
                objectMapper.MapColumn(ref _createddate, Columns.CREATEDDATE);
                objectMapper.MapColumn(ref _createdappname, Columns.CREATEDAPPNAME);
                objectMapper.MapColumn(ref _updateddate, Columns.UPDATEDDATE);
                objectMapper.MapColumn(ref _updatedappname, Columns.UPDATEDAPPNAME);
            });
        }

        /// <summary>
        /// Example: a new row with key 0 gets a key N from the counter on the first call. A second
        /// call sees N and leaves it alone, so no extra key is used up. A row that was loaded keeps
        /// its stored key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is drawn only while the key is 0, so an existing key is never replaced.
            if (hl7v3trigqdatanum == 0)
            {
                // This uses its own legacy counter, separate from the trigger queue's, so data
                // keys and queue keys are numbered independently.
                hl7v3trigqdatanum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3TrigQDataNum);
            }
        }

        /// <summary>
        /// The getter returns false for every instance. Key assignment is left to SetMaxnumKey with
        /// the legacy counter.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region Private Members
        /// <summary>
        /// 0 is the "no key yet" value that SetMaxnumKey tests before it draws a key.
        /// </summary>
        private long _hl7v3trigqdatanum = 0;
        /// <summary>
        /// 0 until the owning trigger's key is assigned.
        /// </summary>
        private long _hl7v3triggerqnum = 0;
        /// <summary>
        /// Name and value start at the shared default string, not null.
        /// </summary>
        private string _hl7v3name = Default.ONBASE_DEFAULT_STRING;
        private string _hl7v3value = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Audit dates and app names start at the shared defaults, so a row saved without setting
        /// them writes those defaults.
        /// </summary>
        private DateTime _createddate = Default.ONBASE_DEFAULT_DATETIME;
        private string _createdappname = Default.ONBASE_DEFAULT_STRING;
        private DateTime _updateddate = Default.ONBASE_DEFAULT_DATETIME;
        private string _updatedappname = Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Builds the schema once per process. hl7v3value allows 255 characters and hl7v3name 50.
        /// Longer values exceed the declared column size.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The index definitions below pick columns by their position in this array. Entry 0
            // must stay the key column, or the unique index would end up on another column.
            ColumnDefinition[] colDefs = new ColumnDefinition[]{
                new ColumnDefinition(ColumnNames.HL7V3TRIGQDATANUM, DataType.Integer)
                {
                    // Property must match the backing field name.
                    Property = "_hl7v3trigqdatanum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 658
                },
                new ColumnDefinition(ColumnNames.HL7V3TRIGGERQNUM, DataType.Integer)
                {
                    Property = "_hl7v3triggerqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.HL7V3NAME, DataType.Char, 50)
                {
                    Property = "_hl7v3name",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.HL7V3VALUE, DataType.Char, 255)
                {
                    Property = "_hl7v3value",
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

            // Only the key column is indexed. Lookups by hl7v3triggerqnum get no index from this
            // definition.
            IndexDefinition[] indexes = new IndexDefinition[]{
                new IndexDefinition("hl7v3triggerqdata1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Data)
                { IsUnique = true },
            };

            // The table name here is a literal and does not depend on TableName. Both string
            // arguments are passed exactly as written.
            return new TableDefinition("hl7v3triggerqdata", colDefs, indexes, DbSpace.Data,
                typeof(hl7v3triggerqdata), "dranerel");
        }
        /// <summary>
        /// _tableDef is assigned from initTableDef when this class's static initializers run. This
        /// happens before any Columns field reads it, because those reads go through the outer
        /// class.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Holds null until TableName is first read, and the computed class name after that.
        /// </summary>
        private static string _tableName;
        #endregion

        #region Constructors

        /// <summary>
        /// A new object starts with every numeric field at 0 and every string and date at its
        /// shared default. Because the key is 0, the first call to SetMaxnumKey will draw a key.
        /// </summary>
        public hl7v3triggerqdata()
        {

        }

        #endregion
    }
}
