/*
 * Maps one row of the radenialletter table to an object with fifteen columns: nine long fields,
 * four DateTime fields, a fixed-length identifier string and a variable-length comment.
 * initTableDef builds one static table definition when the type is initialized. That definition
 * holds the columns, a unique index over the radenialletternum key and a second index over
 * racclaimnum. The nested Columns fields are created against that definition, and each property
 * setter sends its write through the base class helper. InitializeColumns passes every backing
 * field by reference to a mapper. SetMaxnumKey draws a key from the key generator only while
 * radenialletternum is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed partial class radenialletter : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The constructor does no work. The object's starting state comes from the field
        /// initializers: zero for every long, the shared default DateTime for the four date fields
        /// and the shared default string for both text fields.
        /// </summary>
        public @radenialletter()
        {
        }

        /// <summary>
        /// initTableDef fills this once and it is shared by all instances and by the Columns
        /// fields. initTableDef must not touch Columns, because those fields read _tableDef in
        /// their initializers and would see null while this initializer is still running.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// One typed column object per database column, created on first use of Columns against the
        /// shared _tableDef. Reading _tableDef from here forces radenialletter's static
        /// initialization first. The column class follows the field type: IntegerColumn for long,
        /// DateTimeColumn for DateTime, CharColumn for the fixed-length id and VarcharColumn for
        /// the comment.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The primary key column. Its name text must match the ColumnDefinition in
            /// initTableDef and the constant in ColumnNames, and nothing checks that they agree.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RADENIALLETTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("radenialletternum", radenialletter._tableDef);

            public static readonly Meldanix.Data.IntegerColumn RAREJECTREASONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rarejectreasonnum", radenialletter._tableDef);

            public static readonly Meldanix.Data.IntegerColumn RALEVEL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("ralevel", radenialletter._tableDef);

            /// <summary>
            /// DateTimeColumn is used for the four DateTime fields, matching DataType.DateTime in
            /// initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.DateTimeColumn DATEAPPEARSONLETTER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("dateappearsonletter", radenialletter._tableDef);

            public static readonly Meldanix.Data.DateTimeColumn DATERECEIVED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("datereceived", radenialletter._tableDef);

            public static readonly Meldanix.Data.DateTimeColumn DATEENTEREDONBASE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("dateenteredonbase", radenialletter._tableDef);

            public static readonly Meldanix.Data.IntegerColumn LETTERENTEREDBYUSER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("letterenteredbyuser", radenialletter._tableDef);

            public static readonly Meldanix.Data.IntegerColumn ITEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemnum", radenialletter._tableDef);

            /// <summary>
            /// This is the only VarcharColumn, because racomment is defined as variable-length
            /// DataType.String, while radenialletterid below is StringFixedLength and so uses
            /// CharColumn.
            /// </summary>
            public static readonly Meldanix.Data.VarcharColumn RACOMMENT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("racomment", radenialletter._tableDef);

            public static readonly Meldanix.Data.IntegerColumn RACCLAIMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("racclaimnum", radenialletter._tableDef);

            public static readonly Meldanix.Data.CharColumn RADENIALLETTERID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("radenialletterid", radenialletter._tableDef);

            public static readonly Meldanix.Data.DateTimeColumn RADATECOMPLETED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("radatecompleted", radenialletter._tableDef);

            public static readonly Meldanix.Data.IntegerColumn RASERVICETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("raservicetype", radenialletter._tableDef);

            public static readonly Meldanix.Data.IntegerColumn RAFACILITYTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rafacilitytype", radenialletter._tableDef);

            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", radenialletter._tableDef);

            /// <summary>
            /// All lists every column in declaration order, the same order as the map action and
            /// the definition array. Static initializers run top to bottom, so All must stay below
            /// the individual column fields or it would collect nulls.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new DatabaseColumn[] {
                Columns.RADENIALLETTERNUM, 
                Columns.RAREJECTREASONNUM, 
                Columns.RALEVEL, 
                Columns.DATEAPPEARSONLETTER, 
                Columns.DATERECEIVED, 
                Columns.DATEENTEREDONBASE, 
                Columns.LETTERENTEREDBYUSER, 
                Columns.ITEMNUM, 
                Columns.RACOMMENT, 
                Columns.RACCLAIMNUM, 
                Columns.RADENIALLETTERID, 
                Columns.RADATECOMPLETED, 
                Columns.RASERVICETYPE, 
                Columns.RAFACILITYTYPE, 
                Columns.SEQNUM} );
        }

        /// <summary>
        /// Compile-time copies of the column names, usable where a constant is required. Their
        /// values are copied into calling assemblies at compile time, so a change here only reaches
        /// callers that are rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string RADENIALLETTERNUM = "radenialletternum";

            public const string RAREJECTREASONNUM = "rarejectreasonnum";

            public const string RALEVEL = "ralevel";

            public const string DATEAPPEARSONLETTER = "dateappearsonletter";

            public const string DATERECEIVED = "datereceived";

            public const string DATEENTEREDONBASE = "dateenteredonbase";

            public const string LETTERENTEREDBYUSER = "letterenteredbyuser";

            public const string ITEMNUM = "itemnum";

            public const string RACOMMENT = "racomment";

            public const string RACCLAIMNUM = "racclaimnum";

            public const string RADENIALLETTERID = "radenialletterid";

            public const string RADATECOMPLETED = "radatecompleted";

            public const string RASERVICETYPE = "raservicetype";

            public const string RAFACILITYTYPE = "rafacilitytype";

            public const string SEQNUM = "seqnum";

        }

        /// <summary>
        /// Hands back the one static definition, so every instance reports the same schema object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Starts at zero, which SetMaxnumKey reads as "no key assigned". Any key set before that
        /// call is kept.
        /// </summary>
        private long _radenialletternum;

        private long _rarejectreasonnum;

        private long _ralevel;

        /// <summary>
        /// The date fields start from the shared default DateTime in FenteLor.Common.Default rather
        /// than DateTime.MinValue, so an unset date reads as that default.
        /// </summary>
        private System.DateTime _dateappearsonletter = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private System.DateTime _datereceived = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private System.DateTime _dateenteredonbase = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private long _letterenteredbyuser;

        private long _itemnum;

        /// <summary>
        /// The text fields start from the shared default string rather than null.
        /// </summary>
        private string _racomment = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private long _racclaimnum;

        private string _radenialletterid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private System.DateTime _radatecompleted = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        private long _raservicetype;

        private long _rafacilitytype;

        private long _seqnum;

        /// <summary>
        /// Every property has the same shape. The getter returns the backing field. The setter
        /// hands the field by reference, the value and the column name to the base class helper
        /// rather than assigning it, so a direct write to the field from inside this class bypasses
        /// that helper.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public long radenialletternum
        {
            get
            {
                return _radenialletternum;
            }


            set
            {
                base.setFieldIfDifferent<long>(ref _radenialletternum, value, "radenialletternum");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public long rarejectreasonnum
        {
            get
            {
                return _rarejectreasonnum;
            }


            set
            {
                base.setFieldIfDifferent<long>(ref _rarejectreasonnum, value, "rarejectreasonnum");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public long ralevel
        {
            get
            {
                return _ralevel;
            }


            set
            {
                base.setFieldIfDifferent<long>(ref _ralevel, value, "ralevel");
            }

        }

        /// <summary>
        /// For DateTime the helper is called with System.DateTime as its type argument, which must
        /// match the backing field's type for the ref argument to compile.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public System.DateTime dateappearsonletter
        {
            get
            {
                return _dateappearsonletter;
            }


            set
            {
                base.setFieldIfDifferent<System.DateTime>(ref _dateappearsonletter, value, "dateappearsonletter");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public System.DateTime datereceived
        {
            get
            {
                return _datereceived;
            }


            set
            {
                base.setFieldIfDifferent<System.DateTime>(ref _datereceived, value, "datereceived");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public System.DateTime dateenteredonbase
        {
            get
            {
                return _dateenteredonbase;
            }


            set
            {
                base.setFieldIfDifferent<System.DateTime>(ref _dateenteredonbase, value, "dateenteredonbase");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public long letterenteredbyuser
        {
            get
            {
                return _letterenteredbyuser;
            }


            set
            {
                base.setFieldIfDifferent<long>(ref _letterenteredbyuser, value, "letterenteredbyuser");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public long itemnum
        {
            get
            {
                return _itemnum;
            }


            set
            {
                base.setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
            }

        }

        /// <summary>
        /// racomment is the variable-length text column. Its initTableDef definition passes 64000
        /// as the length argument, far above the fixed-length id's 50.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string racomment
        {
            get
            {
                return _racomment;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _racomment, value, "racomment");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public long racclaimnum
        {
            get
            {
                return _racclaimnum;
            }


            set
            {
                base.setFieldIfDifferent<long>(ref _racclaimnum, value, "racclaimnum");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string radenialletterid
        {
            get
            {
                return _radenialletterid;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _radenialletterid, value, "radenialletterid");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public System.DateTime radatecompleted
        {
            get
            {
                return _radatecompleted;
            }


            set
            {
                base.setFieldIfDifferent<System.DateTime>(ref _radatecompleted, value, "radatecompleted");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public long raservicetype
        {
            get
            {
                return _raservicetype;
            }


            set
            {
                base.setFieldIfDifferent<long>(ref _raservicetype, value, "raservicetype");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public long rafacilitytype
        {
            get
            {
                return _rafacilitytype;
            }


            set
            {
                base.setFieldIfDifferent<long>(ref _rafacilitytype, value, "rafacilitytype");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public long seqnum
        {
            get
            {
                return _seqnum;
            }


            set
            {
                base.setFieldIfDifferent<long>(ref _seqnum, value, "seqnum");
            }

        }

        /// <summary>
        /// Cache for TableName; null until first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Yields the CLR type name, "radenialletter", which currently matches the name passed to
        /// TableDefinition. A class rename would change this value but leave the definition's name
        /// unchanged.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The first read fills the cache and later reads reuse it. Concurrent first reads
                // each store the same string.
                if ((_tableName == null))
                {
                    _tableName = typeof(radenialletter).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers, without running, a delegate that maps each backing field to its column.
        /// Because it captures this, whenever the mapper later runs it, it reads or writes the
        /// fields of this instance.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                    // Each field goes by ref, so loaded values land directly in the backing fields
                    // without passing through the property setters. The pairs follow the order of
                    // Columns.All.
                    objectMapper.MapColumn(ref this._radenialletternum, Columns.RADENIALLETTERNUM);
                    objectMapper.MapColumn(ref this._rarejectreasonnum, Columns.RAREJECTREASONNUM);
                    objectMapper.MapColumn(ref this._ralevel, Columns.RALEVEL);
                    // DateTime fields go by ref in the same way; their column objects are
                    // DateTimeColumn, matching the field type.
                    objectMapper.MapColumn(ref this._dateappearsonletter, Columns.DATEAPPEARSONLETTER);
                    objectMapper.MapColumn(ref this._datereceived, Columns.DATERECEIVED);
                    objectMapper.MapColumn(ref this._dateenteredonbase, Columns.DATEENTEREDONBASE);
                    objectMapper.MapColumn(ref this._letterenteredbyuser, Columns.LETTERENTEREDBYUSER);
                    objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                    objectMapper.MapColumn(ref this._racomment, Columns.RACOMMENT);
                    objectMapper.MapColumn(ref this._racclaimnum, Columns.RACCLAIMNUM);
                    objectMapper.MapColumn(ref this._radenialletterid, Columns.RADENIALLETTERID);
                    objectMapper.MapColumn(ref this._radatecompleted, Columns.RADATECOMPLETED);
                    objectMapper.MapColumn(ref this._raservicetype, Columns.RASERVICETYPE);
                    objectMapper.MapColumn(ref this._rafacilitytype, Columns.RAFACILITYTYPE);
                    objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                });
        }

        /// <summary>
        /// Assigns a primary key from KeyGenerator only when none is set. Example: a new letter
        /// with radenialletternum 0 receives the generated value. A letter already holding 812
        /// keeps it, and once a nonzero key has been generated, later calls change nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if(this.radenialletternum == 0)
            {
                // Set through the property, so the generated key passes through the base class
                // helper like any other write.
                this.radenialletternum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RADenialLetterNum);
            }
        }

        /// <summary>
        /// A constant false for this class; its key comes from SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the schema. It creates one ColumnDefinition per column, with its data type, a
        /// length for the two text columns, the private field it maps to and its primary and
        /// identity flags. It then defines two indexes and wraps it all in the table definition.
        /// The _tableDef initializer runs it.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition radenialletternum = new Meldanix.Data.ColumnDefinition("radenialletternum", Meldanix.Data.DataType.Long);
            // Property names the private backing field exactly, not the public property, so
            // renaming _radenialletternum means changing this string too.
            radenialletternum.Property = "_radenialletternum"; radenialletternum.IsPrimary = true; radenialletternum.IsIdentity = false;
            // Only the primary key column gets a nonzero MaxNumKey here; all fourteen other
            // columns are given 0.
            radenialletternum.MaxNumKey = 456;
            Meldanix.Data.ColumnDefinition rarejectreasonnum = new Meldanix.Data.ColumnDefinition("rarejectreasonnum", Meldanix.Data.DataType.Long);
            rarejectreasonnum.Property = "_rarejectreasonnum"; rarejectreasonnum.IsPrimary = false; rarejectreasonnum.IsIdentity = false;
            rarejectreasonnum.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition ralevel = new Meldanix.Data.ColumnDefinition("ralevel", Meldanix.Data.DataType.Long);
            ralevel.Property = "_ralevel"; ralevel.IsPrimary = false; ralevel.IsIdentity = false;
            ralevel.MaxNumKey = 0;
            // DateTime columns take no length argument; only the two text columns pass one.
            Meldanix.Data.ColumnDefinition dateappearsonletter = new Meldanix.Data.ColumnDefinition("dateappearsonletter", Meldanix.Data.DataType.DateTime);
            dateappearsonletter.Property = "_dateappearsonletter"; dateappearsonletter.IsPrimary = false; dateappearsonletter.IsIdentity = false;
            dateappearsonletter.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition datereceived = new Meldanix.Data.ColumnDefinition("datereceived", Meldanix.Data.DataType.DateTime);
            datereceived.Property = "_datereceived"; datereceived.IsPrimary = false; datereceived.IsIdentity = false;
            datereceived.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition dateenteredonbase = new Meldanix.Data.ColumnDefinition("dateenteredonbase", Meldanix.Data.DataType.DateTime);
            dateenteredonbase.Property = "_dateenteredonbase"; dateenteredonbase.IsPrimary = false; dateenteredonbase.IsIdentity = false;
            dateenteredonbase.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition letterenteredbyuser = new Meldanix.Data.ColumnDefinition("letterenteredbyuser", Meldanix.Data.DataType.Long);
            letterenteredbyuser.Property = "_letterenteredbyuser"; letterenteredbyuser.IsPrimary = false; letterenteredbyuser.IsIdentity = false;
            letterenteredbyuser.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition itemnum = new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.Long);
            itemnum.Property = "_itemnum"; itemnum.IsPrimary = false; itemnum.IsIdentity = false;
            itemnum.MaxNumKey = 0;
            // Variable-length DataType.String with 64000 as its length argument. This is the only
            // column in the table that is not fixed-length or numeric-or-date.
            Meldanix.Data.ColumnDefinition racomment = new Meldanix.Data.ColumnDefinition("racomment", Meldanix.Data.DataType.String, ((long)(64000)));
            racomment.Property = "_racomment"; racomment.IsPrimary = false; racomment.IsIdentity = false;
            racomment.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition racclaimnum = new Meldanix.Data.ColumnDefinition("racclaimnum", Meldanix.Data.DataType.Long);
            racclaimnum.Property = "_racclaimnum"; racclaimnum.IsPrimary = false; racclaimnum.IsIdentity = false;
            racclaimnum.MaxNumKey = 0;
            // Fixed-length text with a length of 50.
            Meldanix.Data.ColumnDefinition radenialletterid = new Meldanix.Data.ColumnDefinition("radenialletterid", Meldanix.Data.DataType.StringFixedLength, ((long)(50)));
            radenialletterid.Property = "_radenialletterid"; radenialletterid.IsPrimary = false; radenialletterid.IsIdentity = false;
            radenialletterid.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition radatecompleted = new Meldanix.Data.ColumnDefinition("radatecompleted", Meldanix.Data.DataType.DateTime);
            radatecompleted.Property = "_radatecompleted"; radatecompleted.IsPrimary = false; radatecompleted.IsIdentity = false;
            radatecompleted.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition raservicetype = new Meldanix.Data.ColumnDefinition("raservicetype", Meldanix.Data.DataType.Long);
            raservicetype.Property = "_raservicetype"; raservicetype.IsPrimary = false; raservicetype.IsIdentity = false;
            raservicetype.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition rafacilitytype = new Meldanix.Data.ColumnDefinition("rafacilitytype", Meldanix.Data.DataType.Long);
            rafacilitytype.Property = "_rafacilitytype"; rafacilitytype.IsPrimary = false; rafacilitytype.IsIdentity = false;
            rafacilitytype.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition seqnum = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Long);
            seqnum.Property = "_seqnum"; seqnum.IsPrimary = false; seqnum.IsIdentity = false;
            seqnum.MaxNumKey = 0;
            // The primary index, radenialletter1, covers only the key and is placed in DbSpace 1,
            // an integer cast to that enum.
            Meldanix.Data.IndexDefinition PK_radenialletter_radenialletternum = new Meldanix.Data.IndexDefinition("radenialletter1", new Meldanix.Data.ColumnDefinition[] {
                        radenialletternum}, ((Meldanix.Data.DbSpace)(1)));
            // Set as unique, so no two rows share a radenialletternum.
            PK_radenialletter_radenialletternum.IsUnique = true;
            // A second single-column index, radenialletter2, on racclaimnum. IsUnique is not set
            // for it, unlike the primary index, so several letters may carry the same racclaimnum.
            Meldanix.Data.IndexDefinition IDX_radenialletter_racclaimnum = new Meldanix.Data.IndexDefinition("radenialletter2", new Meldanix.Data.ColumnDefinition[] {
                        racclaimnum}, ((Meldanix.Data.DbSpace)(1)));
            // Assembles the table from its name, the columns in Columns.All order, both indexes
            // with the primary one first, DbSpace 1, the mapped CLR type and a final fixed string
            // argument.
            Meldanix.Data.TableDefinition toReturn = new Meldanix.Data.TableDefinition("radenialletter", new Meldanix.Data.ColumnDefinition[] {
                        radenialletternum,
                        rarejectreasonnum,
                        ralevel,
                        dateappearsonletter,
                        datereceived,
                        dateenteredonbase,
                        letterenteredbyuser,
                        itemnum,
                        racomment,
                        racclaimnum,
                        radenialletterid,
                        radatecompleted,
                        raservicetype,
                        rafacilitytype,
                        seqnum}, new IndexDefinition[] {
                        PK_radenialletter_radenialletternum,
                        IDX_radenialletter_racclaimnum}, ((Meldanix.Data.DbSpace)(1)), typeof(radenialletter), "dranerel");
            return toReturn;
        }
    }
}
