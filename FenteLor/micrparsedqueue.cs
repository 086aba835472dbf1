/*
 * Maps one row of the micrparsedqueue table, keyed by institution and micrbatchnum together, with
 * a status code, an import DateTime and a count of unmatched items. As with the other data objects
 * here, the properties write through setFieldIfDifferent, a static TableDefinition from
 * initTableDef feeds the nested Columns, and InitializeColumns binds each column to its field.
 * Both of its key columns also appear as columns of micrdata. Unlike micrdata, it declares one
 * secondary index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class micrparsedqueue : DataObject
    {
        public micrparsedqueue() : base()
        {
        }

        long _institution;
        long _micrbatchnum;
        long _status;
        /// <summary>
        /// The one field with an explicit initializer, set to the shared default DateTime; the long
        /// fields start at 0.
        /// </summary>
        DateTime _micrimportdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        long _numunmatcheditems;

        /// <summary>
        /// This method returns the TableDefinition for this DataObject
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long institution
        {
            get
            {
                return _institution;
            }
            set
            {
                setFieldIfDifferent(ref _institution, value, nameof(institution));
            }
        }

        public long micrbatchnum
        {
            get
            {
                return _micrbatchnum;
            }
            set
            {
                setFieldIfDifferent(ref _micrbatchnum, value, nameof(micrbatchnum));
            }
        }

        /// <summary>
        /// status is an unconstrained long, and this class gives its values no meaning.
        /// </summary>
        public long status
        {
            get
            {
                return _status;
            }
            set
            {
                setFieldIfDifferent(ref _status, value, nameof(status));
            }
        }

        public DateTime micrimportdate
        {
            get
            {
                return _micrimportdate;
            }
            set
            {
                setFieldIfDifferent(ref _micrimportdate, value, nameof(micrimportdate));
            }
        }

        /// <summary>
        /// Stored exactly as set; this class does not derive it from any other data.
        /// </summary>
        public long numunmatcheditems
        {
            get
            {
                return _numunmatcheditems;
            }
            set
            {
                setFieldIfDifferent(ref _numunmatcheditems, value, nameof(numunmatcheditems));
            }
        }

        static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(micrparsedqueue).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Built once when the type initializes. The Columns entries below read it through that
        /// initialization, so it exists before any column is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);
            public static readonly IntegerColumn MICRBATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MICRBATCHNUM, _tableDef);
            public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUS, _tableDef);
            public static readonly DateTimeColumn MICRIMPORTDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.MICRIMPORTDATE, _tableDef);
            public static readonly IntegerColumn NUMUNMATCHEDITEMS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMUNMATCHEDITEMS, _tableDef);

            /// <summary>
            /// Must stay below the five fields it lists, because static initializers run in textual
            /// order and would otherwise capture nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { INSTITUTION, MICRBATCHNUM, STATUS, MICRIMPORTDATE, NUMUNMATCHEDITEMS });
        };

        public static class ColumnNames
        {
            public const string INSTITUTION = "institution";
            public const string MICRBATCHNUM = "micrbatchnum";
            public const string STATUS = "status";
            public const string MICRIMPORTDATE = "micrimportdate";
            public const string NUMUNMATCHEDITEMS = "numunmatcheditems";
        };

        /// <summary>
        /// this method maps the database table columns to the data object variables
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the five fields in declaration order. micrimportdate pairs a DateTime field
            // with a DateTimeColumn, which matches DataType.Datetime in initTableDef.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _micrbatchnum, Columns.MICRBATCHNUM);
                objectMapper.MapColumn(ref _status, Columns.STATUS);
                objectMapper.MapColumn(ref _micrimportdate, Columns.MICRIMPORTDATE);
                objectMapper.MapColumn(ref _numunmatcheditems, Columns.NUMUNMATCHEDITEMS);
            });
        }


        /// <summary>
        /// Empty because every column has MaxNumKey 0, so there is nothing to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            //No MaxNum columns on this table.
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
            // institution and micrbatchnum are both IsPrimary, so a row is identified by the pair.
            // For example, institution 1 and institution 2 may each hold a row with micrbatchnum
            // 7.
            ColumnDefinition[] colDefs = new ColumnDefinition[5] {
                    new ColumnDefinition(ColumnNames.INSTITUTION, DataType.Integer)
                    { Property = "_institution", IsPrimary = true, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.MICRBATCHNUM, DataType.Integer)
                    { Property = "_micrbatchnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.STATUS, DataType.Integer)
                    { Property = "_status", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.MICRIMPORTDATE, DataType.Datetime)
                    { Property = "_micrimportdate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, },
                    new ColumnDefinition(ColumnNames.NUMUNMATCHEDITEMS, DataType.Integer)
                    { Property = "_numunmatcheditems", IsPrimary = false, IsIdentity = false, MaxNumKey = 0, }, };

            // The index picks its column by array position: colDefs[1] is micrbatchnum, and
            // reordering colDefs would index a different column. No IsUnique is set on it, unlike
            // migration1.
            IndexDefinition[] indexDefs = new IndexDefinition[1] {
                    new IndexDefinition("micrparsedqueue1", new ColumnDefinition[] { colDefs[1], }, DbSpace.SYS_ONBASE_SCHEMA), };

            // Both the table and its index are placed in DbSpace.SYS_ONBASE_SCHEMA.
            return new TableDefinition("micrparsedqueue", colDefs, indexDefs, DbSpace.SYS_ONBASE_SCHEMA, typeof(micrparsedqueue), "dranerel");
        }

    } //end class micrparsedqueue
} //end namespace
