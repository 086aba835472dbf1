/*
 * Maps one row of the rmresourcexresource table onto a DataObject, with four integer columns held
 * as long fields. initTableDef builds a single static TableDefinition, the nested Columns handles
 * are created against it, and InitializeColumns gives the mapper a delegate that binds each handle
 * to its field by ref. SetMaxnumKey is empty, UseNonStandardKeyGeneration returns true and every
 * column has MaxNumKey 0. No column is flagged primary, so the unique index on resxresourceid is
 * the only key rule declared here.
 */
using System;
using System.Data.Common;

using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class rmresourcexresource : Meldanix.Data.DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Reading any of these fields first runs the outer class's static initializer, so
            /// _tableDef is already built. Each name string is the same literal as a
            /// ColumnDefinition name in initTableDef, and the compiler does not check that they
            /// agree.
            /// </summary>
            public static readonly IntegerColumn RESXRESOURCEID = DatabaseColumn.Create<IntegerColumn>("resxresourceid", _tableDef);
            public static readonly IntegerColumn PARENTRESOURCEID = DatabaseColumn.Create<IntegerColumn>("parentresourceid", _tableDef);
            public static readonly IntegerColumn PARENTTYPE = DatabaseColumn.Create<IntegerColumn>("parenttype", _tableDef);
            public static readonly IntegerColumn RESOURCEID = DatabaseColumn.Create<IntegerColumn>("resourceid", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the columns array in initTableDef and the
            /// map delegate.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                RESXRESOURCEID,
                PARENTRESOURCEID,
                PARENTTYPE,
                RESOURCEID
            );
        }

        /// <summary>
        /// These are compile-time copies of the column names, usable in switch labels and attribute
        /// arguments where the Columns objects cannot go.
        /// </summary>
        public static class ColumnNames
        {
            public const string RESXRESOURCEID = "resxresourceid";
            public const string PARENTRESOURCEID = "parentresourceid";
            public const string PARENTTYPE = "parenttype";
            public const string RESOURCEID = "resourceid";
        }

        private long _resxresourceid;
        private long _parentresourceid;
        private long _parenttype;
        private long _resourceid;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Built once per class and shared by every instance. initTableDef must not read Columns,
        /// because Columns would then read this field while it is still null.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public long resxresourceid
        {
            get
            {
                return _resxresourceid;
            }
            set
            {
                // The third argument is the column name, the same text as
                // ColumnNames.RESXRESOURCEID.
                this.setFieldIfDifferent(ref _resxresourceid, value, "resxresourceid");
            }
        }

        public long parentresourceid
        {
            get
            {
                return _parentresourceid;
            }
            set
            {
                this.setFieldIfDifferent(ref _parentresourceid, value, "parentresourceid");
            }
        }

        public long parenttype
        {
            get
            {
                return _parenttype;
            }
            set
            {
                this.setFieldIfDifferent(ref _parenttype, value, "parenttype");
            }
        }

        public long resourceid
        {
            get
            {
                return _resourceid;
            }
            set
            {
                this.setFieldIfDifferent(ref _resourceid, value, "resourceid");
            }
        }

        public static string TableName
        {
            get
            {
                // Computed on first access and then cached. Concurrent first calls may each assign
                // it, but always with "rmresourcexresource", which is also the table name given in
                // initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(rmresourcexresource).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The anonymous method captures this instance, so when the mapper invokes it, each ref
            // argument points at this object's own field.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _resxresourceid, Columns.RESXRESOURCEID);
                objectMapper.MapColumn(ref _parentresourceid, Columns.PARENTRESOURCEID);
                objectMapper.MapColumn(ref _parenttype, Columns.PARENTTYPE);
                objectMapper.MapColumn(ref _resourceid, Columns.RESOURCEID);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Not applicable, uses non standard key generation
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }

        internal static TableDefinition initTableDef()
        {
            TableDefinition retVal;

            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("resxresourceid", DataType.Integer);
            // Property names the private backing field by string, so renaming _resxresourceid does
            // not update it.
            columns[0].Property = "_resxresourceid";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("parentresourceid", DataType.Integer);
            columns[1].Property = "_parentresourceid";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("parenttype", DataType.Integer);
            columns[2].Property = "_parenttype";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("resourceid", DataType.Integer);
            columns[3].Property = "_resourceid";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The index covers column 0 only and is declared unique below. Nothing here constrains
            // parentresourceid, parenttype or resourceid.
            indexes[0] = new IndexDefinition("rmresourcexresource1", new ColumnDefinition[] { columns[0] }, DbSpace.Table);
            indexes[0].IsUnique = true;
            retVal = new TableDefinition("rmresourcexresource", columns, indexes, DbSpace.Table, typeof(rmresourcexresource), "dranerel");

            return retVal;
        }

    }
}
