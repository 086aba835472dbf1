/*
 * Maps rows of the chartaccessreason table, each pairing a numeric key with a reason text of up to
 * 150 characters. As in chartaccess, initTableDef builds the static schema that Columns and
 * InitializeColumns depend on, and the setters go through setFieldIfDifferent. Unlike chartaccess,
 * the number column is primary. SetMaxnumKey fills it from the legacy key generator while it is
 * still 0.
 */
namespace FenteLor {
    using System;
    using System.Runtime.CompilerServices;
    using FenteLor;
    using Meldanix.Data;
    
    
    [Serializable()]
    public sealed class chartaccessreason : DataObject {
        
        /// <summary>
        /// Starts at 0, which SetMaxnumKey treats as no key assigned yet.
        /// </summary>
        private long _chtaccreasonnum;
        
        private string _chtaccreason = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Built during static setup; the Columns handles are created against it, so it must exist
        /// before any of them.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long chtaccreasonnum {
            get {
                return this._chtaccreasonnum;
            }
            set {
                this.setFieldIfDifferent(ref this._chtaccreasonnum, value, "chtaccreasonnum");
            }
        }
        
        public string chtaccreason {
            get {
                return this._chtaccreason;
            }
            set {
                this.setFieldIfDifferent(ref this._chtaccreason, value, "chtaccreason");
            }
        }
        
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(chartaccessreason).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// Each time the registered delegate runs, it binds both private fields by reference to
        /// their Columns entries.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                    {
                        objectMapper.MapColumn(ref this._chtaccreasonnum, Columns.CHTACCREASONNUM);
                        objectMapper.MapColumn(ref this._chtaccreason, Columns.CHTACCREASON);
                    });
        }
        
        /// <summary>
        /// Replaces only a 0 key, so a number set by the caller is kept and a second call does not
        /// draw another. For example, a new object with chtaccreasonnum 0 gets the value
        /// GenerateLegacyKey returns for LegacyKeys.ChtAccReasonNum on the given data source,
        /// assigned through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if ((chtaccreasonnum == 0)) {
                chtaccreasonnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ChtAccReasonNum);
            }
        }
        
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        public static class Columns {
            
            public static readonly Meldanix.Data.IntegerColumn CHTACCREASONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("chtaccreasonnum", chartaccessreason._tableDef);
            
            public static readonly Meldanix.Data.CharColumn CHTACCREASON = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("chtaccreason", chartaccessreason._tableDef);
            
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    CHTACCREASONNUM,
                    CHTACCREASON});
        }
        
        public static class ColumnNames {
            
            public const string CHTACCREASONNUM = "chtaccreasonnum";
            
            public const string CHTACCREASON = "chtaccreason";
        }
        
        internal static Meldanix.Data.TableDefinition initTableDef() {
            ColumnDefinition[] ColumnDefinition_0 = new ColumnDefinition[] {
                    new ColumnDefinition("chtaccreasonnum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("chtaccreason", Meldanix.Data.DataType.Char, 150L)};
            ColumnDefinition_0[0].Property = "_chtaccreasonnum";
            // This column is the primary key and carries MaxNumKey 240, while the text column has
            // 0. The single index, chartaccessreason1, is on this column alone.
            ColumnDefinition_0[0].IsPrimary = true;
            ColumnDefinition_0[0].IsIdentity = false;
            ColumnDefinition_0[0].MaxNumKey = 240;
            ColumnDefinition_0[1].Property = "_chtaccreason";
            ColumnDefinition_0[1].IsPrimary = false;
            ColumnDefinition_0[1].IsIdentity = false;
            ColumnDefinition_0[1].MaxNumKey = 0;
            IndexDefinition[] IndexDefinition_0 = new IndexDefinition[] {
                    new IndexDefinition("chartaccessreason1", new ColumnDefinition[] {
                                ColumnDefinition_0[0]}, DbSpace.Medium)};
            // Unlike chartaccess, both the table and its index are placed in the medium database
            // space.
            return new Meldanix.Data.TableDefinition("chartaccessreason", ColumnDefinition_0, IndexDefinition_0, Meldanix.Data.DbSpace.Medium, typeof(chartaccessreason), "dranerel");
        }
    }
}
