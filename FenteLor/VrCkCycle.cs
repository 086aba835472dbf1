/*
 * Maps one vrckcycle row to six long fields and describes the table once, in a static definition
 * that every instance shares. Type initialization runs initTableDef into _tableDef.
 * GetTableDefinition hands that definition back, and the Columns objects are created against it.
 * InitializeColumns binds each backing field to its Columns entry by reference, while the property
 * setters pass changes to setFieldIfDifferent with the column name. The primary key is never
 * generated here, so verrepnum must be set before a row is saved.
 */
#pragma warning disable CS1591

namespace FenteLor {
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;


    /// <summary>
    /// Maps the vrckcycle table. Only verrepnum is primary, so each verrepnum identifies at most
    /// one row here, whatever its cyclenum or filenum.
    /// </summary>
    [Serializable()]
    public sealed class vrckcycle : DataObject 
    {
        /// <summary>
        /// Built during type initialization, so the first use of any static member or any instance
        /// fills it before Columns reads it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The sole key column. It is never generated here, so callers must set it before saving.
        /// </summary>
        private long _verrepnum;
        
        /// <summary>
        /// None of the value fields has an initializer, so each starts at 0 and a new row carries 0
        /// for any column left unset.
        /// </summary>
        private long _cyclenum;
        
        private long _filenum;
        
        private long _itemtypenum;
        
        private long _numdocs;
        
        /// <summary>
        /// Here seqnum is an ordinary column, unlike veritysortfield, where seqnum is half of the
        /// primary key.
        /// </summary>
        private long _seqnum;
        
        /// <summary>
        /// Stays null until TableName first runs.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Returns the one static instance, so no caller gets a private copy.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        public long verrepnum
        {
            get
            {
                return this._verrepnum;
            }
            set
            {
                // The name passed must match ColumnNames.VERREPNUM. The same rule holds for each
                // setter below.
                this.setFieldIfDifferent<long>(ref this._verrepnum, value, "verrepnum");
            }
        }

        public long cyclenum
        {
            get
            {
                return this._cyclenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._cyclenum, value, "cyclenum");
            }
        }

