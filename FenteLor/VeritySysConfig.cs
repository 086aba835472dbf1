/*
 * Maps the veritysysconfig table, a pair of long columns, onto a DataObject. The column layout
 * lives in a static TableDefinition built once by initTableDef. Columns creates typed handles over
 * that definition, and InitializeColumns ties the two backing fields to those handles. Neither
 * column is marked primary, and no key is ever generated, so the class supplies no row key.
 */
#pragma warning disable CS1591

namespace FenteLor {
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    
    
    [Serializable()]
    public sealed class veritysysconfig : DataObject 
    {
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _verityquerylimit;
        
        private long _flags;
        
        private static string _tableName;
        
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long verityquerylimit
        {
            get
            {
                return this._verityquerylimit;
            }
            set
            {
                // Writes go through the base helper with the field passed by ref and the property
                // name as a literal; keep that literal in step with the property if it is renamed.
                this.setFieldIfDifferent<long>(ref this._verityquerylimit, value, "verityquerylimit");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// The cached value comes from typeof(veritysysconfig).Name, not from the TableDefinition,
        /// so the two names agree only while the class keeps its current name.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(veritysysconfig).Name;
                }

                return _tableName;
            }
        }
        
        /// <summary>
        /// Touching Columns inside the lambda triggers that class's static setup if it has not run
        /// yet; this is safe because Columns reads _tableDef, which the outer type initializes
        /// first.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._verityquerylimit, Columns.VERITYQUERYLIMIT);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because no column here has a non-zero MaxNumKey.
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
        /// Each entry's Property string must equal the private field name exactly, and the array
        /// size of 2 must match the number of slots filled.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[2];
            Meldanix.Data.ColumnDefinition colDef0 = new Meldanix.Data.ColumnDefinition("verityquerylimit", ((DataType)(1)));
            colDef0.Property = "_verityquerylimit";
            colDef0.IsPrimary = ((bool)(false));
            colDef0.IsIdentity = ((bool)(false));
            colDef0.MaxNumKey = ((int)(0));
            columnDefs[0] = colDef0;
            Meldanix.Data.ColumnDefinition colDef1 = new Meldanix.Data.ColumnDefinition("flags", ((DataType)(1)));
            colDef1.Property = "_flags";
            colDef1.IsPrimary = ((bool)(false));
            colDef1.IsIdentity = ((bool)(false));
            colDef1.MaxNumKey = ((int)(0));
            columnDefs[1] = colDef1;
            return new Meldanix.Data.TableDefinition("veritysysconfig", columnDefs, new Meldanix.Data.IndexDefinition[0], ((Meldanix.Data.DbSpace)(8)), typeof(FenteLor.veritysysconfig), "dranerel");
        }
        
        public static class Columns
        {
            public static readonly IntegerColumn VERITYQUERYLIMIT = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("verityquerylimit", _tableDef);

            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All is declared after both handles because static initializers run top to bottom;
            /// placed earlier, it would hold nulls.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { VERITYQUERYLIMIT, FLAGS });
        }

        public static class ColumnNames
        {
            public const string VERITYQUERYLIMIT = "verityquerylimit";

            public const string FLAGS = "flags";
        }
    }
}
