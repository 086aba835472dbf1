/*
 * Maps one row of hl7inputgroupxuser, linking an input group number to a user number with a flags
 * value, built the same way as hl7inputgroupxport. Property setters route through
 * setFieldIfDifferent, InitializeColumns binds the backing fields to the Columns entries, and
 * those entries are created against the static definition from initTableDef. With no primary
 * column and an empty SetMaxnumKey, the caller must set both numbers. A unique index over the pair
 * allows each user in a group only once.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    [Serializable]
    public sealed class hl7inputgroupxuser : Meldanix.Data.DataObject
    {
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Refers to an hl7inputgroup number. Together with _usernum it forms the row's identity
        /// under the unique index.
        /// </summary>
        private long _hl7inputgroupnum;
        private long _usernum;
        /// <summary>
        /// This class gives the value no meaning; it is only stored and mapped as an integer
        /// column.
        /// </summary>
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

        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum, value, "usernum");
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
        /// Cached on first read, yielding hl7inputgroupxuser, the same name initTableDef gives the
        /// table.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(hl7inputgroupxuser).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each field goes to the mapper by reference, so mapping skips setFieldIfDifferent.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _hl7inputgroupnum, Columns.HL7INPUTGROUPNUM);
                objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty: no key is generated, so hl7inputgroupnum and usernum keep whatever the caller
        /// set, including 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] columns_local = new ColumnDefinition[3];
            columns_local[0] = new ColumnDefinition("hl7inputgroupnum", DataType.Integer);
            columns_local[0].Property = "_hl7inputgroupnum";
            columns_local[0].IsPrimary = false;
            columns_local[0].IsIdentity = false;
            columns_local[0].MaxNumKey = 0;
            columns_local[1] = new ColumnDefinition("usernum", DataType.Integer);
            columns_local[1].Property = "_usernum";
            columns_local[1].IsPrimary = false;
            columns_local[1].IsIdentity = false;
            columns_local[1].MaxNumKey = 0;
            columns_local[2] = new ColumnDefinition("flags", DataType.Integer);
            columns_local[2].Property = "_flags";
            columns_local[2].IsPrimary = false;
            columns_local[2].IsIdentity = false;
            columns_local[2].MaxNumKey = 0;
            // Group 3 may list users 1 and 2, but a second row for group 3 and user 1 breaks this
            // unique index.
            IndexDefinition[] indexes_local = new IndexDefinition[1];
            indexes_local[0] = new IndexDefinition("hl7inputgroupxuser1", new ColumnDefinition[] {
                    columns_local[0],
                    columns_local[1]
                }, DbSpace.DATASPACE8);
            indexes_local[0].IsUnique = true;
            return new TableDefinition("hl7inputgroupxuser", columns_local, indexes_local, DbSpace.DATASPACE8, typeof(hl7inputgroupxuser), "dranerel");
        }

        /// <summary>
        /// Created during type initialization, before Columns reads it.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public static class ColumnNames
        {
            public const string HL7INPUTGROUPNUM = "hl7inputgroupnum";
            public const string USERNUM = "usernum";
            public const string FLAGS = "flags";
        }

        /// <summary>
        /// Created from _tableDef with names matching initTableDef, and All lists them in
        /// definition order.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HL7INPUTGROUPNUM = DatabaseColumn.Create<IntegerColumn>("hl7inputgroupnum", _tableDef);
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7INPUTGROUPNUM,
                USERNUM,
                FLAGS });
        }
    }
}
