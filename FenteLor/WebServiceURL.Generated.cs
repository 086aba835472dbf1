/*
 * Maps one row of the webserviceurl table in the dranerel schema, holding a service provider name,
 * its URL, a flag value and a data source name. initTableDef builds the definition once into
 * _tableDef, the nested Columns class derives typed handles from it, and InitializeColumns binds
 * each handle to its backing field by reference. The char primary key is never generated here:
 * SetMaxnumKey does nothing, so the key is whatever the caller assigns.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
namespace FenteLor {
[Serializable]
public sealed class webserviceurl : DataObject {

        /// <summary>
        /// Shared by every instance and read by Columns, so initTableDef must use only the
        /// ColumnNames constants and never Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns {
            public static readonly CharColumn SERVICEPROVIDER = DatabaseColumn.Create<CharColumn>(ColumnNames.SERVICEPROVIDER, _tableDef);
            public static readonly CharColumn SERVICEURL = DatabaseColumn.Create<CharColumn>(ColumnNames.SERVICEURL, _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            public static readonly CharColumn DATASOURCENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.DATASOURCENAME, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                SERVICEPROVIDER,
                SERVICEURL,
                FLAGS,
                DATASOURCENAME
            });
        }

        public static class ColumnNames {
            public const string SERVICEPROVIDER = "serviceprovider";
            public const string SERVICEURL = "serviceurl";
            public const string FLAGS = "flags";
            public const string DATASOURCENAME = "datasourcename";
        }

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Primary key, declared as char of 20 in initTableDef. It starts at the shared default
        /// string and changes only when a caller sets it or the mapper loads it.
        /// </summary>
        private string _serviceprovider = Common.Default.ONBASE_DEFAULT_STRING;
        public string serviceprovider {
            get {
                return _serviceprovider;
            }
            set {
                setFieldIfDifferent(ref _serviceprovider, value, ColumnNames.SERVICEPROVIDER);
            }
        }

        private string _serviceurl = Common.Default.ONBASE_DEFAULT_STRING;
        public string serviceurl {
            get {
                return _serviceurl;
            }
            set {
                setFieldIfDifferent(ref _serviceurl, value, ColumnNames.SERVICEURL);
            }
        }

        /// <summary>
        /// Stored as an integer column; this class defines no individual flag values.
        /// </summary>
        private long _flags;
        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }

        /// <summary>
        /// Declared as char of 32 in the table definition.
        /// </summary>
        private string _datasourcename = Common.Default.ONBASE_DEFAULT_STRING;
        public string datasourcename {
            get {
                return _datasourcename;
            }
            set {
                setFieldIfDifferent(ref _datasourcename, value, ColumnNames.DATASOURCENAME);
            }
        }

        /// <summary>
        /// Computed once from the class name as "webserviceurl", matching the literal given to
        /// TableDefinition. Concurrent first reads just compute the same string.
        /// </summary>
        private static string _tableName;
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(webserviceurl).Name;
                }
                return _tableName;
            }
        }


        /// <summary>
        /// Fields are bound by reference, so values the mapper loads skip the property setters and
        /// setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _serviceprovider, Columns.SERVICEPROVIDER);
                objectMapper.MapColumn(ref _serviceurl, Columns.SERVICEURL);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _datasourcename, Columns.DATASOURCENAME);
            });
        }


        /// <summary>
        /// Does nothing: the primary key is the serviceprovider string, which has no MaxNumKey in
        /// initTableDef. Any key must be set by the caller and is left as is.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] coldefs = new ColumnDefinition[]{
                    new ColumnDefinition(ColumnNames.SERVICEPROVIDER, DataType.CharType, 20) { IsPrimary = true, Property = "_serviceprovider" },
                    new ColumnDefinition(ColumnNames.SERVICEURL, DataType.CharType, 255) { Property = "_serviceurl" },
                    new ColumnDefinition(ColumnNames.FLAGS, DataType.IntType) { Property = "_flags" },
                    new ColumnDefinition(ColumnNames.DATASOURCENAME, DataType.CharType, 32) { Property = "_datasourcename" },
            };
            // No indexes are declared, not even one on the primary key column.
            IndexDefinition[] idxdefs = new IndexDefinition[]{
            };
            return new TableDefinition("webserviceurl", coldefs, idxdefs, DbSpace.DATA, typeof(webserviceurl), schemaName: "dranerel");
        }

        public webserviceurl() {
        }
    }
}
