/*
 * Maps one row of the rmobjheadfootcell table to an object with eight fields: a key, the owning
 * rule's id, grid position and span values, a text content and flags. The static definition from
 * initTableDef is built when the type is first used, and GetTableDefinition returns it to the base
 * class. Columns resolves typed handles from it by name, and InitializeColumns binds each private
 * field to one of those handles. Setters pass the column name to the base class as text, so that
 * text, the definition, Columns and ColumnNames must all use the same names.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// One cell of a header/footer grid. It belongs to the rule whose id is in objheadfootid, and
    /// row/column index and span place it the way a table cell is placed.
    /// </summary>
    [Serializable]
    public sealed class rmobjheadfootcell : DataObject
    {
        /// <summary>
        /// Primary key. The only index in initTableDef is a unique one on this column.
        /// </summary>
        long _objheadfootcellid;
        /// <summary>
        /// The position and span values are plain longs with no range check in this class. A zero
        /// or negative value is stored as given.
        /// </summary>
        long _columnindex;
        long _columnspan;
        /// <summary>
        /// This is the only text field. Its column holds up to 255 characters, and the field starts
        /// at the shared default string rather than null.
        /// </summary>
        string _content = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Holds the objheadfootid of the owning rmobjheadfoot row. Nothing in this class checks
        /// that such a row exists.
        /// </summary>
        long _objheadfootid;
        long _rowindex;
        long _rowspan;
        long _flags;

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long objheadfootcellid
        {
            get { return _objheadfootcellid; }
            // The literal column name must match the one in initTableDef, because the base class
            // receives only this text to identify the column.
            set { base.setFieldIfDifferent<long>(ref _objheadfootcellid, value, "objheadfootcellid"); }
        }
        public long columnindex
        {
            get { return _columnindex; }
            set { base.setFieldIfDifferent<long>(ref _columnindex, value, "columnindex"); }
        }
        public long columnspan
        {
            get { return _columnspan; }
            set { base.setFieldIfDifferent<long>(ref _columnspan, value, "columnspan"); }
        }
        public string content
        {
            get { return _content; }
            set { base.setFieldIfDifferent<string>(ref _content, value, "content"); }
        }
        public long objheadfootid
        {
            get { return _objheadfootid; }
            set { base.setFieldIfDifferent<long>(ref _objheadfootid, value, "objheadfootid"); }
        }
        public long rowindex
        {
            get { return _rowindex; }
            set { base.setFieldIfDifferent<long>(ref _rowindex, value, "rowindex"); }
        }
        public long rowspan
        {
            get { return _rowspan; }
            set { base.setFieldIfDifferent<long>(ref _rowspan, value, "rowspan"); }
        }
        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Lazy and lock-free, so a race only writes the same text twice. The value comes from the
        /// class name, so it equals the table name in initTableDef only while the two are spelled
        /// alike.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(rmobjheadfootcell).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Fields are bound in the same order as initTableDef. Each ref binds this instance's own
        /// field, so a field left out of this lambda is skipped on load and on save.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._objheadfootcellid, Columns.OBJHEADFOOTCELLID);
                objectMapper.MapColumn(ref this._columnindex, Columns.COLUMNINDEX);
                objectMapper.MapColumn(ref this._columnspan, Columns.COLUMNSPAN);
                objectMapper.MapColumn(ref this._content, Columns.CONTENT);
                objectMapper.MapColumn(ref this._objheadfootid, Columns.OBJHEADFOOTID);
                objectMapper.MapColumn(ref this._rowindex, Columns.ROWINDEX);
                objectMapper.MapColumn(ref this._rowspan, Columns.ROWSPAN);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty because keys come from non-standard generation, which the property below turns on.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return true;
            }

        }
        /// <summary>
        /// Property names the private field as text, so a renamed field needs this string changed
        /// too.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("objheadfootcellid", Meldanix.Data.DataType.Integer) { Property = "_objheadfootcellid", IsPrimary = true },
                new ColumnDefinition("columnindex", Meldanix.Data.DataType.Integer) { Property = "_columnindex" },
                new ColumnDefinition("columnspan", Meldanix.Data.DataType.Integer) { Property = "_columnspan" },
                new ColumnDefinition("content", Meldanix.Data.DataType.Character,255) { Property = "_content" },
                new ColumnDefinition("objheadfootid", Meldanix.Data.DataType.Integer) { Property = "_objheadfootid" },
                new ColumnDefinition("rowindex", Meldanix.Data.DataType.Integer) { Property = "_rowindex" },
                new ColumnDefinition("rowspan", Meldanix.Data.DataType.Integer) { Property = "_rowspan" },
                new ColumnDefinition("flags", Meldanix.Data.DataType.Integer) { Property = "_flags" }
            };

            // A single unique index on the key column, stored in the index space like the table
            // itself.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("rmobjheadfootcell1",new ColumnDefinition[]{ columns[0] },DbSpace.Index){ IsUnique = true }
            };
            return new TableDefinition("rmobjheadfootcell", columns, indexes, DbSpace.Index, typeof(rmobjheadfootcell), "dranerel");
        }

        /// <summary>
        /// Declared ahead of Columns so its static initialisers find the table definition already
        /// built.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Handles are looked up by name in _tableDef. The generic argument must agree with the
        /// declared type: IntegerColumn for the seven Integer columns and CharColumn for content.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn OBJHEADFOOTCELLID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objheadfootcellid", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn COLUMNINDEX = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("columnindex", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn COLUMNSPAN = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("columnspan", _tableDef);
            public static readonly Meldanix.Data.CharColumn CONTENT = DatabaseColumn.Create<Meldanix.Data.CharColumn>("content", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OBJHEADFOOTID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objheadfootid", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ROWINDEX = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rowindex", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ROWSPAN = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rowspan", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Lists all eight columns in definition order. A column added to initTableDef must
            /// also be added here, to the map action and to ColumnNames.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OBJHEADFOOTCELLID, COLUMNINDEX, COLUMNSPAN, CONTENT, OBJHEADFOOTID, ROWINDEX, ROWSPAN, FLAGS });
        }

        /// <summary>
        /// Constants for the same eight names, for use where a compile-time value is needed. The
        /// mapping does not read them, so they must be kept in line with initTableDef by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string OBJHEADFOOTCELLID = "objheadfootcellid";
            public const string COLUMNINDEX = "columnindex";
            public const string COLUMNSPAN = "columnspan";
            public const string CONTENT = "content";
            public const string OBJHEADFOOTID = "objheadfootid";
            public const string ROWINDEX = "rowindex";
            public const string ROWSPAN = "rowspan";
            public const string FLAGS = "flags";
        }
    }
}
