/*
 * Maps one row of the lifecycleprops table to a serializable data object: one named property value
 * for a lifecycle, identified by lcnum. It follows the same layout as lifecycle, with a shared
 * static table definition, Columns objects created against it, matching ColumnNames constants,
 * setters that go through setFieldIfDifferent and a map action binding the five fields. Unlike
 * lifecycle, it marks no column as primary and generates no key, so the caller has to set lcnum.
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
	/// holds key/value property pairs about a lifecycle
	/// </summary>
	[System.Serializable()]
	public sealed class lifecycleprops : DataObject {



        /// <summary>
        /// A static object which defines the structure of the 'lifecycleprops' table
        /// </summary>
		[System.NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// All of the columns in the 'lifecycleprops' table
        /// </summary>
        public static class Columns {
            /// <summary>
            /// Creating these columns reads _tableDef, which the outer class's static initializer
            /// has built before this nested type's fields are initialized.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn LCNUM = DatabaseColumn.Create<IntegerColumn>("lcnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn PROPERTYNAME = DatabaseColumn.Create<CharColumn>("propertyname", _tableDef);
            public static readonly Meldanix.Data.CharColumn PROPERTYVALUE = DatabaseColumn.Create<CharColumn>("propertyvalue", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PROPERTYTYPE = DatabaseColumn.Create<IntegerColumn>("propertytype", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// Must stay below the five columns it lists, since static fields are initialized in
            /// textual order and entries placed above would be null.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
		        lifecycleprops.Columns.LCNUM,
		        lifecycleprops.Columns.PROPERTYNAME,
		        lifecycleprops.Columns.PROPERTYVALUE,
		        lifecycleprops.Columns.PROPERTYTYPE,
		        lifecycleprops.Columns.FLAGS
	        });
            
        }

        /// <summary>
        /// All of the column names in the lifecycleprops table, 
        /// </summary>
        public static class ColumnNames {
            /// <summary>
            /// These constants are kept in step by hand with Columns and initTableDef.
            /// </summary>
            public const string LCNUM = "lcnum";
            public const string PROPERTYNAME = "propertyname";
            public const string PROPERTYVALUE = "propertyvalue";
            public const string PROPERTYTYPE = "propertytype";
            public const string FLAGS = "flags";
        }

        #region Class members
		private static string _tableName;
		#endregion //class members

        #region Private members
		/// <summary>
		/// Stays zero unless the caller sets it, since SetMaxnumKey in this class does nothing.
		/// </summary>
		private long _lcnum;
		private string _propertyname = Default.ONBASE_DEFAULT_STRING;
		private string _propertyvalue = Default.ONBASE_DEFAULT_STRING;
		private long _propertytype;
		private long _flags;
        #endregion //private members

        /// <summary>
        /// Structure which defines the 'lifecycleprops' table
        /// </summary>
        /// <returns>The TableDefinition definition for 'lifecycleprops'</returns>        
        internal static Meldanix.Data.TableDefinition initTableDef(){
            // None of the five columns is primary and all have MaxNumKey 0. The definition
            // declares no key over propertyname.
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
				    new ColumnDefinition("lcnum", DataType.Integer) {
						// Property gives the backing field name as text, so a field rename needs
						// this string changed too.
						Property = "_lcnum",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("propertyname", DataType.Char, 64) {
						Property = "_propertyname",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("propertyvalue", DataType.Char, 255) {
						Property = "_propertyvalue",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("propertytype", DataType.Integer) {
						Property = "_propertytype",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					},
				    new ColumnDefinition("flags", DataType.Integer) {
						Property = "_flags",
						IsPrimary = false,
						IsIdentity = false,
						MaxNumKey = 0
					}
				};
            // The index takes columns[0], so lcnum must stay first in the array. propertyname and
            // propertyvalue are sized 64 and 255.
            return new Meldanix.Data.TableDefinition(
				tableName: "lifecycleprops",
				columns: columns,
				indexes: new Meldanix.Data.IndexDefinition[] {
					new Meldanix.Data.IndexDefinition(
						indexName: "lifecycleprops1",
						columns: new Meldanix.Data.ColumnDefinition[] {
					        columns[0]
						},
						dbspace: DbSpace.Default
					)
				},
				dbspace: DbSpace.Default,
				dataObjectType: typeof(FenteLor.lifecycleprops),
				schemaName: "dranerel"
			);
        }

        /// <summary>
        /// Returns the table DDL
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            // Returns the one shared static definition for every instance.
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
                setFieldIfDifferent<long>(ref _lcnum, value, "lcnum");
            }
        }


        /// <summary>
        /// The get/set property for propertyname
        /// </summary>
        public string propertyname { 
            get {
                return _propertyname;
            }
            set {
                // The value is passed on unchanged; nothing here enforces the 64-character width.
                setFieldIfDifferent<string>(ref _propertyname, value, "propertyname");
            }
        }


        /// <summary>
        /// The get/set property for propertyvalue
        /// </summary>
        public string propertyvalue { 
            get {
                return _propertyvalue;
            }
            set {
                setFieldIfDifferent<string>(ref _propertyvalue, value, "propertyvalue");
            }
        }


        /// <summary>
        /// The get/set property for propertytype
        /// </summary>
        public long propertytype { 
            get {
                return _propertytype;
            }
            set {
                setFieldIfDifferent<long>(ref _propertytype, value, "propertytype");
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
        /// The table name.
        /// </summary> 
        public static string TableName {
            get { 
                if(_tableName == null){
                    // Cached after the first read. The class name "lifecycleprops" matches the
                    // tableName in the definition.
                    _tableName = typeof(lifecycleprops).Name;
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
            // Binds each of the five backing fields by reference to its column. A column left out
            // here would not be mapped.
            builder.SetMapAction((IDataObjectMapper objectMapper) => {
				objectMapper.MapColumn(ref _lcnum, Columns.LCNUM);
				objectMapper.MapColumn(ref _propertyname, Columns.PROPERTYNAME);
				objectMapper.MapColumn(ref _propertyvalue, Columns.PROPERTYVALUE);
				objectMapper.MapColumn(ref _propertytype, Columns.PROPERTYTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
                
        /// <summary>
        /// Empty: unlike lifecycle, no key is generated here, so an lcnum of 0 stays 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        
        public override bool UseNonStandardKeyGeneration {
            get {
                
                // Returns a constant false, as lifecycle does.
                return false;
            }
        }
        #endregion //overloaded methods
	} //end of class
} //end of namespace
