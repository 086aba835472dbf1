/*
 * Maps one row of the rmsequences table onto a DataObject: three integer columns held as long
 * fields and one 40-character column, keyname, held as a string. The static _tableDef built by
 * initTableDef describes the table for every instance. Columns creates typed handles against it,
 * and InitializeColumns registers a delegate that binds each handle to its field by ref.
 * sequenceid is the primary column and alone forms a unique index. SetMaxnumKey is empty and every
 * MaxNumKey is 0.
 */
using System;
using System.Data.Common;

using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class rmsequences : Meldanix.Data.DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Each handle is created against _tableDef, which the outer static initializer has
            /// already built. The name is the same literal used in initTableDef.
            /// </summary>
            public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
            public static readonly IntegerColumn BSHARABLE = DatabaseColumn.Create<IntegerColumn>("bsharable", _tableDef);
            public static readonly CharColumn KEYNAME = DatabaseColumn.Create<CharColumn>("keyname", _tableDef);
            public static readonly IntegerColumn KEYVALUE = DatabaseColumn.Create<IntegerColumn>("keyvalue", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                SEQUENCEID,
                BSHARABLE,
                KEYNAME,
                KEYVALUE
            );
        }

        /// <summary>
        /// These are compile-time copies of the column names, usable in switch labels or attribute
        /// arguments.
        /// </summary>
        public static class ColumnNames
        {
            public const string SEQUENCEID = "sequenceid";
            public const string BSHARABLE = "bsharable";
            public const string KEYNAME = "keyname";
            public const string KEYVALUE = "keyvalue";
        }

        private long _sequenceid;
        private long _bsharable;
        /// <summary>
        /// keyname starts at a shared default constant from Common.Default, so an object that is
        /// never loaded or assigned still holds that value.
        /// </summary>
        private string _keyname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _keyvalue;
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Assigned once during static initialization. initTableDef must not read Columns, since
        /// Columns would then see this field as null.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        public long sequenceid
        {
            get
            {
                return _sequenceid;
            }
            set
            {
                this.setFieldIfDifferent(ref _sequenceid, value, "sequenceid");
            }
        }

        public long bsharable
        {
            get
            {
                return _bsharable;
            }
            set
            {
                this.setFieldIfDifferent(ref _bsharable, value, "bsharable");
            }
        }

        public string keyname
        {
            get
            {
                return _keyname;
            }
            set
            {
                // The value goes to setFieldIfDifferent as given. Nothing here checks it against
                // the 40-character length declared in initTableDef, so a 50-character name reaches
                // the helper unchanged.
                this.setFieldIfDifferent(ref _keyname, value, "keyname");
            }
        }

        public long keyvalue
        {
            get
            {
                return _keyvalue;
            }
            set
            {
                this.setFieldIfDifferent(ref _keyvalue, value, "keyvalue");
            }
        }

        public static string TableName
        {
            get
            {
                // Set on first access to "rmsequences", the class name, which is also the table
                // name in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(rmsequences).Name;
                }

                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The anonymous method captures this instance, so each ref passed to MapColumn is this
            // object's own field.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
                objectMapper.MapColumn(ref _bsharable, Columns.BSHARABLE);
                objectMapper.MapColumn(ref _keyname, Columns.KEYNAME);
                objectMapper.MapColumn(ref _keyvalue, Columns.KEYVALUE);
            });
        }

        public override void SetMaxnumKey(string dataSourceName)
        {
            // Not applicable, uses non standard key generation
        }

        /// <summary>
        /// Returns true, which goes together with the empty SetMaxnumKey and a MaxNumKey of 0 on
        /// all four columns.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }
        }

        internal static TableDefinition initTableDef()
        {
            TableDefinition retVal;

            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("sequenceid", DataType.Integer);
            columns[0].Property = "_sequenceid";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("bsharable", DataType.Integer);
            columns[1].Property = "_bsharable";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // A Char column with declared length 40, the shortest string column among these
            // tables.
            columns[2] = new ColumnDefinition("keyname", DataType.Char, 40);
            columns[2].Property = "_keyname";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("keyvalue", DataType.Integer);
            columns[3].Property = "_keyvalue";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            IndexDefinition[] indexes = new IndexDefinition[1];
            // rmsequences1 covers sequenceid alone and is declared unique. keyname and keyvalue
            // have no index.
            indexes[0] = new IndexDefinition("rmsequences1", new ColumnDefinition[] { columns[0] }, DbSpace.Table);
            indexes[0].IsUnique = true;
            retVal = new TableDefinition("rmsequences", columns, indexes, DbSpace.Table, typeof(rmsequences), "dranerel");

            return retVal;
        }

    }
}
