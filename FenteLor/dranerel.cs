/*
 * Maps three database tables onto in-memory row objects: aiitemtypetags, aiitemtypetagsets and
 * aikeywordexpression. Each is a sealed DataObject subclass built the same way. Each class builds
 * its TableDefinition once, in a static initializer, and its nested Columns class then creates
 * typed column handles against that shared definition. Property setters write their private fields
 * through base.setFieldIfDifferent along with the column name, and InitializeColumns pairs the
 * same fields with the Columns handles for the object mapper. The two tag classes fill a zero
 * primary key from KeyGenerator in SetMaxnumKey, while aikeywordexpression declares no primary key
 * and leaves that method empty.
 */
using System; using System.Collections.Generic; using System.Data; using System.Data.Common; using System.IO; using  System.Linq; using System.Runtime.Serialization; using System.Security; using System.Security.Cryptography.X509Certificates; using System.Text; using System.Text.RegularExpressions; using System.Threading; using System.Threading.Tasks; using System.Xml.Serialization;
using Meldanix.Data;
using Microsoft.Extensions.Logging; 

namespace FenteLor
{
        /// <summary>
        /// Runtime serialization of instances works on the private instance fields, so the column
        /// values travel with a serialized row while the static table definition and table name do
        /// not.
        /// </summary>
        [System.SerializableAttribute()]
		public sealed class aiitemtypetags : DataObject  
         {
			 
			#region Class defaults
			
            #region defaults status
            /// <summary>
            /// String columns start from the shared default string rather than null, while the long
            /// fields declared near the end of the class start at zero, which SetMaxnumKey treats
            /// as an unassigned key.
            /// </summary>
            private string _tagtext = Common.Default.ONBASE_DEFAULT_STRING;
            private string _aggregateguid = Common.Default.ONBASE_DEFAULT_STRING;
            #endregion
			#endregion
			
            /// <summary>
            /// Returns the data layer table definition associated with this object.
            /// </summary>
            /// <returns>the data layer table definition</returns>
            protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
                        
