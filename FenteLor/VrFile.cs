/*
 * Maps rows of the vrfile table onto a DataObject with seven long fields and one string path.
 * initTableDef builds a static TableDefinition naming the eight columns, with verrepnum alone as
 * the primary key. The nested Columns class creates typed handles against that definition, and
 * InitializeColumns binds each backing field to its handle by reference so the data layer reads
 * and writes them in place. Property setters route through the base class's setFieldIfDifferent.
 * SetMaxnumKey is empty, so verrepnum is never generated here, and this table is given a different
 * DbSpace value from the other tables in these files.
 */
#pragma warning disable CS1591

namespace FenteLor {
    using Meldanix.Data;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;

    [Serializable()]
    public sealed class vrfile : DataObject 
    {
        
        /// <summary>
        /// Must be initialized before Columns builds its handles; Columns reads this field, and
        /// that read first triggers this type's static initialization.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// The only primary-key column. Since the key is this single value, at most one row can
        /// exist per verrepnum.
        /// </summary>
        private long _verrepnum;
        
        private long _filenum;
        
        private long _filesize;
        
        private long _itemtypenum;
        
        private long _numarchive;
        
        private long _numdocs;
        
        /// <summary>
        /// Not part of the key here, unlike the seqnum of veritysortfield, which forms a composite
        /// key with fieldnum.
        /// </summary>
        private long _seqnum;
        
