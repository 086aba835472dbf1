/*
 * Describes one row of a table that stores text in pieces, keyed by two integers, obblobnum and
 * seqnum, with obblobdata holding up to 64000 characters per row. It uses the same pattern as the
 * other DataObject classes. A static definition from initTableDef backs GetTableDefinition, the
 * Columns handles and the map action, and setters report changes by column name. No column is
 * marked primary. Both the table and its one index are placed in DbSpace.Document.
 */
using System;
using System.ComponentModel;
using Meldanix.Types;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    [Serializable]
    public sealed class rmuserlayoutdata : DataObject
    {
        private long _obblobnum;
        private long _seqnum;
        /// <summary>
        /// Starts from the library's default string constant rather than null, so a new row has a
        /// value in its only non-integer column.
        /// </summary>
        private string _obblobdata = Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Created on first use of the type; Columns depends on it already being set, which static
        /// field access guarantees.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        
        public long obblobnum {
            get {
                return _obblobnum;
            }
            set {
                setFieldIfDifferent(ref this._obblobnum, value, "obblobnum");
            }
        }
        
        public long seqnum {
            get {
                return _seqnum;
            }
            set {
                setFieldIfDifferent(ref this._seqnum, value, "seqnum");
            }
        }
        
        public string obblobdata {
            get {
                return _obblobdata;
            }
            set {
                // Passes the field by reference with the name "obblobdata"; the name must match
                // the column definition for the change to reach that column.
                setFieldIfDifferent(ref this._obblobdata, value, "obblobdata");
            }
        }
        
        /// <summary>
        /// Lazily caches "rmuserlayoutdata", the class name, which matches the table name literal
        /// in initTableDef only while the two are kept equal.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(rmuserlayoutdata).Name;
                }

                return _tableName;
            }
        }

        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";
            public const string SEQNUM = "seqnum";
            public const string OBBLOBDATA = "obblobdata";
        }

        /// <summary>
        /// OBBLOBDATA is a VarcharColumn while the others are IntegerColumn, matching the DataType
        /// of each definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);
            
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);
            
            public static readonly AllColumns All = DatabaseColumn.Create(OBBLOBNUM, SEQNUM, OBBLOBDATA);
        }

        /// <summary>
        /// Binds the three backing fields by reference, in the same order as the columns array.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
                {
                    objectMapper.MapColumn(ref _obblobnum, Columns.OBBLOBNUM);
                    objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                    objectMapper.MapColumn(ref _obblobdata, Columns.OBBLOBDATA);
                }
            );
        }

        /// <summary>
        /// Left empty; with no primary column and every MaxNumKey 0, this class defines no key to
        /// generate.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return true;
            }
        }

        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns =  {
                    new ColumnDefinition("obblobnum", DataType.Integer) {
                    Property = "_obblobnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("seqnum", DataType.Integer) {
                    Property = "_seqnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                    new ColumnDefinition("obblobdata", DataType.Varchar, 64000L) {
                    Property = "_obblobdata",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }};

            // The single index covers columns[0] and columns[1], obblobnum then seqnum, and is not
            // marked unique. Changing the column order would change what it covers.
            IndexDefinition[] indexes =  {
                    new IndexDefinition("rmuserlayoutdata1", new ColumnDefinition[] { columns[0], columns[1] }, DbSpace.Document)
            };

            return new TableDefinition("rmuserlayoutdata", columns, indexes, DbSpace.Document, typeof(rmuserlayoutdata), "dranerel");
        }

        public rmuserlayoutdata() : 
                base() {
        }
    }
}
