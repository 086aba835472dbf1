/*
 * Maps rows of the lbtemplateassign table onto a serializable DataObject. Each row pairs an
 * emailtype with an lbtemplatenum. Neither column is marked primary, so SetMaxnumKey has no key to
 * fill, and both values stay 0 unless the caller sets them. The schema, column objects, field
 * mapping and change-reporting setters follow the same pattern as the other table classes here.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>The lbtemplateassign object type.</summary>
    [Serializable]
    public sealed class lbtemplateassign : DataObject
    {
        #region Private Fields
        private long _emailtype;
        /// <summary>
        /// Holds a template number as a plain long. Nothing in this class checks it against
        /// lbtemplate rows.
        /// </summary>
        private long _lbtemplatenum;

        #endregion

        #region TableDefinition

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>Get the TableDefinition for this DataObject.</summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the emailtype.</summary>
        public long emailtype
        {
            get { return _emailtype; }
            // Setters pass the backing field by reference with its ColumnNames constant. Direct
            // assignment to _emailtype or _lbtemplatenum skips that call.
            set { setFieldIfDifferent(ref _emailtype, value, ColumnNames.EMAILTYPE); }
        }

        /// <summary>Gets or sets the lbtemplatenum.</summary>
        public long lbtemplatenum
        {
            get { return _lbtemplatenum; }
            set { setFieldIfDifferent(ref _lbtemplatenum, value, ColumnNames.LBTEMPLATENUM); }
        }

        #endregion

        #region TableName

        private static string _tableName;

        /// <summary>The name of the database table for this object type.</summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Gives "lbtemplateassign", the same text passed as the table name in
                    // initTableDef.
                    _tableName = (typeof(lbtemplateassign)).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Constructor(s)

        /// <summary>Create a new lbtemplateassign.</summary>
        public lbtemplateassign ()
            : base ()
        {
            // constructor
        }

        #endregion

        #region Object Mapping

        /// <summary>Define the columns to map to object properties.</summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds both fields by reference to their column objects, emailtype first.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _emailtype, Columns.EMAILTYPE);
                objectMapper.MapColumn(ref _lbtemplatenum, Columns.LBTEMPLATENUM);
            });
        }

        #endregion

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
		    #region PK
		    #endregion
        }

        /// <summary>
        /// SetMaxnumKey above is empty because no column here is marked primary, so there is no key
        /// to generate. This type also returns false for non-standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        #region DataTypes

        /// <summary>Contains all columns available to this table.</summary>
        public static class Columns
        {
            public static readonly IntegerColumn EMAILTYPE = DatabaseColumn.Create<IntegerColumn>("emailtype", _tableDef);
            public static readonly IntegerColumn LBTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("lbtemplatenum", _tableDef);
            /// <summary>
            /// All lists emailtype and then lbtemplatenum, the same order as colDefList.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(
                EMAILTYPE,
                LBTEMPLATENUM
                );
        }
        public static class ColumnNames
        {
            public const string EMAILTYPE = "emailtype";
            public const string LBTEMPLATENUM = "lbtemplatenum";
        }
        #endregion

        #region initTableDef

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefList = new ColumnDefinition[2];
            colDefList[0] = new ColumnDefinition("emailtype", DataType.Integer);
            colDefList[0].Property = "_emailtype";
            // Neither column is primary or identity, and both MaxNumKey values are 0.
            colDefList[0].IsPrimary = false;
            colDefList[0].IsIdentity = false;
                colDefList[0].MaxNumKey = 0;
            colDefList[1] = new ColumnDefinition("lbtemplatenum", DataType.Integer);
            colDefList[1].Property = "_lbtemplatenum";
            colDefList[1].IsPrimary = false;
            colDefList[1].IsIdentity = false;
                colDefList[1].MaxNumKey = 0;
            
            IndexDefinition[] idxDefList  = new IndexDefinition[1];
            // The only index covers emailtype alone. No index is defined on lbtemplatenum for this
            // table.
            idxDefList[0] = new IndexDefinition("lbtemplateassign1", new[]{ colDefList[0] }, DbSpace.System);
            
            return new TableDefinition("lbtemplateassign", colDefList, idxDefList, DbSpace.System, typeof(lbtemplateassign), "dranerel");
        }

        #endregion
    }
}
