/*
 * Maps one row of the mbdevice table onto a serializable DataObject. Its sixteen backing fields
 * hold the device guid, the user number, the userkey, devicekey, clientotp and serverotphash
 * strings, several time values, the desired width and height, flags, sync data and restrictedkey.
 * A static TableDefinition built once by initTableDef is the single schema: the Columns handles
 * are created against it, GetTableDefinition returns it to the DataObject base, and the map action
 * in InitializeColumns pairs each backing field with its handle. Each property setter hands
 * changes to setFieldIfDifferent together with the column name. SetMaxnumKey fills the primary key
 * from the legacy key generator only while that key is still 0.
 */
using System;

using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor {
    /// <summary>
    /// Only instance fields take part in serialization; the static _tableDef and _tableName belong
    /// to the type and are rebuilt by static initialization rather than carried with an object.
    /// Because the class is sealed, typeof(mbdevice) in TableName and initTableDef names exactly
    /// this type.
    /// </summary>
    [Serializable]
    public sealed class mbdevice : DataObject {
        /// <summary>
        /// Each handle is created from a column name string and the outer _tableDef. Reading any
        /// handle first makes the runtime run mbdevice's static initializers, so _tableDef has
        /// already been built by initTableDef when these fields are created. initTableDef does not
        /// touch Columns, so there is no initialization cycle.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn MOBILEDEVICENUM = DatabaseColumn.Create<IntegerColumn>( "mobiledevicenum", _tableDef );
            public static readonly CharColumn DEVICEGUID = DatabaseColumn.Create<CharColumn>( "deviceguid", _tableDef );
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>( "usernum", _tableDef );
            public static readonly CharColumn USERKEY = DatabaseColumn.Create<CharColumn>( "userkey", _tableDef );
            public static readonly CharColumn DEVICEKEY = DatabaseColumn.Create<CharColumn>( "devicekey", _tableDef );
            public static readonly CharColumn CLIENTOTP = DatabaseColumn.Create<CharColumn>( "clientotp", _tableDef );
            public static readonly CharColumn SERVEROTPHASH = DatabaseColumn.Create<CharColumn>( "serverotphash", _tableDef );
            /// <summary>
            /// Handle types follow the DataType chosen in initTableDef: IntegerColumn for
            /// DataType.Integer and CharColumn for DataType.Character. Changing a column's type
            /// means changing both places, since nothing in this class ties them together.
            /// </summary>
            public static readonly IntegerColumn USERKEYTIMESTAMP = DatabaseColumn.Create<IntegerColumn>( "userkeytimestamp", _tableDef );
            public static readonly IntegerColumn SERVEROTPHASHTIME = DatabaseColumn.Create<IntegerColumn>( "serverotphashtime", _tableDef );
            public static readonly IntegerColumn DESIREDWIDTH = DatabaseColumn.Create<IntegerColumn>( "desiredwidth", _tableDef );
            public static readonly IntegerColumn DESIREDHEIGHT = DatabaseColumn.Create<IntegerColumn>( "desiredheight", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            public static readonly IntegerColumn LASTSYNCDATE = DatabaseColumn.Create<IntegerColumn>( "lastsyncdate", _tableDef );
            public static readonly CharColumn UFSTATICVERSION = DatabaseColumn.Create<CharColumn>( "ufstaticversion", _tableDef );
            public static readonly IntegerColumn DEVICEPROPERTIES = DatabaseColumn.Create<IntegerColumn>( "deviceproperties", _tableDef );
            public static readonly CharColumn RESTRICTEDKEY = DatabaseColumn.Create<CharColumn>( "restrictedkey", _tableDef );
            /// <summary>
            /// All lists the sixteen handles in the same order as the backing fields, the map
            /// action and colsDef. A new column has to be added to each of these lists and to
            /// ColumnNames.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( MOBILEDEVICENUM, DEVICEGUID, USERNUM, USERKEY, DEVICEKEY, CLIENTOTP, SERVEROTPHASH, USERKEYTIMESTAMP, SERVEROTPHASHTIME, DESIREDWIDTH, DESIREDHEIGHT, FLAGS, LASTSYNCDATE, UFSTATICVERSION, DEVICEPROPERTIES, RESTRICTEDKEY );
        }

        /// <summary>
        /// Compile-time constant copies of the column names, usable where a constant is required,
        /// such as attribute arguments or switch case labels. They are separate literals, not
        /// derived from Columns or initTableDef, so a renamed column must be renamed here too.
        /// </summary>
        public static class ColumnNames {
            public const string MOBILEDEVICENUM = "mobiledevicenum";
            public const string DEVICEGUID = "deviceguid";
            public const string USERNUM = "usernum";
            public const string USERKEY = "userkey";
            public const string DEVICEKEY = "devicekey";
            public const string CLIENTOTP = "clientotp";
            public const string SERVEROTPHASH = "serverotphash";
            public const string USERKEYTIMESTAMP = "userkeytimestamp";
            public const string SERVEROTPHASHTIME = "serverotphashtime";
            public const string DESIREDWIDTH = "desiredwidth";
            public const string DESIREDHEIGHT = "desiredheight";
            public const string FLAGS = "flags";
            public const string LASTSYNCDATE = "lastsyncdate";
            public const string UFSTATICVERSION = "ufstaticversion";
            public const string DEVICEPROPERTIES = "deviceproperties";
            public const string RESTRICTEDKEY = "restrictedkey";
        }

        #region Private Members
        /// <summary>
        /// Built once by initTableDef while the type's static fields are initialized, and shared by
        /// every instance. initTableDef reads TableName, which fills _tableName during that same
        /// call; _tableName has no initializer of its own, so the value stored there is kept.
        /// </summary>
        [NonSerialized]
	    private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// The primary key starts at 0, which is exactly the value SetMaxnumKey treats as not yet
        /// assigned. A caller that wants its own key must set it before that call.
        /// </summary>
        private long _mobiledevicenum;
        /// <summary>
        /// String fields start at the shared default string from Common.Default instead of null. A
        /// freshly constructed object carries that default in each character column until a caller
        /// sets a value.
        /// </summary>
        private string _deviceguid = Common.Default.ONBASE_DEFAULT_STRING;
        private long _usernum;
        private string _userkey = Common.Default.ONBASE_DEFAULT_STRING;
        private string _devicekey = Common.Default.ONBASE_DEFAULT_STRING;
        private string _clientotp = Common.Default.ONBASE_DEFAULT_STRING;
        private string _serverotphash = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// userkeytimestamp, serverotphashtime and lastsyncdate are plain long values stored in
        /// Integer columns; this class does no conversion and fixes no unit for them.
        /// </summary>
        private long _userkeytimestamp;
        private long _serverotphashtime;
        private long _desiredwidth;
        private long _desiredheight;
        private long _flags;
        private long _lastsyncdate;
        private string _ufstaticversion = Common.Default.ONBASE_DEFAULT_STRING;
        private long _deviceproperties;
        private string _restrictedkey = Common.Default.ONBASE_DEFAULT_STRING;
        #endregion // Member variables

        #region Public Properties
		/// <summary>
		/// Gets/Sets the Column mobiledevicenum 
		/// It <c>IS</c> the primary key column in the mbdevice table.
		/// It is <c>REQUIRED</c> by the database.
		/// </summary>
		public long mobiledevicenum {
			get { return _mobiledevicenum; }
			set { 
			 // The third argument is the column name as text. As in every other setter here, it
			 // has to match the name in Columns, ColumnNames and initTableDef.
			 setFieldIfDifferent(ref _mobiledevicenum, value, "mobiledevicenum");
			}
		}
		/// <summary>
		/// Gets/Sets the Column deviceguid 
		/// It is the column that forms first part of the index
		/// </summary>
		public string deviceguid {
			get { return _deviceguid; }
			set { 
			 setFieldIfDifferent(ref _deviceguid, value, "deviceguid");
			}
		}
		/// <summary>
		/// Gets/Sets the Column usernum 
		/// It is the column that forms the second part of the index
		/// </summary>
		public long usernum {
			get { return _usernum; }
			set { 
			 // Unlike mbdevice1, the mbdevice3 index this column belongs to is built without
			 // setting IsUnique.
			 setFieldIfDifferent(ref _usernum, value, "usernum");
			}
		}
		/// <summary>
		/// Gets/Sets the Column userkey 
		/// </summary>
		public string userkey {
			get { return _userkey; }
			set { 
			 // userkey, devicekey, clientotp, serverotphash, ufstaticversion and restrictedkey are
			 // all defined as 96-character columns in initTableDef.
			 setFieldIfDifferent(ref _userkey, value, "userkey");
			}
		}
		/// <summary>
		/// Gets/Sets the Column devicekey 
		/// </summary>
		public string devicekey {
			get { return _devicekey; }
			set { 
			 setFieldIfDifferent(ref _devicekey, value, "devicekey");
			}
		}
		/// <summary>
		/// Gets/Sets the Column clientotp 
		/// </summary>
		public string clientotp {
			get { return _clientotp; }
			set { 
			 setFieldIfDifferent(ref _clientotp, value, "clientotp");
			}
		}
		/// <summary>
		/// Gets/Sets the Column serverotphash 
		/// </summary>
		public string serverotphash {
			get { return _serverotphash; }
			set { 
			 setFieldIfDifferent(ref _serverotphash, value, "serverotphash");
			}
		}
		/// <summary>
		/// Gets/Sets the Column userkeytimestamp 
		/// </summary>
		public long userkeytimestamp {
			get { return _userkeytimestamp; }
			set { 
			 setFieldIfDifferent(ref _userkeytimestamp, value, "userkeytimestamp");
			}
		}
		/// <summary>
		/// Gets/Sets the Column serverotphashtime 
		/// </summary>
		public long serverotphashtime {
			get { return _serverotphashtime; }
			set { 
			 setFieldIfDifferent(ref _serverotphashtime, value, "serverotphashtime");
			}
		}
		/// <summary>
		/// Gets/Sets the Column desiredwidth 
		/// </summary>
		public long desiredwidth {
			get { return _desiredwidth; }
			set { 
			 setFieldIfDifferent(ref _desiredwidth, value, "desiredwidth");
			}
		}
		/// <summary>
		/// Gets/Sets the Column desiredheight 
		/// </summary>
		public long desiredheight {
			get { return _desiredheight; }
			set { 
			 setFieldIfDifferent(ref _desiredheight, value, "desiredheight");
			}
		}
		/// <summary>
		/// Gets/Sets the Column flags 
		/// </summary>
		public long flags {
			// flags and deviceproperties are held as whole long values; no bit meanings are
			// defined in this class.
			get { return _flags; }
			set { 
			 setFieldIfDifferent(ref _flags, value, "flags");
			}
		}
		/// <summary>
		/// Gets/Sets the Column lastsyncdate 
		/// </summary>
		public long lastsyncdate {
			get { return _lastsyncdate; }
			set { 
			 setFieldIfDifferent(ref _lastsyncdate, value, "lastsyncdate");
			}
		}
		/// <summary>
		/// Gets/Sets the Column ufstaticversion 
		/// </summary>
		public string ufstaticversion {
			get { return _ufstaticversion; }
			set { 
			 setFieldIfDifferent(ref _ufstaticversion, value, "ufstaticversion");
			}
		}
		/// <summary>
		/// Gets/Sets the Column deviceproperties 
		/// </summary>
		public long deviceproperties {
			get { return _deviceproperties; }
			set { 
			 setFieldIfDifferent(ref _deviceproperties, value, "deviceproperties");
			}
		}
		/// <summary>
		/// Gets/Sets the Column restrictedkey 
		/// </summary>
		public string restrictedkey {
			get { return _restrictedkey; }
			set { 
			 setFieldIfDifferent(ref _restrictedkey, value, "restrictedkey");
			}
		}

        // Static/Abstract interface

        private static string _tableName;
        /// <summary>
        /// The name of the table this class represents.
        /// </summary>
        public static string TableName {
            // Computes the name from typeof(mbdevice).Name on first read and caches it in
            // _tableName. The table name is therefore the class name, mbdevice, and renaming the
            // class would change the table this object maps to. Two threads reading it at once can
            // both compute it, but they store the same string.
            get {
                if ( null == _tableName ) {
                    _tableName = typeof( mbdevice ).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Returns the one static definition, the same object for every instance, rather than
        /// building a new one per call.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        #endregion
        #region DataObject Interface

        /// <summary>
        /// Registers a delegate instead of mapping at once. The mapper is handed each backing field
        /// by ref, so it can read the current value or write a new one straight into the field. All
        /// sixteen fields are paired with the handle of the same column name.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
                // Fields are passed, not properties, so values the mapper writes go straight into
                // storage and do not pass through setFieldIfDifferent.
                objectMapper.MapColumn(ref _mobiledevicenum, mbdevice.Columns.MOBILEDEVICENUM);
                objectMapper.MapColumn(ref _deviceguid, mbdevice.Columns.DEVICEGUID);
                objectMapper.MapColumn(ref _usernum, mbdevice.Columns.USERNUM);
                objectMapper.MapColumn(ref _userkey, mbdevice.Columns.USERKEY);
                objectMapper.MapColumn(ref _devicekey, mbdevice.Columns.DEVICEKEY);
                objectMapper.MapColumn(ref _clientotp, mbdevice.Columns.CLIENTOTP);
                objectMapper.MapColumn(ref _serverotphash, mbdevice.Columns.SERVEROTPHASH);
                objectMapper.MapColumn(ref _userkeytimestamp, mbdevice.Columns.USERKEYTIMESTAMP);
                objectMapper.MapColumn(ref _serverotphashtime, mbdevice.Columns.SERVEROTPHASHTIME);
                objectMapper.MapColumn(ref _desiredwidth, mbdevice.Columns.DESIREDWIDTH);
                objectMapper.MapColumn(ref _desiredheight, mbdevice.Columns.DESIREDHEIGHT);
                objectMapper.MapColumn(ref _flags, mbdevice.Columns.FLAGS);
                objectMapper.MapColumn(ref _lastsyncdate, mbdevice.Columns.LASTSYNCDATE);
                objectMapper.MapColumn(ref _ufstaticversion, mbdevice.Columns.UFSTATICVERSION);
                objectMapper.MapColumn(ref _deviceproperties, mbdevice.Columns.DEVICEPROPERTIES);
                objectMapper.MapColumn(ref _restrictedkey, mbdevice.Columns.RESTRICTEDKEY);
            });
        }

        /// <summary>
        /// Only a zero key is replaced. Example: a new object has _mobiledevicenum 0, so the call
        /// stores the generated key. If a caller had already set mobiledevicenum to 42, the test
        /// fails and 42 is kept. A second call after a nonzero key was stored does nothing.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (_mobiledevicenum == 0) {
                // The key comes from the legacy key generator for the given data source, under the
                // MobileDeviceNum counter. It does not come from a database identity column, which
                // is why IsIdentity is false for this column.
                // Assigned through the property, not the field, so the new key goes through the
                // same setFieldIfDifferent path as any other change.
                mobiledevicenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MobileDeviceNum);
            }
        }

        /// <summary>
        /// Always returns false for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }
        #endregion

        #region table definition
        /// <summary>
        /// Initializes the static TableDefinition.
        /// </summary>
        /// <returns></returns>
        internal static TableDefinition initTableDef() {
            // The only column here marked IsPrimary and the only one with a nonzero MaxNumKey.
            // Property names the backing field as a string, _mobiledevicenum, so renaming that
            // field requires editing this text as well.
            ColumnDefinition mobiledevicenumCol = new ColumnDefinition("mobiledevicenum", DataType.Integer)
                                                   {
                                                        Property = "_mobiledevicenum",
                                                        IsPrimary = true,
                                                        IsIdentity = false,
                                                        MaxNumKey = 908
                                                    };
            // Character columns take a length as third argument; integer columns take none.
            // deviceguid gets 36, the length of a GUID in its usual hyphenated text form: 32 hex
            // digits plus 4 hyphens. Every other character column is 96.
            ColumnDefinition deviceguidCol = new ColumnDefinition("deviceguid", DataType.Character, 36L)
                                                   {
                                                        Property = "_deviceguid",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition usernumCol = new ColumnDefinition("usernum", DataType.Integer)
                                                   {
                                                        Property = "_usernum",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition userkeyCol = new ColumnDefinition("userkey", DataType.Character, 96L)
                                                   {
                                                        Property = "_userkey",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition devicekeyCol = new ColumnDefinition("devicekey", DataType.Character, 96L)
                                                   {
                                                        Property = "_devicekey",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition clientotpCol = new ColumnDefinition("clientotp", DataType.Character, 96L)
                                                   {
                                                        Property = "_clientotp",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition serverotphashCol = new ColumnDefinition("serverotphash", DataType.Character, 96L)
                                                   {
                                                        Property = "_serverotphash",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition userkeytimestampCol = new ColumnDefinition("userkeytimestamp", DataType.Integer)
                                                   {
                                                        Property = "_userkeytimestamp",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition serverotphashtimeCol = new ColumnDefinition("serverotphashtime", DataType.Integer)
                                                   {
                                                        Property = "_serverotphashtime",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition desiredwidthCol = new ColumnDefinition("desiredwidth", DataType.Integer)
                                                   {
                                                        Property = "_desiredwidth",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition desiredheightCol = new ColumnDefinition("desiredheight", DataType.Integer)
                                                   {
                                                        Property = "_desiredheight",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition flagsCol = new ColumnDefinition("flags", DataType.Integer)
                                                   {
                                                        Property = "_flags",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition lastsyncdateCol = new ColumnDefinition("lastsyncdate", DataType.Integer)
                                                   {
                                                        Property = "_lastsyncdate",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition ufstaticversionCol = new ColumnDefinition("ufstaticversion", DataType.Character, 96L)
                                                   {
                                                        Property = "_ufstaticversion",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition devicepropertiesCol = new ColumnDefinition("deviceproperties", DataType.Integer)
                                                   {
                                                        Property = "_deviceproperties",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            ColumnDefinition restrictedkeyCol = new ColumnDefinition("restrictedkey", DataType.Character, 96L)
                                                   {
                                                        Property = "_restrictedkey",
                                                        IsPrimary = false,
                                                        IsIdentity = false,
                                                        MaxNumKey = 0
                                                    };
            
            // mbdevice1 covers only the primary key and is the one index marked IsUnique, so under
            // this definition two rows cannot share a mobiledevicenum. Both indexes, like the
            // table, are placed in DbSpace.MOBILE.
            IndexDefinition mbdevice1IndCol = new IndexDefinition("mbdevice1", new[] { mobiledevicenumCol }, DbSpace.MOBILE) {IsUnique = true};
            // The array order, deviceguid then usernum, is the first-part and second-part order
            // described on those two properties; IsUnique is not set here.
            IndexDefinition mbdevice3IndCol = new IndexDefinition("mbdevice3", new[] { deviceguidCol, usernumCol }, DbSpace.MOBILE);
            
            // Listing an index in this array is what attaches it to the table. An IndexDefinition
            // created above but left out of this array would not reach the TableDefinition.
            IndexDefinition[] indexes = { mbdevice1IndCol, mbdevice3IndCol };
            // All sixteen definitions, in the same order as the fields, Columns.All and the map
            // action.
            var colsDef = new [] { mobiledevicenumCol, deviceguidCol, usernumCol, userkeyCol, devicekeyCol, clientotpCol, serverotphashCol, userkeytimestampCol, serverotphashtimeCol, desiredwidthCol, desiredheightCol, flagsCol, lastsyncdateCol, ufstaticversionCol, devicepropertiesCol, restrictedkeyCol };

            // TableName is read here while static initialization is still running, and
            // typeof(mbdevice) ties the definition back to this class. The last string argument is
            // passed through as given.
            return new TableDefinition(
                TableName, colsDef, indexes, DbSpace.MOBILE, typeof(mbdevice), "dranerel");
        }
        #endregion

    } // class mbdevice

} // namespace FenteLor
