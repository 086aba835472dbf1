/*
 * Maps rows of the lbtemplate table onto a serializable DataObject with a long primary key
 * lbtemplatenum and two strings: a short name and a long text. initTableDef builds the static
 * schema that the nested Columns entries are created against. InitializeColumns binds each field
 * to its column object, and setters report writes under the ColumnNames strings. SetMaxnumKey
 * generates lbtemplatenum only while it is 0.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>The lbtemplate object type.</summary>
    [Serializable]
    public sealed class lbtemplate : DataObject
    {
        #region Private Fields
        /// <summary>
        /// Primary key. A value of 0 means not yet assigned, and SetMaxnumKey replaces it.
        /// </summary>
        private long _lbtemplatenum;
        /// <summary>
        /// Both strings start at the shared default string instead of null. In initTableDef the
        /// name is limited to 50 characters and the text to 64000.
        /// </summary>
        private string _lbtemplatename = Common.Default.ONBASE_DEFAULT_STRING;
        private string _lbtemplatetext = Common.Default.ONBASE_DEFAULT_STRING;

        #endregion

        #region TableDefinition

        /// <summary>
        /// Static and shared by all instances. Columns reads it, which makes sure it is built
        /// before any column object is created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>Get the TableDefinition for this DataObject.</summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the lbtemplatenum (Primary Key).</summary>
        public long lbtemplatenum
        {
            get { return _lbtemplatenum; }
            // Each setter passes the backing field by reference with its ColumnNames constant.
            // Assigning the field directly skips that call.
            set { setFieldIfDifferent(ref _lbtemplatenum, value, ColumnNames.LBTEMPLATENUM); }
        }

        /// <summary>Gets or sets the lbtemplatename.</summary>
        public string lbtemplatename
        {
            get { return _lbtemplatename; }
            set { setFieldIfDifferent(ref _lbtemplatename, value, ColumnNames.LBTEMPLATENAME); }
        }

        /// <summary>Gets or sets the lbtemplatetext.</summary>
        public string lbtemplatetext
        {
            get { return _lbtemplatetext; }
            set { setFieldIfDifferent(ref _lbtemplatetext, value, ColumnNames.LBTEMPLATETEXT); }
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
                    // Gives "lbtemplate", the same text used as the table name in initTableDef.
                    _tableName = (typeof(lbtemplate)).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region Constructor(s)

        /// <summary>Create a new lbtemplate.</summary>
        public lbtemplate ()
            : base ()
        {
            // constructor
        }

        #endregion

        #region Object Mapping

        /// <summary>Define the columns to map to object properties.</summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds the key, name and text fields by reference, in colDefList order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _lbtemplatenum, Columns.LBTEMPLATENUM);
                objectMapper.MapColumn(ref _lbtemplatename, Columns.LBTEMPLATENAME);
                objectMapper.MapColumn(ref _lbtemplatetext, Columns.LBTEMPLATETEXT);
            });
        }

        #endregion

        /// <inheritdoc/>
        public override void SetMaxnumKey(string dataSourceName)
        {
		    #region PK
		    // A template that still has lbtemplatenum 0 receives a key generated for
		    // LegacyKeys.LBTemplateNum. A nonzero key set by the caller, for example 7, stays 7.
		    // The write goes through the setter.
		    if (lbtemplatenum == 0)
            {
            lbtemplatenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LBTemplateNum);
            }
            #endregion
        }

        public override bool UseNonStandardKeyGeneration => false;

        #region DataTypes

        /// <summary>Contains all columns available to this table.</summary>
        public static class Columns
        {
            public static readonly IntegerColumn LBTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("lbtemplatenum", _tableDef);
            /// <summary>
            /// The name is a CharColumn because it is a bounded string. The text is a VarcharColumn
            /// because it is declared as DataType.Varchar.
            /// </summary>
            public static readonly CharColumn LBTEMPLATENAME = DatabaseColumn.Create<CharColumn>("lbtemplatename", _tableDef);
            public static readonly VarcharColumn LBTEMPLATETEXT = DatabaseColumn.Create<VarcharColumn>("lbtemplatetext", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                LBTEMPLATENUM,
                LBTEMPLATENAME,
                LBTEMPLATETEXT
                );
        }
        public static class ColumnNames
        {
            public const string LBTEMPLATENUM = "lbtemplatenum";
            public const string LBTEMPLATENAME = "lbtemplatename";
            public const string LBTEMPLATETEXT = "lbtemplatetext";
        }
        #endregion

        #region initTableDef

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefList = new ColumnDefinition[3];
            colDefList[0] = new ColumnDefinition("lbtemplatenum", DataType.Integer);
            colDefList[0].Property = "_lbtemplatenum";
            colDefList[0].IsPrimary = true;
            colDefList[0].IsIdentity = false;
                // Only the primary key column carries a nonzero MaxNumKey.
                colDefList[0].MaxNumKey = 303;
            colDefList[1] = new ColumnDefinition("lbtemplatename", DataType.BoundedString, 50);
            colDefList[1].Property = "_lbtemplatename";
            colDefList[1].IsPrimary = false;
            colDefList[1].IsIdentity = false;
                colDefList[1].MaxNumKey = 0;
            // The text column allows up to 64000 characters, far more than the 50 allowed for
            // lbtemplatename.
            colDefList[2] = new ColumnDefinition("lbtemplatetext", DataType.Varchar, 64000);
            colDefList[2].Property = "_lbtemplatetext";
            colDefList[2].IsPrimary = false;
            colDefList[2].IsIdentity = false;
                colDefList[2].MaxNumKey = 0;
            
            IndexDefinition[] idxDefList  = new IndexDefinition[1];
            // A single index on lbtemplatenum. This table and its index use DbSpace.System, not
            // the Data16 space that lbexceptinfo uses.
            idxDefList[0] = new IndexDefinition("lbtemplate1", new[]{ colDefList[0] }, DbSpace.System);
            
            return new TableDefinition("lbtemplate", colDefList, idxDefList, DbSpace.System, typeof(lbtemplate), "dranerel");
        }

        #endregion
    }
}
