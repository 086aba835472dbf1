/*
 * Maps one row of the autopublabeltext table in the dranerel database: a label text of up to 250
 * characters keyed by schedordernum and seqnum together. initTableDef builds the schema into the
 * static _tableDef, GetTableDefinition returns it, and the Columns descriptors are created against
 * it. InitializeColumns ties the three backing fields to those descriptors. Setters pass each
 * value and its column name to setFieldIfDifferent, and the class generates no key values.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed class autopublabeltext : DataObject
    {
        /// <summary>
        /// Descriptors looked up by name in _tableDef. Their first use forces autopublabeltext's
        /// static initializer, so the schema is built before they are created.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SCHEDORDERNUM = DatabaseColumn.Create<IntegerColumn>("schedordernum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly CharColumn LABELTEXT = DatabaseColumn.Create<CharColumn>("labeltext", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(SCHEDORDERNUM, SEQNUM, LABELTEXT);
        }

        public static class ColumnNames
        {
            public const string SCHEDORDERNUM = "schedordernum";
            public const string SEQNUM = "seqnum";
            public const string LABELTEXT = "labeltext";
        }

        #region members

        private long _schedordernum;
        private long _seqnum;
        /// <summary>
        /// labeltext starts as the shared default string, not null; the two keys start at 0.
        /// </summary>
        private string _labeltext = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private static string _tableName;

        #endregion

        #region static methods

        protected internal override TableDefinition GetTableDefinition()
        {
            return autopublabeltext._tableDef;
        }

        #endregion

        #region properties

        public long schedordernum
        {
            get
            {
                return _schedordernum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _schedordernum, value, "schedordernum");
            }
        }

        public long seqnum
        {
            get
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
            }
        }

        public string labeltext
        {
            get
            {
                return _labeltext;
            }
            set
            {
                setFieldIfDifferent<string>(ref _labeltext, value, "labeltext");
            }
        }

        /// <summary>
        /// Returns "autopublabeltext", the same string used as the table name in initTableDef, and
        /// caches it after the first read.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(autopublabeltext).Name;
                }

                return _tableName;
            }
        }

        #endregion

        #region constructors

        public autopublabeltext()
        {
        }

        #endregion

        #region subroutines

        /// <summary>
        /// Ties each backing field to its descriptor whenever the mapper runs the action. A new
        /// column needs a line here as well as an entry in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _schedordernum, Columns.SCHEDORDERNUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _labeltext, Columns.LABELTEXT);
            });
        }

        /// <summary>
        /// Does nothing here. Together with the false flag below and MaxNumKey 0, this means
        /// neither key column is filled by the class.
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

        #endregion

        #region Object definitions

        /// <summary>
        /// Runs once, from the static initializer of _tableDef. Because the primary key is
        /// schedordernum plus seqnum, one schedordernum value can appear in many rows, each with a
        /// different seqnum.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] oCols = new ColumnDefinition[3];

            oCols[0] = new ColumnDefinition("schedordernum", DataType.Integer);
            oCols[0].Property = "_schedordernum";
            oCols[0].IsPrimary = true;
            oCols[0].IsIdentity = false;
            oCols[0].MaxNumKey = 0;

            oCols[1] = new ColumnDefinition("seqnum", DataType.Integer);
            oCols[1].Property = "_seqnum";
            oCols[1].IsPrimary = true;
            oCols[1].IsIdentity = false;
            oCols[1].MaxNumKey = 0;

            oCols[2] = new ColumnDefinition("labeltext", DataType.Char, 250);
            oCols[2].Property = "_labeltext";
            oCols[2].IsPrimary = false;
            oCols[2].IsIdentity = false;
            oCols[2].MaxNumKey = 0;

            IndexDefinition[] oIndexes = new IndexDefinition[1];

            // The single index covers schedordernum alone, the leading key column, so all rows
            // sharing one schedordernum can be found through it. Index and table both use
            // DbSpace.Multipage, whereas autokeys uses DRANERELIndexSpace.
            oIndexes[0] = new IndexDefinition("autopublabeltext1", new ColumnDefinition[] {oCols[0]}, DbSpace.Multipage);

            return new TableDefinition("autopublabeltext", oCols, oIndexes, DbSpace.Multipage, typeof(autopublabeltext), "dranerel");
        }

        /// <summary>
        /// Its initializer calls initTableDef on first use of the class, before Columns can read
        /// it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        #endregion
    }

}
