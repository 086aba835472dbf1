/*
 * Maps one row of the rulesetparamprops table onto a serializable DataObject. A row holds a named
 * property with a value and an integer type, attached to a parameter name under a rulesetnum and
 * rsversionnum. Writes go through setFieldIfDifferent, and InitializeColumns binds the six fields
 * to the Columns descriptors. Both rely on the static TableDefinition that initTableDef builds
 * during type initialization. SetMaxnumKey is empty and no column is flagged primary, so the only
 * multi-column structure declared is the rulesetparamprops2 index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class rulesetparamprops : DataObject
    {
        /// <summary>
        /// Shares the column names rulesetnum, rsversionnum and parametername with
        /// rulesetparameter; the long fields default to 0 and the strings to the Common.Default
        /// value.
        /// </summary>
        private long _rulesetnum;
        private string _parametername = Common.Default.ONBASE_DEFAULT_STRING;
        private string _propertyname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _propertyvalue = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// An integer stored beside propertyvalue; this class does not interpret it.
        /// </summary>
        private long _propertytype;
        private long _rsversionnum;
        /// <summary>
        /// Cache for TableName, null until the first read fills it.
        /// </summary>
        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

        public long rulesetnum
        {
            get { return _rulesetnum; }
            set { setFieldIfDifferent(ref _rulesetnum, value, "rulesetnum"); }
        }

        public string parametername
        {
            get { return _parametername; }
            set { setFieldIfDifferent(ref _parametername, value, "parametername"); }
        }

        public string propertyname
        {
            get { return _propertyname; }
            set { setFieldIfDifferent(ref _propertyname, value, "propertyname"); }
        }

        public string propertyvalue
        {
            get { return _propertyvalue; }
            set { setFieldIfDifferent(ref _propertyvalue, value, "propertyvalue"); }
        }

        public long propertytype
        {
            get { return _propertytype; }
            set { setFieldIfDifferent(ref _propertytype, value, "propertytype"); }
        }

        public long rsversionnum
        {
            get { return _rsversionnum; }
            set { setFieldIfDifferent(ref _rsversionnum, value, "rsversionnum"); }
        }

        /// <summary>
        /// Yields "rulesetparamprops" from the class name, the same name passed to the
        /// TableDefinition; renaming the class would split the two.
        /// </summary>
        public new static string TableName
        {
            get
            {
                // Concurrent first reads may each assign, but they all store the same string.
                if (_tableName == null)
                {
                    _tableName = typeof(rulesetparamprops).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Binds the six fields by reference in coldefs order; adding a column means a field, a
        /// property, a coldef, a Columns entry and a MapColumn line here.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rulesetnum, Columns.RULESETNUM);
                objectMapper.MapColumn(ref _parametername, Columns.PARAMETERNAME);
                objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
                objectMapper.MapColumn(ref _propertyvalue, Columns.PROPERTYVALUE);
                objectMapper.MapColumn(ref _propertytype, Columns.PROPERTYTYPE);
                objectMapper.MapColumn(ref _rsversionnum, Columns.RSVERSIONNUM);
            });
        }
        /// <summary>
        /// Empty: no key is generated, matching MaxNumKey 0 on every column below.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) { }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Builds six columns with IsPrimary false and MaxNumKey 0 on each, so the table declares
        /// no primary key.
        /// </summary>
        internal new static TableDefinition initTableDef()
        {
            ColumnDefinition[] coldefs = new ColumnDefinition[6];
            coldefs[0] = new ColumnDefinition("rulesetnum", Meldanix.Data.DataType.Int);
            coldefs[0].Property = "_rulesetnum";
            coldefs[0].IsPrimary = false;
            coldefs[0].IsIdentity = false;
            coldefs[0].MaxNumKey = 0;
            coldefs[1] = new ColumnDefinition("parametername", Meldanix.Data.DataType.Char, 64);
            coldefs[1].Property = "_parametername";
            coldefs[1].IsPrimary = false;
            coldefs[1].IsIdentity = false;
            coldefs[1].MaxNumKey = 0;
            // propertyname uses the same Char 64 width as parametername.
            coldefs[2] = new ColumnDefinition("propertyname", Meldanix.Data.DataType.Char, 64);
            coldefs[2].Property = "_propertyname";
            coldefs[2].IsPrimary = false;
            coldefs[2].IsIdentity = false;
            coldefs[2].MaxNumKey = 0;
            // propertyvalue is a Char of 255, the same width as parametervalue in
            // rulesetparameter.
            coldefs[3] = new ColumnDefinition("propertyvalue", Meldanix.Data.DataType.Char, 255);
            coldefs[3].Property = "_propertyvalue";
            coldefs[3].IsPrimary = false;
            coldefs[3].IsIdentity = false;
            coldefs[3].MaxNumKey = 0;
            coldefs[4] = new ColumnDefinition("propertytype", Meldanix.Data.DataType.Int);
            coldefs[4].Property = "_propertytype";
            coldefs[4].IsPrimary = false;
            coldefs[4].IsIdentity = false;
            coldefs[4].MaxNumKey = 0;
            coldefs[5] = new ColumnDefinition("rsversionnum", Meldanix.Data.DataType.Int);
            coldefs[5].Property = "_rsversionnum";
            coldefs[5].IsPrimary = false;
            coldefs[5].IsIdentity = false;
            coldefs[5].MaxNumKey = 0;
            IndexDefinition[] indexDef = new IndexDefinition[1];
            // rulesetparamprops2 orders rulesetnum, rsversionnum and then parametername, which
            // adds the name to the leading pair of rulesetparameter2; IsUnique is not set.
            indexDef[0] = new IndexDefinition("rulesetparamprops2", new ColumnDefinition[] { coldefs[0], coldefs[5], coldefs[1] }, DbSpace.Table);
            return new TableDefinition("rulesetparamprops", coldefs, indexDef, Meldanix.Data.DbSpace.Table, typeof(rulesetparamprops), "dranerel");
        }

        public rulesetparamprops() { }

        /// <summary>
        /// Built once during type initialization, before Columns reads it; initTableDef must not
        /// read Columns, which would see this field still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Defines the DatabaseColumns corresponding to the column names for the rulesetparamprops table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each descriptor looks up its column by name in _tableDef, so these strings must
            /// match initTableDef exactly.
            /// </summary>
            public static readonly IntegerColumn RULESETNUM = DatabaseColumn.Create<IntegerColumn>("rulesetnum", _tableDef);
            public static readonly CharColumn PARAMETERNAME = DatabaseColumn.Create<CharColumn>("parametername", _tableDef);
            public static readonly CharColumn PROPERTYNAME = DatabaseColumn.Create<CharColumn>("propertyname", _tableDef);
            public static readonly CharColumn PROPERTYVALUE = DatabaseColumn.Create<CharColumn>("propertyvalue", _tableDef);
            public static readonly IntegerColumn PROPERTYTYPE = DatabaseColumn.Create<IntegerColumn>("propertytype", _tableDef);
            public static readonly IntegerColumn RSVERSIONNUM = DatabaseColumn.Create<IntegerColumn>("rsversionnum", _tableDef);

            /// <summary>
            /// Static readonly fields initialize in textual order, so All must stay below the six
            /// fields it lists or it would hold nulls.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { RULESETNUM, PARAMETERNAME, PROPERTYNAME, PROPERTYVALUE, PROPERTYTYPE, RSVERSIONNUM });
        }

        /// <summary>
        /// Defines constant strings corresponding to the column names for the rulesetparamprops table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Constants equal to the names in initTableDef and Columns, for code that needs the
            /// plain string.
            /// </summary>
            public const string RULESETNUM = "rulesetnum";
            public const string PARAMETERNAME = "parametername";
            public const string PROPERTYNAME = "propertyname";
            public const string PROPERTYVALUE = "propertyvalue";
            public const string PROPERTYTYPE = "propertytype";
            public const string RSVERSIONNUM = "rsversionnum";
        }
    }
}
