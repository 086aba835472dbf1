/*
 * Maps a row of the extsystemdef table onto a DataObject with three long values: extsystemnum,
 * facilitynum and supextactions. initTableDef builds the schema once into the static _tableDef.
 * The nested Columns class derives typed column objects from it, and InitializeColumns gives the
 * base class a delegate that binds each backing field to its column. Setters pass the field by
 * ref, with its column name, to setFieldIfDifferent. The definition marks no column primary and
 * declares no index.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class extsystemdef : DataObject
    {
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #region Schema

        private long _extsystemnum;
        private long _facilitynum;
        private long _supextactions;

        public long extsystemnum
        {
            get
            {
                return _extsystemnum;
            }
            set
            {
                // By ref lets the base helper write the field. The literal must equal
                // ColumnNames.EXTSYSTEMNUM, as nothing links the two at compile time.
                setFieldIfDifferent(ref _extsystemnum, value, "extsystemnum");
            }
        }

        public long facilitynum
        {
            get
            {
                return _facilitynum;
            }
            set
            {
                setFieldIfDifferent(ref _facilitynum, value, "facilitynum");
            }
        }

        public long supextactions
        {
            get
            {
                return _supextactions;
            }
            set
            {
                setFieldIfDifferent(ref _supextactions, value, "supextactions");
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
                    // The class name gives "extsystemdef", which matches the literal in
                    // initTableDef only while the class keeps that name.
                    _tableName = typeof(extsystemdef).Name;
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
                // The delegate reads instance fields, so it captures this object. The three map
                // calls follow the order of the column definitions.
                objectMapper.MapColumn(ref _extsystemnum, Columns.EXTSYSTEMNUM);
                objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
                objectMapper.MapColumn(ref _supextactions, Columns.SUPEXTACTIONS);
            });
        }

        #endregion

        #region TableDef

        internal static TableDefinition initTableDef()
        {
            // Every column has IsPrimary and IsIdentity false and MaxNumKey 0, so the definition
            // names no column that picks out a single row.
            ColumnDefinition[] columns = { 
                new ColumnDefinition("extsystemnum", DataType.Integer)
{ Property="_extsystemnum", 
IsPrimary = false, 
IsIdentity = false, 
MaxNumKey = 0
}
,
                new ColumnDefinition("facilitynum", DataType.Integer)
{ Property="_facilitynum", 
IsPrimary = false, 
IsIdentity = false, 
MaxNumKey = 0
}
,
                new ColumnDefinition("supextactions", DataType.Integer)
{ Property="_supextactions", 
IsPrimary = false, 
IsIdentity = false, 
MaxNumKey = 0
}};

            // An empty array: the table is declared with no index at all.
            IndexDefinition[] indexes = {
               };

            return new TableDefinition("extsystemdef",
                columns,
                indexes,
                DbSpace.Data,
                typeof(extsystemdef),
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
                // A constant false. With no primary or identity column in the definition, there is
                // no key column here for any generation to act on.
                return false;
            }
        }

        #endregion

        #region Columns Nested Type

        public static class Columns
        {
		    /// <summary>
            /// extsystemnum
            /// </summary>
            public static readonly IntegerColumn EXTSYSTEMNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EXTSYSTEMNUM, _tableDef);

            /// <summary>
            /// facilitynum
            /// </summary>
            public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FACILITYNUM, _tableDef);

            /// <summary>
            /// supextactions
            /// </summary>
            public static readonly IntegerColumn SUPEXTACTIONS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUPEXTACTIONS, _tableDef);
            /// <summary>
            /// All holds the three columns in the same order as the definition and the map
            /// delegate.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EXTSYSTEMNUM, FACILITYNUM, SUPEXTACTIONS });
        }

        #endregion

        #region ColumnNames Nested Type

        public static class ColumnNames
        {
		    /// <summary>
		    /// These literals repeat the names given to each ColumnDefinition and to
		    /// setFieldIfDifferent. They are linked only by equal text.
		    /// </summary>
		    public const string EXTSYSTEMNUM = "extsystemnum";
			public const string FACILITYNUM = "facilitynum";
			public const string SUPEXTACTIONS = "supextactions";
        }

        #endregion


    }

}
