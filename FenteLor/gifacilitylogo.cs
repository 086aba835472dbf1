/*
 * Maps one row of the gifacilitylogo table onto a serializable Meldanix.Data.DataObject with six
 * long columns, keyed by gifacilitylogonum. The static initializer runs initTableDef once. Columns
 * builds its typed column objects from that definition, and InitializeColumns binds the six
 * private fields to those columns for the mapper. Setters hand each change and its column name to
 * the base class. SetMaxnumKey fills the key from KeyGenerator.GenerateLegacyKey only while it is
 * 0, and the definition indexes both the key, as unique, and facilitynum.
 */
using Meldanix.Data;
using System;
#pragma warning disable

namespace FenteLor
{
    [Serializable()]
    public sealed class gifacilitylogo : Meldanix.Data.DataObject
    {
        
        /// <summary>
        /// This field holds the primary key. Its value 0 is how SetMaxnumKey recognizes that no key
        /// has been assigned yet.
        /// </summary>
        private long _gifacilitylogonum;
        
        private long _facilitynum;
        
        /// <summary>
        /// Along with seqnum and obblobnum, this field is stored as a plain long with no index or
        /// key generation of its own in initTableDef.
        /// </summary>
        private long _itemnum;
        
        private long _seqnum;
        
        private long _obblobnum;
        
        private long _flags;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// All six column objects are created against _tableDef, so using Columns forces the outer
        /// type's static initializer to run first. All lists them in the same order as
        /// initTableDef's column array.
        /// </summary>
        public static class Columns
        {
            public readonly static Meldanix.Data.IntegerColumn GIFACILITYLOGONUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("gifacilitylogonum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn FACILITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("facilitynum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn OBBLOBNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("obblobnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { 
            GIFACILITYLOGONUM, 
            FACILITYNUM, 
            ITEMNUM, 
            SEQNUM, 
            OBBLOBNUM, 
            FLAGS});
        }

        /// <summary>
        /// These literals are repeated in Columns, in the setters and in initTableDef, so a renamed
        /// column has to be changed in every one of those places.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIFACILITYLOGONUM = "gifacilitylogonum";
            public const string FACILITYNUM = "facilitynum";
            public const string ITEMNUM = "itemnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBNUM = "obblobnum";
            public const string FLAGS = "flags";
        }

        public long gifacilitylogonum
        {
            get
            {
                return _gifacilitylogonum;
            }
            set
            {
                // The setter never assigns _gifacilitylogonum itself. It passes the field
                // reference, the value and the column name to setFieldIfDifferent, and
                // SetMaxnumKey relies on this setter too.
                this.setFieldIfDifferent<long>(ref _gifacilitylogonum, value, "gifacilitylogonum");
            }
        }

        public long facilitynum
        {
            get
            {
                return _facilitynum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _facilitynum, value, "facilitynum");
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
                this.setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
            }
        }

        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
            }
        }

        public long obblobnum
        {
            get
            {
                return _obblobnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _obblobnum, value, "obblobnum");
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
                // The type name is stored on the first read and equals the table name in
                // initTableDef. If two threads read first, both store the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(gifacilitylogo).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance, so the mapper fills all six fields by reference
            // in Columns.All order, bypassing the setters.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _gifacilitylogonum, gifacilitylogo.Columns.GIFACILITYLOGONUM);
                objectMapper.MapColumn(ref _facilitynum, gifacilitylogo.Columns.FACILITYNUM);
                objectMapper.MapColumn(ref _itemnum, gifacilitylogo.Columns.ITEMNUM);
                objectMapper.MapColumn(ref _seqnum, gifacilitylogo.Columns.SEQNUM);
                objectMapper.MapColumn(ref _obblobnum, gifacilitylogo.Columns.OBBLOBNUM);
                objectMapper.MapColumn(ref _flags, gifacilitylogo.Columns.FLAGS);
            });
        }

        /// <summary>
        /// The definition is static, built once and shared by every instance. It must be set before
        /// Columns' initializers read it, which is why initTableDef does not use Columns.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// A nonzero key is left alone, so a loaded or hand-set key survives, and repeated calls
        /// generate at most one key. For example, a new logo with gifacilitylogonum 0 gets the
        /// value returned for dataSourceName, while one holding 17 stays 17.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((gifacilitylogonum == 0))
            {
                // Assigning through the property rather than the field sends the generated key
                // through setFieldIfDifferent like any other change.
                this.gifacilitylogonum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIFacilityLogoNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds six long column definitions in field order, each mapped to its private field by
        /// name. gifacilitylogonum is the only primary column and the only one with a nonzero
        /// MaxNumKey, and none is identity.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] p = new Meldanix.Data.ColumnDefinition[6];
            p[0] = new Meldanix.Data.ColumnDefinition("gifacilitylogonum", ((Meldanix.Data.DataType)(1)));
            p[0].Property = "_gifacilitylogonum";
            p[0].IsPrimary = true;
            p[0].IsIdentity = false;
            p[0].MaxNumKey = 757;
            p[1] = new Meldanix.Data.ColumnDefinition("facilitynum", ((Meldanix.Data.DataType)(1)));
            p[1].Property = "_facilitynum";
            p[1].IsPrimary = false;
            p[1].IsIdentity = false;
            p[1].MaxNumKey = 0;
            p[2] = new Meldanix.Data.ColumnDefinition("itemnum", ((Meldanix.Data.DataType)(1)));
            p[2].Property = "_itemnum";
            p[2].IsPrimary = false;
            p[2].IsIdentity = false;
            p[2].MaxNumKey = 0;
            p[3] = new Meldanix.Data.ColumnDefinition("seqnum", ((Meldanix.Data.DataType)(1)));
            p[3].Property = "_seqnum";
            p[3].IsPrimary = false;
            p[3].IsIdentity = false;
            p[3].MaxNumKey = 0;
            p[4] = new Meldanix.Data.ColumnDefinition("obblobnum", ((Meldanix.Data.DataType)(1)));
            p[4].Property = "_obblobnum";
            p[4].IsPrimary = false;
            p[4].IsIdentity = false;
            p[4].MaxNumKey = 0;
            p[5] = new Meldanix.Data.ColumnDefinition("flags", ((Meldanix.Data.DataType)(1)));
            p[5].Property = "_flags";
            p[5].IsPrimary = false;
            p[5].IsIdentity = false;
            p[5].MaxNumKey = 0;
            // gifacilitylogo1 covers the primary key and is marked unique. gifacilitylogo2 covers
            // facilitynum with uniqueness left unset, so many logo rows may share a facility.
            Meldanix.Data.IndexDefinition[] s = new Meldanix.Data.IndexDefinition[2];
            s[0] = new Meldanix.Data.IndexDefinition("gifacilitylogo1", new Meldanix.Data.ColumnDefinition[] {
                    p[0]}, ((Meldanix.Data.DbSpace)(8)));
            s[0].IsUnique = true;
            s[1] = new Meldanix.Data.IndexDefinition("gifacilitylogo2", new Meldanix.Data.ColumnDefinition[] {
                    p[1]}, ((Meldanix.Data.DbSpace)(8)));
            // The table name and type passed here must stay consistent with TableName, which
            // derives its value from typeof(gifacilitylogo).Name.
            return new Meldanix.Data.TableDefinition("gifacilitylogo", p, s, ((Meldanix.Data.DbSpace)(8)), typeof(gifacilitylogo), "dranerel");
        }
    }
}
