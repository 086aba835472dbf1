/*
 * Maps one criterion row of the aitrainingqueryitem table to an object, with a private field per
 * column. initTableDef builds the table definition once into the static _tableDef, the Columns
 * class creates its column objects from that definition, and InitializeColumns binds each private
 * field to its column. Property setters report changes under the same strings listed in
 * ColumnNames. Rows have no key of their own: they are grouped by aitrainquerynum, which the
 * caller takes from the owning aitrainingquery, so several items can carry the same query number.
 */
namespace FenteLor {
    using System;
    using System.ComponentModel;
    using Meldanix.Data;
    using FenteLor;
    using FenteLor.Common;

    [Serializable()]
    public sealed class aitrainingqueryitem : DataObject {

	    /// <summary>
	    /// Holds the parent query's number; with no primary column in this table, this value is the
	    /// only link from a criterion back to its query, and it is the column the table's index is
	    /// built on.
	    /// </summary>
	    private long _aitrainquerynum;
        private long _keytypenum;
        /// <summary>
        /// The key value starts at the shared default string instead of null, so an unset criterion
        /// still maps to a value.
        /// </summary>
        private string _keyvaluechar = Default.ONBASE_DEFAULT_STRING;
        private long _connector;
        private long _keyoperator;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long aitrainquerynum {
            get {
                return _aitrainquerynum;
            }
            set {
                setFieldIfDifferent(ref this._aitrainquerynum, value, "aitrainquerynum");
            }
            
        }

        public long keytypenum {
            get {
                return _keytypenum;
            }
            set {
                setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
            }
            
        }

        /// <summary>
        ///  
        ///</summary>        
        /// <value>The key value associated with this criterion</value>   
        public string keyvaluechar {
            get {
                return _keyvaluechar;
            }
            set {
                setFieldIfDifferent(ref this._keyvaluechar, value, "keyvaluechar");
            }
            
        }

        public long connector {
            get {
                return _connector;
            }
            set {
                setFieldIfDifferent(ref this._connector, value, "connector");
            }
            
        }

        public long keyoperator {
            get {
                return _keyoperator;
            }
            set {
                setFieldIfDifferent(ref this._keyoperator, value, "keyoperator");
            }
            
        }

        /// <summary>
        /// Built once when the type initializes and returned by GetTableDefinition to every
        /// instance, so all rows share one definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        public static class Columns
        {
            /// <summary>
            /// These columns read _tableDef, which is declared above this class; static
            /// initializers run in text order, so that order must stay.
            /// </summary>
            public static readonly IntegerColumn AITRAINQUERYNUM = DatabaseColumn.Create<IntegerColumn>("aitrainquerynum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            /// <summary>
            /// CharColumn pairs with the DataType.CHAR definition of keyvaluechar, while the other
            /// four columns use IntegerColumn for INTEGER definitions; a type change has to be made
            /// in both places.
            /// </summary>
            public static readonly CharColumn KEYVALUECHAR = DatabaseColumn.Create<CharColumn>("keyvaluechar", _tableDef);
            public static readonly IntegerColumn CONNECTOR = DatabaseColumn.Create<IntegerColumn>("connector", _tableDef);
            public static readonly IntegerColumn KEYOPERATOR = DatabaseColumn.Create<IntegerColumn>("keyoperator", _tableDef);

            // Include all columns within this class
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                aitrainingqueryitem.Columns.AITRAINQUERYNUM,
                aitrainingqueryitem.Columns.KEYTYPENUM,
                aitrainingqueryitem.Columns.KEYVALUECHAR,
                aitrainingqueryitem.Columns.CONNECTOR,
                aitrainingqueryitem.Columns.KEYOPERATOR
                });
        }

        public static class ColumnNames
        {
            public const string AITRAINQUERYNUM = "aitrainquerynum";
            public const string KEYTYPENUM = "keytypenum";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string CONNECTOR = "connector";
            public const string KEYOPERATOR = "keyoperator";
                
        }

        public static string TableName {
            get {
                // The cached name comes from the class name and equals the "aitrainingqueryitem"
                // string passed to TableDefinition, so renaming the class without changing that
                // string would make the two differ.
                if ((_tableName == null)) {
                    _tableName = typeof(aitrainingqueryitem).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((objectMapper => {
                // Keep the map order in step with the column order in initTableDef.
                objectMapper.MapColumn(ref _aitrainquerynum, Columns.AITRAINQUERYNUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _connector, Columns.CONNECTOR);
                objectMapper.MapColumn(ref _keyoperator, Columns.KEYOPERATOR);

            }));

        }
        
        /// <summary>
        /// Left empty because the table has no primary column of its own; aitrainquerynum must be
        /// copied from the parent aitrainingquery before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
		{
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
    
        internal static TableDefinition initTableDef() {            
            // The column order here matches the Columns and mapping order; keyvaluechar holds up
            // to 250 characters, and every column has IsPrimary false and MaxNumKey 0, so nothing
            // in this table draws a generated key.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {                                        
                new ColumnDefinition("aitrainquerynum", DataType.INTEGER ){ Property= "_aitrainquerynum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("keytypenum", DataType.INTEGER ){ Property= "_keytypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("keyvaluechar", DataType.CHAR, 250){ Property= "_keyvaluechar", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("connector", DataType.INTEGER ){ Property= "_connector", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                new ColumnDefinition("keyoperator", DataType.INTEGER ){ Property= "_keyoperator", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
            };                        
            
            // The index is built from columns[0], so it follows array position rather than name;
            // inserting a column ahead of aitrainquerynum would index the wrong column. Unlike the
            // aitrainingquery1 index, this one does not set IsUnique.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("aitrainingqueryitem1",
                    new ColumnDefinition[] {columns[0]}, DbSpace.AITBLS),
            };

            // The table sits in the same DbSpace.AITBLS space as its index, and the type passed
            // here ties the definition back to this class.
            return new TableDefinition("aitrainingqueryitem", columns, indexes, DbSpace.AITBLS, typeof(aitrainingqueryitem), "dranerel");
        }
        
        public aitrainingqueryitem() {
        }

    }
}
