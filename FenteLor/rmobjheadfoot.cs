/*
 * Maps one row of the rmobjheadfoot table to an object whose twelve fields are read and written
 * through public properties. A single static table definition, built by initTableDef when the type
 * is first used, drives the rest: GetTableDefinition hands it to the base class, the Columns
 * handles are resolved from it by name, and InitializeColumns binds each private field to one of
 * those handles. Every setter passes its column name to the base class as text, so the names in
 * the setters, in initTableDef, in Columns and in ColumnNames have to agree letter for letter.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.ADCU;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Header/footer rule for a class. Its cells are rows of rmobjheadfootcell whose objheadfootid
    /// points back to objheadfootid here.
    /// </summary>
    [Serializable]
    public sealed class rmobjheadfoot : DataObject
    {
        /// <summary>
        /// Primary key of the rule. Cells in rmobjheadfootcell carry this value in their own
        /// objheadfootid, and the one unique index built in initTableDef rests on this column
        /// alone.
        /// </summary>
        long _objheadfootid;
        long _classid;
        /// <summary>
        /// Its column is defined with length 25, while the other text columns here (dottedaddress,
        /// rmname and rmobjvalue) allow 255.
        /// </summary>
        string _rmobjcolor = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        string _dottedaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        long _filterid;
        string _rmname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        long _rmoperator;
        long _ruletype;
        long _sequenceid;
        long _rmobjtype;
        string _rmobjvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// flags is stored as an integer column but held as long, the same width as every other
        /// Integer column in these tables.
        /// </summary>
        long _flags;

        /// <summary>
        /// Filled on the first read of TableName and reused after that. Being static, it is shared
        /// by every instance and is not part of a serialised row.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Returns the one static definition, so every instance reports the same columns, indexes
        /// and table name to the base class.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        public long objheadfootid
        {
            get { return _objheadfootid; }
            // The column name is passed as literal text. It must equal the name given for this
            // column in initTableDef and ColumnNames, and the compiler does not check that.
            set { base.setFieldIfDifferent<long>(ref _objheadfootid, value, "objheadfootid"); }
        }
        public long classid
        {
            get { return _classid; }
            set { base.setFieldIfDifferent<long>(ref _classid, value, "classid"); }
        }
        /// <summary>
        /// The setter stores whatever string it is given. The 25-character length of the column is
        /// not checked here.
        /// </summary>
        public string rmobjcolor
        {
            get { return _rmobjcolor; }
            set { base.setFieldIfDifferent<string>(ref _rmobjcolor, value, "rmobjcolor"); }
        }
        public string dottedaddress
        {
            get { return _dottedaddress; }
            set { base.setFieldIfDifferent<string>(ref _dottedaddress, value, "dottedaddress"); }
        }
        public long filterid
        {
            get { return _filterid; }
            set { base.setFieldIfDifferent<long>(ref _filterid, value, "filterid"); }
        }
        public string rmname
        {
            get { return _rmname; }
            set { base.setFieldIfDifferent<string>(ref _rmname, value, "rmname"); }
        }
        public long rmoperator
        {
            get { return _rmoperator; }
            set { base.setFieldIfDifferent<long>(ref _rmoperator, value, "rmoperator"); }
        }
        public long ruletype
        {
            get { return _ruletype; }
            set { base.setFieldIfDifferent<long>(ref _ruletype, value, "ruletype"); }
        }
        public long sequenceid
        {
            get { return _sequenceid; }
            set { base.setFieldIfDifferent<long>(ref _sequenceid, value, "sequenceid"); }
        }
        public long rmobjtype
        {
            get { return _rmobjtype; }
            set { base.setFieldIfDifferent<long>(ref _rmobjtype, value, "rmobjtype"); }
        }
        public string rmobjvalue
        {
            get { return _rmobjvalue; }
            set { base.setFieldIfDifferent<string>(ref _rmobjvalue, value, "rmobjvalue"); }
        }
        public long flags
        {
            get { return _flags; }
            set { base.setFieldIfDifferent<long>(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Yields the class name, which is the same text as the table name passed in initTableDef.
        /// Renaming the class would change TableName but not the table name in the definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                // There is no lock. Two threads can both find null and both assign, which is
                // harmless because each writes the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(rmobjheadfoot).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// The lambda captures this, so the ref arguments let the mapper read and write this
        /// instance's own fields directly.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The map action binds each field by reference to its column. A field left out here is
            // neither loaded nor saved, even if it is listed in initTableDef.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref this._objheadfootid, Columns.OBJHEADFOOTID);
                objectMapper.MapColumn(ref this._classid, Columns.CLASSID);
                objectMapper.MapColumn(ref this._rmobjcolor, Columns.RMOBJCOLOR);
                objectMapper.MapColumn(ref this._dottedaddress, Columns.DOTTEDADDRESS);
                objectMapper.MapColumn(ref this._filterid, Columns.FILTERID);
                objectMapper.MapColumn(ref this._rmname, Columns.RMNAME);
                objectMapper.MapColumn(ref this._rmoperator, Columns.RMOPERATOR);
                objectMapper.MapColumn(ref this._ruletype, Columns.RULETYPE);
                objectMapper.MapColumn(ref this._sequenceid, Columns.SEQUENCEID);
                objectMapper.MapColumn(ref this._rmobjtype, Columns.RMOBJTYPE);
                objectMapper.MapColumn(ref this._rmobjvalue, Columns.RMOBJVALUE);
                // flags is mapped last, matching its place as the twelfth column in initTableDef
                // and in Columns.All.
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty because UseNonStandardKeyGeneration returns true for this table.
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
        /// Called from the static initialiser of _tableDef. Each ColumnDefinition gives the column
        /// name, its data type and, for text, its length. Property holds the private field's name
        /// as text, so renaming a field means changing that string as well.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // The column order matters. Index definitions refer to columns by position, so
            // columns[0] must stay objheadfootid. The mapping, the Columns.All list and this array
            // all keep the same order.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                new ColumnDefinition("objheadfootid", Meldanix.Data.DataType.Integer) { Property = "_objheadfootid", IsPrimary = true },
                new ColumnDefinition("classid", Meldanix.Data.DataType.Integer) { Property = "_classid" },
                new ColumnDefinition("rmobjcolor", Meldanix.Data.DataType.Character,25) { Property = "_rmobjcolor" },
                new ColumnDefinition("dottedaddress", Meldanix.Data.DataType.Character,255) { Property = "_dottedaddress" },
                new ColumnDefinition("filterid", Meldanix.Data.DataType.Integer) { Property = "_filterid" },
                new ColumnDefinition("rmname", Meldanix.Data.DataType.Character,255) { Property = "_rmname" },
                new ColumnDefinition("rmoperator", Meldanix.Data.DataType.Integer) { Property = "_rmoperator" },
                new ColumnDefinition("ruletype", Meldanix.Data.DataType.Integer) { Property = "_ruletype" },
                new ColumnDefinition("sequenceid", Meldanix.Data.DataType.Integer) { Property = "_sequenceid" },
                new ColumnDefinition("rmobjtype", Meldanix.Data.DataType.Integer) { Property = "_rmobjtype" },
                new ColumnDefinition("rmobjvalue", Meldanix.Data.DataType.Character,255) { Property = "_rmobjvalue" },
                new ColumnDefinition("flags", Meldanix.Data.DataType.Integer) { Property = "_flags" }
            };

            // There is one unique index, on objheadfootid alone. No other column of this table is
            // indexed by this definition.
            IndexDefinition[] indexes = new IndexDefinition[]
            {
                new IndexDefinition("rmobjheadfoot1",new ColumnDefinition[]{ columns[0] },DbSpace.Index){ IsUnique = true }
            };
            // Both the table and its index go in DbSpace.Index, and the type argument ties the
            // definition back to this class.
            return new TableDefinition("rmobjheadfoot", columns, indexes, DbSpace.Index, typeof(rmobjheadfoot), "dranerel");
        }

        /// <summary>
        /// Must stay above Columns. The static initialisers run in order, and Columns reads
        /// _tableDef.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Each handle is found by name in _tableDef. The generic argument must match the DataType
        /// declared for that column: IntegerColumn for Integer and CharColumn for Character.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn OBJHEADFOOTID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("objheadfootid", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLASSID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("classid", _tableDef);
            public static readonly Meldanix.Data.CharColumn RMOBJCOLOR = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rmobjcolor", _tableDef);
            public static readonly Meldanix.Data.CharColumn DOTTEDADDRESS = DatabaseColumn.Create<Meldanix.Data.CharColumn>("dottedaddress", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FILTERID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("filterid", _tableDef);
            public static readonly Meldanix.Data.CharColumn RMNAME = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rmname", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RMOPERATOR = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rmoperator", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RULETYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ruletype", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQUENCEID = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sequenceid", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn RMOBJTYPE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rmobjtype", _tableDef);
            public static readonly Meldanix.Data.CharColumn RMOBJVALUE = DatabaseColumn.Create<Meldanix.Data.CharColumn>("rmobjvalue", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All must list every column above, in definition order, for whole-row selects and
            /// writes to cover the full table.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { OBJHEADFOOTID, CLASSID, RMOBJCOLOR, DOTTEDADDRESS, FILTERID, RMNAME, RMOPERATOR, RULETYPE, SEQUENCEID, RMOBJTYPE, RMOBJVALUE, FLAGS });
        }

        /// <summary>
        /// Compile-time constants for the same twelve names, usable where a constant is required,
        /// such as case labels or attribute arguments. The mapping does not read them, so they have
        /// to be kept in step by hand.
        /// </summary>
        public static class ColumnNames
        {
            public const string OBJHEADFOOTID = "objheadfootid";
            public const string CLASSID = "classid";
            public const string RMOBJCOLOR = "rmobjcolor";
            public const string DOTTEDADDRESS = "dottedaddress";
            public const string FILTERID = "filterid";
            public const string RMNAME = "rmname";
            public const string RMOPERATOR = "rmoperator";
            public const string RULETYPE = "ruletype";
            public const string SEQUENCEID = "sequenceid";
            public const string RMOBJTYPE = "rmobjtype";
            public const string RMOBJVALUE = "rmobjvalue";
            public const string FLAGS = "flags";
        }
    }
}
