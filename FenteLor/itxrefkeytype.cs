/*
 * Maps one row of the itxrefkeytype table onto a record object with 17 long fields and 2 string
 * fields. On first use of the type, the static initializer calls initTableDef to build one shared
 * TableDefinition. The nested Columns class then creates a typed column object from that
 * definition for each name in ColumnNames. Property setters report changes through
 * setFieldIfDifferent using those column names, and InitializeColumns binds every backing field by
 * reference to its column so the base class can load and save it. The row key is keytypenum,
 * xrefitemtypenum and itemtypenum, and the caller must supply all three because SetMaxnumKey is
 * empty.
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
	/// ItxRefKeyType data schema.
	/// </summary>
	[System.Serializable]
	public sealed class itxrefkeytype : Meldanix.Data.DataObject
	{
        #region Fields -

        /// <summary>
        /// Defaults differ by type. Numeric fields start at 0, and the two string fields start at
        /// the shared default string instead of null.
        /// </summary>
        private long _keytypenum;
        /// <summary>
        /// With _keytypenum above and _itemtypenum below, this is one of the three key fields.
        /// Nothing in this class fills them, so they stay 0 until a caller assigns them through the
        /// properties or a load writes them through the mapping.
        /// </summary>
        private long _xrefitemtypenum;
        private long _itemtypenum;
        /// <summary>
        /// An ordinary integer column. It is not part of the primary key and no index covers it, so
        /// duplicates across rows are not prevented here.
        /// </summary>
        private long _keysetnum;
        /// <summary>
        /// Held as one long value. This class never splits it into separate bits, so any packing or
        /// unpacking is left to the callers.
        /// </summary>
        private long _keytypesetflags;
        private long _dblclkflag;
        private long _onespace;
        private long _allowed;
        /// <summary>
        /// Sized 2 in initTableDef. The field starts with the shared default string, so reading
        /// stripp on a new record does not give null unless null is assigned.
        /// </summary>
        private string _stripp = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Stored as a plain integer with no range check, like the other flag-style fields in this
        /// class.
        /// </summary>
        private long _xreftypeflag;
        private long _xrefleft;
        private long _xrefright;
        private long _xreftop;
        private long _xrefbottom;
        /// <summary>
        /// An integer column with no constraint here. The class does not limit it to particular
        /// values.
        /// </summary>
        private long _itemorfolder;
        private long _dateformat;
        private long _dateseparator;
        private long _externaldataflag;
        /// <summary>
        /// Sized 250 in initTableDef. Like _stripp, it starts at the shared default string so that
        /// a fresh record never carries a null here.
        /// </summary>
        private string _externaldataform = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion
        #region Methods +

        /// <summary>
        /// All instances share this single definition, so it must be treated as read-only.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            // Never null once an instance exists. The static initializer has already run by then,
            // and if initTableDef throws, the type fails to initialize and no instance can be
            // created.
            return _tableDef;
        }

        #endregion
        #region Properties +

        /// <summary>
        /// One of three key columns, with xrefitemtypenum and itemtypenum. Together they must be
        /// unique, and index itxrefkeytype1 enforces the same set in reverse order.
        /// </summary>
        public long keytypenum
        {
            get
            {
                // Getters read the backing field directly. Only writes go through the base class.
                return this._keytypenum;
            }
            set
            {
                // setFieldIfDifferent receives the column name, so edits are tracked per column.
                // Writing the field directly skips that tracking.
                base.setFieldIfDifferent( ref this._keytypenum, value, Columns.KEYTYPENUM.Name );
            }
        }

        /// <summary>
        /// The second key column. Changing it on a loaded record makes the record refer to a
        /// different key combination, and index itxrefkeytype1 also lists it.
        /// </summary>
        public long xrefitemtypenum
        {
            get
            {
                return this._xrefitemtypenum;
            }
            set
            {
                // Reading Columns.XREFITEMTYPENUM here is the first touch of the Columns class if
                // nothing else has used it, so all 19 column objects and All are created at that
                // moment.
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
                // Third key column and the first column of index itxrefkeytype1, so a value set
                // here decides where the row sorts in that index.
                base.setFieldIfDifferent( ref this._itemtypenum, value, Columns.ITEMTYPENUM.Name );
            }
        }

        public long keysetnum
        {
            get
            {
                return this._keysetnum;
            }
            set
            {
                base.setFieldIfDifferent( ref this._keysetnum, value, Columns.KEYSETNUM.Name );
            }
        }

        public long keytypesetflags
        {
            get
            {
                return this._keytypesetflags;
            }
            set
            {
                // The whole long value is replaced. To change part of the flags, a caller must
                // read the current value, adjust it and assign the result back.
                base.setFieldIfDifferent( ref this._keytypesetflags, value, Columns.KEYTYPESETFLAGS.Name );
            }
        }

        public long dblclkflag
        {
            get
            {
                return this._dblclkflag;
            }
            set
            {
                base.setFieldIfDifferent( ref this._dblclkflag, value, Columns.DBLCLKFLAG.Name );
            }
        }

        public long onespace
        {
            get
            {
                return this._onespace;
            }
            set
            {
                base.setFieldIfDifferent( ref this._onespace, value, Columns.ONESPACE.Name );
            }
        }

        public long allowed
        {
            get
            {
                return this._allowed;
            }
            set
            {
                // Accepts any long value. No set of allowed values is enforced in this class.
                base.setFieldIfDifferent( ref this._allowed, value, Columns.ALLOWED.Name );
            }
        }

        /// <summary>
        /// Backed by a variable-length column sized 2. Values longer than that are not checked
        /// here.
        /// </summary>
        public string stripp
        {
            get
            {
                return this._stripp;
            }
            set
            {
                base.setFieldIfDifferent( ref this._stripp, value, Columns.STRIPP.Name );
            }
        }

        public long xreftypeflag
        {
            get
            {
                return this._xreftypeflag;
            }
            set
            {
                // Passes the column name taken from the Columns object rather than the ColumnNames
                // constant. Both resolve to "xreftypeflag", because the column was created from
                // that constant.
                base.setFieldIfDifferent( ref this._xreftypeflag, value, Columns.XREFTYPEFLAG.Name );
            }
        }

        /// <summary>
        /// xrefleft, xrefright, xreftop and xrefbottom are four separate integer columns. This
        /// class does not check any ordering between them, such as left not exceeding right.
        /// </summary>
        public long xrefleft
        {
            get
            {
                return this._xrefleft;
            }
            set
            {
                // Each of the four bound setters changes only its own column. Moving a rectangle
                // means setting up to four properties, each tracked separately.
                base.setFieldIfDifferent( ref this._xrefleft, value, Columns.XREFLEFT.Name );
            }
        }

        public long xrefright
        {
            get
            {
                return this._xrefright;
            }
            set
            {
                base.setFieldIfDifferent( ref this._xrefright, value, Columns.XREFRIGHT.Name );
            }
        }

        public long xreftop
        {
            get
            {
                return this._xreftop;
            }
            set
            {
                base.setFieldIfDifferent( ref this._xreftop, value, Columns.XREFTOP.Name );
            }
        }

        public long xrefbottom
        {
            get
            {
                return this._xrefbottom;
            }
            set
            {
                base.setFieldIfDifferent( ref this._xrefbottom, value, Columns.XREFBOTTOM.Name );
            }
        }

        public long itemorfolder
        {
            get
            {
                return this._itemorfolder;
            }
            set
            {
                // Same pattern as the other integer setters: the new value and the column name go
                // to the base class.
                base.setFieldIfDifferent( ref this._itemorfolder, value, Columns.ITEMORFOLDER.Name );
            }
        }

        /// <summary>
        /// dateformat and dateseparator are stored as integers, not as format text or a separator
        /// character. This class does not interpret them.
        /// </summary>
        public long dateformat
        {
            get
            {
                return this._dateformat;
            }
            set
            {
                base.setFieldIfDifferent( ref this._dateformat, value, Columns.DATEFORMAT.Name );
            }
        }

        public long dateseparator
        {
            get
            {
                return this._dateseparator;
            }
            set
            {
                base.setFieldIfDifferent( ref this._dateseparator, value, Columns.DATESEPARATOR.Name );
            }
        }

        public long externaldataflag
        {
            get
            {
                return this._externaldataflag;
            }
            set
            {
                // Independent of externaldataform. The class does not require a form value when
                // this flag is set, or the other way round.
                base.setFieldIfDifferent( ref this._externaldataflag, value, Columns.EXTERNALDATAFLAG.Name );
            }
        }

        /// <summary>
        /// Variable-length column of at most 250 characters. Starts at the shared default string
        /// rather than null.
        /// </summary>
        public string externaldataform
        {
            get
            {
                return this._externaldataform;
            }
            set
            {
                base.setFieldIfDifferent( ref this._externaldataform, value, Columns.EXTERNALDATAFORM.Name );
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance. Being static, it is also outside binary
        /// serialization of a record.
        /// </summary>
        private static string _tableName = null;
        /// <summary>
        /// Derived from the class name, which must stay equal to "itxrefkeytype" as given to
        /// TableDefinition. Repeated initialization on a race yields the same string.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Once it has been set, the value is never reset to null, so later reads skip the
                // reflection call.
                if (_tableName == null)
                {
                    // Type.Name leaves out the namespace, so FenteLor.itxrefkeytype gives
                    // "itxrefkeytype". That is the same literal passed to TableDefinition.
                    _tableName = typeof(FenteLor.itxrefkeytype).Name;
                }
                return _tableName;
            }
        }

        #endregion
        #region Column Information +

        /// <summary>
        /// The column objects are created from _tableDef. Touching this class first runs the outer
        /// static initializer, so the definition is ready.
        /// </summary>
        public static class Columns
		{
            /// <summary>
            /// Static field initializers run in textual order. The 19 columns are created first,
            /// and All, which lists them, comes last. If All were moved above them, it would
            /// capture null entries.
            /// </summary>
            public readonly static IntegerColumn KEYTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.KEYTYPENUM, _tableDef );
            public readonly static IntegerColumn XREFITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.XREFITEMTYPENUM, _tableDef );
            public readonly static IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.ITEMTYPENUM, _tableDef );
            public readonly static IntegerColumn KEYSETNUM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.KEYSETNUM, _tableDef );
            public readonly static IntegerColumn KEYTYPESETFLAGS = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.KEYTYPESETFLAGS, _tableDef );
            public readonly static IntegerColumn DBLCLKFLAG = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.DBLCLKFLAG, _tableDef );
            public readonly static IntegerColumn ONESPACE = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.ONESPACE, _tableDef );
            public readonly static IntegerColumn ALLOWED = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.ALLOWED, _tableDef );
            /// <summary>
            /// STRIPP and EXTERNALDATAFORM are the two CharColumn entries. They match the two
            /// string definitions in initTableDef, while every other entry is an IntegerColumn.
            /// </summary>
            public readonly static CharColumn STRIPP = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.STRIPP, _tableDef );
            public readonly static IntegerColumn XREFTYPEFLAG = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.XREFTYPEFLAG, _tableDef );
            public readonly static IntegerColumn XREFLEFT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.XREFLEFT, _tableDef );
            public readonly static IntegerColumn XREFRIGHT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.XREFRIGHT, _tableDef );
            public readonly static IntegerColumn XREFTOP = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.XREFTOP, _tableDef );
            public readonly static IntegerColumn XREFBOTTOM = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.XREFBOTTOM, _tableDef );
            public readonly static IntegerColumn ITEMORFOLDER = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.ITEMORFOLDER, _tableDef );
            public readonly static IntegerColumn DATEFORMAT = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.DATEFORMAT, _tableDef );
            public readonly static IntegerColumn DATESEPARATOR = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.DATESEPARATOR, _tableDef );
            public readonly static IntegerColumn EXTERNALDATAFLAG = DatabaseColumn.Create<Meldanix.Data.IntegerColumn>( ColumnNames.EXTERNALDATAFLAG, _tableDef );
            /// <summary>
            /// The last column in declaration order, matching its position as the final entry in
            /// the ColumnDefinition array.
            /// </summary>
            public readonly static CharColumn EXTERNALDATAFORM = DatabaseColumn.Create<Meldanix.Data.CharColumn>( ColumnNames.EXTERNALDATAFORM, _tableDef );
            /// <summary>
            /// All must contain each of the 19 columns. A column missing here drops out of any
            /// operation that uses the full set.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
                KEYTYPENUM,
                XREFITEMTYPENUM,
                ITEMTYPENUM,
                KEYSETNUM,
                KEYTYPESETFLAGS,
                DBLCLKFLAG,
                ONESPACE,
                ALLOWED,
                STRIPP,
                XREFTYPEFLAG,
                XREFLEFT,
                XREFRIGHT,
                XREFTOP,
                XREFBOTTOM,
                ITEMORFOLDER,
                DATEFORMAT,
                DATESEPARATOR,
                EXTERNALDATAFLAG,
                EXTERNALDATAFORM
            } );
		}

        /// <summary>
        /// These names must match the names given to ColumnDefinition in initTableDef. The columns
        /// are looked up in the definition by these strings.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are const fields, so their values are copied into any code compiled against
            /// them. Renaming a value requires rebuilding that code as well.
            /// </summary>
            public const string KEYTYPENUM = "keytypenum";
            public const string XREFITEMTYPENUM = "xrefitemtypenum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYSETNUM = "keysetnum";
            public const string KEYTYPESETFLAGS = "keytypesetflags";
            public const string DBLCLKFLAG = "dblclkflag";
            public const string ONESPACE = "onespace";
            public const string ALLOWED = "allowed";
            public const string STRIPP = "stripp";
            public const string XREFTYPEFLAG = "xreftypeflag";
            public const string XREFLEFT = "xrefleft";
            public const string XREFRIGHT = "xrefright";
            public const string XREFTOP = "xreftop";
            public const string XREFBOTTOM = "xrefbottom";
            public const string ITEMORFOLDER = "itemorfolder";
            public const string DATEFORMAT = "dateformat";
            public const string DATESEPARATOR = "dateseparator";
            public const string EXTERNALDATAFLAG = "externaldataflag";
            public const string EXTERNALDATAFORM = "externaldataform";
        }
        #endregion
        #region Column Mapping +

        /// <summary>
        /// There is one MapColumn per backing field. Adding a column requires a field, a property,
        /// a Columns entry, a name, a definition and a line here.
        /// </summary>
        protected override void InitializeColumns (DatabaseColumnBuilder builder)
        {
            // The lambda captures this. Whenever the mapper runs it, the ref arguments point at
            // this instance's own fields, so each record maps only its own data.
            builder.SetMapAction(objectMapper =>
            {
                // Each call pairs a field with the column of the same name. Pairing a field with
                // the wrong column would load that column's value into it and save it back under
                // that column.
                objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref this._xrefitemtypenum, Columns.XREFITEMTYPENUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._keysetnum, Columns.KEYSETNUM);
                objectMapper.MapColumn(ref this._keytypesetflags, Columns.KEYTYPESETFLAGS);
                objectMapper.MapColumn(ref this._dblclkflag, Columns.DBLCLKFLAG);
                objectMapper.MapColumn(ref this._onespace, Columns.ONESPACE);
                objectMapper.MapColumn(ref this._allowed, Columns.ALLOWED);
                // One of the two string fields. It is bound to the CharColumn STRIPP, which is
                // sized 2 in the definition.
                objectMapper.MapColumn(ref this._stripp, Columns.STRIPP);
                objectMapper.MapColumn(ref this._xreftypeflag, Columns.XREFTYPEFLAG);
                objectMapper.MapColumn(ref this._xrefleft, Columns.XREFLEFT);
                objectMapper.MapColumn(ref this._xrefright, Columns.XREFRIGHT);
                objectMapper.MapColumn(ref this._xreftop, Columns.XREFTOP);
                objectMapper.MapColumn(ref this._xrefbottom, Columns.XREFBOTTOM);
                objectMapper.MapColumn(ref this._itemorfolder, Columns.ITEMORFOLDER);
                objectMapper.MapColumn(ref this._dateformat, Columns.DATEFORMAT);
                objectMapper.MapColumn(ref this._dateseparator, Columns.DATESEPARATOR);
                objectMapper.MapColumn(ref this._externaldataflag, Columns.EXTERNALDATAFLAG);
                // The final mapping line. A column added to the definition without a matching line
                // here would not be read into the record or written from it.
                objectMapper.MapColumn(ref this._externaldataform, Columns.EXTERNALDATAFORM);
            });
        }

        #endregion
        #region Database Definition +

        /// <summary>
        /// Not serialized. A deserialized record reaches the shared static definition through
        /// GetTableDefinition.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Internal and static. Each call builds a new TableDefinition with new ColumnDefinition
        /// objects, separate from the shared _tableDef that GetTableDefinition returns.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Only the first three entries are primary, and all are caller-supplied since none is
            // identity or maxnum. The index below refers to entries 0 to 2 by position, so they
            // must stay first and in this order.
            ColumnDefinition[] columns = {
                new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.AU4)
                {
                    // Property names the private backing field, not the public property. For
                    // example it is "_keytypenum", not "keytypenum", and it must follow any rename
                    // of that field.
                    Property = "_keytypenum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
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
                new Meldanix.Data.ColumnDefinition("keysetnum", Meldanix.Data.DataType.AU4)
                {
                    Property = "_keysetnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("keytypesetflags", Meldanix.Data.DataType.AU4)
                {
                    Property = "_keytypesetflags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("dblclkflag", Meldanix.Data.DataType.AU4)
                {
                    Property = "_dblclkflag",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("onespace", Meldanix.Data.DataType.AU4)
                {
                    Property = "_onespace",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("allowed", Meldanix.Data.DataType.AU4)
                {
                    Property = "_allowed",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("stripp", Meldanix.Data.DataType.StringFixedLength, 2) {
                    Property = "_stripp",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("xreftypeflag", Meldanix.Data.DataType.AU4)
                {
                    Property = "_xreftypeflag",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("xrefleft", Meldanix.Data.DataType.AU4)
                {
                    Property = "_xrefleft",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("xrefright", Meldanix.Data.DataType.AU4)
                {
                    Property = "_xrefright",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("xreftop", Meldanix.Data.DataType.AU4)
                {
                    Property = "_xreftop",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("xrefbottom", Meldanix.Data.DataType.AU4)
                {
                    Property = "_xrefbottom",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("itemorfolder", Meldanix.Data.DataType.AU4)
                {
                    Property = "_itemorfolder",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("dateformat", Meldanix.Data.DataType.AU4)
                {
                    Property = "_dateformat",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("dateseparator", Meldanix.Data.DataType.AU4)
                {
                    Property = "_dateseparator",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("externaldataflag", Meldanix.Data.DataType.AU4)
                {
                    Property = "_externaldataflag",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                },
                new Meldanix.Data.ColumnDefinition("externaldataform", Meldanix.Data.DataType.StringFixedLength, 250) {
                    Property = "_externaldataform",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0
                }
            };
            // Unique index on (itemtypenum, xrefitemtypenum, keytypenum). It covers the same
            // columns as the primary key, ordered so that lookups by itemtypenum alone can use it.
            Meldanix.Data.IndexDefinition[] indexes = {
                new Meldanix.Data.IndexDefinition("itxrefkeytype1", new ColumnDefinition[]{
                    columns[2],
                    columns[1],
                    columns[0]
                }, Meldanix.Data.DbSpace.DbOne ) { IsUnique = true }
            };
            // The table and its one index both use DbSpace.DbOne. The typeof argument ties this
            // definition back to the class whose fields the Property strings name.
            return new Meldanix.Data.TableDefinition(
                "itxrefkeytype",
                columns,
                indexes,
                Meldanix.Data.DbSpace.DbOne,
                typeof(FenteLor.itxrefkeytype),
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
        /// False selects the standard key path. The empty SetMaxnumKey leaves all key values to the
        /// caller.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // A constant. Every instance gives the same answer, whatever the values of its key
                // fields.
                return false;
            }
        }

        #endregion
    }
}