        private static string _tableName;
        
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
            // Every setter passes the backing field by ref with its property name as a string
            // literal; that literal must be kept in step if a property is renamed.
            set
            {
                this.setFieldIfDifferent<long>(ref this._verrepnum, value, "verrepnum");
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

        public long filesize
        {
            get
            {
                return this._filesize;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._filesize, value, "filesize");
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

        public long numarchive
        {
            get
            {
                return this._numarchive;
            }
            set
            {
                this.setFieldIfDifferent<long>(ref this._numarchive, value, "numarchive");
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

        /// <summary>
        /// The one string value; its backing field, declared further down, starts at the shared
        /// default string from Common.Default.
        /// </summary>
        public string vrfilepath
        {
            get
            {
                return this._vrfilepath;
            }
            set
            {
                this.setFieldIfDifferent<string>(ref this._vrfilepath, value, "vrfilepath");
            }
        }

        /// <summary>
        /// Derived from typeof(vrfile).Name on first read and cached; it does not consult the
        /// TableDefinition, whose name "vrfile" matches only while the class name is unchanged.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(vrfile).Name;
                }

                return _tableName;
            }
        }
        
        /// <summary>
        /// The eight MapColumn calls must each pair a field with the handle of the same column and
        /// a matching kind: the seven longs go to IntegerColumn handles and vrfilepath to a
        /// CharColumn. Inside the lambda, this refers to the instance being mapped.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref this._verrepnum, Columns.VERREPNUM);
                objectMapper.MapColumn(ref this._filenum, Columns.FILENUM);
                objectMapper.MapColumn(ref this._filesize, Columns.FILESIZE);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._numarchive, Columns.NUMARCHIVE);
                objectMapper.MapColumn(ref this._numdocs, Columns.NUMDOCS);
                objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref this._vrfilepath, Columns.VRFILEPATH);
            });
        }

        /// <summary>
        /// Empty: every column, including verrepnum, has MaxNumKey 0, and nothing here assigns a
        /// key when verrepnum is 0, unlike the virtualapp class.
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
        /// Initialized on construction even though declared after the methods, so vrfilepath is
        /// never null on a new object.
        /// </summary>
        private string _vrfilepath = Common.Default.ONBASE_DEFAULT_STRING;
        
        internal static TableDefinition initTableDef()
        {
            // The array is sized 8 to match the eight slots filled below; adding a column means
            // raising this size, adding a slot, a backing field, a Columns handle, a MapColumn
            // call and a ColumnNames constant.
            Meldanix.Data.ColumnDefinition[] columnDefs = new Meldanix.Data.ColumnDefinition[8];
            Meldanix.Data.ColumnDefinition colDef0 = new Meldanix.Data.ColumnDefinition("verrepnum", ((DataType)(1)));
            colDef0.Property = "_verrepnum";
            // The only column marked primary; each other entry sets IsPrimary to false.
            colDef0.IsPrimary = ((bool)(true));
            colDef0.IsIdentity = ((bool)(false));
            colDef0.MaxNumKey = ((int)(0));
            columnDefs[0] = colDef0;
            Meldanix.Data.ColumnDefinition colDef1 = new Meldanix.Data.ColumnDefinition("filenum", ((DataType)(1)));
            colDef1.Property = "_filenum";
            colDef1.IsPrimary = ((bool)(false));
            colDef1.IsIdentity = ((bool)(false));
            colDef1.MaxNumKey = ((int)(0));
            columnDefs[1] = colDef1;
            Meldanix.Data.ColumnDefinition colDef2 = new Meldanix.Data.ColumnDefinition("filesize", ((DataType)(1)));
            colDef2.Property = "_filesize";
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
            Meldanix.Data.ColumnDefinition colDef4 = new Meldanix.Data.ColumnDefinition("numarchive", ((DataType)(1)));
            colDef4.Property = "_numarchive";
            colDef4.IsPrimary = ((bool)(false));
            colDef4.IsIdentity = ((bool)(false));
            colDef4.MaxNumKey = ((int)(0));
            columnDefs[4] = colDef4;
            Meldanix.Data.ColumnDefinition colDef5 = new Meldanix.Data.ColumnDefinition("numdocs", ((DataType)(1)));
            colDef5.Property = "_numdocs";
            colDef5.IsPrimary = ((bool)(false));
            colDef5.IsIdentity = ((bool)(false));
            colDef5.MaxNumKey = ((int)(0));
            columnDefs[5] = colDef5;
            Meldanix.Data.ColumnDefinition colDef6 = new Meldanix.Data.ColumnDefinition("seqnum", ((DataType)(1)));
            colDef6.Property = "_seqnum";
            colDef6.IsPrimary = ((bool)(false));
            colDef6.IsIdentity = ((bool)(false));
            colDef6.MaxNumKey = ((int)(0));
            columnDefs[6] = colDef6;
            // Only this string column passes a third size argument (255); the long columns pass
            // none.
            Meldanix.Data.ColumnDefinition colDef7 = new Meldanix.Data.ColumnDefinition("vrfilepath", ((DataType)(3)), ((long)(255)));
            colDef7.Property = "_vrfilepath";
            colDef7.IsPrimary = ((bool)(false));
            colDef7.IsIdentity = ((bool)(false));
            colDef7.MaxNumKey = ((int)(0));
            columnDefs[7] = colDef7;
            // Passes DbSpace value 1, where the other tables in these files pass 8; the final
            // argument and the other positional arguments match theirs.
            return new Meldanix.Data.TableDefinition("vrfile", columnDefs, new Meldanix.Data.IndexDefinition[0], ((Meldanix.Data.DbSpace)(1)), typeof(FenteLor.vrfile), "dranerel");
        }
        
        public static class Columns
        {
            public static readonly IntegerColumn VERREPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("verrepnum", _tableDef);

            public static readonly IntegerColumn FILENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("filenum", _tableDef);

            public static readonly IntegerColumn FILESIZE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("filesize", _tableDef);

            public static readonly IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);

            public static readonly IntegerColumn NUMARCHIVE = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("numarchive", _tableDef);

            public static readonly IntegerColumn NUMDOCS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("numdocs", _tableDef);

            public static readonly IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            public static readonly CharColumn VRFILEPATH = Meldanix.Data.DatabaseColumn.Create<CharColumn>("vrfilepath", _tableDef);

            /// <summary>
            /// All is declared last because static initializers run top to bottom; moved above any
            /// handle it lists, it would capture a null in that slot.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { VERREPNUM, FILENUM, FILESIZE, ITEMTYPENUM, NUMARCHIVE, NUMDOCS, SEQNUM, VRFILEPATH });
        }

        /// <summary>
        /// String constants for the eight column names, usable where a compile-time constant is
        /// needed, such as attribute arguments or switch labels.
        /// </summary>
        public static class ColumnNames
        {
            public const string VERREPNUM = "verrepnum";

            public const string FILENUM = "filenum";

            public const string FILESIZE = "filesize";

            public const string ITEMTYPENUM = "itemtypenum";

            public const string NUMARCHIVE = "numarchive";

            public const string NUMDOCS = "numdocs";

            public const string SEQNUM = "seqnum";

            public const string VRFILEPATH = "vrfilepath";
        }
    }
}
