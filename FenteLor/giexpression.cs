/*
 * Maps one row of the giexpression table onto a serializable Meldanix.Data.DataObject with five
 * long columns, of which giexpressionnum is the primary key. initTableDef builds the static
 * definition once, Columns creates typed column objects from it, and InitializeColumns lets the
 * mapper fill the private fields by reference. Before a key is needed, SetMaxnumKey fills
 * giexpressionnum from KeyGenerator.GenerateLegacyKey when it is still 0. The definition adds a
 * unique index on the key and a second index on giplaceholdernum.
 */
using Meldanix.Data;
using System;
#pragma warning disable

namespace FenteLor
{
    [Serializable()]
    public sealed class giexpression : Meldanix.Data.DataObject
    {
        
        /// <summary>
        /// This field holds the primary key. Its value 0 is what tells SetMaxnumKey that a key
        /// still has to be generated.
        /// </summary>
        private long _giexpressionnum;
        
        private long _giplaceholdernum;
        
        private long _gifragmentnum;
        
        private long _seqnum;
        
        private long _flags;

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The five column objects are created against _tableDef, so the first use of Columns
        /// initializes the outer class before them. All keeps the same order as the column array in
        /// initTableDef.
        /// </summary>
        public static class Columns
        {
            public readonly static Meldanix.Data.IntegerColumn GIEXPRESSIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("giexpressionnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn GIPLACEHOLDERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("giplaceholdernum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn GIFRAGMENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("gifragmentnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            public readonly static Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public readonly static Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { 
            GIEXPRESSIONNUM, 
            GIPLACEHOLDERNUM, 
            GIFRAGMENTNUM, 
            SEQNUM, 
            FLAGS});
        }

        /// <summary>
        /// These constants duplicate the column names used in Columns, in the setters and in
        /// initTableDef, and a rename must touch each of them.
        /// </summary>
        public static class ColumnNames
        {
            public const string GIEXPRESSIONNUM = "giexpressionnum";
            public const string GIPLACEHOLDERNUM = "giplaceholdernum";
            public const string GIFRAGMENTNUM = "gifragmentnum";
            public const string SEQNUM = "seqnum";
            public const string FLAGS = "flags";
        }

        public long giexpressionnum
        {
            get
            {
                return _giexpressionnum;
            }
            set
            {
                // Like every setter here, this goes through setFieldIfDifferent with the column
                // name rather than assigning the field directly, and SetMaxnumKey also assigns
                // through this setter.
                this.setFieldIfDifferent<long>(ref _giexpressionnum, value, "giexpressionnum");
            }
        }

        public long giplaceholdernum
        {
            get
            {
                return _giplaceholdernum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _giplaceholdernum, value, "giplaceholdernum");
            }
        }

        public long gifragmentnum
        {
            get
            {
                return _gifragmentnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref _gifragmentnum, value, "gifragmentnum");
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
                // The type name is cached lazily and matches the table name passed in
                // initTableDef. Concurrent first reads store the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(giexpression).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            // The captured lambda gives the mapper references to this instance's five fields in
            // Columns.All order, so a mapped key arrives in _giexpressionnum without passing
            // through the setter.
            builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _giexpressionnum, giexpression.Columns.GIEXPRESSIONNUM);
                objectMapper.MapColumn(ref _giplaceholdernum, giexpression.Columns.GIPLACEHOLDERNUM);
                objectMapper.MapColumn(ref _gifragmentnum, giexpression.Columns.GIFRAGMENTNUM);
                objectMapper.MapColumn(ref _seqnum, giexpression.Columns.SEQNUM);
                objectMapper.MapColumn(ref _flags, giexpression.Columns.FLAGS);
            });
        }

        /// <summary>
        /// The definition is built once by the static initializer and shared by all instances.
        /// Columns reads it, so initTableDef must not reach back into Columns.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Only a key of 0 is replaced, so a preset or loaded key is kept, and a second call after
        /// generation changes nothing. For example, a new object with giexpressionnum 0 receives
        /// the generated value, while one that already holds 42 keeps 42.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if ((giexpressionnum == 0))
            {
                // The key is assigned through the property rather than the field, so the new key
                // goes through setFieldIfDifferent like any other change.
                this.giexpressionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIExpressionNum);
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
        /// Builds five long column definitions in field order, each mapped to its field by name.
        /// Only giexpressionnum is primary and carries a nonzero MaxNumKey, and no column is
        /// identity.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] p = new Meldanix.Data.ColumnDefinition[5];
            p[0] = new Meldanix.Data.ColumnDefinition("giexpressionnum", ((Meldanix.Data.DataType)(1)));
            p[0].Property = "_giexpressionnum";
            p[0].IsPrimary = true;
            p[0].IsIdentity = false;
            p[0].MaxNumKey = 754;
            p[1] = new Meldanix.Data.ColumnDefinition("giplaceholdernum", ((Meldanix.Data.DataType)(1)));
            p[1].Property = "_giplaceholdernum";
            p[1].IsPrimary = false;
            p[1].IsIdentity = false;
            p[1].MaxNumKey = 0;
            p[2] = new Meldanix.Data.ColumnDefinition("gifragmentnum", ((Meldanix.Data.DataType)(1)));
            p[2].Property = "_gifragmentnum";
            p[2].IsPrimary = false;
            p[2].IsIdentity = false;
            p[2].MaxNumKey = 0;
            p[3] = new Meldanix.Data.ColumnDefinition("seqnum", ((Meldanix.Data.DataType)(1)));
            p[3].Property = "_seqnum";
            p[3].IsPrimary = false;
            p[3].IsIdentity = false;
            p[3].MaxNumKey = 0;
            p[4] = new Meldanix.Data.ColumnDefinition("flags", ((Meldanix.Data.DataType)(1)));
            p[4].Property = "_flags";
            p[4].IsPrimary = false;
            p[4].IsIdentity = false;
            p[4].MaxNumKey = 0;
            // There are two indexes: giexpression1 on the primary key, explicitly unique, and
            // giexpression2 on giplaceholdernum with uniqueness left unset, so several rows may
            // share one giplaceholdernum.
            Meldanix.Data.IndexDefinition[] s = new Meldanix.Data.IndexDefinition[2];
            s[0] = new Meldanix.Data.IndexDefinition("giexpression1", new Meldanix.Data.ColumnDefinition[] {
                    p[0]}, ((Meldanix.Data.DbSpace)(8)));
            s[0].IsUnique = true;
            s[1] = new Meldanix.Data.IndexDefinition("giexpression2", new Meldanix.Data.ColumnDefinition[] {
                    p[1]}, ((Meldanix.Data.DbSpace)(8)));
            // The table name and the type are given here, and both must agree with TableName,
            // which derives its value from the type name.
            return new Meldanix.Data.TableDefinition("giexpression", p, s, ((Meldanix.Data.DbSpace)(8)), typeof(giexpression), "dranerel");
        }
    }
}
