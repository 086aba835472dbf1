/*
 * Describes one row of the chartaccesslog table to the Meldanix.Data layer and holds its values in
 * ten private instance fields. The static initialiser builds one TableDefinition through
 * initTableDef. GetTableDefinition hands it to the base class, and each single-column entry in
 * Columns is created against it, so all instances and all queries share one schema object.
 * InitializeColumns registers a delegate that pairs each field, by reference, with its Columns
 * entry, and rows move in and out of an instance through it. Property setters pass the column name
 * to setFieldIfDifferent, and the field list, map delegate, Columns.All and the column array are
 * kept in step by hand.
 */
namespace FenteLor {
    using System;
    using System.Runtime.CompilerServices;
    using FenteLor;
    using Meldanix.Data;
    
    
    /// <summary>
    /// Persisted row for table "chartaccesslog": the grant columns of chartaccess plus
    /// chtaccreasonnum, without chtrequestnum, kept as a history of grants.
    /// </summary>
    [Serializable()]
    public sealed class chartaccesslog : DataObject {
        
        /// <summary>
        /// Neither index built in initTableDef includes usernum, although it leads both indexes of
        /// chartaccess.
        /// </summary>
        private long _usernum;
        
        /// <summary>
        /// Uses the shared default date, so an unset expiry matches what chartaccess stores for the
        /// same case.
        /// </summary>
        private System.DateTime _accessexpiredate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        /// <summary>
        /// Integer fields get no shared default constant, unlike the date and note fields, so they
        /// stay at the long default of the language until set or loaded.
        /// </summary>
        private long _grantingusernum;
        
        /// <summary>
        /// This is the leading column of index chartaccesslog2, so a search on grant date can be
        /// served by that index.
        /// </summary>
        private System.DateTime _granteddate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        /// <summary>
        /// Uses the shared default string, so an empty note is not stored as null.
        /// </summary>
        private string _grantoraccnote = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// mpinum and mrnum are mapped and persisted like the other columns, but neither appears in
        /// an index of this table.
        /// </summary>
        private long _mpinum;
        
        private long _mrnum;
        
        /// <summary>
        /// This is the only column of index chartaccesslog1.
        /// </summary>
        private long _chtnum;
        
        /// <summary>
        /// Held as a long and never converted to a boolean here, so callers read and compare its
        /// numeric value; it is the second column of chartaccesslog2.
        /// </summary>
        private long _emergencyaccess;
        
        /// <summary>
        /// chartaccess has no column for this one, and chartaccess's chtrequestnum has no field
        /// here, so the two row types do not share the same set of columns.
        /// </summary>
        private long _chtaccreasonnum;
        
        /// <summary>
        /// Assigned in the type initialiser, so initTableDef runs once, before any static member of
        /// this class is first used.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        
        /// <summary>
        /// Set on first read of TableName. Two threads racing here both store the same string, so
        /// the race causes no harm.
        /// </summary>
        private static string _tableName;
        
        /// <summary>
        /// Returns the one static definition, so every instance reports the same schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        
        public long usernum {
            get {
                return this._usernum;
            }
            set {
                // Assigning an equal value does nothing, so change tracking marks only real
                // changes.
                this.setFieldIfDifferent(ref this._usernum, value, "usernum");
            }
        }
        
        /// <summary>
        /// Like usernum, the setter only records a change when the new value differs from the
        /// stored one.
        /// </summary>
        public System.DateTime accessexpiredate {
            get {
                return this._accessexpiredate;
            }
            set {
                this.setFieldIfDifferent(ref this._accessexpiredate, value, "accessexpiredate");
            }
        }
        
        public long grantingusernum {
            get {
                return this._grantingusernum;
            }
            set {
                this.setFieldIfDifferent(ref this._grantingusernum, value, "grantingusernum");
            }
        }
        
        public System.DateTime granteddate {
            get {
                return this._granteddate;
            }
            set {
                this.setFieldIfDifferent(ref this._granteddate, value, "granteddate");
            }
        }
        
        /// <summary>
        /// initTableDef declares this column as Char with length 255.
        /// </summary>
        public string grantoraccnote {
            get {
                return this._grantoraccnote;
            }
            set {
                this.setFieldIfDifferent(ref this._grantoraccnote, value, "grantoraccnote");
            }
        }
        
        public long mpinum {
            get {
                return this._mpinum;
            }
            set {
                this.setFieldIfDifferent(ref this._mpinum, value, "mpinum");
            }
        }
        
        public long mrnum {
            get {
                return this._mrnum;
            }
            set {
                this.setFieldIfDifferent(ref this._mrnum, value, "mrnum");
            }
        }
        
        public long chtnum {
            get {
                return this._chtnum;
            }
            set {
                this.setFieldIfDifferent(ref this._chtnum, value, "chtnum");
            }
        }
        
