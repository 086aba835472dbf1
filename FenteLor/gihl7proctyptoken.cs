/*
 * Maps one row of the gihl7proctyptoken table onto an object with three fields: an integer
 * giproctypenum, a text token of up to 20 characters, and integer flags. initTableDef builds a
 * single static TableDefinition when the type is first used. GetTableDefinition returns that
 * definition, and the nested Columns class creates its column objects against it.
 * InitializeColumns ties each backing field to its column object, and each property setter sends
 * changes through setFieldIfDifferent with the property's name.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class gihl7proctyptoken : DataObject
    {
        /// <summary>
        /// This is set in the type's static initializer, so it is ready before the nested Columns
        /// class reads it to create its columns. initTableDef builds new ColumnDefinition objects
        /// and never touches Columns, so the two initializers do not depend on each other in a
        /// cycle.
        /// </summary>
        [NonSerialized] private static TableDefinition _tableDef = initTableDef();

        #region Private types and variables

        private long _giproctypenum;
        /// <summary>
        /// This starts at the shared default string from Common.Default rather than null, and the
        /// column that stores it holds at most 20 characters.
        /// </summary>
        private String _hl7proctyptoken = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        private static string _tableName;

        #endregion

        /// <summary>This is the default constructor.</summary>
        public gihl7proctyptoken()
        {
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition object.
            return _tableDef;
        }

        public long giproctypenum
        {
            get => _giproctypenum;
            set => setFieldIfDifferent(ref _giproctypenum, value, nameof(giproctypenum));
        }

        /// <summary>(20)</summary>
        public String hl7proctyptoken
        {
            get => _hl7proctyptoken;
            set => setFieldIfDifferent(ref _hl7proctyptoken, value, nameof(hl7proctyptoken));
        }

        public long flags
        {
            get => _flags;
            set => setFieldIfDifferent(ref _flags, value, nameof(flags));
        }

        public static string TableName
        {
            get
            {
                // The name is worked out on the first read and then cached. Its value is the class
                // name, gihl7proctyptoken, which is the same text passed as tableName in
                // initTableDef.
                if (_tableName == null)
                    _tableName = typeof(gihl7proctyptoken).Name;

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref so the mapper can read and write it in place, and each
            // is paired with its entry in Columns.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
                objectMapper.MapColumn(ref _hl7proctyptoken, Columns.HL7PROCTYPTOKEN);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <inheritdoc />
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration => false;

        #region Column definition

        public static class Columns
        {
            /// <summary>
            /// Each column object is created from its ColumnNames constant and the static table
            /// definition. The constant text matches the columnName given for that column in
            /// initTableDef.
            /// </summary>
            public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>(
                ColumnNames.GIPROCTYPENUM,
                _tableDef);

            public static readonly CharColumn HL7PROCTYPTOKEN = DatabaseColumn.Create<CharColumn>(
                ColumnNames.HL7PROCTYPTOKEN,
                _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

            /// <summary>
            /// This groups all three columns in the same order used by the table definition and the
            /// mapper.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[]
            {
                GIPROCTYPENUM,
                HL7PROCTYPTOKEN,
                FLAGS
            });
        }

        public static class ColumnNames
        {
            public const string GIPROCTYPENUM = "giproctypenum";
            public const string HL7PROCTYPTOKEN = "hl7proctyptoken";
            public const string FLAGS = "flags";
        }

        #endregion

        #region Table initializer

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition giproctypenum = new ColumnDefinition(
                columnName: "giproctypenum",
                dataType: DataType.Integer);

            // Property holds the exact text of the matching private backing field name.
            giproctypenum.Property = "_giproctypenum";
            // No column in this table is marked primary or identity, and each has MaxNumKey 0.
            // SetMaxnumKey in this class also assigns nothing.
            giproctypenum.IsPrimary = false;
            giproctypenum.IsIdentity = false;
            giproctypenum.MaxNumKey = 0;

            ColumnDefinition hl7proctyptoken = new ColumnDefinition(
                columnName: "hl7proctyptoken",
                dataType: DataType.Char,
                columnLength: 20);

            hl7proctyptoken.Property = "_hl7proctyptoken";
            hl7proctyptoken.IsPrimary = false;
            hl7proctyptoken.IsIdentity = false;
            hl7proctyptoken.MaxNumKey = 0;

            ColumnDefinition flags = new ColumnDefinition(
                columnName: "flags",
                dataType: DataType.Integer);

            flags.Property = "_flags";
            flags.IsPrimary = false;
            flags.IsIdentity = false;
            flags.MaxNumKey = 0;


            // The table is defined with an empty index list, the Int dbspace and the dranerel
            // schema.
            TableDefinition dt = new TableDefinition(
                tableName: "gihl7proctyptoken",
                columns: new ColumnDefinition[]
                {
                    giproctypenum,
                    hl7proctyptoken,
                    flags
                },
                indexes: new IndexDefinition[]
                {
                },
                dbspace: DbSpace.Int,
                dataObjectType: typeof(gihl7proctyptoken),
                schemaName: "dranerel");

            return dt;
        }

        #endregion
    }
}
