/*
 * Maps one row of hl7inputgroupxport, which pairs an input group number with a port number plus a
 * flags value. It follows the same pattern as hl7inputgroup: backing fields behind
 * setFieldIfDifferent setters, a static per-type table definition that Columns is built against,
 * and a map action that binds each field to its column. No column is primary and SetMaxnumKey
 * generates nothing, so both numbers come from the caller. A single unique index over the pair
 * lets a group list a given port only once.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class hl7inputgroupxport : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Holds the same kind of number as hl7inputgroup.hl7inputgroupnum, and this class does not
        /// check that such a group exists.
        /// </summary>
        private long _hl7inputgroupnum;
        /// <summary>
        /// Stored as a plain integer column, and this class enforces no range on it.
        /// </summary>
        private long _hl7inputgroupport;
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

        public long hl7inputgroupport
        {
            get
            {
                return _hl7inputgroupport;
            }
            set
            {
                setFieldIfDifferent(ref _hl7inputgroupport, value, "hl7inputgroupport");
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
        /// Cached on first read, yielding hl7inputgroupxport, which matches the table name passed
        /// in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(hl7inputgroupxport).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Fields are handed to the mapper by reference, bypassing the property setters.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _hl7inputgroupnum, Columns.HL7INPUTGROUPNUM);
                objectMapper.MapColumn(ref _hl7inputgroupport, Columns.HL7INPUTGROUPPORT);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because there is no generated key column. A row whose hl7inputgroupnum or
        /// hl7inputgroupport is still 0 keeps 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Three columns, none primary and each with MaxNumKey 0, in the same order as the
            // mapping and Columns.All.
            ColumnDefinition[] columns_local = new ColumnDefinition[3];
            columns_local[0] = new ColumnDefinition("hl7inputgroupnum", DataType.Integer);
            columns_local[0].Property = "_hl7inputgroupnum";
            columns_local[0].IsPrimary = false;
            columns_local[0].IsIdentity = false;
            columns_local[0].MaxNumKey = 0;
            columns_local[1] = new ColumnDefinition("hl7inputgroupport", DataType.Integer);
            columns_local[1].Property = "_hl7inputgroupport";
            columns_local[1].IsPrimary = false;
            columns_local[1].IsIdentity = false;
            columns_local[1].MaxNumKey = 0;
            columns_local[2] = new ColumnDefinition("flags", DataType.Integer);
            columns_local[2].Property = "_flags";
            columns_local[2].IsPrimary = false;
            columns_local[2].IsIdentity = false;
            columns_local[2].MaxNumKey = 0;
            // One composite unique index. Rows (5, 9) and (5, 10) can coexist, but a second (5, 9)
            // breaks uniqueness.
            IndexDefinition[] indexes_local = new IndexDefinition[1];
            indexes_local[0] = new IndexDefinition("hl7inputgroupxport1", new ColumnDefinition[] {
                    columns_local[0],
                    columns_local[1]
                }, DbSpace.DATASPACE8);
            indexes_local[0].IsUnique = true;
            return new TableDefinition("hl7inputgroupxport", columns_local, indexes_local, DbSpace.DATASPACE8, typeof(hl7inputgroupxport), "dranerel");
        }

        /// <summary>
        /// Built once when the type initializes, and Columns below reads it, so it must already be
        /// set.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public static class ColumnNames
        {
            public const string HL7INPUTGROUPNUM = "hl7inputgroupnum";
            public const string HL7INPUTGROUPPORT = "hl7inputgroupport";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Columns are created against _tableDef using the same names as initTableDef, and All
        /// keeps the three in definition order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HL7INPUTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("hl7inputgroupnum", _tableDef);
            public static readonly IntegerColumn HL7INPUTGROUPPORT = DatabaseColumn.Create<IntegerColumn>("hl7inputgroupport", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7INPUTGROUPNUM,
                HL7INPUTGROUPPORT,
                FLAGS });
        }
    }
}
