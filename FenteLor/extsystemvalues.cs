/*
 * Maps a row of the extsystemvalues table onto a DataObject: a long extsystemnum, two strings
 * stored in VarChar columns of 60 and 255 characters, and a long flags value. initTableDef builds
 * the schema once into the static _tableDef. The nested Columns class derives typed column objects
 * from it, and InitializeColumns gives the base class a delegate that binds each backing field to
 * its column. Setters pass their field by ref, with its column name, to setFieldIfDifferent. No
 * column is primary, and the single index covers extsystemnum.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class extsystemvalues : DataObject
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #region Schema

        private long _extsystemnum;
        /// <summary>
        /// Both string fields start from the shared default string constant and keep it until a
        /// setter or the mapper replaces them.
        /// </summary>
        private String _extsysvalname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private String _extsysvalvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        public long extsystemnum
        {
            get
            {
                return _extsystemnum;
            }
            set
            {
                setFieldIfDifferent(ref _extsystemnum, value, "extsystemnum");
            }
        }

        public String extsysvalname
        {
            get
            {
                return _extsysvalname;
            }
            set
            {
                // This class applies no length check: a 75-character name reaches the base helper
                // unchanged, even though its column holds 60.
                setFieldIfDifferent(ref _extsysvalname, value, "extsysvalname");
            }
        }

        public String extsysvalvalue
        {
            get
            {
                return _extsysvalvalue;
            }
            set
            {
                // The column holds up to 255 characters. A longer value is passed on exactly as
                // given.
                setFieldIfDifferent(ref _extsysvalvalue, value, "extsysvalvalue");
            }
        }

        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        #endregion

        #region TableName

        private static string _tableName;

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The class name gives "extsystemvalues", the same text that initTableDef
                    // passes as the table name.
                    _tableName = typeof(extsystemvalues).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region InitializeColumns

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _extsystemnum, Columns.EXTSYSTEMNUM);
                objectMapper.MapColumn(ref _extsysvalname, Columns.EXTSYSVALNAME);
                // Strings are mapped by ref like the numbers, so the mapper can replace the field
                // with the stored text.
                objectMapper.MapColumn(ref _extsysvalvalue, Columns.EXTSYSVALVALUE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #endregion

        #region TableDef

        internal static TableDefinition initTableDef()
        {
            // The Integer columns take no length. The two VarChar columns take 60 and 255, in that
            // order.
            ColumnDefinition[] columns = { 
                new ColumnDefinition("extsystemnum", DataType.Integer)
{ Property="_extsystemnum", 
IsPrimary = false, 
IsIdentity = false, 
MaxNumKey = 0
}
,
                new ColumnDefinition("extsysvalname", DataType.VarChar, 60)
{ Property="_extsysvalname", 
IsPrimary = false, 
IsIdentity = false, 
MaxNumKey = 0
}
,
                new ColumnDefinition("extsysvalvalue", DataType.VarChar, 255)
{ Property="_extsysvalvalue",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("flags", DataType.Integer)
{ Property="_flags",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}};

            // The one index covers columns[0], which is extsystemnum. Moving that column within
            // the array would move the index with it.
            IndexDefinition[] indexes = {
                new IndexDefinition("extsystemvalues1", new[] { columns[0] }, DbSpace.Data)
};

            return new TableDefinition("extsystemvalues",
                columns,
                indexes,
                DbSpace.Data,
                typeof(extsystemvalues),
                "dranerel");
        }

        #endregion

        #region SetMaxnumKey

        /// <remarks/>
		/// This method is only used for custom Oracle key generation. Since
        /// key generation for DataObjects is handled internally when
        /// Save() is called, this method need not be called by client code.<seealso cref="DataObject"/>
        public override void SetMaxnumKey(String dataSourceName)
        {
        }

        /// <summary>
        /// This table does not use custom Oracle key generation
        /// </summary>
        /// <returns> false</returns>
        public override Boolean UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Columns Nested Type

        /// <summary>
        /// VarChar columns are exposed as CharColumn and Integer columns as IntegerColumn, each
        /// built by name from _tableDef.
        /// </summary>
        public static class Columns
        {
		    /// <summary>
            /// extsystemnum
            /// </summary>
            public static readonly IntegerColumn EXTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTSYSTEMNUM, _tableDef);

            /// <summary>
            /// extsysvalname
            /// </summary>
            public static readonly CharColumn EXTSYSVALNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTSYSVALNAME, _tableDef);

            /// <summary>
            /// extsysvalvalue
            /// </summary>
            public static readonly CharColumn EXTSYSVALVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.EXTSYSVALVALUE, _tableDef);

            /// <summary>
            /// flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// All keeps the definition order: extsystemnum, extsysvalname, extsysvalvalue, flags.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXTSYSTEMNUM, EXTSYSVALNAME, EXTSYSVALVALUE, FLAGS });
        }

        #endregion

        #region ColumnNames Nested Type

        public static class ColumnNames
        {
		    /// <summary>
		    /// Create receives these names together with _tableDef, and the same text appears in
		    /// each ColumnDefinition and setter.
		    /// </summary>
		    public const string EXTSYSTEMNUM = "extsystemnum";
			public const string EXTSYSVALNAME = "extsysvalname";
			public const string EXTSYSVALVALUE = "extsysvalvalue";
			public const string FLAGS = "flags";
        }

        #endregion


    }

}
