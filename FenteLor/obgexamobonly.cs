/*
 * Maps one row of the obgexamobonly table onto an object: eighteen backing fields hold the column
 * values, and each public property returns its field directly and writes it through
 * setFieldIfDifferent with the column's name. The table definition is built once per type by the
 * static initializer calling initTableDef, and the Columns handles are then created against that
 * definition by name. Because of this, the name strings in initTableDef, Columns, ColumnNames, the
 * property setters and the map delegate must stay identical. InitializeColumns registers a
 * delegate that binds each field by reference to its column. Unlike the two exam-type tables
 * below, SetMaxnumKey generates no key, so examnum keeps whatever value the caller gives it.
 */
using Meldanix.Data;
using FenteLor.Common;
using System;

namespace FenteLor
{
    /// <summary>
    /// Data object for one row of the obgexamobonly table. examnum is its primary key, and a unique
    /// index in the DranerelKeys space backs that key.
    /// </summary>
    [Serializable()]
    public sealed class obgexamobonly : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Static and shared by every instance and by the nested Columns class. It is filled by
        /// initTableDef in the type's static initializer. Columns reads it in its own initializers,
        /// and initTableDef never touches Columns, so the definition exists before any handle is
        /// created from it.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Primary key value. It starts at 0, and since SetMaxnumKey below is empty, it stays 0
        /// unless a caller or the mapper writes it.
        /// </summary>
        private long _examnum;
        private long _numberoffetuses;
        private long _assignedega;
        /// <summary>
        /// String and DateTime fields are initialized to the shared values in Default, so a new
        /// object carries those values until a setter or the mapper replaces them. The long fields
        /// start at 0.
        /// </summary>
        private string _assignedtype = Default.ONBASE_DEFAULT_STRING;
        private long _egabylmp;
        private DateTime _conceptiondate = Default.ONBASE_DEFAULT_DATETIME;
        private long _egabydoc;
        private DateTime _estdeliverydate = Default.ONBASE_DEFAULT_DATETIME;
        private long _egabyedd;
        private long _pregnancynum;
        private long _pregnancystatus;
        private DateTime _pregnancytestdate = Default.ONBASE_DEFAULT_DATETIME;
        private long _pregnancytesttype;
        private long _betahcg;
        private long _flags;
        private long _assignedby;
        private long _otherega;
        private string _otheregatype = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Cache behind TableName. It has no initializer, so it stays null until TableName is first
        /// read.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Hands the base class the single static definition. Every instance returns the same
        /// object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Typed column handles. Each one is created from the same name string that initTableDef
        /// gives its ColumnDefinition, plus the shared _tableDef, so when adding or renaming a
        /// column the two spellings must match.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The handle type follows the declared DataType: IntegerColumn for Integer columns
            /// backed by long fields, CharColumn for CharVar columns backed by strings, and
            /// DateTimeColumn for DateTime columns backed by DateTime fields.
            /// </summary>
            public static readonly IntegerColumn EXAMNUM = DatabaseColumn.Create<IntegerColumn>("examnum", _tableDef);

            public static readonly IntegerColumn NUMBEROFFETUSES = DatabaseColumn.Create<IntegerColumn>("numberoffetuses", _tableDef);

            public static readonly IntegerColumn ASSIGNEDEGA = DatabaseColumn.Create<IntegerColumn>("assignedega", _tableDef);

            public static readonly CharColumn ASSIGNEDTYPE = DatabaseColumn.Create<CharColumn>("assignedtype", _tableDef);

            public static readonly IntegerColumn EGABYLMP = DatabaseColumn.Create<IntegerColumn>("egabylmp", _tableDef);

            public static readonly DateTimeColumn CONCEPTIONDATE = DatabaseColumn.Create<DateTimeColumn>("conceptiondate", _tableDef);

            public static readonly IntegerColumn EGABYDOC = DatabaseColumn.Create<IntegerColumn>("egabydoc", _tableDef);

            public static readonly DateTimeColumn ESTDELIVERYDATE = DatabaseColumn.Create<DateTimeColumn>("estdeliverydate", _tableDef);

            public static readonly IntegerColumn EGABYEDD = DatabaseColumn.Create<IntegerColumn>("egabyedd", _tableDef);

