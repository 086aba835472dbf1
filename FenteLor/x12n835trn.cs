/*
 * Maps rows of table x12n835trn to objects holding eight fields: four integer columns kept as long
 * and four VarChar columns kept as string. One static TableDefinition, built by initTableDef when
 * the type is first used, is shared by every instance, and the typed handles in Columns are
 * created against it. Property setters send each assignment through the base class's
 * setFieldIfDifferent together with the column name. InitializeColumns registers a map action that
 * binds each private field by reference to its column. No column is primary, identity or
 * MaxNumKey-driven, and key generation stays on the standard path.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class x12n835trn : DataObject
    {
        /// <summary>
        /// Returns the shared static definition, so every instance reports the same table, columns
        /// and indexes.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        #region Public Class Columns

        /// <summary>
        /// Typed column handles tied to _tableDef. All lists the eight handles in the same order as
        /// the ColumnDefinition array built in initTableDef.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn BATCHNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHNUM, _tableDef);
            public static readonly IntegerColumn ST835NUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ST835NUM, _tableDef);
            public static readonly IntegerColumn SEGPOSITION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEGPOSITION, _tableDef);
            public static readonly IntegerColumn SETPOSITION = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SETPOSITION, _tableDef);
            public static readonly CharColumn TRN01TRACETYPE = DatabaseColumn.Create<CharColumn>(ColumnNames.TRN01TRACETYPE, _tableDef);
            public static readonly CharColumn TRN02REFID = DatabaseColumn.Create<CharColumn>(ColumnNames.TRN02REFID, _tableDef);
            public static readonly CharColumn TRN03ORIGCOID = DatabaseColumn.Create<CharColumn>(ColumnNames.TRN03ORIGCOID, _tableDef);
            public static readonly CharColumn TRN04ORIGCOSUPP = DatabaseColumn.Create<CharColumn>(ColumnNames.TRN04ORIGCOSUPP, _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                BATCHNUM, ST835NUM, SEGPOSITION, SETPOSITION, TRN01TRACETYPE, TRN02REFID, TRN03ORIGCOID, TRN04ORIGCOSUPP });
        }
        #endregion
        /// <summary>
        /// These strings must equal the names passed to ColumnDefinition in initTableDef and the
        /// names given to setFieldIfDifferent in the setters. Renaming a column means changing all
        /// three places.
        /// </summary>
        public static class ColumnNames
        {
            
            public const string BATCHNUM = "batchnum";
            public const string ST835NUM = "st835num";
            public const string SEGPOSITION = "segposition";
            public const string SETPOSITION = "setposition";
            public const string TRN01TRACETYPE = "trn01tracetype";
            public const string TRN02REFID = "trn02refid";
            public const string TRN03ORIGCOID = "trn03origcoid";
            public const string TRN04ORIGCOSUPP = "trn04origcosupp";
        }

        #region data object column members
        
        /// <summary>
        /// The four numeric columns are declared DataType.Integer, but their values are held here
        /// as long.
        /// </summary>
        private long _batchnum;
        private long _st835num;
        private long _segposition;
        private long _setposition;
        /// <summary>
        /// The string fields start at the shared default from FenteLor.Common.Default, not at null.
        /// A new object that was never loaded therefore carries that value into all four string
        /// columns.
        /// </summary>
        private string _trn01tracetype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _trn02refid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _trn03origcoid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _trn04origcosupp = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        public long batchnum
        {
            get { return _batchnum;  }
            // The backing field is passed by ref, so the base helper itself performs any
            // assignment. The literal name must match ColumnNames.BATCHNUM; the same pattern holds
            // for the other seven setters.
            set { base.setFieldIfDifferent(ref _batchnum, value, "batchnum" ); }
        }
        public long st835num
        {
            get { return _st835num;  }
            set { base.setFieldIfDifferent(ref _st835num, value, "st835num" ); }
        }
        public long segposition
        {
            get { return _segposition;  }
            set { base.setFieldIfDifferent(ref _segposition, value, "segposition" ); }
        }
        public long setposition
        {
            get { return _setposition;  }
            set { base.setFieldIfDifferent(ref _setposition, value, "setposition" ); }
        }
        public string trn01tracetype
        {
            get { return _trn01tracetype;  }
            set { base.setFieldIfDifferent(ref _trn01tracetype, value, "trn01tracetype" ); }
        }
        public string trn02refid
        {
            get { return _trn02refid;  }
            set { base.setFieldIfDifferent(ref _trn02refid, value, "trn02refid" ); }
        }
        public string trn03origcoid
        {
            get { return _trn03origcoid;  }
            set { base.setFieldIfDifferent(ref _trn03origcoid, value, "trn03origcoid" ); }
        }
        public string trn04origcosupp
        {
            get { return _trn04origcosupp;  }
            set { base.setFieldIfDifferent(ref _trn04origcosupp, value, "trn04origcosupp" ); }
        }

        #endregion

        #region DataObject members

        /// <summary>
        /// Built once during type initialization. The Columns handles read this field, so it has to
        /// be assigned before they are created.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        private static string _tableName;
        public static string TableName 
        { 
            get
            {
                // The class name is computed on first access and cached afterwards. Concurrent
                // first calls can each assign it, but they always store the same string.
                if( _tableName == null )
                    _tableName = typeof( x12n835trn ).Name;

                return _tableName; 
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The action passes the private fields by reference rather than the properties, so the
            // mapper works on the storage directly. Each field is paired with the column whose
            // definition names it in Property.
            builder.SetMapAction(objectMapper => 
                { 
                objectMapper.MapColumn( ref _batchnum, Columns.BATCHNUM ); 
                objectMapper.MapColumn( ref _st835num, Columns.ST835NUM ); 
                objectMapper.MapColumn( ref _segposition, Columns.SEGPOSITION ); 
                objectMapper.MapColumn( ref _setposition, Columns.SETPOSITION ); 
                objectMapper.MapColumn( ref _trn01tracetype, Columns.TRN01TRACETYPE ); 
                objectMapper.MapColumn( ref _trn02refid, Columns.TRN02REFID ); 
                objectMapper.MapColumn( ref _trn03origcoid, Columns.TRN03ORIGCOID ); 
                objectMapper.MapColumn( ref _trn04origcosupp, Columns.TRN04ORIGCOSUPP ); 
                });
        }

        /// <summary>
        /// The body is empty. No column in initTableDef has a nonzero MaxNumKey, and
        /// UseNonStandardKeyGeneration returns false.
        /// </summary>
        public override void SetMaxnumKey( string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        #endregion

        #region Code that creates a TableDefinition for your object


        internal static TableDefinition initTableDef()
        {
            // The slot order 0 to 7 matches Columns.All. Each Property string names the private
            // field that backs that column.
            ColumnDefinition[] colDef = new ColumnDefinition[8];
            
            colDef[0] = new ColumnDefinition("batchnum", DataType.Integer );
            colDef[0].Property = "_batchnum";
            colDef[0].IsPrimary = false;
            colDef[0].IsIdentity = false;
            colDef[0].MaxNumKey = 0;
            colDef[1] = new ColumnDefinition("st835num", DataType.Integer );
            colDef[1].Property = "_st835num";
            colDef[1].IsPrimary = false;
            colDef[1].IsIdentity = false;
            colDef[1].MaxNumKey = 0;
            colDef[2] = new ColumnDefinition("segposition", DataType.Integer );
            colDef[2].Property = "_segposition";
            colDef[2].IsPrimary = false;
            colDef[2].IsIdentity = false;
            colDef[2].MaxNumKey = 0;
            colDef[3] = new ColumnDefinition("setposition", DataType.Integer );
            colDef[3].Property = "_setposition";
            colDef[3].IsPrimary = false;
            colDef[3].IsIdentity = false;
            colDef[3].MaxNumKey = 0;
            // Of the string columns, only trace type is limited to 2 characters. The others allow
            // 50, 10 and 50 characters, so longer strings exceed the declared widths.
            colDef[4] = new ColumnDefinition("trn01tracetype", DataType.VarChar, 2 );
            colDef[4].Property = "_trn01tracetype";
            colDef[4].IsPrimary = false;
            colDef[4].IsIdentity = false;
            colDef[4].MaxNumKey = 0;
            colDef[5] = new ColumnDefinition("trn02refid", DataType.VarChar, 50 );
            colDef[5].Property = "_trn02refid";
            colDef[5].IsPrimary = false;
            colDef[5].IsIdentity = false;
            colDef[5].MaxNumKey = 0;
            colDef[6] = new ColumnDefinition("trn03origcoid", DataType.VarChar, 10 );
            colDef[6].Property = "_trn03origcoid";
            colDef[6].IsPrimary = false;
            colDef[6].IsIdentity = false;
            colDef[6].MaxNumKey = 0;
            colDef[7] = new ColumnDefinition("trn04origcosupp", DataType.VarChar, 50 );
            colDef[7].Property = "_trn04origcosupp";
            colDef[7].IsPrimary = false;
            colDef[7].IsIdentity = false;
            colDef[7].MaxNumKey = 0;

            // Two single-column indexes in the index space. The first covers st835num through
            // colDef[1] and the second covers batchnum through colDef[0]. Both are picked by array
            // slot, so reordering colDef changes which columns they index.
            IndexDefinition[] idxDef = new IndexDefinition[2];            
             
            idxDef[0] = new IndexDefinition("x12n835trn1", new ColumnDefinition[]{colDef[1]}, DbSpace.INDEX );
            idxDef[1] = new IndexDefinition("x12n835trn2", new ColumnDefinition[]{colDef[0]}, DbSpace.INDEX );

            // Table "x12n835trn" lives in the table space under owner "dranerel" and is bound to this
            // class type.
            return new TableDefinition("x12n835trn", colDef, idxDef, DbSpace.TABLE, typeof(x12n835trn), "dranerel");
        }

        #endregion
    }
}
