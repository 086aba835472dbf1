/*
 * Maps one row of the hl7inputgroup table onto an object with four backing fields, each exposed
 * through a property whose setter passes the field by reference, with its column name, to
 * setFieldIfDifferent. initTableDef builds the table definition once per type. GetTableDefinition
 * returns that definition, and every Columns entry is created against it, so _tableDef has to be
 * set before Columns is first used. InitializeColumns binds each backing field to its Columns
 * entry. SetMaxnumKey fills in the group number only while it is still zero, and three unique
 * indexes keep the number, the name and the switch value distinct across rows.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class hl7inputgroup : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key value. Zero means no number has been assigned yet, which is the case
        /// SetMaxnumKey checks for.
        /// </summary>
        private long _hl7inputgroupnum;
        /// <summary>
        /// Both string fields start from a shared default constant rather than null. The table caps
        /// them at 50 and 20 characters, and each must be unique across rows.
        /// </summary>
        private string _hl7inputgroupname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _hl7inputgroupswitch = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private static string _tableName;

        public long hl7inputgroupnum
        {
            get
            {
                return _hl7inputgroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _hl7inputgroupnum, value, "hl7inputgroupnum");
            }
        }

        public string hl7inputgroupname
        {
            get
            {
                return _hl7inputgroupname;
            }
            set
            {
                setFieldIfDifferent(ref _hl7inputgroupname, value, "hl7inputgroupname");
            }
        }

        public string hl7inputgroupswitch
        {
            get
            {
                return _hl7inputgroupswitch;
            }
            set
            {
                setFieldIfDifferent(ref _hl7inputgroupswitch, value, "hl7inputgroupswitch");
            }
        }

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

        /// <summary>
        /// Worked out from the type name on first read and then cached, giving hl7inputgroup, the
        /// same text initTableDef passes as the table name. Renaming the class would change this
        /// value but not that definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(hl7inputgroup).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The mapper gets each backing field by reference, so it can read and write the field
            // directly without going through the property setters or setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _hl7inputgroupnum, Columns.HL7INPUTGROUPNUM);
                objectMapper.MapColumn(ref _hl7inputgroupname, Columns.HL7INPUTGROUPNAME);
                objectMapper.MapColumn(ref _hl7inputgroupswitch, Columns.HL7INPUTGROUPSWITCH);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // A new object with hl7inputgroupnum 0 gets a key from KeyGenerator for
            // dataSourceName, while one already holding 57 keeps 57. The assignment uses the
            // property, so it passes through setFieldIfDifferent like any other set.
            var hl7InputGroupNum = hl7inputgroupnum;
            if (hl7InputGroupNum == 0)
            {
                hl7inputgroupnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7InputGroupNUM);
            }
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Positions 0 to 3 follow the same order as the mapping in InitializeColumns and the
            // Columns.All list, and only column 0 is marked primary.
            ColumnDefinition[] columns_local = new ColumnDefinition[4];
            columns_local[0] = new ColumnDefinition("hl7inputgroupnum", DataType.Integer);
            // Property repeats the backing field's name as text, so keep the two identical.
            columns_local[0].Property = "_hl7inputgroupnum";
            columns_local[0].IsPrimary = true;
            columns_local[0].IsIdentity = false;
            columns_local[0].MaxNumKey = 1400;
            columns_local[1] = new ColumnDefinition("hl7inputgroupname", DataType.VarChar, 50);
            columns_local[1].Property = "_hl7inputgroupname";
            columns_local[1].IsPrimary = false;
            columns_local[1].IsIdentity = false;
            columns_local[1].MaxNumKey = 0;
            columns_local[2] = new ColumnDefinition("hl7inputgroupswitch", DataType.VarChar, 20);
            columns_local[2].Property = "_hl7inputgroupswitch";
            columns_local[2].IsPrimary = false;
            columns_local[2].IsIdentity = false;
            columns_local[2].MaxNumKey = 0;
            columns_local[3] = new ColumnDefinition("flags", DataType.Integer);
            columns_local[3].Property = "_flags";
            columns_local[3].IsPrimary = false;
            columns_local[3].IsIdentity = false;
            columns_local[3].MaxNumKey = 0;
            // Three single-column unique indexes mean a second row cannot reuse a group number, a
            // name or a switch value.
            IndexDefinition[] indexes_local = new IndexDefinition[3];
            indexes_local[0] = new IndexDefinition("hl7inputgroup1", new ColumnDefinition[] {
                    columns_local[0]
                }, DbSpace.DATASPACE8);
            indexes_local[0].IsUnique = true;
            indexes_local[1] = new IndexDefinition("hl7inputgroup2", new ColumnDefinition[] {
                    columns_local[1]
                }, DbSpace.DATASPACE8);
            indexes_local[1].IsUnique = true;
            indexes_local[2] = new IndexDefinition("hl7inputgroup3", new ColumnDefinition[] {
                    columns_local[2]
                }, DbSpace.DATASPACE8);
            indexes_local[2].IsUnique = true;
            return new TableDefinition("hl7inputgroup", columns_local, indexes_local, DbSpace.DATASPACE8, typeof(hl7inputgroup), "dranerel");
        }

        /// <summary>
        /// Static initializers run in textual order, and touching Columns first runs this type's
        /// initializer so that _tableDef is ready. If initTableDef read Columns, Columns would be
        /// built while _tableDef was still null.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Compile-time constants for use where a constant expression is needed. They repeat the
        /// column names given in initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string HL7INPUTGROUPNUM = "hl7inputgroupnum";
            public const string HL7INPUTGROUPNAME = "hl7inputgroupname";
            public const string HL7INPUTGROUPSWITCH = "hl7inputgroupswitch";
            public const string FLAGS = "flags";
        }

        public static class Columns
        {
            /// <summary>
            /// Each column is created from its name and _tableDef, and the names must match those
            /// in initTableDef.
            /// </summary>
            public static readonly IntegerColumn HL7INPUTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("hl7inputgroupnum", _tableDef);
            public static readonly CharColumn HL7INPUTGROUPNAME = DatabaseColumn.Create<CharColumn>("hl7inputgroupname", _tableDef);
            public static readonly CharColumn HL7INPUTGROUPSWITCH = DatabaseColumn.Create<CharColumn>("hl7inputgroupswitch", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All holds the four columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7INPUTGROUPNUM,
                HL7INPUTGROUPNAME,
                HL7INPUTGROUPSWITCH,
                FLAGS });
        }
    }
}
