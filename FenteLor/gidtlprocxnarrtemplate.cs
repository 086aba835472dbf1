/*
 * Maps one row of the gidtlprocxnarrtemplate table onto a serializable Meldanix.Data.DataObject
 * with three long columns, none of them primary. The static initializer runs initTableDef once and
 * stores the definition. Columns then creates its typed column objects from it, and
 * InitializeColumns gives the mapper by-reference access to the three private fields. Setters hand
 * each change to the base class with the column name, and SetMaxnumKey is empty because there is
 * no primary key to generate.
 */
using Meldanix.Data;
using System;
#pragma warning disable

namespace FenteLor
{
    [Serializable()]
    public sealed class gidtlprocxnarrtemplate : Meldanix.Data.DataObject
    {
        
        /// <summary>
        /// These fields are read back by the getters, filled by the mapper, and changed by the
        /// setters only through setFieldIfDifferent.
        /// </summary>
        private long _gidetailprocnum;
        
        private long _ginarrtemplatenum;
        
        private long _flags;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The column objects take _tableDef, so reaching Columns forces the outer type to
        /// initialize first. All keeps the order gidetailprocnum, ginarrtemplatenum, flags, which
        /// matches the column array in initTableDef.
        /// </summary>
        public static class Columns
        {
            public readonly static Meldanix.Data.IntegerColumn GIDETAILPROCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("gidetailprocnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn GINARRTEMPLATENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ginarrtemplatenum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { 
            GIDETAILPROCNUM, 
            GINARRTEMPLATENUM, 
            FLAGS});
        }

        /// <summary>
        /// The same three names appear as literals in Columns, in the setters and in initTableDef,
        /// so these constants must be kept in step with them.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIDETAILPROCNUM = "gidetailprocnum";
            public const string GINARRTEMPLATENUM = "ginarrtemplatenum";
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
                this.setFieldIfDifferent<long>(ref _gidetailprocnum, value, "gidetailprocnum");
            }
        }

        public long ginarrtemplatenum
        {
            get
            {
                return _ginarrtemplatenum;
            }
            set
            {
                // The field is not assigned here. The base class helper receives the field
                // reference, the value and the column name.
                this.setFieldIfDifferent<long>(ref _ginarrtemplatenum, value, "ginarrtemplatenum");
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
                // The type name is cached on the first read and matches the table name in
                // initTableDef. A race between first reads only repeats the same assignment.
                if (_tableName == null)
                {
                    _tableName = typeof(gidtlprocxnarrtemplate).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // Each MapColumn call pairs a field reference of this instance with its column object,
            // in Columns.All order.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _gidetailprocnum, gidtlprocxnarrtemplate.Columns.GIDETAILPROCNUM);
                objectMapper.MapColumn(ref _ginarrtemplatenum, gidtlprocxnarrtemplate.Columns.GINARRTEMPLATENUM);
                objectMapper.MapColumn(ref _flags, gidtlprocxnarrtemplate.Columns.FLAGS);
            });
        }

        /// <summary>
        /// The static definition is shared by every instance. initTableDef reads nothing from
        /// Columns, which matters because Columns' initializers depend on this field already being
        /// set.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// There is nothing to assign: initTableDef marks no column primary and sets every
        /// MaxNumKey to 0.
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
        /// Builds the three long column definitions, each mapped to its backing field by name and
        /// none primary or identity. It then adds a single index, named after the table plus 1, on
        /// gidetailprocnum with uniqueness left unset.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] p = new Meldanix.Data.ColumnDefinition[3];
            p[0] = new Meldanix.Data.ColumnDefinition("gidetailprocnum", ((Meldanix.Data.DataType)(1)));
            p[0].Property = "_gidetailprocnum";
            p[0].IsPrimary = false;
            p[0].IsIdentity = false;
            p[0].MaxNumKey = 0;
            p[1] = new Meldanix.Data.ColumnDefinition("ginarrtemplatenum", ((Meldanix.Data.DataType)(1)));
            p[1].Property = "_ginarrtemplatenum";
            p[1].IsPrimary = false;
            p[1].IsIdentity = false;
            p[1].MaxNumKey = 0;
            p[2] = new Meldanix.Data.ColumnDefinition("flags", ((Meldanix.Data.DataType)(1)));
            p[2].Property = "_flags";
            p[2].IsPrimary = false;
            p[2].IsIdentity = false;
            p[2].MaxNumKey = 0;
            Meldanix.Data.IndexDefinition[] s = new Meldanix.Data.IndexDefinition[1];
            s[0] = new Meldanix.Data.IndexDefinition("gidtlprocxnarrtemplate1", new Meldanix.Data.ColumnDefinition[] {
                    p[0]}, ((Meldanix.Data.DbSpace)(8)));
            return new Meldanix.Data.TableDefinition("gidtlprocxnarrtemplate", p, s, ((Meldanix.Data.DbSpace)(8)), typeof(gidtlprocxnarrtemplate), "dranerel");
        }
    }
}
