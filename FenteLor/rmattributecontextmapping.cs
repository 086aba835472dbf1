/*
 * Maps rows of the rmattributecontextmapping table (three columns keyed by attributemappingid)
 * onto a serializable data object, following the same layout as rmattribute. The static table
 * definition is built once by initTableDef, column handles and name constants are bound to it, and
 * fields are written through setFieldIfDifferent or by reference through the map action.
 */
namespace FenteLor {
    using System;
    using System.Collections.Generic;

    [Serializable]
    public sealed class rmattributecontextmapping : Meldanix.Data.DataObject {

        public rmattributecontextmapping() {
        }

        #region Static Table Definition Stuff

        /// <summary>
        /// Static initializers run in textual order, so this definition exists before the nested
        /// Columns handles read it; it is not part of serialized instance state.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public static class Columns {
            /// <summary>
            /// The name string passed to Create is the only link between a handle and its column in
            /// initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn ATTRIBUTEMAPPINGID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("attributemappingid", rmattributecontextmapping._tableDef);
            public static readonly Meldanix.Data.CharColumn CONTEXTPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("contextpath", rmattributecontextmapping._tableDef);
            public static readonly Meldanix.Data.CharColumn VALUEDATAADDRESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("valuedataaddress", rmattributecontextmapping._tableDef);
            /// <summary>
            /// Must follow the three handles it lists, or static initialization order would capture
            /// null entries.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((IEnumerable<Meldanix.Data.DatabaseColumn>)new Meldanix.Data.DatabaseColumn[] { ATTRIBUTEMAPPINGID, CONTEXTPATH, VALUEDATAADDRESS });
        }

        public static class ColumnNames {
            public const string ATTRIBUTEMAPPINGID = "attributemappingid";
            public const string CONTEXTPATH = "contextpath";
            public const string VALUEDATAADDRESS = "valuedataaddress";
        }
        #endregion

        #region Fields

        /// <summary>
        /// Primary key field; it stays 0 on a new object because SetMaxnumKey below does nothing.
        /// </summary>
        private long _attributemappingid;
        private string _contextpath = Common.Default.ONBASE_DEFAULT_STRING;
        private string _valuedataaddress = Common.Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region Properties

        public long attributemappingid {
            get { return _attributemappingid; }
            set { setFieldIfDifferent(ref _attributemappingid, value, "attributemappingid"); }
        }
        public string contextpath {
            get { return _contextpath; }
            set { setFieldIfDifferent(ref _contextpath, value, "contextpath"); }
        }
        public string valuedataaddress {
            get { return _valuedataaddress; }
            set { setFieldIfDifferent(ref _valuedataaddress, value, "valuedataaddress"); }
        }

        #endregion

        #region Table, Column, Index and Object overrides

        private static string _tableName;

        /// <summary>
        /// Yields "rmattributecontextmapping", the same text initTableDef passes as the table name.
        /// </summary>
        public static string TableName {
            get {
                if(_tableName == null) {
                    _tableName = typeof(rmattributecontextmapping).Name;
                }
                return _tableName;
            }
        }

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// The map action passes each field by ref, so any write the mapper makes skips the
        /// property setters; its order matches Columns.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                        objectMapper.MapColumn(ref _attributemappingid, Columns.ATTRIBUTEMAPPINGID);
                        objectMapper.MapColumn(ref _contextpath, Columns.CONTEXTPATH);
                        objectMapper.MapColumn(ref _valuedataaddress, Columns.VALUEDATAADDRESS);
                    });
        }

        /// <summary>
        /// Empty override: any data source name, including null, leaves the object unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return true;
            }
        }

        internal static Meldanix.Data.TableDefinition initTableDef() {
            // contextpath and valuedataaddress are Char 255 columns, and attributemappingid must
            // stay at index 0 because the index below uses columns[0].
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
                new Meldanix.Data.ColumnDefinition("attributemappingid", Meldanix.Data.DataType.Integer) {
                    Property = "_attributemappingid",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("contextpath", Meldanix.Data.DataType.Char, 255) {
                    Property = "_contextpath",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("valuedataaddress", Meldanix.Data.DataType.Char, 255) {
                    Property = "_valuedataaddress",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
                new Meldanix.Data.IndexDefinition("rmattributecontextmapping1", new Meldanix.Data.ColumnDefinition[] {
                    columns[0]}, Meldanix.Data.DbSpace.DefaultStorage
                ) {
                    // Two rows with the same attributemappingid, for example two new objects both
                    // left at 0, cannot both satisfy this index.
                    IsUnique = true
                }
            };
            return new Meldanix.Data.TableDefinition("rmattributecontextmapping", columns, indexes, Meldanix.Data.DbSpace.DefaultStorage, typeof(FenteLor.rmattributecontextmapping), "dranerel");
        }
        #endregion
    }
}