            public static readonly IntegerColumn PREGNANCYNUM = DatabaseColumn.Create<IntegerColumn>("pregnancynum", _tableDef);

            public static readonly IntegerColumn PREGNANCYSTATUS = DatabaseColumn.Create<IntegerColumn>("pregnancystatus", _tableDef);

            public static readonly DateTimeColumn PREGNANCYTESTDATE = DatabaseColumn.Create<DateTimeColumn>("pregnancytestdate", _tableDef);

            public static readonly IntegerColumn PREGNANCYTESTTYPE = DatabaseColumn.Create<IntegerColumn>("pregnancytesttype", _tableDef);

            public static readonly IntegerColumn BETAHCG = DatabaseColumn.Create<IntegerColumn>("betahcg", _tableDef);

            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly IntegerColumn ASSIGNEDBY = DatabaseColumn.Create<IntegerColumn>("assignedby", _tableDef);

            public static readonly IntegerColumn OTHEREGA = DatabaseColumn.Create<IntegerColumn>("otherega", _tableDef);

            public static readonly CharColumn OTHEREGATYPE = DatabaseColumn.Create<CharColumn>("otheregatype", _tableDef);

            /// <summary>
            /// Collects all eighteen handles in one object, in the same order as the column array
            /// given to TableDefinition in initTableDef.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                EXAMNUM,
                NUMBEROFFETUSES,
                ASSIGNEDEGA,
                ASSIGNEDTYPE,
                EGABYLMP,
                CONCEPTIONDATE,
                EGABYDOC,
                ESTDELIVERYDATE,
                EGABYEDD,
                PREGNANCYNUM,
                PREGNANCYSTATUS,
                PREGNANCYTESTDATE,
                PREGNANCYTESTTYPE,
                BETAHCG,
                FLAGS,
                ASSIGNEDBY,
                OTHEREGA,
                OTHEREGATYPE
            });
        }

        /// <summary>
        /// The same names as const strings, usable where a compile-time constant is required, such
        /// as attribute arguments or switch labels. C# copies const values into the calling code at
        /// compile time, so a changed name here reaches other assemblies only after they are
        /// rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string EXAMNUM = "examnum";

            public const string NUMBEROFFETUSES = "numberoffetuses";

            public const string ASSIGNEDEGA = "assignedega";

            public const string ASSIGNEDTYPE = "assignedtype";

            public const string EGABYLMP = "egabylmp";

            public const string CONCEPTIONDATE = "conceptiondate";

            public const string EGABYDOC = "egabydoc";

            public const string ESTDELIVERYDATE = "estdeliverydate";

            public const string EGABYEDD = "egabyedd";

            public const string PREGNANCYNUM = "pregnancynum";

            public const string PREGNANCYSTATUS = "pregnancystatus";

            public const string PREGNANCYTESTDATE = "pregnancytestdate";

            public const string PREGNANCYTESTTYPE = "pregnancytesttype";

            public const string BETAHCG = "betahcg";

            public const string FLAGS = "flags";

            public const string ASSIGNEDBY = "assignedby";

            public const string OTHEREGA = "otherega";

            public const string OTHEREGATYPE = "otheregatype";
        }

        /// <summary>
        /// Every property follows this shape. The getter returns the field. The setter passes the
        /// field by reference, the new value and the column name to the base method
        /// setFieldIfDifferent, so the assignment happens inside that method rather than in the
        /// setter.
        /// </summary>
        public long examnum
        {
            get
            {
                return this._examnum;
            }
            set
            {
                // The third argument is the column name string. It has to match the
                // ColumnDefinition name, which here happens to equal the property name.
                this.setFieldIfDifferent(ref this._examnum, value, "examnum");
            }
        }

        public long numberoffetuses
        {
            get
            {
                return this._numberoffetuses;
            }
            set
            {
                this.setFieldIfDifferent(ref this._numberoffetuses, value, "numberoffetuses");
            }
        }

        public long assignedega
        {
            get
            {
                return this._assignedega;
            }
            set
            {
                this.setFieldIfDifferent(ref this._assignedega, value, "assignedega");
            }
        }

        /// <summary>
        /// The value goes through unchanged. Nothing in this class shortens it to the 40-character
        /// length that initTableDef declares for assignedtype, and the same holds for otheregatype.
        /// </summary>
        public string assignedtype
        {
            get
            {
                return this._assignedtype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._assignedtype, value, "assignedtype");
            }
        }

        public long egabylmp
        {
            get
            {
                return this._egabylmp;
            }
            set
            {
                this.setFieldIfDifferent(ref this._egabylmp, value, "egabylmp");
            }
        }

        /// <summary>
        /// DateTime values are passed on as given. This class does no conversion, rounding or
        /// time-zone handling.
        /// </summary>
        public DateTime conceptiondate
        {
            get
            {
                return this._conceptiondate;
            }
            set
            {
                this.setFieldIfDifferent(ref this._conceptiondate, value, "conceptiondate");
            }
        }

        public long egabydoc
        {
            get
            {
                return this._egabydoc;
            }
            set
            {
                this.setFieldIfDifferent(ref this._egabydoc, value, "egabydoc");
            }
        }

        public DateTime estdeliverydate
        {
            get
            {
                return this._estdeliverydate;
            }
            set
            {
                this.setFieldIfDifferent(ref this._estdeliverydate, value, "estdeliverydate");
            }
        }

        public long egabyedd
        {
            get
            {
                return this._egabyedd;
            }
            set
            {
                this.setFieldIfDifferent(ref this._egabyedd, value, "egabyedd");
            }
        }

        public long pregnancynum
        {
            get
            {
                return this._pregnancynum;
            }
            set
            {
                this.setFieldIfDifferent(ref this._pregnancynum, value, "pregnancynum");
            }
        }

        public long pregnancystatus
        {
            get
            {
                return this._pregnancystatus;
            }
            set
            {
                this.setFieldIfDifferent(ref this._pregnancystatus, value, "pregnancystatus");
            }
        }

        public DateTime pregnancytestdate
        {
            get
            {
                return this._pregnancytestdate;
            }
            set
            {
                this.setFieldIfDifferent(ref this._pregnancytestdate, value, "pregnancytestdate");
            }
        }

        public long pregnancytesttype
        {
            get
            {
                return this._pregnancytesttype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._pregnancytesttype, value, "pregnancytesttype");
            }
        }

        public long betahcg
        {
            get
            {
                return this._betahcg;
            }
            set
            {
                this.setFieldIfDifferent(ref this._betahcg, value, "betahcg");
            }
        }

        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                this.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public long assignedby
        {
            get
            {
                return this._assignedby;
            }
            set
            {
                this.setFieldIfDifferent(ref this._assignedby, value, "assignedby");
            }
        }

        public long otherega
        {
            get
            {
                return this._otherega;
            }
            set
            {
                this.setFieldIfDifferent(ref this._otherega, value, "otherega");
            }
        }

        public string otheregatype
        {
            get
            {
                return this._otheregatype;
            }
            set
            {
                this.setFieldIfDifferent(ref this._otheregatype, value, "otheregatype");
            }
        }

        /// <summary>
        /// Returns typeof(obgexamobonly).Name, the class name, which is the same string as the
        /// table name passed to TableDefinition. There is no lock: concurrent first reads each
        /// compute the same string and store it, so every caller gets an equal value.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (obgexamobonly._tableName == null)
                {
                    obgexamobonly._tableName = typeof(obgexamobonly).Name;
                }
                return obgexamobonly._tableName;
            }
        }

        /// <summary>
        /// Registers the mapping rather than running it. The delegate captures this instance and
        /// passes each backing field by reference with its column handle. Whoever invokes it reads
        /// and writes the fields directly, bypassing the property setters and setFieldIfDifferent.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate (IDataObjectMapper objectMapper)
            {
                // The lines follow the column order of initTableDef. A new column needs a line
                // here as well as a field, a property, a Columns handle, a ColumnNames constant
                // and a ColumnDefinition.
                objectMapper.MapColumn(ref this._examnum, Columns.EXAMNUM);
                objectMapper.MapColumn(ref this._numberoffetuses, Columns.NUMBEROFFETUSES);
                objectMapper.MapColumn(ref this._assignedega, Columns.ASSIGNEDEGA);
                objectMapper.MapColumn(ref this._assignedtype, Columns.ASSIGNEDTYPE);
                objectMapper.MapColumn(ref this._egabylmp, Columns.EGABYLMP);
                objectMapper.MapColumn(ref this._conceptiondate, Columns.CONCEPTIONDATE);
                objectMapper.MapColumn(ref this._egabydoc, Columns.EGABYDOC);
                objectMapper.MapColumn(ref this._estdeliverydate, Columns.ESTDELIVERYDATE);
                objectMapper.MapColumn(ref this._egabyedd, Columns.EGABYEDD);
                objectMapper.MapColumn(ref this._pregnancynum, Columns.PREGNANCYNUM);
                objectMapper.MapColumn(ref this._pregnancystatus, Columns.PREGNANCYSTATUS);
                objectMapper.MapColumn(ref this._pregnancytestdate, Columns.PREGNANCYTESTDATE);
                objectMapper.MapColumn(ref this._pregnancytesttype, Columns.PREGNANCYTESTTYPE);
                objectMapper.MapColumn(ref this._betahcg, Columns.BETAHCG);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._assignedby, Columns.ASSIGNEDBY);
                objectMapper.MapColumn(ref this._otherega, Columns.OTHEREGA);
                objectMapper.MapColumn(ref this._otheregatype, Columns.OTHEREGATYPE);
            });
        }

        /// <summary>
        /// Left empty. No key is drawn for examnum, so a new object keeps whatever examnum the
        /// caller set, or 0 if none was set. initTableDef likewise gives examnum a MaxNumKey of 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, the same value as the other two data objects in this document.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the schema in three steps: eighteen ColumnDefinitions, the unique key index, and
        /// the TableDefinition that ties them to this type. Only examnum is marked primary, none is
        /// an identity column, and every MaxNumKey here is 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Property holds the backing field's name as a plain string. Renaming the field does
            // not update this string, so it must be changed by hand.
            ColumnDefinition columnDefinition = new ColumnDefinition("examnum", DataType.Integer);
            columnDefinition.Property = "_examnum";
            columnDefinition.IsPrimary = true;
            columnDefinition.IsIdentity = false;
            columnDefinition.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition2 = new ColumnDefinition("numberoffetuses", DataType.Integer);
            columnDefinition2.Property = "_numberoffetuses";
            columnDefinition2.IsPrimary = false;
            columnDefinition2.IsIdentity = false;
            columnDefinition2.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition3 = new ColumnDefinition("assignedega", DataType.Integer);
            columnDefinition3.Property = "_assignedega";
            columnDefinition3.IsPrimary = false;
            columnDefinition3.IsIdentity = false;
            columnDefinition3.MaxNumKey = unchecked(0);
            // CharVar columns take a length as the third argument, 40 for both assignedtype and
            // otheregatype. Integer and DateTime columns take none.
            ColumnDefinition columnDefinition4 = new ColumnDefinition("assignedtype", DataType.CharVar, 40L);
            columnDefinition4.Property = "_assignedtype";
            columnDefinition4.IsPrimary = false;
            columnDefinition4.IsIdentity = false;
            columnDefinition4.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition5 = new ColumnDefinition("egabylmp", DataType.Integer);
            columnDefinition5.Property = "_egabylmp";
            columnDefinition5.IsPrimary = false;
            columnDefinition5.IsIdentity = false;
            columnDefinition5.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition6 = new ColumnDefinition("conceptiondate", DataType.DateTime);
            columnDefinition6.Property = "_conceptiondate";
            columnDefinition6.IsPrimary = false;
            columnDefinition6.IsIdentity = false;
            columnDefinition6.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition7 = new ColumnDefinition("egabydoc", DataType.Integer);
            columnDefinition7.Property = "_egabydoc";
            columnDefinition7.IsPrimary = false;
            columnDefinition7.IsIdentity = false;
            columnDefinition7.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition8 = new ColumnDefinition("estdeliverydate", DataType.DateTime);
            columnDefinition8.Property = "_estdeliverydate";
            columnDefinition8.IsPrimary = false;
            columnDefinition8.IsIdentity = false;
            columnDefinition8.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition9 = new ColumnDefinition("egabyedd", DataType.Integer);
            columnDefinition9.Property = "_egabyedd";
            columnDefinition9.IsPrimary = false;
            columnDefinition9.IsIdentity = false;
            columnDefinition9.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition10 = new ColumnDefinition("pregnancynum", DataType.Integer);
            columnDefinition10.Property = "_pregnancynum";
            columnDefinition10.IsPrimary = false;
            columnDefinition10.IsIdentity = false;
            columnDefinition10.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition11 = new ColumnDefinition("pregnancystatus", DataType.Integer);
            columnDefinition11.Property = "_pregnancystatus";
            columnDefinition11.IsPrimary = false;
            columnDefinition11.IsIdentity = false;
            columnDefinition11.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition12 = new ColumnDefinition("pregnancytestdate", DataType.DateTime);
            columnDefinition12.Property = "_pregnancytestdate";
            columnDefinition12.IsPrimary = false;
            columnDefinition12.IsIdentity = false;
            columnDefinition12.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition13 = new ColumnDefinition("pregnancytesttype", DataType.Integer);
            columnDefinition13.Property = "_pregnancytesttype";
            columnDefinition13.IsPrimary = false;
            columnDefinition13.IsIdentity = false;
            columnDefinition13.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition14 = new ColumnDefinition("betahcg", DataType.Integer);
            columnDefinition14.Property = "_betahcg";
            columnDefinition14.IsPrimary = false;
            columnDefinition14.IsIdentity = false;
            columnDefinition14.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition15 = new ColumnDefinition("flags", DataType.Integer);
            columnDefinition15.Property = "_flags";
            columnDefinition15.IsPrimary = false;
            columnDefinition15.IsIdentity = false;
            columnDefinition15.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition16 = new ColumnDefinition("assignedby", DataType.Integer);
            columnDefinition16.Property = "_assignedby";
            columnDefinition16.IsPrimary = false;
            columnDefinition16.IsIdentity = false;
            columnDefinition16.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition17 = new ColumnDefinition("otherega", DataType.Integer);
            columnDefinition17.Property = "_otherega";
            columnDefinition17.IsPrimary = false;
            columnDefinition17.IsIdentity = false;
            columnDefinition17.MaxNumKey = unchecked(0);
            ColumnDefinition columnDefinition18 = new ColumnDefinition("otheregatype", DataType.CharVar, 40L);
            columnDefinition18.Property = "_otheregatype";
            columnDefinition18.IsPrimary = false;
            columnDefinition18.IsIdentity = false;
            columnDefinition18.MaxNumKey = unchecked(0);
            // One unique index on examnum. It is stored in DbSpace.DranerelKeys, like the table itself.
            IndexDefinition[] indices = new IndexDefinition[]
            {
                new IndexDefinition("obgexamobonly1", new ColumnDefinition[]
                {
                    columnDefinition
                }, DbSpace.DranerelKeys)
                {
                    IsUnique = true
                }
            };
            // The column array sets the table's column order. The last argument passes "dranerel" to
            // the table definition.
            TableDefinition result = new TableDefinition("obgexamobonly", new ColumnDefinition[]
            {
                columnDefinition,
                columnDefinition2,
                columnDefinition3,
                columnDefinition4,
                columnDefinition5,
                columnDefinition6,
                columnDefinition7,
                columnDefinition8,
                columnDefinition9,
                columnDefinition10,
                columnDefinition11,
                columnDefinition12,
                columnDefinition13,
                columnDefinition14,
                columnDefinition15,
                columnDefinition16,
                columnDefinition17,
                columnDefinition18
            }, indices, DbSpace.DranerelKeys, typeof(obgexamobonly), "dranerel");
            // Returned to the _tableDef initializer, which is the only call to this method within
            // the class.
            return result;
        }

        /// <summary>
        /// Only chains to the base constructor. The field initializers above have already applied
        /// the Default values by the time the base constructor runs.
        /// </summary>
        public obgexamobonly() : base()
        {
        }

    }
}
