/*
 * Maps rows of the rcmsplitrulematch table, each pairing a splitrulenum with one matchvalue string
 * of up to 255 characters. It follows the same layout as rcmsplitrule: a static schema from
 * initTableDef, Columns created against it, and InitializeColumns binding both fields by ref.
 * Unlike the other two tables shown, it has no primary column and its SetMaxnumKey body is empty,
 * so no key is ever generated for these rows.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// rcmsplitrulematch
    /// </summary>
    [Serializable]
    public sealed class rcmsplitrulematch : DataObject
    {
        #region // DataObject implementation

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region // Object fields

        /// <summary>
        /// Shares its name with rcmsplitrule's key column. It is set only by callers or the mapper,
        /// never generated by this class.
        /// </summary>
        public long splitrulenum
        {
            get => _splitrulenum; 
            set {setFieldIfDifferent(ref _splitrulenum, value, nameof(splitrulenum)); }
        }

        public string matchvalue
        {
            get => _matchvalue; 
            set {setFieldIfDifferent(ref _matchvalue, value, nameof(matchvalue)); }
        }

        #endregion

        #region // Private fields

        private long _splitrulenum;
        private string _matchvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        #endregion

        #region // Public static properties

        /// <summary>
        /// The name of the table this DataObject maps to.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // nameof yields "rcmsplitrulematch", the same text initTableDef passes to
                    // TableDefinition.
                    _tableName = nameof(rcmsplitrulematch);
                }
                return _tableName;
            }
        }
        private static string _tableName = null;

        #endregion

        #region // Schema description
        /// <summary>
        /// Database columns that this object maps to
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn SPLITRULENUM = DatabaseColumn.Create<IntegerColumn>("splitrulenum", _tableDef);
            
            public static readonly CharColumn MATCHVALUE = DatabaseColumn.Create<CharColumn>("matchvalue", _tableDef);

            /// <summary>
            /// Holds both columns in the same order as initTableDef and the map action.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new List<DatabaseColumn>
            {
                SPLITRULENUM,
                MATCHVALUE,
            });
        }

        /// <summary>
        /// Column names that this object maps to
        /// </summary>
        public static class ColumnNames
        {
            public const string SPLITRULENUM = "splitrulenum";
            
            public const string MATCHVALUE = "matchvalue";
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Gives the mapper direct refs to both backing fields, bypassing the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _splitrulenum, rcmsplitrulematch.Columns.SPLITRULENUM);
                objectMapper.MapColumn(ref _matchvalue, rcmsplitrulematch.Columns.MATCHVALUE);
            });
        }

        /// <summary>
        /// Key generation 
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // Schema Definition
            ColumnDefinition[] columns = new ColumnDefinition[2];
            columns[0] = new ColumnDefinition("splitrulenum", DataType.Integer);
            columns[0].Property = "_splitrulenum";
            // IsPrimary is false on both columns, so this table has no primary column, and the
            // empty SetMaxnumKey leaves splitrulenum exactly as the caller set it.
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // The schema declares matchvalue as VarChar with length 255; the property does no
            // length check.
            columns[1] = new ColumnDefinition("matchvalue", DataType.VarChar, 255);
            columns[1].Property = "_matchvalue";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;

            IndexDefinition[] indexDefs = new IndexDefinition[1];
            // IsUnique is not set on this index, unlike the key indexes of the other two tables,
            // so many rows can share one splitrulenum.
            indexDefs[0] = new IndexDefinition("rcmsplitrulematch1",new ColumnDefinition[] {columns[0]},DbSpace.Index);
            return new TableDefinition("rcmsplitrulematch", columns, indexDefs, DbSpace.Data, typeof(rcmsplitrulematch), "dranerel");
        }
        #endregion
    }
}
