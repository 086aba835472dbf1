/*
 * Maps rows of the ivmodality table onto a sealed DataObject holding a modality number, a short id
 * and a folder type number. Unlike the order tables, its single-column key can be drawn from a
 * legacy counter: SetMaxnumKey fills modalitynum from LegacyKeys.ModalityNum when it is still
 * zero, and initTableDef flags that column with a nonzero MaxNumKey. The static _tableDef is built
 * on type initialization and shared by GetTableDefinition and the Columns class, while
 * InitializeColumns binds the fields by reference for loading and saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Data;
namespace FenteLor {
    /// <summary>
    /// Record for one row of ivmodality: a modality number, its short id and a folder type number.
    /// </summary>
    [Serializable()]
    public sealed class ivmodality : DataObject {
        
        /// <summary>
        /// Sole primary key; zero means no key has been assigned yet.
        /// </summary>
        private long _modalitynum;
        
        /// <summary>
        /// Starts at the shared default string rather than null until modalityid is set.
        /// </summary>
        private string _modalityid = Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Plain data column, neither keyed nor indexed.
        /// </summary>
        private long _foldertypenum;
        
        /// <summary>
        /// Built once when the type initializes; Columns depends on it being set first.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        /// <summary>
        /// All instances share the one definition.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        /// <summary>
        /// SetMaxnumKey assigns through this setter, so a generated key passes setFieldIfDifferent
        /// like a caller's assignment.
        /// </summary>
        public long modalitynum {
            get {
                return this._modalitynum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._modalitynum, value, "modalitynum");
            }
        }
        
        public string modalityid {
            get {
                return this._modalityid;
            }
            // No length check here against the 10-character column.
            set {
                    this.setFieldIfDifferent<string>(ref this._modalityid, value, "modalityid");
            }
        }
        
        public long foldertypenum {
            get {
                return this._foldertypenum;
            }
            set {
                    this.setFieldIfDifferent<long>(ref this._foldertypenum, value, "foldertypenum");
            }
        }
        
        /// <summary>
        /// Gives "ivmodality", matching the table name in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(ivmodality).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Map order follows the column order in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Fields are bound by reference, so loaded values bypass the property setters.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                    {
                        objectMapper.MapColumn(ref this._modalitynum, Columns.MODALITYNUM);
                        objectMapper.MapColumn(ref this._modalityid, Columns.MODALITYID);
                        objectMapper.MapColumn(ref this._foldertypenum, Columns.FOLDERTYPENUM);
                    });
        }
        
        /// <summary>
        /// Assigns a modalitynum from LegacyKeys.ModalityNum only while it is zero, so an existing
        /// key is kept and repeat calls draw no extra keys.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // A record loaded with modalitynum 7 skips this branch and keeps 7.
            if ((this.modalitynum == 0)) {
                this.modalitynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ModalityNum);
            }
        }
        
        /// <summary>
        /// False keeps key generation on the standard path that calls SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        internal static TableDefinition initTableDef() {
            // Three entries, one per backing field.
            ColumnDefinition[] collist = new ColumnDefinition[3];
            collist[0] = new ColumnDefinition("modalitynum", DataType.Integer);// 0
            {
                collist[0].Property = "_modalitynum";
                // Only column 0 is primary, so the key is the number alone.
                collist[0].IsPrimary = true;
                collist[0].IsIdentity = false;
                // Nonzero MaxNumKey marks this key as filled from a legacy counter by
                // SetMaxnumKey.
                collist[0].MaxNumKey = 333;
            }
            // modalityid is limited to 10 characters.
            collist[1] = new ColumnDefinition("modalityid", DataType.Char, 10);// 1
            {
                collist[1].Property = "_modalityid";
                collist[1].IsPrimary = false;
                collist[1].IsIdentity = false;
                collist[1].MaxNumKey = 0;
            }
            collist[2] = new ColumnDefinition("foldertypenum", DataType.Integer);// 2
            {
                collist[2].Property = "_foldertypenum";
                collist[2].IsPrimary = false;
                collist[2].IsIdentity = false;
                collist[2].MaxNumKey = 0;
            }
            IndexDefinition[] indlist = new IndexDefinition[2];
            // The unique key index lives in the same DbSpace.DefaultSpace2_NoBlob as the table.
            indlist[0] = new IndexDefinition("ivmodality1", new ColumnDefinition[] { collist[0] }, DbSpace.DefaultSpace2_NoBlob);
            // Only the key index is unique; the modalityid index below allows duplicate ids.
            indlist[0].IsUnique = true;
            // Non-unique index on modalityid for lookups by id.
            indlist[1] = new IndexDefinition("ivmodality2", new ColumnDefinition[] { collist[1] }, DbSpace.DefaultSpace2_NoBlob);
            // Both indexes and the table share DbSpace.DefaultSpace2_NoBlob.
            return new TableDefinition("ivmodality", collist, indlist, DbSpace.DefaultSpace2_NoBlob, typeof(ivmodality), "dranerel");
        }
        /// <summary>
        /// Column objects are resolved by name in _tableDef, so the names must match initTableDef.
        /// </summary>
        public static class Columns {
            
            public static readonly IntegerColumn MODALITYNUM = DatabaseColumn.Create<IntegerColumn>("modalitynum", _tableDef);
            
            public static readonly CharColumn MODALITYID = DatabaseColumn.Create<CharColumn>("modalityid", _tableDef);
            
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            
            /// <summary>
            /// All three columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
                    MODALITYNUM,
                    MODALITYID,
                    FOLDERTYPENUM});
        }
        /// <summary>
        /// Constant copies of the three column names.
        /// </summary>
        public static class ColumnNames {
            
            public const string MODALITYNUM = "modalitynum";
            
            public const string MODALITYID = "modalityid";
            
            public const string FOLDERTYPENUM = "foldertypenum";
        }
    }
}
