/*
 * Maps one row of the fcmsectiontemplate table onto a serializable object: nine private fields
 * hold the column values, and public properties read them and send writes through the inherited
 * setFieldIfDifferent helper. Table, column and index metadata is built once by initTableDef into
 * the static _tableDef, which GetTableDefinition returns and the nested Columns objects bind to.
 * InitializeColumns links each field to its column object by reference. SetMaxnumKey fills the key
 * column fcsectiontemplnum from KeyGenerator, but only while it is still 0.
 */
using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor {
				[Serializable]
		public sealed class fcmsectiontemplate : DataObject {
				/// <summary>
				/// Returns the one static definition, so every instance shares the same
				/// TableDefinition built by initTableDef.
				/// </summary>
				protected internal override TableDefinition GetTableDefinition() {
				return _tableDef;
				}
								/// <summary>
								/// Each field here appears again in ColumnNames, Columns,
								/// InitializeColumns and initTableDef, so adding or renaming a
								/// column means editing all five places in step.
								/// </summary>
								private Int64 _fcsectiontemplnum;
								private Int64 _seqnum;
								private Int64 _fcentitynum;
								/// <summary>
								/// Starts from Common.Default.ONBASE_DEFAULT_STRING rather than
								/// null, while every Int64 field starts at 0.
								/// </summary>
								private String _fcsectionname = Common.Default.ONBASE_DEFAULT_STRING;
								private Int64 _active;
								private Int64 _fcoperationalitems;
								private Int64 _flags;
								private Int64 _fccompanynum;
								private Int64 _fcparentnum;
											/// <summary>
											/// Each setter passes the field by reference together
											/// with the column's name instead of assigning
											/// directly, so that name string must match the column
											/// name used in initTableDef.
											/// </summary>
											public Int64
								fcsectiontemplnum {
								get {
								return _fcsectiontemplnum;
								}
								set {
								setFieldIfDifferent( ref _fcsectiontemplnum, value, "fcsectiontemplnum");
								}
				}
								public Int64
								seqnum {
								get {
								return _seqnum;
								}
								set {
								setFieldIfDifferent( ref _seqnum, value, "seqnum");
								}
				}
								public Int64
								fcentitynum {
								get {
								return _fcentitynum;
								}
								set {
								setFieldIfDifferent( ref _fcentitynum, value, "fcentitynum");
								}
				}
								public String
								fcsectionname {
								get {
								return _fcsectionname;
								}
								set {
								setFieldIfDifferent( ref _fcsectionname, value, "fcsectionname");
								}
				}
								public Int64
								active {
								get {
								return _active;
								}
								set {
								setFieldIfDifferent( ref _active, value, "active");
								}
				}
								public Int64
								fcoperationalitems {
								get {
								return _fcoperationalitems;
								}
								set {
								setFieldIfDifferent( ref _fcoperationalitems, value, "fcoperationalitems");
								}
				}
								public Int64
								flags {
								get {
								return _flags;
								}
								set {
								setFieldIfDifferent( ref _flags, value, "flags");
								}
				}
								public Int64
								fccompanynum {
								get {
								return _fccompanynum;
								}
								set {
								setFieldIfDifferent( ref _fccompanynum, value, "fccompanynum");
								}
				}
								public Int64
								fcparentnum {
								get {
								return _fcparentnum;
								}
								set {
								setFieldIfDifferent( ref _fcparentnum, value, "fcparentnum");
								}
				}
													/// <summary>
													/// Compile-time constants equal to the column names,
													/// usable where a constant is required (attributes,
													/// switch cases) and the readonly objects in Columns
													/// cannot be used.
													/// </summary>
													public static class ColumnNames {
												public const string FCSECTIONTEMPLNUM = "fcsectiontemplnum";
						 
												public const string SEQNUM = "seqnum";
						 
												public const string FCENTITYNUM = "fcentitynum";
						 
												public const string FCSECTIONNAME = "fcsectionname";
						 
												public const string ACTIVE = "active";
						 
												public const string FCOPERATIONALITEMS = "fcoperationalitems";
						 
												public const string FLAGS = "flags";
						 
												public const string FCCOMPANYNUM = "fccompanynum";
						 
												public const string FCPARENTNUM = "fcparentnum";
						}
										/// <summary>
										/// Reading _tableDef from these initializers forces the
										/// outer class's static initialization first, so
										/// initTableDef has already run when each column object is
										/// created.
										/// </summary>
										public static class Columns {
						public static readonly Meldanix.Data.IntegerColumn FCSECTIONTEMPLNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcsectiontemplnum",_tableDef);
						
						public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum",_tableDef);
						
						public static readonly Meldanix.Data.IntegerColumn FCENTITYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcentitynum",_tableDef);
						
						public static readonly Meldanix.Data.CharColumn FCSECTIONNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fcsectionname",_tableDef);
						
						public static readonly Meldanix.Data.IntegerColumn ACTIVE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("active",_tableDef);
						
						public static readonly Meldanix.Data.IntegerColumn FCOPERATIONALITEMS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcoperationalitems",_tableDef);
						
						public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags",_tableDef);
						
						public static readonly Meldanix.Data.IntegerColumn FCCOMPANYNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fccompanynum",_tableDef);
						
						public static readonly Meldanix.Data.IntegerColumn FCPARENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("fcparentnum",_tableDef);
						
						/// <summary>
						/// Lists all nine columns in the same order as the table definition; the
						/// explicit DatabaseColumn[] lets the CharColumn sit beside the
						/// IntegerColumns.
						/// </summary>
						public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] { FCSECTIONTEMPLNUM, SEQNUM, FCENTITYNUM, FCSECTIONNAME, ACTIVE, FCOPERATIONALITEMS, FLAGS, FCCOMPANYNUM, FCPARENTNUM});
				}
								/// <summary>
								/// Filled on first read from the class's own name, which equals the
								/// "fcmsectiontemplate" passed to TableDefinition, so renaming the
								/// class changes TableName but not the definition's name.
								/// </summary>
								private static string _tableName = null;
				public static string TableName {
				get {
				return _tableName ?? (_tableName = typeof(fcmsectiontemplate).Name);
				}
				}
								/// <summary>
								/// Registers one lambda instead of mapping at once; it captures
								/// this and passes each field by ref, giving the mapper direct
								/// access to the fields without the property setters.
								/// </summary>
								protected override void InitializeColumns( DatabaseColumnBuilder builder )
								{
				builder.SetMapAction(objectMapper =>{
				objectMapper.MapColumn(ref _fcsectiontemplnum, Columns.FCSECTIONTEMPLNUM);
				
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				
				objectMapper.MapColumn(ref _fcentitynum, Columns.FCENTITYNUM);
				
				objectMapper.MapColumn(ref _fcsectionname, Columns.FCSECTIONNAME);
				
				objectMapper.MapColumn(ref _active, Columns.ACTIVE);
				
				objectMapper.MapColumn(ref _fcoperationalitems, Columns.FCOPERATIONALITEMS);
				
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				
				objectMapper.MapColumn(ref _fccompanynum, Columns.FCCOMPANYNUM);
				
				objectMapper.MapColumn(ref _fcparentnum, Columns.FCPARENTNUM);
				});
				}
						/// <summary>
						/// Built once at type initialization and shared by GetTableDefinition and
						/// the Columns objects.
						/// </summary>
						[NonSerialized]
				static Meldanix.Data.TableDefinition _tableDef = initTableDef();
						/// <summary>
						/// Generates a key only for an unset record: with fcsectiontemplnum 0 a new
						/// value comes from KeyGenerator for dataSourceName, while a record already
						/// holding 15 keeps 15, so calling this twice does not change the key.
						/// </summary>
						public override void SetMaxnumKey(string dataSourceName) {
				if (fcsectiontemplnum == 0) {
				fcsectiontemplnum = KeyGenerator.GenerateLegacyKey(dataSourceName,LegacyKeys.FCSectionTemplNum);
				} 
				}

				/// <summary>
				/// Always false for this type, whatever the column settings below.
				/// </summary>
				public override bool UseNonStandardKeyGeneration
				{
								get
								{
												return false;
								}
				}
				/// <summary>
				/// Builds nine column definitions, two indexes and the table; fcsectiontemplnum is
				/// the only column marked primary and the only one with a nonzero MaxNumKey,
				/// matching the key SetMaxnumKey fills.
				/// </summary>
				internal static Meldanix.Data.TableDefinition initTableDef() {
				ColumnDefinition	 fcsectiontemplnum = new Meldanix.Data.ColumnDefinition("fcsectiontemplnum",Meldanix.Data.DataType.Integer);
				// Property holds the backing field's name as text, so the compiler does not catch
				// a field rename here.
				fcsectiontemplnum.Property = "_fcsectiontemplnum";
				fcsectiontemplnum.IsPrimary = true;
				fcsectiontemplnum.IsIdentity = false;
				fcsectiontemplnum.MaxNumKey = 572;
				
				ColumnDefinition	 seqnum = new Meldanix.Data.ColumnDefinition("seqnum",Meldanix.Data.DataType.Integer);
				seqnum.Property = "_seqnum";
				seqnum.IsPrimary = false;
				seqnum.IsIdentity = false;
				seqnum.MaxNumKey = 0;
				
				ColumnDefinition	 fcentitynum = new Meldanix.Data.ColumnDefinition("fcentitynum",Meldanix.Data.DataType.Integer);
				fcentitynum.Property = "_fcentitynum";
				fcentitynum.IsPrimary = false;
				fcentitynum.IsIdentity = false;
				fcentitynum.MaxNumKey = 0;
				
				// The only non-integer column, a Char of length 255, mapped to the String field.
				ColumnDefinition	 fcsectionname = new Meldanix.Data.ColumnDefinition("fcsectionname",Meldanix.Data.DataType.Char,255);
				fcsectionname.Property = "_fcsectionname";
				fcsectionname.IsPrimary = false;
				fcsectionname.IsIdentity = false;
				fcsectionname.MaxNumKey = 0;
				
				ColumnDefinition	 active = new Meldanix.Data.ColumnDefinition("active",Meldanix.Data.DataType.Integer);
				active.Property = "_active";
				active.IsPrimary = false;
				active.IsIdentity = false;
				active.MaxNumKey = 0;
				
				ColumnDefinition	 fcoperationalitems = new Meldanix.Data.ColumnDefinition("fcoperationalitems",Meldanix.Data.DataType.Integer);
				fcoperationalitems.Property = "_fcoperationalitems";
				fcoperationalitems.IsPrimary = false;
				fcoperationalitems.IsIdentity = false;
				fcoperationalitems.MaxNumKey = 0;
				
				ColumnDefinition	 flags = new Meldanix.Data.ColumnDefinition("flags",Meldanix.Data.DataType.Integer);
				flags.Property = "_flags";
				flags.IsPrimary = false;
				flags.IsIdentity = false;
				flags.MaxNumKey = 0;
				
				ColumnDefinition	 fccompanynum = new Meldanix.Data.ColumnDefinition("fccompanynum",Meldanix.Data.DataType.Integer);
				fccompanynum.Property = "_fccompanynum";
				fccompanynum.IsPrimary = false;
				fccompanynum.IsIdentity = false;
				fccompanynum.MaxNumKey = 0;
				
				ColumnDefinition	 fcparentnum = new Meldanix.Data.ColumnDefinition("fcparentnum",Meldanix.Data.DataType.Integer);
				fcparentnum.Property = "_fcparentnum";
				fcparentnum.IsPrimary = false;
				fcparentnum.IsIdentity = false;
				fcparentnum.MaxNumKey = 0;
				
									// Index 1 is marked unique on the key column alone; index 2
									// below covers key, seqnum and fcsectionname and is not marked
									// unique here.
									IndexDefinition fcmsectiontemplate1 = new Meldanix.Data.IndexDefinition("fcmsectiontemplate1",new Meldanix.Data.ColumnDefinition[]
									{fcsectiontemplnum
									},Meldanix.Data.DbSpace.DEFAULTDBSPACE);
									fcmsectiontemplate1.IsUnique = true;
				IndexDefinition fcmsectiontemplate2 = new Meldanix.Data.IndexDefinition("fcmsectiontemplate2",new Meldanix.Data.ColumnDefinition[]
				{fcsectiontemplnum,
				seqnum,
				fcsectionname
				},Meldanix.Data.DbSpace.DEFAULTDBSPACE);
				// The column array is in the same order as Columns.All; the final string argument
				// is passed through as it stands.
				TableDefinition tableDef = new Meldanix.Data.TableDefinition("fcmsectiontemplate", new []{
				fcsectiontemplnum,
				seqnum,
				fcentitynum,
				fcsectionname,
				active,
				fcoperationalitems,
				flags,
				fccompanynum,
				fcparentnum,
				}, new []{
				fcmsectiontemplate1,
				fcmsectiontemplate2,
				},Meldanix.Data.DbSpace.DEFAULTDBSPACE,typeof(fcmsectiontemplate),"dranerel");
				return tableDef;
				 }
		}
}