        public long filenum
        {
            get
            {
                return this._filenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._filenum, value, "filenum");
            }
        }

        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
            }
        }

        public long numdocs
        {
            get
            {
                return this._numdocs;
            }
            set
            {
                // Held as a long. No check prevents negative or inconsistent counts.
                this.setFieldIfDifferent<long>(ref this._numdocs, value, "numdocs");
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

        public static string TableName
        {
            get
            {
                // A race only repeats an identical assignment, so it needs no lock.
                if ((_tableName == null))
                {
                    // This yields "vrckcycle", which equals the name passed in initTableDef only
                    // because the class is named after the table. Renaming the class changes this
                    // value but not the definition.
                    _tableName = typeof(vrckcycle).Name;
                }

                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Six fields, mapped in the order of columnDefs.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // MapColumn receives the field by ref, so the mapper reads and writes the field
                // itself, not through the property setter.
                objectMapper.MapColumn(ref this._verrepnum, Columns.VERREPNUM);
                objectMapper.MapColumn(ref this._cyclenum, Columns.CYCLENUM);
                objectMapper.MapColumn(ref this._filenum, Columns.FILENUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._numdocs, Columns.NUMDOCS);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
            });
        }

        /// <summary>
        /// Left empty because verrepnum is supplied by the caller. Saving two cycles with the same
        /// verrepnum collides on the primary key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Fixed at false, like every table in this group.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        internal static TableDefinition initTableDef()
        {
            // The array size must equal the number of columnDefs entries assigned below. Assigning
            // columnDefs[6] would throw IndexOutOfRangeException, and a larger size would leave
            // null slots.
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[6];
            // Every column here uses the same DataType value, and each is declared as an
            // IntegerColumn in Columns.
            Meldanix.Data.ColumnDefinition colDef0 = new Meldanix.Data.ColumnDefinition("verrepnum", ((DataType)(1)));
            // Holds the backing field's name as text. Keep it equal to the field if the field is
            // renamed, as every definition here does.
            colDef0.Property = "_verrepnum";
            // The single-column primary key. cyclenum and the other columns are not part of it.
            colDef0.IsPrimary = ((bool)(true));
            colDef0.IsIdentity = ((bool)(false));
            // Zero here matches the empty SetMaxnumKey. virtualapp, which does generate its key,
            // sets a non-zero value instead.
            colDef0.MaxNumKey = ((int)(0));
            columnDefs[0] = colDef0;
            Meldanix.Data.ColumnDefinition colDef1 = new Meldanix.Data.ColumnDefinition("cyclenum", ((DataType)(1)));
            colDef1.Property = "_cyclenum";
            colDef1.IsPrimary = ((bool)(false));
            colDef1.IsIdentity = ((bool)(false));
            colDef1.MaxNumKey = ((int)(0));
            columnDefs[1] = colDef1;
            Meldanix.Data.ColumnDefinition colDef2 = new Meldanix.Data.ColumnDefinition("filenum", ((DataType)(1)));
            colDef2.Property = "_filenum";
            colDef2.IsPrimary = ((bool)(false));
            colDef2.IsIdentity = ((bool)(false));
            colDef2.MaxNumKey = ((int)(0));
            columnDefs[2] = colDef2;
            Meldanix.Data.ColumnDefinition colDef3 = new Meldanix.Data.ColumnDefinition("itemtypenum", ((DataType)(1)));
            colDef3.Property = "_itemtypenum";
            colDef3.IsPrimary = ((bool)(false));
            colDef3.IsIdentity = ((bool)(false));
            colDef3.MaxNumKey = ((int)(0));
            columnDefs[3] = colDef3;
            Meldanix.Data.ColumnDefinition colDef4 = new Meldanix.Data.ColumnDefinition("numdocs", ((DataType)(1)));
            colDef4.Property = "_numdocs";
            colDef4.IsPrimary = ((bool)(false));
            colDef4.IsIdentity = ((bool)(false));
            colDef4.MaxNumKey = ((int)(0));
            columnDefs[4] = colDef4;
            Meldanix.Data.ColumnDefinition colDef5 = new Meldanix.Data.ColumnDefinition("seqnum", ((DataType)(1)));
            colDef5.Property = "_seqnum";
            colDef5.IsPrimary = ((bool)(false));
            colDef5.IsIdentity = ((bool)(false));
            colDef5.MaxNumKey = ((int)(0));
            columnDefs[5] = colDef5;
            // This table uses space 1, while the verity and virtualapp tables use 8. Keep the
            // value when copying definitions between tables.
            return new Meldanix.Data.TableDefinition("vrckcycle", columnDefs, new Meldanix.Data.IndexDefinition[0], ((Meldanix.Data.DbSpace)(1)), typeof(FenteLor.vrckcycle), "dranerel");
        }
        
        public static class Columns
        {
            /// <summary>
            /// Each column reads vrckcycle._tableDef, and that read starts the outer type's
            /// initialization if it has not run yet. initTableDef must not touch Columns, or these
            /// fields would read _tableDef while it is still null.
            /// </summary>
            public static readonly IntegerColumn VERREPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("verrepnum", _tableDef);

            public static readonly IntegerColumn CYCLENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("cyclenum", _tableDef);

            public static readonly IntegerColumn FILENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("filenum", _tableDef);

            public static readonly IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

            public static readonly IntegerColumn NUMDOCS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("numdocs", _tableDef);

            public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// Lists all columns in definition order.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { VERREPNUM, CYCLENUM, FILENUM, ITEMTYPENUM, NUMDOCS, SEQNUM });
        }

        /// <summary>
        /// Each constant must equal both the string passed by the matching setter and the name
        /// given in initTableDef. Otherwise a lookup by name misses the column.
        /// </summary>
        public static class ColumnNames
        {
            public const string VERREPNUM = "verrepnum";

            public const string CYCLENUM = "cyclenum";

            public const string FILENUM = "filenum";

            public const string ITEMTYPENUM = "itemtypenum";

            public const string NUMDOCS = "numdocs";

            public const string SEQNUM = "seqnum";
        }
    }
}
