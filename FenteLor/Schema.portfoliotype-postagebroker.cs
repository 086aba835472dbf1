/*
 * Maps five database tables onto serializable data-object classes, each built the same way. On
 * first use of a class, its static initializer runs initTableDef once and stores the table layout
 * in _tableDef. The nested Columns fields are then created from that layout using the ColumnNames
 * strings. Property setters pass the matching column name to setFieldIfDifferent, while
 * InitializeColumns binds each private backing field by reference to its column handle. Only
 * portfoliotype produces its own key value, in SetMaxnumKey; in the other classes nothing assigns
 * the key columns, so callers must set them.
 */
namespace FenteLor
{
    /// <summary>
    /// Row of the portfoliotype table: a single integer primary key, an 80-character name, and
    /// integer source content type, flags, content class and institution values.
    /// </summary>
    [global::System.Serializable]
	public sealed class portfoliotype : global::Meldanix.Data.DataObject
	{
		/// <summary>
		/// Starts at the shared Default string constant; every long field in these classes starts
		/// at zero because it has no initializer.
		/// </summary>
		private string _portfoliotypename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Built once by initTableDef during type initialization. Columns reads this field, and
        /// reading a static field forces the outer type's initializers to run first, so the handles
        /// never see an unbuilt definition.
        /// </summary>
        [global::System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Every instance returns the same static definition object; nothing per-instance is built
        /// here.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Typed handles created by name against _tableDef. All lists them in the same order as the
        /// cols array in initTableDef and the MapColumn calls in InitializeColumns, so keep the
        /// three in step when adding a column.
        /// </summary>
        public static class Columns
        {
        public static readonly global::Meldanix.Data.IntegerColumn PORTFOLIOTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PORTFOLIOTYPENUM, _tableDef);
        public static readonly global::Meldanix.Data.CharColumn PORTFOLIOTYPENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.PORTFOLIOTYPENAME, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn SOURCECONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SOURCECONTENTTYPE, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn CONTENTCLASSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.CONTENTCLASSNUM, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.INSTITUTION, _tableDef);

