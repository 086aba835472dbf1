/*
 * Maps rows of the veritysortfield table onto a DataObject holding three long values, with
 * fieldnum and seqnum together forming the primary key. A static TableDefinition built once by
 * initTableDef describes the columns. The nested Columns class creates typed handles against that
 * same definition, and InitializeColumns binds each backing field to its handle by reference.
 * Setters go through the base class's setFieldIfDifferent rather than writing fields directly. No
 * code here assigns either key part.
 */
#pragma warning disable CS1591

namespace FenteLor {
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    
    
    [Serializable()]
    public sealed class veritysortfield : DataObject 
    {
        
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        private long _fieldnum;
        
        private long _seqnum;
        
        private long _flags;
        
        private static string _tableName;
        
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long fieldnum
        {
            get
            {
                return this._fieldnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._fieldnum, value, "fieldnum");
            }
        }

        public long seqnum
        {
            get
            {
                return this._seqnum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._seqnum, value, "seqnum");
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
        /// Computed from the CLR type name on first read and cached. It never reads the name passed
        /// to TableDefinition, which matches only because both are veritysortfield, so renaming the
        /// class would change this value but not the table definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(veritysortfield).Name;
                }

                return _tableName;
            }
        }
        
        /// <summary>
        /// The lambda captures this and binds each backing field by ref to its Columns handle, so
        /// the field types must match the handle types (long to IntegerColumn).
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._fieldnum, Columns.FIELDNUM);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because both key columns carry MaxNumKey 0 and no key is generated for this
        /// table.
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

        internal static TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[3];
            Meldanix.Data.ColumnDefinition colDef0 = new Meldanix.Data.ColumnDefinition("fieldnum", ((DataType)(1)));
            colDef0.Property = "_fieldnum";
            // Because seqnum is also marked primary, the key is the pair: two rows may share a
            // fieldnum when their seqnum values differ.
            colDef0.IsPrimary = ((bool)(true));
            colDef0.IsIdentity = ((bool)(false));
            colDef0.MaxNumKey = ((int)(0));
            columnDefs[0] = colDef0;
            Meldanix.Data.ColumnDefinition colDef1 = new Meldanix.Data.ColumnDefinition("seqnum", ((DataType)(1)));
            colDef1.Property = "_seqnum";
            colDef1.IsPrimary = ((bool)(true));
            colDef1.IsIdentity = ((bool)(false));
            colDef1.MaxNumKey = ((int)(0));
            columnDefs[1] = colDef1;
            Meldanix.Data.ColumnDefinition colDef2 = new Meldanix.Data.ColumnDefinition("flags", ((DataType)(1)));
            colDef2.Property = "_flags";
            colDef2.IsPrimary = ((bool)(false));
            colDef2.IsIdentity = ((bool)(false));
            colDef2.MaxNumKey = ((int)(0));
            columnDefs[2] = colDef2;
            return new Meldanix.Data.TableDefinition("veritysortfield", columnDefs, new Meldanix.Data.IndexDefinition[0], ((Meldanix.Data.DbSpace)(8)), typeof(FenteLor.veritysortfield), "dranerel");
        }
        
        public static class Columns
        {
            public static readonly IntegerColumn FIELDNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("fieldnum", _tableDef);

            public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Static initializers run in text order, so All must stay after the three handles it
            /// lists, or it would capture null entries.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FIELDNUM, SEQNUM, FLAGS });
        }

        /// <summary>
        /// Compile-time constants for the same names, usable in attribute arguments or switch cases
        /// where the Columns handles cannot be.
        /// </summary>
        public static class ColumnNames
        {
            public const string FIELDNUM = "fieldnum";

            public const string SEQNUM = "seqnum";

            public const string FLAGS = "flags";

        }
    }
}
