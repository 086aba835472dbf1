/*
 * Maps rows of the multikeywordset table to an object with three persisted fields: keysettablenum,
 * keysetname and connectstring. initTableDef builds the schema once into the static _tableDef.
 * GetTableDefinition returns that schema, and the nested Columns class reads it to bind each
 * column by name. InitializeColumns then ties each private field, by reference, to its Columns
 * entry. Setters pass the column name to setFieldIfDifferent, so those strings, the Columns names
 * and the ColumnDefinition names must all be spelled the same.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Maps one row of multikeywordset, a cascading data set: its keyset table number, name and
    /// connection string. Only the columns that callers read are mapped.
    /// </summary>
    [Serializable]
    public sealed class multikeywordset: DataObject
    {
        /// <summary>
        /// Returns the static schema built by initTableDef. It is the same object for every
        /// instance.
        /// </summary>
        override protected internal TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key column. It starts at 0, and nothing in this class assigns it, since it has
        /// MaxNumKey 0 and is not an identity.
        /// </summary>
        private long _keysettablenum;
        public long keysettablenum
        {
            get
            {
                return _keysettablenum;
            }
            set
            {
                setFieldIfDifferent(ref _keysettablenum, value, "keysettablenum");
            }
        }
        /// <summary>
        /// Starts at the shared default string rather than null, as connectstring does. The column
        /// holds up to 100 characters.
        /// </summary>
        private string _keysetname = Default.ONBASE_DEFAULT_STRING;
        public string keysetname
        {
            get
            {
                return _keysetname;
            }
            set
            {
                setFieldIfDifferent(ref _keysetname, value, "keysetname");
            }
        }
        /// <summary>
        /// The column holds up to 512 characters, the widest text column in this table.
        /// </summary>
        private string _connectstring = Default.ONBASE_DEFAULT_STRING;
        public string connectstring
        {
            get
            {
                return _connectstring;
            }
            set
            {
                setFieldIfDifferent(ref _connectstring, value, "connectstring");
            }
        }

        private static String _tableName;
        /// <summary>
        /// Caches typeof(multikeywordset).Name. This equals the table name passed to
        /// TableDefinition only while the class keeps that exact name.
        /// </summary>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(multikeywordset).Name;

                return _tableName;
            }
        }

        /// <summary>
        /// Binds each private field by reference to its column. A field left out of this action is
        /// neither loaded from nor saved to the row.
        /// </summary>
        override protected void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
                {
                    objectMapper.MapColumn(ref this._keysettablenum, Columns.KEYSETTABLENUM);
                    objectMapper.MapColumn(ref this._keysetname, Columns.KEYSETNAME);
                    objectMapper.MapColumn(ref this._connectstring, Columns.CONNECTSTRING);
                });
        }

        /// <summary>
        /// Empty: new keyset table numbers come from multikeysetmaxnum, which the data access
        /// fills itself.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

#pragma warning disable 0169
        /// <summary>
        /// Built once when the type initializes and kept out of serialization. Every Columns field
        /// passes it to DatabaseColumn.Create, so the schema must exist before Columns is first
        /// read.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
#pragma warning restore 0169

        public static class Columns
        {
            /// <summary>
            /// Each name here must match a ColumnDefinition name in initTableDef, or the column
            /// lookup will not line up with the schema.
            /// </summary>
            public readonly static IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
            public readonly static CharColumn KEYSETNAME = DatabaseColumn.Create<CharColumn>("keysetname", _tableDef);
            public readonly static CharColumn CONNECTSTRING = DatabaseColumn.Create<CharColumn>("connectstring", _tableDef);

            /// <summary>
            /// Every column, in definition order.
            /// </summary>
            public readonly static AllColumns All = Meldanix.Data.DatabaseColumn.Create(new List<Meldanix.Data.DatabaseColumn>{KEYSETTABLENUM, KEYSETNAME, CONNECTSTRING});
        }

        public static class ColumnNames
        {
            public const string KEYSETTABLENUM = "keysettablenum";
            public const string KEYSETNAME = "keysetname";
            public const string CONNECTSTRING = "connectstring";
        }

        internal static TableDefinition initTableDef()
        {
            // Column order matters: the index below takes cols[0], so keysettablenum must stay
            // first in this array.
            ColumnDefinition[] cols = new ColumnDefinition [] {
                new ColumnDefinition("keysettablenum", DataType.SIGNED_INT)
                {
                    // Property names the private field by its exact spelling. Renaming the field
                    // without changing this string breaks the link between field and column.
                    Property = "_keysettablenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("keysetname", DataType.CHAR, columnLength: 100)
                {
                    Property = "_keysetname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new ColumnDefinition("connectstring", DataType.CHAR, columnLength: 512)
                {
                    Property = "_connectstring",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };

            // One index, multikeywordset1, covers keysettablenum and does not set IsUnique. It
            // sits in DbSpace.DatabaseUserTable, as the table does.
            IndexDefinition[] indexes = new IndexDefinition[] {
                new IndexDefinition(
                    "multikeywordset1",
                    new ColumnDefinition[]{ cols[0] },
                    DbSpace.DatabaseUserTable
                )
            };

            // Combines the name, columns, indexes, storage space, mapped type and the dranerel
            // schema into one definition.
            return new TableDefinition(
                 "multikeywordset",
                 cols,
                 indexes,
                 DbSpace.DatabaseUserTable,
                 typeof(multikeywordset),
                 "dranerel"
                );
        }
    }
}