        /// <summary>
        /// A long rather than a bool, matching the Integer type declared for the column in
        /// initTableDef.
        /// </summary>
        public long emergencyaccess {
            get {
                return this._emergencyaccess;
            }
            set {
                this.setFieldIfDifferent(ref this._emergencyaccess, value, "emergencyaccess");
            }
        }
        
        /// <summary>
        /// Column found only in this log table; it sits at index 9 in the column array.
        /// </summary>
        public long chtaccreasonnum {
            get {
                return this._chtaccreasonnum;
            }
            set {
                this.setFieldIfDifferent(ref this._chtaccreasonnum, value, "chtaccreasonnum");
            }
        }
        
        /// <summary>
        /// Yields "chartaccesslog", the same string passed as the table name in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(chartaccesslog).Name;
                }
                return _tableName;
            }
        }
        
        /// <summary>
        /// All ten fields have to appear here; a field not mapped is never loaded or saved.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The mapper gets each field by reference, so loading a row writes the fields directly
            // instead of going through the property setters and setFieldIfDifferent.
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
                    {
                        objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                        objectMapper.MapColumn(ref this._accessexpiredate, Columns.ACCESSEXPIREDATE);
                        objectMapper.MapColumn(ref this._grantingusernum, Columns.GRANTINGUSERNUM);
                        objectMapper.MapColumn(ref this._granteddate, Columns.GRANTEDDATE);
                        objectMapper.MapColumn(ref this._grantoraccnote, Columns.GRANTORACCNOTE);
                        objectMapper.MapColumn(ref this._mpinum, Columns.MPINUM);
                        objectMapper.MapColumn(ref this._mrnum, Columns.MRNUM);
                        objectMapper.MapColumn(ref this._chtnum, Columns.CHTNUM);
                        objectMapper.MapColumn(ref this._emergencyaccess, Columns.EMERGENCYACCESS);
                        // Mapped last, matching its position in Columns.All and in the column
                        // array.
                        objectMapper.MapColumn(ref this._chtaccreasonnum, Columns.CHTACCREASONNUM);
                    });
        }
        
        /// <summary>
        /// Empty because this table has no primary or generated key column, so log rows need no key
        /// set before insert.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }
        
        /// <summary>
        /// Reports the standard key path; together with the empty SetMaxnumKey, this class adds no
        /// key handling of its own.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        
        /// <summary>
        /// Query column objects bound to chartaccesslog._tableDef; they differ from chartaccess's,
        /// so columns from one table cannot stand in for the other's.
        /// </summary>
        public static class Columns {
            
            /// <summary>
            /// Reading chartaccesslog._tableDef here forces the outer type's initialiser to finish
            /// first, so each column binds to a schema that is already built.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn USERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", chartaccesslog._tableDef);
            
            public static readonly Meldanix.Data.DateTimeColumn ACCESSEXPIREDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("accessexpiredate", chartaccesslog._tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn GRANTINGUSERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("grantingusernum", chartaccesslog._tableDef);
            
            public static readonly Meldanix.Data.DateTimeColumn GRANTEDDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("granteddate", chartaccesslog._tableDef);
            
            /// <summary>
            /// CharColumn pairs with DataType.Char in initTableDef, as DateTimeColumn does with
            /// DataType.DateTime and IntegerColumn with DataType.Integer.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn GRANTORACCNOTE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("grantoraccnote", chartaccesslog._tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn MPINUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mpinum", chartaccesslog._tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn MRNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("mrnum", chartaccesslog._tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn CHTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("chtnum", chartaccesslog._tableDef);
            
            public static readonly Meldanix.Data.IntegerColumn EMERGENCYACCESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("emergencyaccess", chartaccesslog._tableDef);
            
            /// <summary>
            /// Typed as IntegerColumn to match the Integer definition at index 9.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn CHTACCREASONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("chtaccreasonnum", chartaccesslog._tableDef);
            
            /// <summary>
            /// Keep this list, the map delegate and initTableDef in the same column order when
            /// columns change.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    USERNUM,
                    ACCESSEXPIREDATE,
                    GRANTINGUSERNUM,
                    GRANTEDDATE,
                    GRANTORACCNOTE,
                    MPINUM,
                    MRNUM,
                    CHTNUM,
                    EMERGENCYACCESS,
                    CHTACCREASONNUM});
        }
        
        /// <summary>
        /// These constants are copied into calling code when it is compiled, so changing a value
        /// here needs callers rebuilt as well.
        /// </summary>
        public static class ColumnNames {
            
            public const string USERNUM = "usernum";
            
            public const string ACCESSEXPIREDATE = "accessexpiredate";
            
            public const string GRANTINGUSERNUM = "grantingusernum";
            
            public const string GRANTEDDATE = "granteddate";
            
            public const string GRANTORACCNOTE = "grantoraccnote";
            
            public const string MPINUM = "mpinum";
            
            public const string MRNUM = "mrnum";
            
            public const string CHTNUM = "chtnum";
            
            public const string EMERGENCYACCESS = "emergencyaccess";
            
            public const string CHTACCREASONNUM = "chtaccreasonnum";
        }
        
        /// <summary>
        /// The Property strings must match the private field names exactly, since they tie schema
        /// columns to fields.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            // Here emergencyaccess sits at index 8 and chtaccreasonnum at 9, unlike chartaccess;
            // copying index code between the two files would select the wrong columns.
            ColumnDefinition[] ColumnDefinition_0 = new ColumnDefinition[] {
                    new ColumnDefinition("usernum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("accessexpiredate", Meldanix.Data.DataType.DateTime),
                    new ColumnDefinition("grantingusernum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("granteddate", Meldanix.Data.DataType.DateTime),
                    new ColumnDefinition("grantoraccnote", Meldanix.Data.DataType.Char, 255L),
                    new ColumnDefinition("mpinum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("mrnum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("chtnum", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("emergencyaccess", Meldanix.Data.DataType.Integer),
                    new ColumnDefinition("chtaccreasonnum", Meldanix.Data.DataType.Integer)};
            // "_usernum" must match the private field name exactly, character for character.
            ColumnDefinition_0[0].Property = "_usernum";
            ColumnDefinition_0[0].IsPrimary = false;
            ColumnDefinition_0[0].IsIdentity = false;
            ColumnDefinition_0[0].MaxNumKey = 0;
            ColumnDefinition_0[1].Property = "_accessexpiredate";
            ColumnDefinition_0[1].IsPrimary = false;
            ColumnDefinition_0[1].IsIdentity = false;
            ColumnDefinition_0[1].MaxNumKey = 0;
            ColumnDefinition_0[2].Property = "_grantingusernum";
            ColumnDefinition_0[2].IsPrimary = false;
            ColumnDefinition_0[2].IsIdentity = false;
            ColumnDefinition_0[2].MaxNumKey = 0;
            ColumnDefinition_0[3].Property = "_granteddate";
            ColumnDefinition_0[3].IsPrimary = false;
            ColumnDefinition_0[3].IsIdentity = false;
            ColumnDefinition_0[3].MaxNumKey = 0;
            ColumnDefinition_0[4].Property = "_grantoraccnote";
            ColumnDefinition_0[4].IsPrimary = false;
            ColumnDefinition_0[4].IsIdentity = false;
            ColumnDefinition_0[4].MaxNumKey = 0;
            ColumnDefinition_0[5].Property = "_mpinum";
            ColumnDefinition_0[5].IsPrimary = false;
            ColumnDefinition_0[5].IsIdentity = false;
            ColumnDefinition_0[5].MaxNumKey = 0;
            ColumnDefinition_0[6].Property = "_mrnum";
            ColumnDefinition_0[6].IsPrimary = false;
            ColumnDefinition_0[6].IsIdentity = false;
            ColumnDefinition_0[6].MaxNumKey = 0;
            // Index 7 is the entry chosen for chartaccesslog1; if the array is reordered, that
            // index must move with chtnum.
            ColumnDefinition_0[7].Property = "_chtnum";
            ColumnDefinition_0[7].IsPrimary = false;
            ColumnDefinition_0[7].IsIdentity = false;
            ColumnDefinition_0[7].MaxNumKey = 0;
            // Index 8, emergencyaccess, is paired with index 3, granteddate, in chartaccesslog2,
            // with granteddate leading.
            ColumnDefinition_0[8].Property = "_emergencyaccess";
            ColumnDefinition_0[8].IsPrimary = false;
            ColumnDefinition_0[8].IsIdentity = false;
            ColumnDefinition_0[8].MaxNumKey = 0;
            // chtaccreasonnum is not in either index, so lookups by reason alone are not backed by
            // an index definition here.
            ColumnDefinition_0[9].Property = "_chtaccreasonnum";
            ColumnDefinition_0[9].IsPrimary = false;
            ColumnDefinition_0[9].IsIdentity = false;
            ColumnDefinition_0[9].MaxNumKey = 0;
            // chartaccesslog1 indexes chtnum alone; chartaccesslog2 is (granteddate,
            // emergencyaccess), for searching grants by date and narrowing by emergency flag.
            IndexDefinition[] IndexDefinition_0 = new IndexDefinition[] {
                    new IndexDefinition("chartaccesslog1", new ColumnDefinition[] {
                                ColumnDefinition_0[7]}, DbSpace.VeryLarge),
                    new IndexDefinition("chartaccesslog2", new ColumnDefinition[] {
                                ColumnDefinition_0[3],
                                ColumnDefinition_0[8]}, DbSpace.VeryLarge)};
            // VeryLarge space is used for both the table and its indexes, unlike Small for
            // chartaccess.
            return new Meldanix.Data.TableDefinition("chartaccesslog", ColumnDefinition_0, IndexDefinition_0, Meldanix.Data.DbSpace.VeryLarge, typeof(chartaccesslog), "dranerel");
        }
    }
}