            #region Class properties
			            /// <summary>Property is part of the primary key</summary>
                        public long tagnum
                        {
                            // initTableDef marks this column primary and gives it the unique index
                            // aiitemtypetags1, and SetMaxnumKey fills it while it is still zero.
                            get { return this._tagnum; }
                            set
                            {
                                // The field is passed by ref so the base method can write it, and
                                // the name string must stay equal to ColumnNames.TAGNUM and the
                                // ColumnDefinition name. Every setter in these three classes
                                // follows this same pattern.
                                base.setFieldIfDifferent(ref this._tagnum, value, "tagnum");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public long tagsetnum
                        {
                            get { return this._tagsetnum; }
                            set
                            {
                                // Besides the key, tagsetnum is the only column of this table with
                                // an index, aiitemtypetags2, which sets no IsUnique, unlike
                                // aiitemtypetags1.
                                base.setFieldIfDifferent(ref this._tagsetnum, value, "tagsetnum");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public string tagtext
                        {
                            get { return this._tagtext; }
                            set
                            {
                                // No length check is made here, although initTableDef declares
                                // tagtext as VarChar 255, so how longer values are treated is left
                                // to the data layer.
                                base.setFieldIfDifferent(ref this._tagtext, value, "tagtext");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public long tagweight
                        {
                            get { return this._tagweight; }
                            set
                            {
                                // tagweight and fontsize are plain Int columns with no index, held
                                // as long with no range check in this class.
                                base.setFieldIfDifferent(ref this._tagweight, value, "tagweight");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public long fontsize
                        {
                            get { return this._fontsize; }
                            set
                            {
                                base.setFieldIfDifferent(ref this._fontsize, value, "fontsize");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public long itemtypenum
                        {
                            get { return this._itemtypenum; }
                            set
                            {
                                // itemtypenum appears in all three classes in this file, each time
                                // as an Int column with this same name.
                                base.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public long languagetype
                        {
                            get { return this._languagetype; }
                            set
                            {
                                base.setFieldIfDifferent(ref this._languagetype, value, "languagetype");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public string aggregateguid
                        {
                            get { return this._aggregateguid; }
                            set
                            {
                                // The value is kept as a plain string and is not parsed or
                                // checked. initTableDef declares it VarChar 50, shorter than
                                // tagtext.
                                base.setFieldIfDifferent(ref this._aggregateguid, value, "aggregateguid");
                            }
                        }
			#endregion 
						
			#region ColumnNames
            /// <summary>
            /// Plain string constants for each column name. Nothing links them to the setter name
            /// strings, the Columns handles or the names in initTableDef, so all four must be
            /// edited together.
            /// </summary>
            public static class ColumnNames
            {
                public const string TAGNUM = "tagnum";			public const string TAGSETNUM = "tagsetnum";			public const string TAGTEXT = "tagtext";			public const string TAGWEIGHT = "tagweight";			public const string FONTSIZE = "fontsize";			public const string ITEMTYPENUM = "itemtypenum";			public const string LANGUAGETYPE = "languagetype";			public const string AGGREGATEGUID = "aggregateguid";            }
            #endregion
            
            #region Columns class
            // ReSharper disable once FieldCanBeMadeReadOnly.Global
            
                /// <summary>
                /// Created by the generator for use with a Database Column (or Query in GetData style scenarios)
                /// </summary>
                public static class Columns
                {
                    
						/// <summary>
						/// Database Column 'aiitemtypetags.tagnum'
						/// </summary>
						 public static readonly IntegerColumn TAGNUM = DatabaseColumn.Create<IntegerColumn>("tagnum", _tableDef) ;

						/// <summary>
						/// Database Column 'aiitemtypetags.tagsetnum'
						/// </summary>
						 public static readonly IntegerColumn TAGSETNUM = DatabaseColumn.Create<IntegerColumn>("tagsetnum", _tableDef) ;

						/// <summary>
						/// Database Column 'aiitemtypetags.tagtext'
						/// </summary>
						 public static readonly CharColumn TAGTEXT = DatabaseColumn.Create<CharColumn>("tagtext", _tableDef) ;

						/// <summary>
						/// Database Column 'aiitemtypetags.tagweight'
						/// </summary>
						 public static readonly IntegerColumn TAGWEIGHT = DatabaseColumn.Create<IntegerColumn>("tagweight", _tableDef) ;

						/// <summary>
						/// Database Column 'aiitemtypetags.fontsize'
						/// </summary>
						 public static readonly IntegerColumn FONTSIZE = DatabaseColumn.Create<IntegerColumn>("fontsize", _tableDef) ;

						/// <summary>
						/// Database Column 'aiitemtypetags.itemtypenum'
						/// </summary>
						 public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef) ;

						/// <summary>
						/// Database Column 'aiitemtypetags.languagetype'
						/// </summary>
						 public static readonly IntegerColumn LANGUAGETYPE = DatabaseColumn.Create<IntegerColumn>("languagetype", _tableDef) ;

						/// <summary>
						/// Database Column 'aiitemtypetags.aggregateguid'
						/// </summary>
						 public static readonly CharColumn AGGREGATEGUID = DatabaseColumn.Create<CharColumn>("aggregateguid", _tableDef) ;
			
						/// <summary>
						/// Returns all the columns for this table
						/// </summary>
						public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
						{
							                                                     TAGNUM ,							TAGSETNUM ,							TAGTEXT ,							TAGWEIGHT ,							FONTSIZE ,							ITEMTYPENUM ,							LANGUAGETYPE ,							AGGREGATEGUID 						});

                }
                #endregion

			#region Table/file name
                       
            /// <summary>No property documentation available</summary>
            private static string _tableName;
            /// <summary>No property documentation available</summary>
            public static string TableName
            {
                // Lazily caches the type's own name, which matches the name passed to
                // TableDefinition only while the class keeps that name. Renaming the class changes
                // this value but not the definition.
                get
                {
                   // A null check stands in for a static initializer. Concurrent first reads may
                   // each compute the value, and each computes the same string.
                   if (_tableName == null)
                   {
                       _tableName = typeof(aiitemtypetags).Name; 
                   }
                   return _tableName ;
                }
            }
            #endregion
            
            /// <summary>
            /// Returns a list of columns for this object (for a insert/update action)
            /// </summary>
            /// <param name="builder"></param>
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
             
                // The lambda captures this instance, so the mapper works on this object's own
                // fields through the refs. Each field is paired with its Columns handle, so a
                // column added elsewhere needs a matching line here.
                builder.SetMapAction((objectMapper) =>
                {  


						// ref hands over the field itself rather than a copy of its value, so the
						// mapper can both read and write it.
						objectMapper.MapColumn(ref this._tagnum, Columns.TAGNUM);
						objectMapper.MapColumn(ref this._tagsetnum, Columns.TAGSETNUM);
						objectMapper.MapColumn(ref this._tagtext, Columns.TAGTEXT);
						objectMapper.MapColumn(ref this._tagweight, Columns.TAGWEIGHT);
						objectMapper.MapColumn(ref this._fontsize, Columns.FONTSIZE);
						objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
						objectMapper.MapColumn(ref this._languagetype, Columns.LANGUAGETYPE);
						objectMapper.MapColumn(ref this._aggregateguid, Columns.AGGREGATEGUID);

                });
            }

            /// <summary>
            /// Method to set object's key property, if not already set
            /// </summary>
            public override void SetMaxnumKey(string dataSourceName)
            {

							// A new object still holds the long default 0 in tagnum, so a key is
							// generated and stored through the property setter. Any nonzero value,
							// including a negative one or one already mapped in, is kept as it is.
							long tagnum = 0;
							// A second call does nothing once the first stored a nonzero key, but
							// setting tagnum back to 0 makes the next call draw a new one.
							if (this.tagnum == 0)
							{
								// The key comes from KeyGenerator under LegacyKeys.TagNum for the
								// given data source, not from a database identity column.
								// IsIdentity is false on every column defined in this file.
								tagnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TagNum);
								// Assigned through the property rather than the field, so the new
								// key goes through setFieldIfDifferent like any other edit.
								this.tagnum = tagnum;
							}
            }

            public override bool UseNonStandardKeyGeneration => false;

            /// <summary>
            /// Creates and returns the table definition for aiitemtypetags
            /// </summary>
            /// <returns>The Table archetype</returns>
            internal static TableDefinition initTableDef()
            {
                // First create all the columns
				var cols = new ColumnDefinition[8];
								// Positions in this array matter: the index definitions below take
								// cols[0] and cols[1], so reordering the array changes which
								// columns are indexed.
								cols[0] = new ColumnDefinition("tagnum",DataType.Int);
								{
									// Property names the private field _tagnum, not the public
									// property tagnum, and must follow that field if it is
									// renamed.
									cols[0].Property = "_tagnum";
									cols[0].IsPrimary = true;
									cols[0].IsIdentity = false;
									// Only the key column carries a nonzero MaxNumKey, 677 here.
									// Every other column of this table sets 0.
									cols[0].MaxNumKey = 677;
								}
								cols[1] = new ColumnDefinition("tagsetnum",DataType.Int);
								{
									cols[1].Property = "_tagsetnum";
									cols[1].IsPrimary = false;
									cols[1].IsIdentity = false;
									cols[1].MaxNumKey = 0;
								}
								// The three-argument form gives the VarChar length, 255, while the
								// Int columns are declared without a length.
								cols[2] = new ColumnDefinition("tagtext",DataType.VarChar,255);
								{
									cols[2].Property = "_tagtext";
									cols[2].IsPrimary = false;
									cols[2].IsIdentity = false;
									cols[2].MaxNumKey = 0;
								}
								cols[3] = new ColumnDefinition("tagweight",DataType.Int);
								{
									cols[3].Property = "_tagweight";
									cols[3].IsPrimary = false;
									cols[3].IsIdentity = false;
									cols[3].MaxNumKey = 0;
								}
								cols[4] = new ColumnDefinition("fontsize",DataType.Int);
								{
									cols[4].Property = "_fontsize";
									cols[4].IsPrimary = false;
									cols[4].IsIdentity = false;
									cols[4].MaxNumKey = 0;
								}
								cols[5] = new ColumnDefinition("itemtypenum",DataType.Int);
								{
									cols[5].Property = "_itemtypenum";
									cols[5].IsPrimary = false;
									cols[5].IsIdentity = false;
									cols[5].MaxNumKey = 0;
								}
								cols[6] = new ColumnDefinition("languagetype",DataType.Int);
								{
									cols[6].Property = "_languagetype";
									cols[6].IsPrimary = false;
									cols[6].IsIdentity = false;
									cols[6].MaxNumKey = 0;
								}
								// aggregateguid is VarChar 50 and, like tagtext, has no index.
								cols[7] = new ColumnDefinition("aggregateguid",DataType.VarChar,50);
								{
									cols[7].Property = "_aggregateguid";
									cols[7].IsPrimary = false;
									cols[7].IsIdentity = false;
									cols[7].MaxNumKey = 0;
								}
								

                // Both indexes go in DbSpace.AppObjIndex, the same space the table itself is given
                // in the return below.
                var ixs = new IndexDefinition[2];
								ixs[0] = new IndexDefinition("aiitemtypetags1",
								
								new ColumnDefinition[]{								cols[0]								},
								DbSpace.AppObjIndex);
                                {
                                    // The index on the key column is the only one in this table
                                    // given IsUnique = true.
                                    ixs[0].IsUnique = true;
                                    
                                }
																// The second index covers tagsetnum, cols[1], and
																// its block sets nothing, so it keeps
																// IndexDefinition's default uniqueness.
																ixs[1] = new IndexDefinition("aiitemtypetags2",
								
								new ColumnDefinition[]{								cols[1]								},
								DbSpace.AppObjIndex);
                                {
                                }
                                                

                // create the table itself
                return new TableDefinition("aiitemtypetags", cols, ixs, DbSpace.AppObjIndex, typeof(aiitemtypetags),"dranerel");
            }
            
            #region Constructors and Fields
            /// <summary>
            /// Create a new object instance of the aiitemtypetags class.
            /// </summary>
            public aiitemtypetags()
            {
				// Pojo constructor 
            }
            
            /// <summary>
            /// Built once per type when the class is first initialized, and GetTableDefinition
            /// returns this same instance to every object. The Columns handles are created against
            /// it, so initTableDef must not read Columns, or that class would see this field still
            /// null during type initialization.
            /// </summary>
            [NonSerialized]
            private static TableDefinition _tableDef = initTableDef();
            
			/// <summary>No class documentation available</summary>
			private long _tagnum;

			/// <summary>No class documentation available</summary>
			private long _tagsetnum;

			/// <summary>No class documentation available</summary>
			private long _tagweight;

			/// <summary>No class documentation available</summary>
			private long _fontsize;

			/// <summary>No class documentation available</summary>
			private long _itemtypenum;

			/// <summary>No class documentation available</summary>
			private long _languagetype;

            #endregion
        }
}
namespace FenteLor
{
        /// <summary>
        /// Same pattern as aiitemtypetags, with four columns and tagsetnum as the primary key.
        /// </summary>
        [System.SerializableAttribute()]
		public sealed class aiitemtypetagsets : DataObject  
         {
			 
			#region Class defaults
			
            #region defaults status
            /// <summary>
            /// tagsetname starts from the shared default string, and initTableDef declares it
            /// VarChar 51.
            /// </summary>
            private string _tagsetname = Common.Default.ONBASE_DEFAULT_STRING;
            #endregion
			#endregion
			
            /// <summary>
            /// Returns the data layer table definition associated with this object.
            /// </summary>
            /// <returns>the data layer table definition</returns>
            protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
                        
            #region Class properties
			            /// <summary>Property is part of the primary key</summary>
                        public long tagsetnum
                        {
                            // cols[0] in initTableDef is marked primary and covered by the unique
                            // index aiitemtypetagsets1, and SetMaxnumKey fills it while it is
                            // zero.
                            get { return this._tagsetnum; }
                            set
                            {
                                base.setFieldIfDifferent(ref this._tagsetnum, value, "tagsetnum");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public string tagsetname
                        {
                            get { return this._tagsetname; }
                            set
                            {
                                base.setFieldIfDifferent(ref this._tagsetname, value, "tagsetname");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public long itemtypenum
                        {
                            get { return this._itemtypenum; }
                            set
                            {
                                // itemtypenum is cols[2] in initTableDef, the column the second
                                // index aiitemtypetagsets2 covers.
                                base.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public long flags
                        {
                            get { return this._flags; }
                            set
                            {
                                // flags is stored as a plain long, and this class defines no bit
                                // values and does no masking on it.
                                base.setFieldIfDifferent(ref this._flags, value, "flags");
                            }
                        }
			#endregion 
						
			#region ColumnNames
            /// <summary>
            /// These constants must stay equal to the setter name strings and the ColumnDefinition
            /// names in initTableDef.
            /// </summary>
            public static class ColumnNames
            {
                public const string TAGSETNUM = "tagsetnum";			public const string TAGSETNAME = "tagsetname";			public const string ITEMTYPENUM = "itemtypenum";			public const string FLAGS = "flags";            }
            #endregion
            
            #region Columns class
            // ReSharper disable once FieldCanBeMadeReadOnly.Global
            
                /// <summary>
                /// Created by the generator for use with a Database Column (or Query in GetData style scenarios)
                /// </summary>
                public static class Columns
                {
                    
						/// <summary>
						/// Database Column 'aiitemtypetagsets.tagsetnum'
						/// </summary>
						 public static readonly IntegerColumn TAGSETNUM = DatabaseColumn.Create<IntegerColumn>("tagsetnum", _tableDef) ;

						/// <summary>
						/// Database Column 'aiitemtypetagsets.tagsetname'
						/// </summary>
						 public static readonly CharColumn TAGSETNAME = DatabaseColumn.Create<CharColumn>("tagsetname", _tableDef) ;

						/// <summary>
						/// Database Column 'aiitemtypetagsets.itemtypenum'
						/// </summary>
						 public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef) ;

						/// <summary>
						/// Database Column 'aiitemtypetagsets.flags'
						/// </summary>
						 public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef) ;
			
						/// <summary>
						/// Returns all the columns for this table
						/// </summary>
						public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
						{
							                                                     TAGSETNUM ,							TAGSETNAME ,							ITEMTYPENUM ,							FLAGS 						});

                }
                #endregion

			#region Table/file name
                       
            /// <summary>No property documentation available</summary>
            private static string _tableName;
            /// <summary>No property documentation available</summary>
            public static string TableName
            {
                // Same lazy cache as in aiitemtypetags, yielding aiitemtypetagsets, the name also
                // given to TableDefinition.
                get
                {
                   if (_tableName == null)
                   {
                       _tableName = typeof(aiitemtypetagsets).Name; 
                   }
                   return _tableName ;
                }
            }
            #endregion
            
            /// <summary>
            /// Returns a list of columns for this object (for a insert/update action)
            /// </summary>
            /// <param name="builder"></param>
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
             
                // All four fields are paired with their Columns handles, the key field mapped the
                // same way as the others.
                builder.SetMapAction((objectMapper) =>
                {  


						objectMapper.MapColumn(ref this._tagsetnum, Columns.TAGSETNUM);
						objectMapper.MapColumn(ref this._tagsetname, Columns.TAGSETNAME);
						objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
						objectMapper.MapColumn(ref this._flags, Columns.FLAGS);

                });
            }

            /// <summary>
            /// Method to set object's key property, if not already set
            /// </summary>
            public override void SetMaxnumKey(string dataSourceName)
            {

							// Same rule as in aiitemtypetags: a zero tagsetnum is replaced by a
							// generated key, and a nonzero one is kept, so repeated calls do not
							// draw again.
							long tagsetnum = 0;
							if (this.tagsetnum == 0)
							{
								// Drawn from KeyGenerator for the given data source name under
								// LegacyKeys.TagSetNum, a different entry from the
								// LegacyKeys.TagNum used by aiitemtypetags.
								tagsetnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.TagSetNum);
								this.tagsetnum = tagsetnum;
							}
            }

            public override bool UseNonStandardKeyGeneration => false;

            /// <summary>
            /// Creates and returns the table definition for aiitemtypetagsets
            /// </summary>
            /// <returns>The Table archetype</returns>
            internal static TableDefinition initTableDef()
            {
                // First create all the columns
				var cols = new ColumnDefinition[4];
								// The index definitions below take cols[0] and cols[2], so this
								// array's order must stay fixed or the indexes land on other
								// columns.
								cols[0] = new ColumnDefinition("tagsetnum",DataType.Int);
								{
									cols[0].Property = "_tagsetnum";
									cols[0].IsPrimary = true;
									cols[0].IsIdentity = false;
									// MaxNumKey 676 is set on the key column only, and the other
									// three columns set 0.
									cols[0].MaxNumKey = 676;
								}
								// The name column is VarChar 51, the only string column in this
								// table.
								cols[1] = new ColumnDefinition("tagsetname",DataType.VarChar,51);
								{
									cols[1].Property = "_tagsetname";
									cols[1].IsPrimary = false;
									cols[1].IsIdentity = false;
									cols[1].MaxNumKey = 0;
								}
								cols[2] = new ColumnDefinition("itemtypenum",DataType.Int);
								{
									cols[2].Property = "_itemtypenum";
									cols[2].IsPrimary = false;
									cols[2].IsIdentity = false;
									cols[2].MaxNumKey = 0;
								}
								// flags is an Int column with no index.
								cols[3] = new ColumnDefinition("flags",DataType.Int);
								{
									cols[3].Property = "_flags";
									cols[3].IsPrimary = false;
									cols[3].IsIdentity = false;
									cols[3].MaxNumKey = 0;
								}
								

                var ixs = new IndexDefinition[2];
								ixs[0] = new IndexDefinition("aiitemtypetagsets1",
								
								new ColumnDefinition[]{								cols[0]								},
								DbSpace.AppObjIndex);
                                {
                                    // Unique index on the key column tagsetnum, the only index
                                    // here given IsUnique.
                                    ixs[0].IsUnique = true;
                                    
                                }
																// Second index on itemtypenum, cols[2]. Its block
																// sets nothing, so it keeps IndexDefinition's
																// default uniqueness.
																ixs[1] = new IndexDefinition("aiitemtypetagsets2",
								
								new ColumnDefinition[]{								cols[2]								},
								DbSpace.AppObjIndex);
                                {
                                }
                                                

                // create the table itself
                return new TableDefinition("aiitemtypetagsets", cols, ixs, DbSpace.AppObjIndex, typeof(aiitemtypetagsets),"dranerel");
            }
            
            #region Constructors and Fields
            /// <summary>
            /// Create a new object instance of the aiitemtypetagsets class.
            /// </summary>
            public aiitemtypetagsets()
            {
				// Pojo constructor 
            }
            
            /// <summary>
            /// Same static definition scheme as aiitemtypetags: built before any Columns handle of
            /// this class is created and shared by every instance.
            /// </summary>
            [NonSerialized]
            private static TableDefinition _tableDef = initTableDef();
            
			/// <summary>No class documentation available</summary>
			private long _tagsetnum;

			/// <summary>No class documentation available</summary>
			private long _itemtypenum;

			/// <summary>No class documentation available</summary>
			private long _flags;

            #endregion
        }
}
namespace FenteLor
{
        /// <summary>
        /// Table of five columns with no primary key: every ColumnDefinition sets IsPrimary false
        /// and MaxNumKey 0.
        /// </summary>
        [System.SerializableAttribute()]
		public sealed class aikeywordexpression : DataObject  
         {
			 
			#region Class defaults
			
            #region defaults status
            /// <summary>
            /// Both expression strings start at the shared default and are declared VarChar 255 in
            /// initTableDef.
            /// </summary>
            private string _scrapedexpression = Common.Default.ONBASE_DEFAULT_STRING;
            private string _indexedexpression = Common.Default.ONBASE_DEFAULT_STRING;
            #endregion
			#endregion
			
            /// <summary>
            /// Returns the data layer table definition associated with this object.
            /// </summary>
            /// <returns>the data layer table definition</returns>
            protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
                        
            #region Class properties
			            /// <summary>No property documentation available</summary>
                        public long itemtypenum
                        {
                            // itemtypenum is the only indexed column of this table, through
                            // aikeywordexpression1.
                            get { return this._itemtypenum; }
                            set
                            {
                                base.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        /// <summary>
                        /// keytypenum is stored as a plain long, and nothing in this class ties it
                        /// to another table.
                        /// </summary>
                        public long keytypenum
                        {
                            get { return this._keytypenum; }
                            set
                            {
                                base.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public string scrapedexpression
                        {
                            get { return this._scrapedexpression; }
                            set
                            {
                                // scrapedexpression and indexedexpression are separate columns:
                                // setting one leaves the other as it is, and no conversion between
                                // them happens here.
                                base.setFieldIfDifferent(ref this._scrapedexpression, value, "scrapedexpression");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public string indexedexpression
                        {
                            get { return this._indexedexpression; }
                            set
                            {
                                base.setFieldIfDifferent(ref this._indexedexpression, value, "indexedexpression");
                            }
                        }		            /// <summary>No property documentation available</summary>
                        public long expressioncount
                        {
                            // An ordinary column; this class never computes or updates it from the
                            // expression strings.
                            get { return this._expressioncount; }
                            set
                            {
                                base.setFieldIfDifferent(ref this._expressioncount, value, "expressioncount");
                            }
                        }
			#endregion 
						
			#region ColumnNames
            /// <summary>
            /// These constants must stay equal to the setter name strings and the ColumnDefinition
            /// names below.
            /// </summary>
            public static class ColumnNames
            {
                public const string ITEMTYPENUM = "itemtypenum";			public const string KEYTYPENUM = "keytypenum";			public const string SCRAPEDEXPRESSION = "scrapedexpression";			public const string INDEXEDEXPRESSION = "indexedexpression";			public const string EXPRESSIONCOUNT = "expressioncount";            }
            #endregion
            
            #region Columns class
            // ReSharper disable once FieldCanBeMadeReadOnly.Global
            
                /// <summary>
                /// Created by the generator for use with a Database Column (or Query in GetData style scenarios)
                /// </summary>
                public static class Columns
                {
                    
						/// <summary>
						/// Database Column 'aikeywordexpression.itemtypenum'
						/// </summary>
						 public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef) ;

						/// <summary>
						/// Database Column 'aikeywordexpression.keytypenum'
						/// </summary>
						 public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef) ;

						/// <summary>
						/// Database Column 'aikeywordexpression.scrapedexpression'
						/// </summary>
						 public static readonly CharColumn SCRAPEDEXPRESSION = DatabaseColumn.Create<CharColumn>("scrapedexpression", _tableDef) ;

						/// <summary>
						/// Database Column 'aikeywordexpression.indexedexpression'
						/// </summary>
						 public static readonly CharColumn INDEXEDEXPRESSION = DatabaseColumn.Create<CharColumn>("indexedexpression", _tableDef) ;

						/// <summary>
						/// Database Column 'aikeywordexpression.expressioncount'
						/// </summary>
						 public static readonly IntegerColumn EXPRESSIONCOUNT = DatabaseColumn.Create<IntegerColumn>("expressioncount", _tableDef) ;
			
						/// <summary>
						/// Returns all the columns for this table
						/// </summary>
						public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
						{
							                                                     ITEMTYPENUM ,							KEYTYPENUM ,							SCRAPEDEXPRESSION ,							INDEXEDEXPRESSION ,							EXPRESSIONCOUNT 						});

                }
                #endregion

			#region Table/file name
                       
            /// <summary>No property documentation available</summary>
            private static string _tableName;
            /// <summary>No property documentation available</summary>
            public static string TableName
            {
                // Same lazy cache, yielding aikeywordexpression, the name also passed to
                // TableDefinition.
                get
                {
                   if (_tableName == null)
                   {
                       _tableName = typeof(aikeywordexpression).Name; 
                   }
                   return _tableName ;
                }
            }
            #endregion
            
            /// <summary>
            /// Returns a list of columns for this object (for a insert/update action)
            /// </summary>
            /// <param name="builder"></param>
            protected override void InitializeColumns(DatabaseColumnBuilder builder)
            {
             
                // All five fields are mapped, and none is a key that needs different handling.
                builder.SetMapAction((objectMapper) =>
                {  


						objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
						objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
						objectMapper.MapColumn(ref this._scrapedexpression, Columns.SCRAPEDEXPRESSION);
						objectMapper.MapColumn(ref this._indexedexpression, Columns.INDEXEDEXPRESSION);
						objectMapper.MapColumn(ref this._expressioncount, Columns.EXPRESSIONCOUNT);

                });
            }

            /// <summary>
            /// Method to set object's key property, if not already set
            /// </summary>
            public override void SetMaxnumKey(string dataSourceName)
            {

                

            }

            /// <summary>
            /// Returns false as in the two tag classes, while SetMaxnumKey above is empty because
            /// no column here is primary or has a MaxNumKey.
            /// </summary>
            public override bool UseNonStandardKeyGeneration => false;

            /// <summary>
            /// Creates and returns the table definition for aikeywordexpression
            /// </summary>
            /// <returns>The Table archetype</returns>
            internal static TableDefinition initTableDef()
            {
                // First create all the columns
				var cols = new ColumnDefinition[5];
								// The single index below takes cols[0], itemtypenum, so reordering
								// this array changes the indexed column.
								cols[0] = new ColumnDefinition("itemtypenum",DataType.Int);
								{
									cols[0].Property = "_itemtypenum";
									cols[0].IsPrimary = false;
									cols[0].IsIdentity = false;
									// No column in this table sets IsPrimary or a nonzero
									// MaxNumKey, unlike the key columns of the two tag tables.
									cols[0].MaxNumKey = 0;
								}
								cols[1] = new ColumnDefinition("keytypenum",DataType.Int);
								{
									cols[1].Property = "_keytypenum";
									cols[1].IsPrimary = false;
									cols[1].IsIdentity = false;
									cols[1].MaxNumKey = 0;
								}
								// scrapedexpression and indexedexpression are both VarChar 255,
								// and neither is indexed.
								cols[2] = new ColumnDefinition("scrapedexpression",DataType.VarChar,255);
								{
									cols[2].Property = "_scrapedexpression";
									cols[2].IsPrimary = false;
									cols[2].IsIdentity = false;
									cols[2].MaxNumKey = 0;
								}
								cols[3] = new ColumnDefinition("indexedexpression",DataType.VarChar,255);
								{
									cols[3].Property = "_indexedexpression";
									cols[3].IsPrimary = false;
									cols[3].IsIdentity = false;
									cols[3].MaxNumKey = 0;
								}
								// expressioncount is an Int column with no index.
								cols[4] = new ColumnDefinition("expressioncount",DataType.Int);
								{
									cols[4].Property = "_expressioncount";
									cols[4].IsPrimary = false;
									cols[4].IsIdentity = false;
									cols[4].MaxNumKey = 0;
								}
								

                // The only index is placed in DbSpace.Default rather than AppObjIndex, the same
                // space given to the table in the return below.
                var ixs = new IndexDefinition[1];
								// This index sets no IsUnique, unlike the key indexes of the two
								// tag tables.
								ixs[0] = new IndexDefinition("aikeywordexpression1",
								
								new ColumnDefinition[]{								cols[0]								},
								DbSpace.Default);
                                {
                                }
                                                

                // create the table itself
                return new TableDefinition("aikeywordexpression", cols, ixs, DbSpace.Default, typeof(aikeywordexpression),"dranerel");
            }
            
            #region Constructors and Fields
            /// <summary>
            /// Create a new object instance of the aikeywordexpression class.
            /// </summary>
            public aikeywordexpression()
            {
				// Pojo constructor 
            }
            
            /// <summary>
            /// Same static definition scheme: built once, before the Columns handles of this class,
            /// and returned by GetTableDefinition to every instance.
            /// </summary>
            [NonSerialized]
            private static TableDefinition _tableDef = initTableDef();
            
			/// <summary>No class documentation available</summary>
			private long _itemtypenum;

			/// <summary>No class documentation available</summary>
			private long _keytypenum;

			/// <summary>No class documentation available</summary>
			private long _expressioncount;

            #endregion
        }
}
