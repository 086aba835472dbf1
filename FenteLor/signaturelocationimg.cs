/*
 * Maps rows of the signaturelocationimg table onto objects. Each row holds four edge values (top,
 * left, bottom, right), a page number and a units value, and it is linked to sigdefnum. The layout
 * is built once by initTableDef into a static field, which the Columns handles and
 * GetTableDefinition both read. InitializeColumns binds the private fields to those columns by
 * reference, while ordinary edits go through setFieldIfDifferent. SetMaxnumKey fills the
 * sigimglocationnum key from KeyGenerator only when it is zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Only instance fields are serialized; the static layout is rebuilt by each process's type
    /// initialization.
    /// </summary>
    [Serializable]
    public sealed class signaturelocationimg : DataObject
    {
        // Table Info //
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the shared layout that initTableDef built once for the type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        // Column Info //
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here forces the outer class's static initialization first, so each
            /// handle is created against the built layout. Names must match initTableDef exactly.
            /// </summary>
            public static readonly IntegerColumn SIGIMGLOCATIONNUM =
                DatabaseColumn.Create<IntegerColumn>("sigimglocationnum", _tableDef); 
            public static readonly IntegerColumn SIGDEFNUM =
                DatabaseColumn.Create<IntegerColumn>("sigdefnum", _tableDef); 
            public static readonly IntegerColumn SIGNATURETOP =
                DatabaseColumn.Create<IntegerColumn>("signaturetop", _tableDef); 
            public static readonly IntegerColumn SIGNATURELEFT =
                DatabaseColumn.Create<IntegerColumn>("signatureleft", _tableDef); 
            public static readonly IntegerColumn SIGNATUREBOTTOM =
                DatabaseColumn.Create<IntegerColumn>("signaturebottom", _tableDef); 
            public static readonly IntegerColumn SIGNATURERIGHT =
                DatabaseColumn.Create<IntegerColumn>("signatureright", _tableDef); 
            public static readonly IntegerColumn ITEMPAGENUM =
                DatabaseColumn.Create<IntegerColumn>("itempagenum", _tableDef); 
            public static readonly IntegerColumn REGIONUNITS =
                DatabaseColumn.Create<IntegerColumn>("regionunits", _tableDef); 
        
            /// <summary>
            /// Holds all eight columns in table order; a new column reaches All only if it is
            /// listed here.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(SIGIMGLOCATIONNUM, SIGDEFNUM, SIGNATURETOP, SIGNATURELEFT, SIGNATUREBOTTOM, SIGNATURERIGHT, ITEMPAGENUM, REGIONUNITS);
        }

        /// <summary>
        /// Literal copies of the column names for constant contexts; they are independent of
        /// Columns and must be renamed alongside it.
        /// </summary>
        public static class ColumnNames
        {
            public const string SIGIMGLOCATIONNUM = "sigimglocationnum";
            public const string SIGDEFNUM = "sigdefnum";
            public const string SIGNATURETOP = "signaturetop";
            public const string SIGNATURELEFT = "signatureleft";
            public const string SIGNATUREBOTTOM = "signaturebottom";
            public const string SIGNATURERIGHT = "signatureright";
            public const string ITEMPAGENUM = "itempagenum";
            public const string REGIONUNITS = "regionunits";
        }
        // Properties //

        private long _sigimglocationnum;
        /// <summary>
        /// Primary key; 0 marks an object whose key has not been generated yet.
        /// </summary>
        public long sigimglocationnum
        { 
			get  { return _sigimglocationnum; } 
			// Every setter in this class passes its field by reference and its column name to
			// setFieldIfDifferent.
			set  { setFieldIfDifferent<long>(ref _sigimglocationnum, value, "sigimglocationnum"); } 
		}

        private long _sigdefnum;
        public long sigdefnum
        { 
			get  { return _sigdefnum; } 
			set  { setFieldIfDifferent<long>(ref _sigdefnum, value, "sigdefnum"); } 
		}

        private long _signaturetop;
        /// <summary>
        /// The four edge values are stored as given, and nothing here checks that top, left, bottom
        /// and right form a valid rectangle.
        /// </summary>
        public long signaturetop
        { 
			get  { return _signaturetop; } 
			set  { setFieldIfDifferent<long>(ref _signaturetop, value, "signaturetop"); } 
		}

        private long _signatureleft;
        public long signatureleft
        { 
			get  { return _signatureleft; } 
			set  { setFieldIfDifferent<long>(ref _signatureleft, value, "signatureleft"); } 
		}

        private long _signaturebottom;
        public long signaturebottom
        { 
			get  { return _signaturebottom; } 
			set  { setFieldIfDifferent<long>(ref _signaturebottom, value, "signaturebottom"); } 
		}

        private long _signatureright;
        public long signatureright
        { 
			get  { return _signatureright; } 
			set  { setFieldIfDifferent<long>(ref _signatureright, value, "signatureright"); } 
		}

        private long _itempagenum;
        public long itempagenum
        { 
			get  { return _itempagenum; } 
			set  { setFieldIfDifferent<long>(ref _itempagenum, value, "itempagenum"); } 
		}

        private long _regionunits;
        /// <summary>
        /// Stored as a plain integer; this class gives the value no meaning of its own.
        /// </summary>
        public long regionunits
        { 
			get  { return _regionunits; } 
			set  { setFieldIfDifferent<long>(ref _regionunits, value, "regionunits"); } 
		}

        private static string _tableName;
        /// <summary>
        /// Returns the class name, "signaturelocationimg", which matches the table name in
        /// initTableDef. It is computed on first read and then cached.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = typeof(signaturelocationimg).Name;
                }
                return _tableName;
            }
        }

        // Other Functions //

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds all eight fields to their columns by reference, so loading writes the fields
            // directly without calling the setters.
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _sigimglocationnum, Columns.SIGIMGLOCATIONNUM); 
                objectMapper.MapColumn(ref _sigdefnum, Columns.SIGDEFNUM); 
                objectMapper.MapColumn(ref _signaturetop, Columns.SIGNATURETOP); 
                objectMapper.MapColumn(ref _signatureleft, Columns.SIGNATURELEFT); 
                objectMapper.MapColumn(ref _signaturebottom, Columns.SIGNATUREBOTTOM); 
                objectMapper.MapColumn(ref _signatureright, Columns.SIGNATURERIGHT); 
                objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM); 
                objectMapper.MapColumn(ref _regionunits, Columns.REGIONUNITS); 
            });
        }

        /// <summary>
        /// Generates a key only for a zero sigimglocationnum. For example, 0 is replaced by
        /// KeyGenerator's value for the data source, while an existing key such as 17 is kept.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (sigimglocationnum == 0)
            {
                // The key is assigned through the property setter rather than the field.
                sigimglocationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.SigImgLocationNum); 
            }
        }

        public override bool UseNonStandardKeyGeneration { get { return false; } }

        // Constructor //
        public signaturelocationimg()
        {

        } // End of constructor

        /// <summary>
        /// Builds eight columns and two indexes, with the table and indexes placed in
        /// DbSpace.DOCIMG rather than the OPTDATA space used by signatureinstance.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Entry order is load-bearing, because the indexes below refer to columns[0] and
            // columns[1] by position.
            ColumnDefinition[] columns =
            { 

                #region sigimglocationnum Column
                new ColumnDefinition("sigimglocationnum", DataType.INTEGER) 
                {
                    // Only the primary key carries a nonzero MaxNumKey; all the other columns here
                    // use 0.
                    Property = "_sigimglocationnum",
                    IsPrimary = true, 
                    IsIdentity = false,
                    MaxNumKey = 662,
                },
                #endregion

                #region sigdefnum Column
                new ColumnDefinition("sigdefnum", DataType.INTEGER) 
                {
                    Property = "_sigdefnum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region signaturetop Column
                new ColumnDefinition("signaturetop", DataType.INTEGER) 
                {
                    Property = "_signaturetop",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region signatureleft Column
                new ColumnDefinition("signatureleft", DataType.INTEGER) 
                {
                    Property = "_signatureleft",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region signaturebottom Column
                new ColumnDefinition("signaturebottom", DataType.INTEGER) 
                {
                    Property = "_signaturebottom",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region signatureright Column
                new ColumnDefinition("signatureright", DataType.INTEGER) 
                {
                    Property = "_signatureright",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region itempagenum Column
                new ColumnDefinition("itempagenum", DataType.INTEGER) 
                {
                    Property = "_itempagenum",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion

                #region regionunits Column
                new ColumnDefinition("regionunits", DataType.INTEGER) 
                {
                    Property = "_regionunits",
                    IsPrimary = false, 
                    IsIdentity = false,
                    MaxNumKey = 0,
                },
                #endregion
            };

            // signaturelocationimg1 covers columns[0], sigimglocationnum, and is unique.
            // signaturelocationimg2 covers columns[1], sigdefnum, without uniqueness, so many
            // location rows can share one sigdefnum.
            IndexDefinition[] indices =
            {
                new IndexDefinition("signaturelocationimg1", new ColumnDefinition[] { columns[0] }, DbSpace.DOCIMG) 
                {
                    IsUnique = true,
                },

                new IndexDefinition("signaturelocationimg2", new ColumnDefinition[] { columns[1] }, DbSpace.DOCIMG),
            };

            // Table name, columns, indexes, space and mapped type are handed over together as one
            // layout.
            return new TableDefinition("signaturelocationimg", columns, indices, DbSpace.DOCIMG, typeof(signaturelocationimg), "dranerel");
        }
    }
}
