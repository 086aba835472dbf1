/*
 * Maps one row of the hl7v3versionvalidator table onto a DataObject subclass with four columns: a
 * key, a version string, a number column and an active flag stored as a long. initTableDef builds
 * the table definition once, during type initialization, and the static _tableDef it returns
 * serves both GetTableDefinition and the typed descriptors in Columns. Properties write through
 * setFieldIfDifferent, InitializeColumns maps the same backing fields by reference, and
 * SetMaxnumKey generates the key only while it is zero.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{

    [Serializable]
    public sealed class hl7v3versionvalidator : DataObject
    {
        #region Columns

        /// <summary>
        /// Each descriptor reads _tableDef, so first use of Columns forces the outer type
        /// initializer to run initTableDef; that method uses only the ColumnNames constants and so
        /// never needs Columns in turn.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HL7V3VALIDATORNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3VALIDATORNUM, _tableDef);
            public static readonly CharColumn HL7V3VERSION = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7V3VERSION, _tableDef);
            public static readonly IntegerColumn HL7V3ACTIONPRONUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HL7V3ACTIONPRONUM, _tableDef);
            public static readonly IntegerColumn ISACTIVE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ISACTIVE, _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { HL7V3VALIDATORNUM, HL7V3VERSION, HL7V3ACTIONPRONUM, ISACTIVE });
        }

        public static class ColumnNames
        {
            public const string HL7V3VALIDATORNUM = "hl7v3validatornum";
            public const string HL7V3VERSION = "hl7v3version";
            public const string HL7V3ACTIONPRONUM = "hl7v3actionpronum";
            public const string ISACTIVE = "isactive";
        }

        #endregion

        #region Propreties

        /// <summary>
        /// Like the other properties, the setter routes through setFieldIfDifferent with the column
        /// name spelled as in ColumnNames.
        /// </summary>
        public long hl7v3validatornum
        {
            get
            {
                return _hl7v3validatornum;
            }
            set
            {
                this.setFieldIfDifferent(ref _hl7v3validatornum, value, "hl7v3validatornum");
            }
        }

        /// <summary>
        /// Stored in a character column of length 50 per initTableDef; the field starts from
        /// Default.ONBASE_DEFAULT_STRING rather than null.
        /// </summary>
        public string hl7v3version
        {
            get
            {
                return _hl7v3version;
            }
            set
            {
                this.setFieldIfDifferent(ref _hl7v3version, value, "hl7v3version");
            }
        }

        public long hl7v3actionpronum
        {
            get
            {
                return _hl7v3actionpronum;
            }
            set
            {
                this.setFieldIfDifferent(ref _hl7v3actionpronum, value, "hl7v3actionpronum");
            }
        }

        /// <summary>
        /// Kept as a long that mirrors an integer column, not a bool, so callers compare against
        /// numbers.
        /// </summary>
        public long isactive
        {
            get
            {
                return _isactive;
            }
            set
            {
                this.setFieldIfDifferent(ref _isactive, value, "isactive");
            }
        }
        /// <summary>
        /// Caches the class name, which equals the table name string passed to TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    {
                        _tableName = typeof(hl7v3versionvalidator).Name;
                    }
                return _tableName;
            }
        }
        #endregion

        #region Overrides

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// The mapper gets ref references to the backing fields, so values it assigns skip
        /// setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _hl7v3validatornum, Columns.HL7V3VALIDATORNUM);
                objectMapper.MapColumn(ref _hl7v3version, Columns.HL7V3VERSION);
                objectMapper.MapColumn(ref _hl7v3actionpronum, Columns.HL7V3ACTIONPRONUM);
                objectMapper.MapColumn(ref _isactive, Columns.ISACTIVE);
            });
        }

        /// <summary>
        /// A key is generated only while hl7v3validatornum is 0, so an object that already holds a
        /// key keeps it and repeated calls do nothing more.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (hl7v3validatornum == 0)
            {
                hl7v3validatornum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3ValidatorNum);
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        #endregion

        #region Private Members
        private long _hl7v3validatornum = 0;
        private string _hl7v3version = Default.ONBASE_DEFAULT_STRING;
        private long _hl7v3actionpronum = 0;
        private long _isactive = 0;

        /// <summary>
        /// Runs once, from the _tableDef initializer; each Property string must match a backing
        /// field name exactly.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[]{
                new ColumnDefinition(ColumnNames.HL7V3VALIDATORNUM, DataType.Integer)
                {
                    // Only the key column is primary and has a nonzero MaxNumKey.
                    Property = "_hl7v3validatornum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 622
                },
                new ColumnDefinition(ColumnNames.HL7V3VERSION, DataType.Char, 50)
                {
                    Property = "_hl7v3version",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.HL7V3ACTIONPRONUM, DataType.Integer)
                {
                    Property = "_hl7v3actionpronum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition(ColumnNames.ISACTIVE, DataType.Integer)
                {
                    Property = "_isactive",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }

            };

            // The single unique index covers colDefs[0], the key, so that column must stay first
            // in the array.
            IndexDefinition[] indexes = new IndexDefinition[]{
                new IndexDefinition("hl7v3versionvalidator1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Index)
                { IsUnique = true },
            };

            // Unlike hl7v3triggerq, both this table and its index are placed in DbSpace.Index.
            return new TableDefinition("hl7v3versionvalidator", colDefs, indexes, DbSpace.Index,
                typeof(hl7v3versionvalidator), "dranerel");
        }
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        #endregion

        #region Constructors

        public hl7v3versionvalidator()
        {

        }

        #endregion
    }
}
