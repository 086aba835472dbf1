/*
 * Maps one row of the lifecycle table to a serializable data object. A single static table
 * definition, built by initTableDef, is shared by every instance and by the nested Columns class,
 * whose column objects are created against it. ColumnNames repeats the same names as constants.
 * Each property writes its private backing field through setFieldIfDifferent, and
 * InitializeColumns binds those same fields to the Columns entries for the mapper. SetMaxnumKey
 * fills in lcnum from the key generator only while it is still zero.
 */
using System;
using System.Resources;

using Meldanix.Data;
using Meldanix.ADCU;
///================================================= 
/// import base classses
///================================================= 
using FenteLor;
using FenteLor.Common;

namespace FenteLor {
	/// <summary>
	/// defines lifecycle service properties,
	/// stored in table lifecycle
	/// </summary>
	[System.Serializable()]
	public sealed class lifecycle : DataObject {



        /// <summary>
        /// A static object which defines the structure of the 'lifecycle' table
        /// </summary>
		[System.NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// All of the columns in the 'lifecycle' table
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Each column is created against _tableDef. Because Columns is a separate nested type,
            /// reading any of its members first runs lifecycle's static initializer, so _tableDef
            /// is already built by then. The name passed here must match a name in initTableDef and
            /// in ColumnNames, and the three lists are kept in step by hand.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn LIFECYCLENAME = DatabaseColumn.Create<CharColumn>("lifecyclename", _tableDef);
            public static readonly Meldanix.Data.CharColumn LIFECYCLEDESC = DatabaseColumn.Create<CharColumn>("lifecycledesc", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn INITIALSTATENUM = DatabaseColumn.Create<IntegerColumn>("initialstatenum", _tableDef);
            public static readonly Meldanix.Data.CharColumn HELPTEXT = DatabaseColumn.Create<CharColumn>("helptext", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BITMAPNUM = DatabaseColumn.Create<IntegerColumn>("bitmapnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ICONNUM = DatabaseColumn.Create<IntegerColumn>("iconnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly Meldanix.Data.CharColumn ENCRYPTEDPASSWORD = DatabaseColumn.Create<CharColumn>("encryptedpassword", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn WFCONTENTTYPE = DatabaseColumn.Create<IntegerColumn>("wfcontenttype", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CONTENTCLASSNUM = DatabaseColumn.Create<IntegerColumn>("contentclassnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn MAXITEMSOWNED = DatabaseColumn.Create<IntegerColumn>("maxitemsowned", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn ENCRYPTIONTYPE = DatabaseColumn.Create<IntegerColumn>("encryptiontype", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn OBUNIQUEID = DatabaseColumn.Create<IntegerColumn>("obuniqueid", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CONFIGVERSION = DatabaseColumn.Create<IntegerColumn>("configversion", _tableDef);
            /// <summary>
            /// Static initializers run in textual order, so All must stay below the sixteen columns
            /// it lists. If it were moved above them it would collect null entries. A new column
            /// has to be added here as well.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
		        lifecycle.Columns.LCNUM,
		        lifecycle.Columns.LIFECYCLENAME,
		        lifecycle.Columns.LIFECYCLEDESC,
		        lifecycle.Columns.INITIALSTATENUM,
		        lifecycle.Columns.HELPTEXT,
		        lifecycle.Columns.BITMAPNUM,
		        lifecycle.Columns.ICONNUM,
		        lifecycle.Columns.FOLDERTYPENUM,
		        lifecycle.Columns.FLAGS,
		        lifecycle.Columns.ENCRYPTEDPASSWORD,
		        lifecycle.Columns.WFCONTENTTYPE,
		        lifecycle.Columns.CONTENTCLASSNUM,
		        lifecycle.Columns.MAXITEMSOWNED,
		        lifecycle.Columns.ENCRYPTIONTYPE,
		        lifecycle.Columns.OBUNIQUEID,
		        lifecycle.Columns.CONFIGVERSION
	        });
            
        }

        /// <summary>
        /// All of the column names in the lifecycle table, 
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// These are the same sixteen names as the Columns entries, but as compile-time
            /// constants. Renaming one means changing it here, in Columns and in initTableDef
            /// together.
            /// </summary>
            public const string LCNUM = "lcnum";
            public const string LIFECYCLENAME = "lifecyclename";
            public const string LIFECYCLEDESC = "lifecycledesc";
            public const string INITIALSTATENUM = "initialstatenum";
            public const string HELPTEXT = "helptext";
            public const string BITMAPNUM = "bitmapnum";
            public const string ICONNUM = "iconnum";
            public const string FOLDERTYPENUM = "foldertypenum";
            public const string FLAGS = "flags";
            public const string ENCRYPTEDPASSWORD = "encryptedpassword";
            public const string WFCONTENTTYPE = "wfcontenttype";
            public const string CONTENTCLASSNUM = "contentclassnum";
            public const string MAXITEMSOWNED = "maxitemsowned";
            public const string ENCRYPTIONTYPE = "encryptiontype";
            public const string OBUNIQUEID = "obuniqueid";
            public const string CONFIGVERSION = "configversion";
        }

        #region Class members
		/// <summary>
		/// Holds the cached result of TableName and stays null until that property is first read.
		/// </summary>
		private static string _tableName;
		#endregion //class members

        #region Private members
		/// <summary>
		/// Zero means no key has been assigned yet, and SetMaxnumKey only generates one in that
		/// case.
		/// </summary>
		private long _lcnum;
		/// <summary>
		/// String fields start at the shared default from Default rather than null, while the
		/// numeric fields start at zero.
		/// </summary>
		private string _lifecyclename = Default.ONBASE_DEFAULT_STRING;
		private string _lifecycledesc = Default.ONBASE_DEFAULT_STRING;
		private long _initialstatenum;
		private string _helptext = Default.ONBASE_DEFAULT_STRING;
		private long _bitmapnum;
		private long _iconnum;
		private long _foldertypenum;
		private long _flags;
		private string _encryptedpassword = Default.ONBASE_DEFAULT_STRING;
		private long _wfcontenttype;
		private long _contentclassnum;
		private long _maxitemsowned;
		private long _encryptiontype;
		private long _obuniqueid;
		private long _configversion;
        #endregion //private members

        /// <summary>
        /// Structure which defines the 'lifecycle' table
        /// </summary>
        /// <returns>The TableDefinition definition for 'lifecycle'</returns>        
        internal static Meldanix.Data.TableDefinition initTableDef(){
            // Column order here decides the index below, which takes columns[0]. Inserting a
            // column at the front would move the index off lcnum.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
				    new ColumnDefinition("lcnum", DataType.Integer) {
						// Property gives the matching private field name as text, which the
						// compiler does not check, so renaming a field means updating this string
						// too. lcnum is the only column marked primary and the only one with a
						// nonzero MaxNumKey.
						Property = "_lcnum",
						IsPrimary = true,
						IsIdentity = false,
						MaxNumKey = 30
					},
				    new ColumnDefinition("lifecyclename", DataType.Char, 50) {
						Property = "_lifecyclename",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("lifecycledesc", DataType.Char, 80) {
						Property = "_lifecycledesc",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("initialstatenum", DataType.Integer) {
						Property = "_initialstatenum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("helptext", DataType.Char, 250) {
						Property = "_helptext",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("bitmapnum", DataType.Integer) {
						Property = "_bitmapnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("iconnum", DataType.Integer) {
						Property = "_iconnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("foldertypenum", DataType.Integer) {
						Property = "_foldertypenum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("flags", DataType.Integer) {
						Property = "_flags",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("encryptedpassword", DataType.Char, 255) {
						Property = "_encryptedpassword",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("wfcontenttype", DataType.Integer) {
						Property = "_wfcontenttype",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("contentclassnum", DataType.Integer) {
						Property = "_contentclassnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("maxitemsowned", DataType.Integer) {
						Property = "_maxitemsowned",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("encryptiontype", DataType.Integer) {
						Property = "_encryptiontype",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("obuniqueid", DataType.Integer) {
						Property = "_obuniqueid",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("configversion", DataType.Integer) {
						Property = "_configversion",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}
				};
            // The table name given here equals the class name returned by TableName. The single
            // index, lifecycle1, covers lcnum alone. Only the Char columns carry a size argument
            // above: 50, 80, 250 and 255.
            return new Meldanix.Data.TableDefinition(
				tableName: "lifecycle",
				columns: columns,
				indexes: new Meldanix.Data.IndexDefinition[] {
					new Meldanix.Data.IndexDefinition(
						indexName: "lifecycle1",
						columns: new Meldanix.Data.ColumnDefinition[] {
					        columns[0]
						},
						dbspace: DbSpace.Default
					)
				},
				dbspace: DbSpace.Default,
				dataObjectType: typeof(FenteLor.lifecycle),
				schemaName: "dranerel"
			);
        }

        /// <summary>
        /// Returns the table DDL
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            // Returns the shared static definition instead of building a new one, so every
            // instance reports the same object.
            return _tableDef; 
        }
        
        #region Public Members

        //Class member
        //Public property, getter and setters of private attributes
        
        /// <summary>
        /// The get/set property for lcnum
        /// </summary>
        public long lcnum { 
            get {
                return _lcnum;
            }
            set {
                // Writes through the base class helper, passing the column name, instead of
                // assigning the field directly. Every setter below follows this pattern, so a new
                // property should too.
                setFieldIfDifferent<long>(ref _lcnum, value, "lcnum");
            }
        }


        /// <summary>
        /// The get/set property for lifecyclename
        /// </summary>
        public string lifecyclename { 
            get {
                return _lifecyclename;
            }
            set {
                // The string value is passed on unchanged; nothing here trims it or checks it
                // against the 50-character column.
                setFieldIfDifferent<string>(ref _lifecyclename, value, "lifecyclename");
            }
        }


        /// <summary>
        /// The get/set property for lifecycledesc
        /// </summary>
        public string lifecycledesc { 
            get {
                return _lifecycledesc;
            }
            set {
                setFieldIfDifferent<string>(ref _lifecycledesc, value, "lifecycledesc");
            }
        }


        /// <summary>
        /// The get/set property for initialstatenum
        /// </summary>
        public long initialstatenum { 
            get {
                return _initialstatenum;
            }
            set {
                setFieldIfDifferent<long>(ref _initialstatenum, value, "initialstatenum");
            }
        }


        /// <summary>
        /// The get/set property for helptext
        /// </summary>
        public string helptext { 
            get {
                return _helptext;
            }
            set {
                setFieldIfDifferent<string>(ref _helptext, value, "helptext");
            }
        }


        /// <summary>
        /// The get/set property for bitmapnum
        /// </summary>
        public long bitmapnum { 
            get {
                return _bitmapnum;
            }
            set {
                setFieldIfDifferent<long>(ref _bitmapnum, value, "bitmapnum");
            }
        }


        /// <summary>
        /// The get/set property for iconnum
        /// </summary>
        public long iconnum { 
            get {
                return _iconnum;
            }
            set {
                setFieldIfDifferent<long>(ref _iconnum, value, "iconnum");
            }
        }


        /// <summary>
        /// The get/set property for foldertypenum
        /// </summary>
        public long foldertypenum { 
            get {
                return _foldertypenum;
            }
            set {
                setFieldIfDifferent<long>(ref _foldertypenum, value, "foldertypenum");
            }
        }


        /// <summary>
        /// The get/set property for flags
        /// </summary>
        public long flags { 
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent<long>(ref _flags, value, "flags");
            }
        }


        /// <summary>
        /// The get/set property for encryptedpassword
        /// </summary>
        public string encryptedpassword { 
            get {
                return _encryptedpassword;
            }
            set {
                setFieldIfDifferent<string>(ref _encryptedpassword, value, "encryptedpassword");
            }
        }


        /// <summary>
        /// The get/set property for wfcontenttype
        /// </summary>
        public long wfcontenttype { 
            get {
                return _wfcontenttype;
            }
            set {
                setFieldIfDifferent<long>(ref _wfcontenttype, value, "wfcontenttype");
            }
        }


        /// <summary>
        /// The get/set property for contentclassnum
        /// </summary>
        public long contentclassnum { 
            get {
                return _contentclassnum;
            }
            set {
                setFieldIfDifferent<long>(ref _contentclassnum, value, "contentclassnum");
            }
        }


        /// <summary>
        /// The get/set property for maxitemsowned
        /// </summary>
        public long maxitemsowned { 
            get {
                return _maxitemsowned;
            }
            set {
                setFieldIfDifferent<long>(ref _maxitemsowned, value, "maxitemsowned");
            }
        }


        /// <summary>
        /// The get/set property for encryptiontype
        /// </summary>
        public long encryptiontype { 
            get {
                return _encryptiontype;
            }
            set {
                setFieldIfDifferent<long>(ref _encryptiontype, value, "encryptiontype");
            }
        }


        /// <summary>
        /// The get/set property for obuniqueid
        /// </summary>
        public long obuniqueid { 
            get {
                return _obuniqueid;
            }
            set {
                setFieldIfDifferent<long>(ref _obuniqueid, value, "obuniqueid");
            }
        }


        /// <summary>
        /// The get/set property for configversion
        /// </summary>
        public long configversion { 
            get {
                return _configversion;
            }
            set {
                // configversion is the last of the sixteen mapped fields. A new column needs a
                // field, a property like this one, a ColumnDefinition, a Columns entry, a
                // ColumnNames constant and a map line.
                setFieldIfDifferent<long>(ref _configversion, value, "configversion");
            }
        }


        /// <summary>
        /// The table name.
        /// </summary> 
        public static string TableName {
            get { 
                // The value is computed on the first read and then cached. typeof(lifecycle).Name
                // yields "lifecycle", which matches the tableName given to TableDefinition.
                // Renaming the class would change this value but not the definition.
                if(_tableName == null){
                    _tableName = typeof(lifecycle).Name;
                }
                return _tableName; 
            }
        }

        #endregion

        #region DataObject overloaded methods
        /// <summary>
        /// Initializes the DatabaseColumns for the data object.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The map action pairs each backing field, by reference, with its column object, so
            // the mapper reaches the fields themselves rather than the properties. The order
            // follows Columns, and a field left out here is not mapped.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
				objectMapper.MapColumn(ref _lifecyclename, Columns.LIFECYCLENAME);
				objectMapper.MapColumn(ref _lifecycledesc, Columns.LIFECYCLEDESC);
				objectMapper.MapColumn(ref _initialstatenum, Columns.INITIALSTATENUM);
				objectMapper.MapColumn(ref _helptext, Columns.HELPTEXT);
				objectMapper.MapColumn(ref _bitmapnum, Columns.BITMAPNUM);
				objectMapper.MapColumn(ref _iconnum, Columns.ICONNUM);
				objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _encryptedpassword, Columns.ENCRYPTEDPASSWORD);
				objectMapper.MapColumn(ref _wfcontenttype, Columns.WFCONTENTTYPE);
				objectMapper.MapColumn(ref _contentclassnum, Columns.CONTENTCLASSNUM);
				objectMapper.MapColumn(ref _maxitemsowned, Columns.MAXITEMSOWNED);
				objectMapper.MapColumn(ref _encryptiontype, Columns.ENCRYPTIONTYPE);
				objectMapper.MapColumn(ref _obuniqueid, Columns.OBUNIQUEID);
				objectMapper.MapColumn(ref _configversion, Columns.CONFIGVERSION);
            });
        }
                
        public override void SetMaxnumKey(string dataSourceName) {
			// A nonzero lcnum is left alone, so an existing key is never replaced. For example, a
			// new object with lcnum 0 receives the generated value, while one already holding 12
			// keeps 12.
			if(lcnum == 0) {
				// The generated value is assigned through the lcnum property, so it passes through
				// setFieldIfDifferent like any other change. The data source name and
				// LegacyKeys.LifeCycleNum go straight to the generator.
				lcnum = FenteLor.KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.LifeCycleNum);
			}
        }

        
        public override bool UseNonStandardKeyGeneration {
            get {
                
                // Returns a constant false with no other branch.
                return false;
            }
        }
        #endregion //overloaded methods
	} //end of class
} //end of namespace
