/*
 * Maps one row of the gidtlprocxmedproc table onto a serializable Meldanix.Data.DataObject with
 * three 64-bit integer columns and no primary key. initTableDef builds the table definition once,
 * when the class is first initialized. Columns creates its typed column objects from that
 * definition. InitializeColumns binds each private field to its column, so the mapper reads and
 * writes the fields by reference. Property setters send every change through the base class, and
 * SetMaxnumKey assigns nothing because no column is marked primary.
 */
using Meldanix.Data;
using System;
#pragma warning disable

namespace FenteLor
{
    [Serializable()]
    public sealed class gidtlprocxmedproc : Meldanix.Data.DataObject
    {
        
        /// <summary>
        /// The mapper in InitializeColumns writes these backing fields directly, while the public
        /// setters write them only through setFieldIfDifferent.
        /// </summary>
        private long _gidetailprocnum;
        
        private long _medprocnum;
        
        private long _flags;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Every column object is created against _tableDef, so the first access to Columns runs
        /// the outer class's static initializer first. All lists the three columns in the same
        /// order as initTableDef.
        /// </summary>
        public static class Columns
        {
            public readonly static Meldanix.Data.IntegerColumn GIDETAILPROCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("gidetailprocnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn MEDPROCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("medprocnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { 
            GIDETAILPROCNUM, 
            MEDPROCNUM, 
            FLAGS});
        }

        /// <summary>
        /// These compile-time constants repeat the names used in Columns, in initTableDef and in
        /// the setters, so renaming a column means changing all of those places.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIDETAILPROCNUM = "gidetailprocnum";
            public const string MEDPROCNUM = "medprocnum";
            public const string FLAGS = "flags";
        }

        public long gidetailprocnum
        {
            get
            {
                return _gidetailprocnum;
            }
            set
            {
                // The setter passes the field by reference, the new value and the column name to
                // the base class helper instead of assigning _gidetailprocnum itself.
                this.setFieldIfDifferent<long>(ref _gidetailprocnum, value, "gidetailprocnum");
            }
        }

        public long medprocnum
        {
            get
            {
                return _medprocnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _medprocnum, value, "medprocnum");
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
                this.setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // The name is filled in on the first read from the type name, which equals the
                // table name given in initTableDef. Concurrent first reads may both assign it, and
                // each stores the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(gidtlprocxmedproc).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so the mapper works on this object's own fields,
            // in the same order as Columns.All.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _gidetailprocnum, gidtlprocxmedproc.Columns.GIDETAILPROCNUM);
                objectMapper.MapColumn(ref _medprocnum, gidtlprocxmedproc.Columns.MEDPROCNUM);
                objectMapper.MapColumn(ref _flags, gidtlprocxmedproc.Columns.FLAGS);
            });
        }

        /// <summary>
        /// The field is static and set once by its initializer. initTableDef must not touch
        /// Columns, because Columns' initializers read this field and would see null while it is
        /// still being built.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The body is empty, and no column in initTableDef is primary, so there is no key value to
        /// assign here.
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

        /// <summary>
        /// Builds three integer column definitions in field order. Each is tied to its private
        /// field through Property, and none is primary or identity. It then adds one index on
        /// gidetailprocnum with IsUnique left unset and passes the same DbSpace value to the index
        /// and to the table.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] p = new Meldanix.Data.ColumnDefinition[3];
            p[0] = new Meldanix.Data.ColumnDefinition("gidetailprocnum", ((Meldanix.Data.DataType)(1)));
            p[0].Property = "_gidetailprocnum";
            p[0].IsPrimary = false;
            p[0].IsIdentity = false;
            p[0].MaxNumKey = 0;
            p[1] = new Meldanix.Data.ColumnDefinition("medprocnum", ((Meldanix.Data.DataType)(1)));
            p[1].Property = "_medprocnum";
            p[1].IsPrimary = false;
            p[1].IsIdentity = false;
            p[1].MaxNumKey = 0;
            p[2] = new Meldanix.Data.ColumnDefinition("flags", ((Meldanix.Data.DataType)(1)));
            p[2].Property = "_flags";
            p[2].IsPrimary = false;
            p[2].IsIdentity = false;
            p[2].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] s = new Meldanix.Data.IndexDefinition[1];
            s[0] = new Meldanix.Data.IndexDefinition("gidtlprocxmedproc1", new Meldanix.Data.ColumnDefinition[] {
                    p[0]}, ((Meldanix.Data.DbSpace)(8)));
            return new Meldanix.Data.TableDefinition("gidtlprocxmedproc", p, s, ((Meldanix.Data.DbSpace)(8)), typeof(gidtlprocxmedproc), "dranerel");
        }
    }
}
