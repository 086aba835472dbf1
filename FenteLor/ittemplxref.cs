/*
 * Maps rows of the ittemplxref table onto an object. Nine private fields, exposed through
 * properties, are tied to nine column descriptors and to a table definition that is built once
 * during static initialization. Property setters route each change to the base DataObject through
 * setFieldIfDifferent, keyed by column name. InitializeColumns instead registers a mapper that
 * reads and writes the private fields directly by reference. The nested Columns class builds its
 * descriptors from _tableDef, so the definition must exist before Columns is first touched. The
 * fields, Columns, ColumnNames, the mapping lambda and the column definitions all list the same
 * columns in the same order.
 */
using System;
using System.Data.SqlTypes;
using System.Xml.Serialization;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
	/// <summary>
	/// ItTempLXRef data schema.
	/// </summary>
	[System.Serializable]
	public sealed class ittemplxref : Meldanix.Data.DataObject
	{
        #region Fields -

        /// <summary>
        /// The first three fields (xrefitemtypenum, itemtypenum, keytypenum) are the parts of the
        /// composite primary key declared in initTableDef; the remaining long fields are ordinary
        /// AU4 columns.
        /// </summary>
        private long _xrefitemtypenum;
        private long _itemtypenum;
        private long _keytypenum;
        private long _line;
        private long _columnnum;
        private long _height;
        private long _width;
        private long _idkeyflag;
        /// <summary>
        /// Starts from a shared default string constant rather than null, so a new instance carries
        /// that value until it is assigned; the column it maps to is fixed-length with 61
        /// characters.
        /// </summary>
        private string _idstr = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion
        #region Methods +

        /// <summary>
        /// Returns the single static definition shared by every instance of this type, built when
        /// the type is initialized.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion
        #region Properties +

        /// <summary>
        /// Like every property below, the getter returns the backing field and the setter hands the
        /// field by reference, the new value and the column's Name from Columns to
        /// setFieldIfDifferent on the base class, so edits made through properties are routed
        /// through the base object instead of being assigned directly here.
        /// </summary>
        public long xrefitemtypenum
        {
            get
            {
                return this._xrefitemtypenum;
            }
            set
            {
                base.setFieldIfDifferent( ref this._xrefitemtypenum, value, Columns.XREFITEMTYPENUM.Name );
            }
        }

        public long itemtypenum
        {
            get
            {
                return this._itemtypenum;
            }
            set
            {
                base.setFieldIfDifferent( ref this._itemtypenum, value, Columns.ITEMTYPENUM.Name );
            }
        }

        public long keytypenum
        {
            get
            {
                return this._keytypenum;
            }
            set
            {
                base.setFieldIfDifferent( ref this._keytypenum, value, Columns.KEYTYPENUM.Name );
            }
        }

        public long line
        {
            get
            {
                return this._line;
            }
            set
            {
                base.setFieldIfDifferent( ref this._line, value, Columns.LINE.Name );
            }
        }

        public long columnnum
        {
            get
            {
                return this._columnnum;
            }
            set
            {
                base.setFieldIfDifferent( ref this._columnnum, value, Columns.COLUMNNUM.Name );
            }
        }

        public long height
        {
            get
            {
                return this._height;
            }
            set
            {
                base.setFieldIfDifferent( ref this._height, value, Columns.HEIGHT.Name );
            }
        }

        public long width
        {
            get
            {
                return this._width;
            }
            set
            {
                base.setFieldIfDifferent( ref this._width, value, Columns.WIDTH.Name );
            }
        }

        public long idkeyflag
        {
            get
            {
                return this._idkeyflag;
            }
            set
            {
                base.setFieldIfDifferent( ref this._idkeyflag, value, Columns.IDKEYFLAG.Name );
            }
        }

        /// <summary>
        /// Follows the same setter pattern for the fixed-length string column; the value is passed
        /// on as given, and its length is governed by the 61-character column definition.
        /// </summary>
        public string idstr
        {
            get
            {
                return this._idstr;
            }
            set
            {
                base.setFieldIfDifferent( ref this._idstr, value, Columns.IDSTR.Name );
            }
        }

        private static string _tableName = null;
        /// <summary>
        /// Cached on first read from the class name, which is "ittemplxref", the same string
        /// initTableDef passes as the table name; renaming the class would change this value but
        /// not the table definition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(FenteLor.ittemplxref).Name;
                }
                return _tableName;
            }
        }

        #endregion
        #region Column Information +

        /// <summary>
        /// Each descriptor is created from _tableDef inside this nested class's own static
        /// initializers; reading _tableDef there first triggers the outer type's initialization, so
        /// the definition is already built when they run.
        /// </summary>
        public static class Columns
		{
            public readonly static IntegerColumn XREFITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.XREFITEMTYPENUM, _tableDef );
            public readonly static IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.ITEMTYPENUM, _tableDef );
            public readonly static IntegerColumn KEYTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.KEYTYPENUM, _tableDef );
            public readonly static IntegerColumn LINE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.LINE, _tableDef );
            public readonly static IntegerColumn COLUMNNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.COLUMNNUM, _tableDef );
            public readonly static IntegerColumn HEIGHT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.HEIGHT, _tableDef );
            public readonly static IntegerColumn WIDTH = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.WIDTH, _tableDef );
            public readonly static IntegerColumn IDKEYFLAG = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.IDKEYFLAG, _tableDef );
            public readonly static CharColumn IDSTR = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.IDSTR, _tableDef );
            /// <summary>
            /// Groups all nine descriptors, in declaration order, into one set for operations that
            /// cover every column.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
                XREFITEMTYPENUM,
                ITEMTYPENUM,
                KEYTYPENUM,
                LINE,
                COLUMNNUM,
                HEIGHT,
                WIDTH,
                IDKEYFLAG,
                IDSTR
            } );
		}

        /// <summary>
        /// Compile-time constants for the column names, so they can be used wherever a constant
        /// string is required; each one matches the name given to its ColumnDefinition in
        /// initTableDef.
        /// </summary>
        public static class ColumnNames
        {
            public const string XREFITEMTYPENUM = "xrefitemtypenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string LINE = "line";
            public const string COLUMNNUM = "columnnum";
            public const string HEIGHT = "height";
            public const string WIDTH = "width";
            public const string IDKEYFLAG = "idkeyflag";
            public const string IDSTR = "idstr";
        }
        #endregion
        #region Column Mapping +

        protected override void InitializeColumns (DatabaseColumnBuilder builder)
        {
            // The lambda captures this instance and gives the mapper references to the private
            // fields, so values the mapper loads land directly in the fields and bypass the
            // property setters and setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref this._xrefitemtypenum, Columns.XREFITEMTYPENUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._line, Columns.LINE);
                objectMapper.MapColumn(ref this._columnnum, Columns.COLUMNNUM);
                objectMapper.MapColumn(ref this._height, Columns.HEIGHT);
                objectMapper.MapColumn(ref this._width, Columns.WIDTH);
                objectMapper.MapColumn(ref this._idkeyflag, Columns.IDKEYFLAG);
                objectMapper.MapColumn(ref this._idstr, Columns.IDSTR);
            });
        }

        #endregion
        #region Database Definition +

        /// <summary>
        /// Initialization order matters here. initTableDef must not reference Columns, because
        /// Columns' initializers read _tableDef, and inside that initialization cycle they would
        /// see it still null.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Each AU4 column pairs with a long field. Property holds the backing-field name as a
            // string, so renaming a field also requires changing it here. Only the first three
            // definitions set IsPrimary, which gives the table a three-column key.
            ColumnDefinition[] columns = {
                new Meldanix.Data.ColumnDefinition("xrefitemtypenum", Meldanix.Data.DataType.AU4)
                {
                    Property = "_xrefitemtypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.AU4)
                {
                    Property = "_itemtypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.AU4)
                {
                    Property = "_keytypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("line", Meldanix.Data.DataType.AU4)
                {
                    Property = "_line",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("columnnum", Meldanix.Data.DataType.AU4)
                {
                    Property = "_columnnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("height", Meldanix.Data.DataType.AU4)
                {
                    Property = "_height",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("width", Meldanix.Data.DataType.AU4)
                {
                    Property = "_width",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("idkeyflag", Meldanix.Data.DataType.AU4)
                {
                    Property = "_idkeyflag",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("idstr", Meldanix.Data.DataType.StringFixedLength, 61) {
                    Property = "_idstr",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // No secondary indexes are declared for this table, so only the primary key columns
            // above constrain its rows.
            Meldanix.Data.IndexDefinition[] indexes = {
            };
            // Bundles the table name, columns, indexes, DbOne storage space, the mapped type and
            // the "dranerel" name into the definition that GetTableDefinition returns.
            return new Meldanix.Data.TableDefinition(
                "ittemplxref",
                columns,
                indexes,
                Meldanix.Data.DbSpace.DbOne,
                typeof(FenteLor.ittemplxref),
                "dranerel");
        }

        #endregion
        #region Events +


        #endregion
        #region Key +

        /// <summary>
        /// Non-legacy method for populating maxnum key.
        /// The supplied SetMaxNumKey(string dataSourceName) is recommended and can be used for getting a maxnum key.
        /// Every dranerelDatabase must define this method.
        /// </summary>
        /// <param name="dataSourceName">A data source name from which to retrieve the keys.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Always false for this type, independent of field values; SetMaxnumKey above is also
        /// empty, so this class itself produces no key value.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #endregion
    }
}
