/*
 * Maps one row of the racontact table to an object with fourteen columns: a long key, a long
 * seqnum and twelve fixed-length text fields, each held in a private field behind a property.
 * initTableDef builds a static table definition once, when the type is initialized. The nested
 * Columns fields are created against that same definition, so column lookups, Columns.All and
 * GetTableDefinition all refer to one shared schema object. Property setters send writes through
 * the base class helper, and InitializeColumns hands every backing field by reference to a mapper.
 * SetMaxnumKey fills the primary key from the key generator only while the key is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    [Serializable()]
    public sealed partial class racontact : Meldanix.Data.DataObject
    {
        /// <summary>
        /// The constructor does no work. Every backing field starts from its own initializer, so a
        /// fresh object has a zero key, a zero seqnum and the shared default string in each text
        /// field, and that zero key is the state SetMaxnumKey looks for.
        /// </summary>
        public @racontact()
        {
        }

        /// <summary>
        /// initTableDef fills this once, when the type is initialized, and every instance and every
        /// Columns field then shares it. initTableDef must not read anything from Columns: those
        /// fields pass _tableDef in their own initializers, so touching them while this initializer
        /// is still running would hand them a null definition.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Typed column objects, one per database column, each created against the shared
        /// _tableDef. As a separate static class, Columns is initialized the first time one of its
        /// fields is read. Its initializers read racontact._tableDef, which forces racontact's own
        /// static initialization first, so they see a built definition.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The long key and seqnum use IntegerColumn. Each name string here is the same text
            /// used for the matching ColumnDefinition in initTableDef and in ColumnNames, and
            /// nothing checks that they agree, so a rename has to be made in every one of them.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn RACONTACTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("racontactnum", racontact._tableDef);

            /// <summary>
            /// Every text column here uses CharColumn, matching the StringFixedLength type it gets
            /// in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn RACONTACTNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("racontactname", racontact._tableDef);

            public static readonly Meldanix.Data.CharColumn RAEMAIL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("raemail", racontact._tableDef);

            public static readonly Meldanix.Data.CharColumn RAPHONE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("raphone", racontact._tableDef);

            public static readonly Meldanix.Data.CharColumn RAADDRESS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("raaddress", racontact._tableDef);

            public static readonly Meldanix.Data.CharColumn RAADDRESS1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("raaddress1", racontact._tableDef);

            public static readonly Meldanix.Data.CharColumn RACITY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("racity", racontact._tableDef);

            public static readonly Meldanix.Data.CharColumn RASTATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rastate", racontact._tableDef);

            public static readonly Meldanix.Data.CharColumn RAZIP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("razip", racontact._tableDef);

            public static readonly Meldanix.Data.CharColumn RACONTACTNAME1 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("racontactname1", racontact._tableDef);

            public static readonly Meldanix.Data.CharColumn RAADDRESS2 = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("raaddress2", racontact._tableDef);

            public static readonly Meldanix.Data.CharColumn RAMAILSTOP = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("ramailstop", racontact._tableDef);

            public static readonly Meldanix.Data.CharColumn RAFAX = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("rafax", racontact._tableDef);

            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", racontact._tableDef);

            /// <summary>
            /// All bundles every column in the same order as the fields above, the map action and
            /// the definition array. Static field initializers run in textual order, so All must
            /// stay below the individual columns; placed above them, it would collect null entries.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
                new DatabaseColumn[] {
                Columns.RACONTACTNUM, 
                Columns.RACONTACTNAME, 
                Columns.RAEMAIL, 
                Columns.RAPHONE, 
                Columns.RAADDRESS, 
                Columns.RAADDRESS1, 
                Columns.RACITY, 
                Columns.RASTATE, 
                Columns.RAZIP, 
                Columns.RACONTACTNAME1, 
                Columns.RAADDRESS2, 
                Columns.RAMAILSTOP, 
                Columns.RAFAX, 
                Columns.SEQNUM} );
        }

        /// <summary>
        /// Compile-time copies of the column names, for places that need a constant, such as
        /// attribute arguments or switch labels. Being const, these values are copied into calling
        /// assemblies when they compile, so a change here only reaches callers that are rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string RACONTACTNUM = "racontactnum";

            public const string RACONTACTNAME = "racontactname";

            public const string RAEMAIL = "raemail";

            public const string RAPHONE = "raphone";

            public const string RAADDRESS = "raaddress";

            public const string RAADDRESS1 = "raaddress1";

            public const string RACITY = "racity";

            public const string RASTATE = "rastate";

            public const string RAZIP = "razip";

            public const string RACONTACTNAME1 = "racontactname1";

            public const string RAADDRESS2 = "raaddress2";

            public const string RAMAILSTOP = "ramailstop";

            public const string RAFAX = "rafax";

            public const string SEQNUM = "seqnum";

        }

        /// <summary>
        /// Returns the single static definition rather than building one per call, so every
        /// instance hands the base class the same schema object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Starts at zero, and SetMaxnumKey treats zero as "no key yet". A caller that wants a
        /// specific key must therefore set it before that method runs.
        /// </summary>
        private long _racontactnum;

        /// <summary>
        /// The text fields start from a shared default string instead of null, so reading a
        /// property before any assignment or load yields that default.
        /// </summary>
        private string _racontactname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _raemail = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _raphone = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _raaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _raaddress1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _racity = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _rastate = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _razip = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _racontactname1 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _raaddress2 = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _ramailstop = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        private string _rafax = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Unlike the key, seqnum gets no generated value in this class; it stays zero until it is
        /// set or mapped.
        /// </summary>
        private long _seqnum;

        /// <summary>
        /// Every property follows one pattern. The getter returns the backing field. The setter
        /// passes the field by reference, the new value and the column name to the base class
        /// helper instead of assigning it. Code inside this class that writes a backing field
        /// directly skips that helper.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public long racontactnum
        {
            get
            {
                return _racontactnum;
            }


            set
            {
                base.setFieldIfDifferent<long>(ref _racontactnum, value, "racontactnum");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string racontactname
        {
            get
            {
                return _racontactname;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _racontactname, value, "racontactname");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string raemail
        {
            get
            {
                return _raemail;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _raemail, value, "raemail");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string raphone
        {
            get
            {
                return _raphone;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _raphone, value, "raphone");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string raaddress
        {
            get
            {
                return _raaddress;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _raaddress, value, "raaddress");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string raaddress1
        {
            get
            {
                return _raaddress1;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _raaddress1, value, "raaddress1");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string racity
        {
            get
            {
                return _racity;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _racity, value, "racity");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string rastate
        {
            get
            {
                return _rastate;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _rastate, value, "rastate");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string razip
        {
            get
            {
                return _razip;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _razip, value, "razip");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string racontactname1
        {
            get
            {
                return _racontactname1;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _racontactname1, value, "racontactname1");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string raaddress2
        {
            get
            {
                return _raaddress2;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _raaddress2, value, "raaddress2");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string ramailstop
        {
            get
            {
                return _ramailstop;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _ramailstop, value, "ramailstop");
            }

        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string rafax
        {
            get
            {
                return _rafax;
            }


            set
            {
                base.setFieldIfDifferent<string>(ref _rafax, value, "rafax");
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
        /// Cache for TableName; it is null until the property is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Yields the CLR type name, "racontact", which here equals the table name passed to
        /// TableDefinition in initTableDef. Renaming the class would change this value but not the
        /// definition's name.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy fill: the first read stores the type name and later reads return the cached
                // string. Two threads that both see null each compute and store the same text.
                if ((_tableName == null))
                {
                    _tableName = typeof(racontact).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Gives the base class a delegate that pairs each backing field with its column. The
        /// delegate is only registered here and not run. It runs whenever the mapper invokes it,
        /// and since it captures this, it always works on the instance that registered it.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(Meldanix.Data.IDataObjectMapper objectMapper) {
                    // Fields go by ref, so the mapper can read a value or write a loaded one
                    // straight into the field without passing through the property setters. The
                    // order matches Columns.All and initTableDef, and each field's C# type (long
                    // or string) lines up with its column class.
                    objectMapper.MapColumn(ref this._racontactnum, Columns.RACONTACTNUM);
                    objectMapper.MapColumn(ref this._racontactname, Columns.RACONTACTNAME);
                    objectMapper.MapColumn(ref this._raemail, Columns.RAEMAIL);
                    objectMapper.MapColumn(ref this._raphone, Columns.RAPHONE);
                    objectMapper.MapColumn(ref this._raaddress, Columns.RAADDRESS);
                    objectMapper.MapColumn(ref this._raaddress1, Columns.RAADDRESS1);
                    objectMapper.MapColumn(ref this._racity, Columns.RACITY);
                    objectMapper.MapColumn(ref this._rastate, Columns.RASTATE);
                    objectMapper.MapColumn(ref this._razip, Columns.RAZIP);
                    objectMapper.MapColumn(ref this._racontactname1, Columns.RACONTACTNAME1);
                    objectMapper.MapColumn(ref this._raaddress2, Columns.RAADDRESS2);
                    objectMapper.MapColumn(ref this._ramailstop, Columns.RAMAILSTOP);
                    objectMapper.MapColumn(ref this._rafax, Columns.RAFAX);
                    objectMapper.MapColumn(ref this._seqnum, Columns.SEQNUM);
                });
        }

        /// <summary>
        /// Gives the object a primary key from KeyGenerator when it has none. Example: a new object
        /// with racontactnum 0 receives the generated value. An object whose racontactnum is
        /// already 57 keeps 57, and a second call after a nonzero key was generated does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if(this.racontactnum == 0)
            {
                // The write goes through the property, so the new key reaches the base class
                // helper like any other change.
                this.racontactnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RACContactNum);
            }
        }

        /// <summary>
        /// A constant false for this class; the key comes from SetMaxnumKey.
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
        /// length for text, the private field it maps to and its primary and identity flags. It
        /// then adds a unique index over the key and wraps everything in the table definition. The
        /// _tableDef initializer runs it.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            Meldanix.Data.ColumnDefinition racontactnum = new Meldanix.Data.ColumnDefinition("racontactnum", Meldanix.Data.DataType.Long);
            // Property holds the exact name of the private backing field, not of the public
            // property, so renaming _racontactnum means updating this string too.
            racontactnum.Property = "_racontactnum"; racontactnum.IsPrimary = true; racontactnum.IsIdentity = false;
            // Only the primary key column gets a nonzero MaxNumKey; every other column here is
            // given 0.
            racontactnum.MaxNumKey = 442;
            // For fixed-length text the third argument is the length, 100 here. The other text
            // columns use 250, 25, 10 or 2.
            Meldanix.Data.ColumnDefinition racontactname = new Meldanix.Data.ColumnDefinition("racontactname", Meldanix.Data.DataType.StringFixedLength, ((long)(100)));
            racontactname.Property = "_racontactname"; racontactname.IsPrimary = false; racontactname.IsIdentity = false;
            racontactname.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition raemail = new Meldanix.Data.ColumnDefinition("raemail", Meldanix.Data.DataType.StringFixedLength, ((long)(250)));
            raemail.Property = "_raemail"; raemail.IsPrimary = false; raemail.IsIdentity = false;
            raemail.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition raphone = new Meldanix.Data.ColumnDefinition("raphone", Meldanix.Data.DataType.StringFixedLength, ((long)(25)));
            raphone.Property = "_raphone"; raphone.IsPrimary = false; raphone.IsIdentity = false;
            raphone.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition raaddress = new Meldanix.Data.ColumnDefinition("raaddress", Meldanix.Data.DataType.StringFixedLength, ((long)(250)));
            raaddress.Property = "_raaddress"; raaddress.IsPrimary = false; raaddress.IsIdentity = false;
            raaddress.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition raaddress1 = new Meldanix.Data.ColumnDefinition("raaddress1", Meldanix.Data.DataType.StringFixedLength, ((long)(250)));
            raaddress1.Property = "_raaddress1"; raaddress1.IsPrimary = false; raaddress1.IsIdentity = false;
            raaddress1.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition racity = new Meldanix.Data.ColumnDefinition("racity", Meldanix.Data.DataType.StringFixedLength, ((long)(250)));
            racity.Property = "_racity"; racity.IsPrimary = false; racity.IsIdentity = false;
            racity.MaxNumKey = 0;
            // The smallest length in this table, 2, for rastate; razip below gets 10.
            Meldanix.Data.ColumnDefinition rastate = new Meldanix.Data.ColumnDefinition("rastate", Meldanix.Data.DataType.StringFixedLength, ((long)(2)));
            rastate.Property = "_rastate"; rastate.IsPrimary = false; rastate.IsIdentity = false;
            rastate.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition razip = new Meldanix.Data.ColumnDefinition("razip", Meldanix.Data.DataType.StringFixedLength, ((long)(10)));
            razip.Property = "_razip"; razip.IsPrimary = false; razip.IsIdentity = false;
            razip.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition racontactname1 = new Meldanix.Data.ColumnDefinition("racontactname1", Meldanix.Data.DataType.StringFixedLength, ((long)(100)));
            racontactname1.Property = "_racontactname1"; racontactname1.IsPrimary = false; racontactname1.IsIdentity = false;
            racontactname1.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition raaddress2 = new Meldanix.Data.ColumnDefinition("raaddress2", Meldanix.Data.DataType.StringFixedLength, ((long)(250)));
            raaddress2.Property = "_raaddress2"; raaddress2.IsPrimary = false; raaddress2.IsIdentity = false;
            raaddress2.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition ramailstop = new Meldanix.Data.ColumnDefinition("ramailstop", Meldanix.Data.DataType.StringFixedLength, ((long)(250)));
            ramailstop.Property = "_ramailstop"; ramailstop.IsPrimary = false; ramailstop.IsIdentity = false;
            ramailstop.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition rafax = new Meldanix.Data.ColumnDefinition("rafax", Meldanix.Data.DataType.StringFixedLength, ((long)(25)));
            rafax.Property = "_rafax"; rafax.IsPrimary = false; rafax.IsIdentity = false;
            rafax.MaxNumKey = 0;
            Meldanix.Data.ColumnDefinition seqnum = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Long);
            seqnum.Property = "_seqnum"; seqnum.IsPrimary = false; seqnum.IsIdentity = false;
            seqnum.MaxNumKey = 0;
            // The only index: a single-column index over the key, named racontact1 and placed in
            // DbSpace 1, an integer cast to that enum.
            Meldanix.Data.IndexDefinition PK_racontact_racontactnum = new Meldanix.Data.IndexDefinition("racontact1", new Meldanix.Data.ColumnDefinition[] {
                        racontactnum}, ((Meldanix.Data.DbSpace)(1)));
            // Set as unique, so no two rows share a racontactnum.
            PK_racontact_racontactnum.IsUnique = true;
            // Assembles the table from its name, the columns in the same order as Columns.All, the
            // index list, the same DbSpace value, the mapped CLR type and a final fixed string
            // argument.
            Meldanix.Data.TableDefinition toReturn = new Meldanix.Data.TableDefinition("racontact", new Meldanix.Data.ColumnDefinition[] {
                        racontactnum,
                        racontactname,
                        raemail,
                        raphone,
                        raaddress,
                        raaddress1,
                        racity,
                        rastate,
                        razip,
                        racontactname1,
                        raaddress2,
                        ramailstop,
                        rafax,
                        seqnum}, new IndexDefinition[] {
                        PK_racontact_racontactnum}, ((Meldanix.Data.DbSpace)(1)), typeof(racontact), "dranerel");
            return toReturn;
        }
    }
}