        public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            PORTFOLIOTYPENUM,
            PORTFOLIOTYPENAME,
            SOURCECONTENTTYPE,
            FLAGS,
            CONTENTCLASSNUM,
            INSTITUTION);
        }

        /// <summary>
        /// These names must match the ColumnDefinition names in initTableDef, because Columns
        /// creates its handles from them together with _tableDef and the setters pass them to
        /// setFieldIfDifferent.
        /// </summary>
        public static class ColumnNames
        {
        public const string PORTFOLIOTYPENUM = "portfoliotypenum";
        public const string PORTFOLIOTYPENAME = "portfoliotypename";
        public const string SOURCECONTENTTYPE = "sourcecontenttype";
        public const string FLAGS = "flags";
        public const string CONTENTCLASSNUM = "contentclassnum";
        public const string INSTITUTION = "institution";
        }

		/// <summary>
		/// Primary key. Zero means no key yet: SetMaxnumKey generates one only while this is 0.
		/// </summary>
		private long _portfoliotypenum;
        public long portfoliotypenum
        {
            get 
            {
                return _portfoliotypenum;
            }
            // Goes through setFieldIfDifferent with the column name instead of a plain assignment;
            // every property in this file follows the same pattern.
            set
            {
                setFieldIfDifferent(ref _portfoliotypenum, value, ColumnNames.PORTFOLIOTYPENUM);
            }
        }

		public string portfoliotypename
        {
            get 
            {
                return _portfoliotypename;
            }
            set
            {
                setFieldIfDifferent(ref _portfoliotypename, value, ColumnNames.PORTFOLIOTYPENAME);
            }
        }

		private long _sourcecontenttype;
        public long sourcecontenttype
        {
            get 
            {
                return _sourcecontenttype;
            }
            set
            {
                setFieldIfDifferent(ref _sourcecontenttype, value, ColumnNames.SOURCECONTENTTYPE);
            }
        }

		private long _flags;
        public long flags
        {
            get 
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }

		private long _contentclassnum;
        public long contentclassnum
        {
            get 
            {
                return _contentclassnum;
            }
            set
            {
                setFieldIfDifferent(ref _contentclassnum, value, ColumnNames.CONTENTCLASSNUM);
            }
        }

		private long _institution;
        public long institution
        {
            get 
            {
                return _institution;
            }
            set
            {
                setFieldIfDifferent(ref _institution, value, ColumnNames.INSTITUTION);
            }
        }

	    /// <summary>
	    /// Computed from the class name on first read and cached. For this class it yields
	    /// "portfoliotype", the same string initTableDef passes as the table name, but the two are
	    /// separate, so renaming the class changes only this value.
	    /// </summary>
	    private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(portfoliotype).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a map action rather than mapping immediately; the action binds each private
        /// field by reference to its handle, so mapping reads and writes the fields without going
        /// through the property setters.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _portfoliotypenum, Columns.PORTFOLIOTYPENUM);
            objectMapper.MapColumn(ref _portfoliotypename, Columns.PORTFOLIOTYPENAME);
            objectMapper.MapColumn(ref _sourcecontenttype, Columns.SOURCECONTENTTYPE);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _contentclassnum, Columns.CONTENTCLASSNUM);
            objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
            });
        }

		/// <summary>
		/// Keeps any key already present and generates one only while portfoliotypenum is 0.
		/// Example: a new object with key 0 receives whatever GenerateLegacyKey returns for
		/// dataSourceName and the PortfolioTypeNum entry; once a non-zero value is stored, later
		/// calls leave it alone.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
                if (portfoliotypenum == 0)
                {
        // Assigns through the property, so the new key passes through setFieldIfDifferent like any
        // other change.
        portfoliotypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, FenteLor.LegacyKeys.PortfolioTypeNum);
                }
        }

        /// <summary>
        /// Fixed at false in every class here.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the six-column layout. The key column is primary but not an identity column; in
        /// this file its value comes from SetMaxnumKey or from the caller.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            // Among all the columns in this file, only this one has a non-zero MaxNumKey, and it
            // is the same key that SetMaxnumKey fills.
            var col0 = new global::Meldanix.Data.ColumnDefinition("portfoliotypenum", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 596,
				Property = "_portfoliotypenum",
            };
            // Fixed-width Char column of length 80; the name setter does not check the length.
            var col1 = new global::Meldanix.Data.ColumnDefinition("portfoliotypename", Meldanix.Data.DataType.Char, 80)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_portfoliotypename",
            };
            var col2 = new global::Meldanix.Data.ColumnDefinition("sourcecontenttype", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_sourcecontenttype",
            };
            var col3 = new global::Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_flags",
            };
            var col4 = new global::Meldanix.Data.ColumnDefinition("contentclassnum", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_contentclassnum",
            };
            var col5 = new global::Meldanix.Data.ColumnDefinition("institution", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_institution",
            };
            // Order matches Columns.All and the mapping order in InitializeColumns.
            var cols = new global::Meldanix.Data.ColumnDefinition[6] { col0, col1, col2, col3, col4, col5, };
            
            // portfoliotype1 is unique over the key alone. portfoliotype3 is not marked unique and
            // leads with contentclassnum, so it fits lookups by content class, or by content class
            // and source content type together, but not by source content type alone.
            var idxs = new global::Meldanix.Data.IndexDefinition[2] 
            {
                new Meldanix.Data.IndexDefinition("portfoliotype1", new Meldanix.Data.ColumnDefinition[1] { col0 }, Meldanix.Data.DbSpace.Data)
                {
                    IsUnique = true,
                },
                new Meldanix.Data.IndexDefinition("portfoliotype3", new Meldanix.Data.ColumnDefinition[2] { col4, col2 }, Meldanix.Data.DbSpace.Data)
			};

            // Stored in the Data space under the owner "dranerel".
            return new Meldanix.Data.TableDefinition("portfoliotype", cols, idxs, Meldanix.Data.DbSpace.Data, typeof(portfoliotype), "dranerel");
        }
    }

    /// <summary>
    /// Row of portfolioxml, keyed by the pair sourcecontenttype and sourcecontentid. It holds a
    /// 60-character datakey, XML text of up to 64000 characters, flags and srccontclassnum.
    /// </summary>
    [global::System.Serializable]
	public sealed class portfolioxml : global::Meldanix.Data.DataObject
	{
		/// <summary>
		/// Both string fields start at the shared Default string constant.
		/// </summary>
		private string _datakey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _xmldata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        [global::System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
        /// <summary>
        /// XMLDATA is the only Varchar column in this file; every other string column is
        /// fixed-width Char.
        /// </summary>
        public static readonly global::Meldanix.Data.IntegerColumn SOURCECONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SOURCECONTENTTYPE, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn SOURCECONTENTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SOURCECONTENTID, _tableDef);
        public static readonly global::Meldanix.Data.CharColumn DATAKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.DATAKEY, _tableDef);
        public static readonly global::Meldanix.Data.VarcharColumn XMLDATA = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>(ColumnNames.XMLDATA, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn SRCCONTCLASSNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SRCCONTCLASSNUM, _tableDef);

        public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            SOURCECONTENTTYPE,
            SOURCECONTENTID,
            DATAKEY,
            XMLDATA,
            FLAGS,
            SRCCONTCLASSNUM);
        }

        public static class ColumnNames
        {
        public const string SOURCECONTENTTYPE = "sourcecontenttype";
        public const string SOURCECONTENTID = "sourcecontentid";
        public const string DATAKEY = "datakey";
        public const string XMLDATA = "xmldata";
        public const string FLAGS = "flags";
        public const string SRCCONTCLASSNUM = "srccontclassnum";
        }

		/// <summary>
		/// First half of the composite primary key. Nothing in this class assigns either half, so a
		/// new row needs both set by the caller.
		/// </summary>
		private long _sourcecontenttype;
        public long sourcecontenttype
        {
            get 
            {
                return _sourcecontenttype;
            }
            set
            {
                setFieldIfDifferent(ref _sourcecontenttype, value, ColumnNames.SOURCECONTENTTYPE);
            }
        }

		private long _sourcecontentid;
        public long sourcecontentid
        {
            get 
            {
                return _sourcecontentid;
            }
            set
            {
                setFieldIfDifferent(ref _sourcecontentid, value, ColumnNames.SOURCECONTENTID);
            }
        }

		public string datakey
        {
            get 
            {
                return _datakey;
            }
            set
            {
                setFieldIfDifferent(ref _datakey, value, ColumnNames.DATAKEY);
            }
        }

		/// <summary>
		/// Holds the whole XML payload as one string; the setter stores it without checking it
		/// against the 64000-character column length.
		/// </summary>
		public string xmldata
        {
            get 
            {
                return _xmldata;
            }
            set
            {
                setFieldIfDifferent(ref _xmldata, value, ColumnNames.XMLDATA);
            }
        }

		private long _flags;
        public long flags
        {
            get 
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }

		private long _srccontclassnum;
        public long srccontclassnum
        {
            get 
            {
                return _srccontclassnum;
            }
            set
            {
                setFieldIfDifferent(ref _srccontclassnum, value, ColumnNames.SRCCONTCLASSNUM);
            }
        }

	    /// <summary>
	    /// Yields "portfolioxml", matching the table name in initTableDef.
	    /// </summary>
	    private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(portfolioxml).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Same by-reference binding as portfoliotype, with the two key fields mapped first.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _sourcecontenttype, Columns.SOURCECONTENTTYPE);
            objectMapper.MapColumn(ref _sourcecontentid, Columns.SOURCECONTENTID);
            objectMapper.MapColumn(ref _datakey, Columns.DATAKEY);
            objectMapper.MapColumn(ref _xmldata, Columns.XMLDATA);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _srccontclassnum, Columns.SRCCONTCLASSNUM);
            });
        }

		/// <summary>
		/// Left empty: the key is the caller-supplied pair of content type and id, so there is no
		/// single number to generate.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Two columns are marked primary, giving a composite key of sourcecontenttype and
        /// sourcecontentid; every column here has MaxNumKey 0.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var col0 = new global::Meldanix.Data.ColumnDefinition("sourcecontenttype", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_sourcecontenttype",
            };
            var col1 = new global::Meldanix.Data.ColumnDefinition("sourcecontentid", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_sourcecontentid",
            };
            var col2 = new global::Meldanix.Data.ColumnDefinition("datakey", Meldanix.Data.DataType.Char, 60)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_datakey",
            };
            var col3 = new global::Meldanix.Data.ColumnDefinition("xmldata", Meldanix.Data.DataType.Varchar, 64000)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_xmldata",
            };
            var col4 = new global::Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_flags",
            };
            var col5 = new global::Meldanix.Data.ColumnDefinition("srccontclassnum", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_srccontclassnum",
            };
            var cols = new global::Meldanix.Data.ColumnDefinition[6] { col0, col1, col2, col3, col4, col5, };
            
            // portfolioxml2 is not marked unique and orders its columns as sourcecontentid,
            // srccontclassnum, sourcecontenttype, so it leads with the second key part. This index
            // and the table use the Default space, unlike every other table in this file.
            var idxs = new global::Meldanix.Data.IndexDefinition[1] 
            {
                new Meldanix.Data.IndexDefinition("portfolioxml2", new Meldanix.Data.ColumnDefinition[3] { col1, col5, col0 }, Meldanix.Data.DbSpace.Default)
                {

                },
			};

            return new Meldanix.Data.TableDefinition("portfolioxml", cols, idxs, Meldanix.Data.DbSpace.Default, typeof(portfolioxml), "dranerel");
        }
    }

    /// <summary>
    /// Row of a link table keyed by the pair portfoliotypenum and portfoliorelnum, plus flags and
    /// seqnum; it has no string fields, so all four fields start at zero.
    /// </summary>
    [global::System.Serializable]
	public sealed class portfolioxrelations : global::Meldanix.Data.DataObject
	{
        [global::System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
        public static readonly global::Meldanix.Data.IntegerColumn PORTFOLIOTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PORTFOLIOTYPENUM, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn PORTFOLIORELNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.PORTFOLIORELNUM, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.SEQNUM, _tableDef);

        public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            PORTFOLIOTYPENUM,
            PORTFOLIORELNUM,
            FLAGS,
            SEQNUM);
        }

        public static class ColumnNames
        {
        public const string PORTFOLIOTYPENUM = "portfoliotypenum";
        public const string PORTFOLIORELNUM = "portfoliorelnum";
        public const string FLAGS = "flags";
        public const string SEQNUM = "seqnum";
        }

		/// <summary>
		/// First key part; like portfoliorelnum, it is never generated here.
		/// </summary>
		private long _portfoliotypenum;
        public long portfoliotypenum
        {
            get 
            {
                return _portfoliotypenum;
            }
            set
            {
                setFieldIfDifferent(ref _portfoliotypenum, value, ColumnNames.PORTFOLIOTYPENUM);
            }
        }

		private long _portfoliorelnum;
        public long portfoliorelnum
        {
            get 
            {
                return _portfoliorelnum;
            }
            set
            {
                setFieldIfDifferent(ref _portfoliorelnum, value, ColumnNames.PORTFOLIORELNUM);
            }
        }

		private long _flags;
        public long flags
        {
            get 
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }

		/// <summary>
		/// Plain integer; nothing in this class sorts or renumbers rows by it.
		/// </summary>
		private long _seqnum;
        public long seqnum
        {
            get 
            {
                return _seqnum;
            }
            set
            {
                setFieldIfDifferent(ref _seqnum, value, ColumnNames.SEQNUM);
            }
        }

	    /// <summary>
	    /// Yields "portfolioxrelations", matching the table name in initTableDef.
	    /// </summary>
	    private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(portfolioxrelations).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _portfoliotypenum, Columns.PORTFOLIOTYPENUM);
            objectMapper.MapColumn(ref _portfoliorelnum, Columns.PORTFOLIORELNUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
            });
        }

		/// <summary>
		/// Left empty because the composite key comes from the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Composite primary key over the first two columns. Index portfolioxrelations1 covers
        /// exactly those columns in the same order and is not marked unique.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var col0 = new global::Meldanix.Data.ColumnDefinition("portfoliotypenum", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_portfoliotypenum",
            };
            var col1 = new global::Meldanix.Data.ColumnDefinition("portfoliorelnum", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_portfoliorelnum",
            };
            var col2 = new global::Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_flags",
            };
            var col3 = new global::Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_seqnum",
            };
            var cols = new global::Meldanix.Data.ColumnDefinition[4] { col0, col1, col2, col3, };
            
            var idxs = new global::Meldanix.Data.IndexDefinition[1] 
            {
                new Meldanix.Data.IndexDefinition("portfolioxrelations1", new Meldanix.Data.ColumnDefinition[2] { col0, col1 }, Meldanix.Data.DbSpace.Data)
                {

                },
			};

            return new Meldanix.Data.TableDefinition("portfolioxrelations", cols, idxs, Meldanix.Data.DbSpace.Data, typeof(portfolioxrelations), "dranerel");
        }
    }

    /// <summary>
    /// Row of postageactivity, keyed by pocustomernum together with activitydate, carrying an
    /// integer postageused and a 51-character customerunit.
    /// </summary>
    [global::System.Serializable]
	public sealed class postageactivity : global::Meldanix.Data.DataObject
	{
		/// <summary>
		/// Starts at the shared Default DateTime constant. Because this is half the primary key,
		/// two rows for the same customer, say pocustomernum 7, left without a date both get the
		/// key (7, that default).
		/// </summary>
		private System.DateTime _activitydate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private string _customerunit = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        [global::System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
        public static readonly global::Meldanix.Data.IntegerColumn POCUSTOMERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.POCUSTOMERNUM, _tableDef);
        public static readonly global::Meldanix.Data.DateTimeColumn ACTIVITYDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>(ColumnNames.ACTIVITYDATE, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn POSTAGEUSED = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.POSTAGEUSED, _tableDef);
        public static readonly global::Meldanix.Data.CharColumn CUSTOMERUNIT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.CUSTOMERUNIT, _tableDef);

        public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            POCUSTOMERNUM,
            ACTIVITYDATE,
            POSTAGEUSED,
            CUSTOMERUNIT);
        }

        public static class ColumnNames
        {
        public const string POCUSTOMERNUM = "pocustomernum";
        public const string ACTIVITYDATE = "activitydate";
        public const string POSTAGEUSED = "postageused";
        public const string CUSTOMERUNIT = "customerunit";
        }

		private long _pocustomernum;
        public long pocustomernum
        {
            get 
            {
                return _pocustomernum;
            }
            set
            {
                setFieldIfDifferent(ref _pocustomernum, value, ColumnNames.POCUSTOMERNUM);
            }
        }

		/// <summary>
		/// A full DateTime key part, so two activities for one customer need distinct timestamps to
		/// have distinct keys.
		/// </summary>
		public System.DateTime activitydate
        {
            get 
            {
                return _activitydate;
            }
            set
            {
                setFieldIfDifferent(ref _activitydate, value, ColumnNames.ACTIVITYDATE);
            }
        }

		/// <summary>
		/// The setter accepts any long, including negative values.
		/// </summary>
		private long _postageused;
        public long postageused
        {
            get 
            {
                return _postageused;
            }
            set
            {
                setFieldIfDifferent(ref _postageused, value, ColumnNames.POSTAGEUSED);
            }
        }

		public string customerunit
        {
            get 
            {
                return _customerunit;
            }
            set
            {
                setFieldIfDifferent(ref _customerunit, value, ColumnNames.CUSTOMERUNIT);
            }
        }

	    /// <summary>
	    /// Yields "postageactivity", matching the table name in initTableDef.
	    /// </summary>
	    private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(postageactivity).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _pocustomernum, Columns.POCUSTOMERNUM);
            objectMapper.MapColumn(ref _activitydate, Columns.ACTIVITYDATE);
            objectMapper.MapColumn(ref _postageused, Columns.POSTAGEUSED);
            objectMapper.MapColumn(ref _customerunit, Columns.CUSTOMERUNIT);
            });
        }

		/// <summary>
		/// Left empty; the customer number and date are supplied by the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Composite key of a customer number and a DateTime. The index array is empty, so no
        /// secondary index is defined on postageused or customerunit.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var col0 = new global::Meldanix.Data.ColumnDefinition("pocustomernum", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_pocustomernum",
            };
            var col1 = new global::Meldanix.Data.ColumnDefinition("activitydate", Meldanix.Data.DataType.DateTime)
            {
                IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_activitydate",
            };
            var col2 = new global::Meldanix.Data.ColumnDefinition("postageused", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_postageused",
            };
            // Fixed-width Char column of length 51; the setter does not check it.
            var col3 = new global::Meldanix.Data.ColumnDefinition("customerunit", Meldanix.Data.DataType.Char, 51)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_customerunit",
            };
            var cols = new global::Meldanix.Data.ColumnDefinition[4] { col0, col1, col2, col3, };
            
            var idxs = new global::Meldanix.Data.IndexDefinition[0]
            {
            };

            // The only table in this file placed in DbSpace.Log rather than Data or Default.
            return new Meldanix.Data.TableDefinition("postageactivity", cols, idxs, Meldanix.Data.DbSpace.Log, typeof(postageactivity), "dranerel");
        }
    }

    /// <summary>
    /// Row with an 80-character email and integer flags. No column is marked primary and no index
    /// is defined, so this table definition has no key.
    /// </summary>
    [global::System.Serializable]
	public sealed class postagebroker : global::Meldanix.Data.DataObject
	{
		/// <summary>
		/// Starts at the shared Default string constant.
		/// </summary>
		private string _email = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        [global::System.NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public static class Columns
        {
        /// <summary>
        /// Only two handles; All lists email before flags, as in the cols array.
        /// </summary>
        public static readonly global::Meldanix.Data.CharColumn EMAIL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>(ColumnNames.EMAIL, _tableDef);
        public static readonly global::Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>(ColumnNames.FLAGS, _tableDef);

        public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(
            EMAIL,
            FLAGS);
        }

        public static class ColumnNames
        {
        public const string EMAIL = "email";
        public const string FLAGS = "flags";
        }

		/// <summary>
		/// Stores any string as given; the 80-character column length is not checked here.
		/// </summary>
		public string email
        {
            get 
            {
                return _email;
            }
            set
            {
                setFieldIfDifferent(ref _email, value, ColumnNames.EMAIL);
            }
        }

		private long _flags;
        public long flags
        {
            get 
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS);
            }
        }

	    /// <summary>
	    /// Yields "postagebroker", matching the table name in initTableDef.
	    /// </summary>
	    private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(postagebroker).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the two fields, email first, in the same order as the cols array.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _email, Columns.EMAIL);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

		/// <summary>
		/// Empty, since no column is a key and MaxNumKey is 0 throughout.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Both columns have IsPrimary and IsIdentity set to false, and neither has a non-zero
        /// MaxNumKey.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef()
        {
            var col0 = new global::Meldanix.Data.ColumnDefinition("email", Meldanix.Data.DataType.Char, 80)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_email",
            };
            var col1 = new global::Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer)
            {
                IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
				Property = "_flags",
            };
            var cols = new global::Meldanix.Data.ColumnDefinition[2] { col0, col1, };
            
            // An empty array is passed rather than null, the same as in postageactivity.
            var idxs = new global::Meldanix.Data.IndexDefinition[0]
            {
            };

            return new Meldanix.Data.TableDefinition("postagebroker", cols, idxs, Meldanix.Data.DbSpace.Data, typeof(postagebroker), "dranerel");
        }
    }
}
