/*
 * Maps a row of the faxconfig table onto a DataObject: a long faxtype, eleven strings in VarChar
 * columns of 14 to 60 characters, and a long flags value. initTableDef builds the schema once into
 * the static _tableDef. The nested Columns class derives one typed column object per column from
 * it, and InitializeColumns gives the base class a delegate that binds each backing field to its
 * column. Every setter passes its field by ref, with the column name, to setFieldIfDifferent. No
 * column is marked primary or identity, and no index is declared, so the definition holds no key
 * at all.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable]
    public sealed class faxconfig : DataObject
    {
        /// <summary>
        /// Built when the type is initialized. Columns reads this field, so the schema exists
        /// before any column object is made from it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the one shared static definition, so no object builds its own
            // schema.
            return _tableDef;
        }
        #region Schema

        private long _faxtype;
        /// <summary>
        /// Each of the eleven string fields starts from the shared default string constant and
        /// keeps it until a setter or the mapper replaces it.
        /// </summary>
        private String _faxserveraddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private String _faxusername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private String _faxpassword = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private String _fcsname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private String _defaultsendname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private String _defaultfaxnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private String _defaultvoicenum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private String _defaultoperatenum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private String _defaultgeneralnum = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private String _billcode1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private String _billcode2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;

        /// <summary>
        /// faxtype is a long with no range checked in this class; any value goes straight to the
        /// base helper.
        /// </summary>
        public long faxtype
        {
            get
            {
                return _faxtype;
            }
            set
            {
                // Passing the field by ref lets the base helper write it. The name string is
                // repeated by hand and must equal ColumnNames.FAXTYPE.
                setFieldIfDifferent(ref _faxtype, value, "faxtype");
            }
        }

        public String faxserveraddress
        {
            get
            {
                return _faxserveraddress;
            }
            set
            {
                // No length check here: the column holds 60 characters, and a 61-character address
                // still reaches the base helper as given.
                setFieldIfDifferent(ref _faxserveraddress, value, "faxserveraddress");
            }
        }

        public String faxusername
        {
            get
            {
                return _faxusername;
            }
            set
            {
                // The faxusername column holds 22 characters, yet a 30-character name passes this
                // setter unchanged.
                setFieldIfDifferent(ref _faxusername, value, "faxusername");
            }
        }

        public String faxpassword
        {
            get
            {
                return _faxpassword;
            }
            set
            {
                // The column holds 30 characters. The value is stored in the field as given, with
                // no change made by this class.
                setFieldIfDifferent(ref _faxpassword, value, "faxpassword");
            }
        }

        public String fcsname
        {
            get
            {
                return _fcsname;
            }
            set
            {
                // At 14 characters, fcsname is the shortest column, so it is the first to be
                // exceeded by long input.
                setFieldIfDifferent(ref _fcsname, value, "fcsname");
            }
        }

        public String defaultsendname
        {
            get
            {
                return _defaultsendname;
            }
            set
            {
                // Shares the 60-character limit of faxserveraddress.
                setFieldIfDifferent(ref _defaultsendname, value, "defaultsendname");
            }
        }

        public String defaultfaxnum
        {
            get
            {
                return _defaultfaxnum;
            }
            set
            {
                // The four default number columns each hold 32 characters of text. Numbers are
                // kept as strings, so leading zeros and punctuation stay as entered.
                setFieldIfDifferent(ref _defaultfaxnum, value, "defaultfaxnum");
            }
        }

        public String defaultvoicenum
        {
            get
            {
                return _defaultvoicenum;
            }
            set
            {
                setFieldIfDifferent(ref _defaultvoicenum, value, "defaultvoicenum");
            }
        }

        public String defaultoperatenum
        {
            get
            {
                return _defaultoperatenum;
            }
            set
            {
                setFieldIfDifferent(ref _defaultoperatenum, value, "defaultoperatenum");
            }
        }

        public String defaultgeneralnum
        {
            get
            {
                return _defaultgeneralnum;
            }
            set
            {
                setFieldIfDifferent(ref _defaultgeneralnum, value, "defaultgeneralnum");
            }
        }

        public String billcode1
        {
            get
            {
                return _billcode1;
            }
            set
            {
                // billcode1 and billcode2 each hold 16 characters.
                setFieldIfDifferent(ref _billcode1, value, "billcode1");
            }
        }

        public String billcode2
        {
            get
            {
                return _billcode2;
            }
            set
            {
                setFieldIfDifferent(ref _billcode2, value, "billcode2");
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
                // flags is a plain long. This class gives its bits no meaning and checks no range.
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
                    // Taken from the class name, which matches the literal "faxconfig" in
                    // initTableDef only while the class keeps that name.
                    _tableName = typeof(faxconfig).Name;
                }
                return _tableName;
            }
        }

        #endregion

        #region InitializeColumns

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The delegate reads instance fields, so it captures this object. Its thirteen
            // MapColumn calls follow the column definition order.
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref _faxtype, Columns.FAXTYPE);
                objectMapper.MapColumn(ref _faxserveraddress, Columns.FAXSERVERADDRESS);
                objectMapper.MapColumn(ref _faxusername, Columns.FAXUSERNAME);
                objectMapper.MapColumn(ref _faxpassword, Columns.FAXPASSWORD);
                objectMapper.MapColumn(ref _fcsname, Columns.FCSNAME);
                objectMapper.MapColumn(ref _defaultsendname, Columns.DEFAULTSENDNAME);
                objectMapper.MapColumn(ref _defaultfaxnum, Columns.DEFAULTFAXNUM);
                objectMapper.MapColumn(ref _defaultvoicenum, Columns.DEFAULTVOICENUM);
                objectMapper.MapColumn(ref _defaultoperatenum, Columns.DEFAULTOPERATENUM);
                objectMapper.MapColumn(ref _defaultgeneralnum, Columns.DEFAULTGENERALNUM);
                objectMapper.MapColumn(ref _billcode1, Columns.BILLCODE1);
                objectMapper.MapColumn(ref _billcode2, Columns.BILLCODE2);
                // Thirteen fields, thirteen definitions and thirteen Columns entries line up one
                // to one, matched only by name and order.
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        #endregion

        #region TableDef

        internal static TableDefinition initTableDef()
        {
            // String lengths run 60, 22, 30, 14, 60, 32, 32, 32, 32, 16 and 16 in array order.
            // Every column has IsPrimary and IsIdentity false and MaxNumKey 0, and Property holds
            // each backing field's name as text.
            ColumnDefinition[] columns = { 
                new ColumnDefinition("faxtype", DataType.Integer)
{ Property="_faxtype",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("faxserveraddress", DataType.VarChar, 60)
{ Property="_faxserveraddress",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("faxusername", DataType.VarChar, 22)
{ Property="_faxusername",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("faxpassword", DataType.VarChar, 30)
{ Property="_faxpassword",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("fcsname", DataType.VarChar, 14)
{ Property="_fcsname",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("defaultsendname", DataType.VarChar, 60)
{ Property="_defaultsendname",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("defaultfaxnum", DataType.VarChar, 32)
{ Property="_defaultfaxnum",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("defaultvoicenum", DataType.VarChar, 32)
{ Property="_defaultvoicenum",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("defaultoperatenum", DataType.VarChar, 32)
{ Property="_defaultoperatenum",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("defaultgeneralnum", DataType.VarChar, 32)
{ Property="_defaultgeneralnum",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("billcode1", DataType.VarChar, 16)
{ Property="_billcode1",
IsPrimary = false,
IsIdentity = false,
MaxNumKey = 0
}
,
                new ColumnDefinition("billcode2", DataType.VarChar, 16)
{ Property="_billcode2",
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

            // Empty: the table is declared with no index, and it has no primary column either.
            IndexDefinition[] indexes = {
               };

            return new TableDefinition("faxconfig",
                columns,
                indexes,
                DbSpace.Data,
                typeof(faxconfig),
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
                // A constant false. The definition has no primary or identity column, and every
                // MaxNumKey is 0.
                return false;
            }
        }

        #endregion

        #region Columns Nested Type

        /// <summary>
        /// One static column object per table column, each built by name from _tableDef: CharColumn
        /// for the VarChar columns, and IntegerColumn for faxtype and flags.
        /// </summary>
        public static class Columns
        {
		    /// <summary>
            /// faxtype
            /// </summary>
            public static readonly IntegerColumn FAXTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FAXTYPE, _tableDef);

            /// <summary>
            /// faxserveraddress
            /// </summary>
            public static readonly CharColumn FAXSERVERADDRESS = DatabaseColumn.Create<CharColumn>(ColumnNames.FAXSERVERADDRESS, _tableDef);

            /// <summary>
            /// faxusername
            /// </summary>
            public static readonly CharColumn FAXUSERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.FAXUSERNAME, _tableDef);

            /// <summary>
            /// faxpassword
            /// </summary>
            public static readonly CharColumn FAXPASSWORD = DatabaseColumn.Create<CharColumn>(ColumnNames.FAXPASSWORD, _tableDef);

            /// <summary>
            /// fcsname
            /// </summary>
            public static readonly CharColumn FCSNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.FCSNAME, _tableDef);

            /// <summary>
            /// defaultsendname
            /// </summary>
            public static readonly CharColumn DEFAULTSENDNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.DEFAULTSENDNAME, _tableDef);

            /// <summary>
            /// defaultfaxnum
            /// </summary>
            public static readonly CharColumn DEFAULTFAXNUM = DatabaseColumn.Create<CharColumn>(ColumnNames.DEFAULTFAXNUM, _tableDef);

            /// <summary>
            /// defaultvoicenum
            /// </summary>
            public static readonly CharColumn DEFAULTVOICENUM = DatabaseColumn.Create<CharColumn>(ColumnNames.DEFAULTVOICENUM, _tableDef);

            /// <summary>
            /// defaultoperatenum
            /// </summary>
            public static readonly CharColumn DEFAULTOPERATENUM = DatabaseColumn.Create<CharColumn>(ColumnNames.DEFAULTOPERATENUM, _tableDef);

            /// <summary>
            /// defaultgeneralnum
            /// </summary>
            public static readonly CharColumn DEFAULTGENERALNUM = DatabaseColumn.Create<CharColumn>(ColumnNames.DEFAULTGENERALNUM, _tableDef);

            /// <summary>
            /// billcode1
            /// </summary>
            public static readonly CharColumn BILLCODE1 = DatabaseColumn.Create<CharColumn>(ColumnNames.BILLCODE1, _tableDef);

            /// <summary>
            /// billcode2
            /// </summary>
            public static readonly CharColumn BILLCODE2 = DatabaseColumn.Create<CharColumn>(ColumnNames.BILLCODE2, _tableDef);

            /// <summary>
            /// flags
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// All lists the thirteen columns in definition order, from faxtype first to flags
            /// last.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { FAXTYPE, FAXSERVERADDRESS, FAXUSERNAME, FAXPASSWORD, FCSNAME, DEFAULTSENDNAME, DEFAULTFAXNUM, DEFAULTVOICENUM, DEFAULTOPERATENUM, DEFAULTGENERALNUM, BILLCODE1, BILLCODE2, FLAGS });
        }

        #endregion

        #region ColumnNames Nested Type

        public static class ColumnNames
        {
		    /// <summary>
		    /// These names match the literals in the column definitions and setters. They are
		    /// linked only by equal text, so a rename must change every copy.
		    /// </summary>
		    public const string FAXTYPE = "faxtype";
			public const string FAXSERVERADDRESS = "faxserveraddress";
			public const string FAXUSERNAME = "faxusername";
			public const string FAXPASSWORD = "faxpassword";
			public const string FCSNAME = "fcsname";
			public const string DEFAULTSENDNAME = "defaultsendname";
			public const string DEFAULTFAXNUM = "defaultfaxnum";
			public const string DEFAULTVOICENUM = "defaultvoicenum";
			public const string DEFAULTOPERATENUM = "defaultoperatenum";
			public const string DEFAULTGENERALNUM = "defaultgeneralnum";
			public const string BILLCODE1 = "billcode1";
			public const string BILLCODE2 = "billcode2";
			public const string FLAGS = "flags";
        }

        #endregion


    }

}
