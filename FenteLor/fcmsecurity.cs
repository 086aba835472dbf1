/*
 * Maps one row of the fcmsecurity table onto a serializable object with five Int64 columns,
 * following the same pattern as the other table classes: private fields, properties whose setters
 * call the inherited setFieldIfDifferent, typed Columns bound to the static _tableDef, and a map
 * action that binds fields by reference. No column is marked primary and SetMaxnumKey does
 * nothing, so callers supply every value, including the three that make up the single index.
 */
using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor {
				[Serializable]
		public sealed class fcmsecurity : DataObject {
				/// <summary>
				/// Returns the shared static definition built once by initTableDef.
				/// </summary>
				protected internal override TableDefinition GetTableDefinition() {
				return _tableDef;
				}
								/// <summary>
								/// All five fields are Int64 and start at 0; unlike the section
								/// template there is no string column.
								/// </summary>
								private Int64 _usergroupnum;
								private Int64 _entitytypenum;
								private Int64 _entityitemid;
								private Int64 _privs;
								private Int64 _flags;
											/// <summary>
											/// Setters pass the field by ref with its column name,
											/// which must match the name given in initTableDef.
											/// </summary>
											public Int64
								usergroupnum {
								get {
								return _usergroupnum;
								}
								set {
								setFieldIfDifferent( ref _usergroupnum, value, "usergroupnum");
								}
				}
								public Int64
								entitytypenum {
								get {
								return _entitytypenum;
								}
								set {
								setFieldIfDifferent( ref _entitytypenum, value, "entitytypenum");
								}
				}
								public Int64
								entityitemid {
								get {
								return _entityitemid;
								}
								set {
								setFieldIfDifferent( ref _entityitemid, value, "entityitemid");
								}
				}
								public Int64
								privs {
								get {
								return _privs;
								}
								set {
								setFieldIfDifferent( ref _privs, value, "privs");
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
													/// <summary>
													/// Constant column names for places that need
													/// compile-time values.
													/// </summary>
													public static class ColumnNames {
												public const string USERGROUPNUM = "usergroupnum";
						 
												public const string ENTITYTYPENUM = "entitytypenum";
						 
												public const string ENTITYITEMID = "entityitemid";
						 
												public const string PRIVS = "privs";
						 
												public const string FLAGS = "flags";
						}
										/// <summary>
										/// Reading _tableDef here forces the outer static
										/// initializer to run first, so the column objects never
										/// see it unset.
										/// </summary>
										public static class Columns {
						public static readonly Meldanix.Data.IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usergroupnum",_tableDef);
						
						public static readonly Meldanix.Data.IntegerColumn ENTITYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("entitytypenum",_tableDef);
						
						public static readonly Meldanix.Data.IntegerColumn ENTITYITEMID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("entityitemid",_tableDef);
						
						public static readonly Meldanix.Data.IntegerColumn PRIVS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("privs",_tableDef);
						
						public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags",_tableDef);
						
						/// <summary>
						/// The array type is inferred from its elements because all five are
						/// IntegerColumn.
						/// </summary>
						public static readonly Meldanix.Data.AllColumns All = DatabaseColumn.Create(new [] { USERGROUPNUM, ENTITYTYPENUM, ENTITYITEMID, PRIVS, FLAGS});
				}
								/// <summary>
								/// Cached from the class name, which matches the "fcmsecurity"
								/// table name in initTableDef.
								/// </summary>
								private static string _tableName = null;
				public static string TableName {
				get {
				return _tableName ?? (_tableName = typeof(fcmsecurity).Name);
				}
				}
								/// <summary>
								/// The lambda captures this and binds each field by reference, so
								/// mapping reads and writes fields without the setters.
								/// </summary>
								protected override void InitializeColumns( DatabaseColumnBuilder builder )
								{
				builder.SetMapAction(objectMapper =>{
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
				
				objectMapper.MapColumn(ref _entitytypenum, Columns.ENTITYTYPENUM);
				
				objectMapper.MapColumn(ref _entityitemid, Columns.ENTITYITEMID);
				
				objectMapper.MapColumn(ref _privs, Columns.PRIVS);
				
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				});
				}
						[NonSerialized]
				static Meldanix.Data.TableDefinition _tableDef = initTableDef();
						/// <summary>
						/// Empty: no column has a generated key, so nothing is filled before
						/// saving.
						/// </summary>
						public override void SetMaxnumKey(string dataSourceName) {
				}

				public override bool UseNonStandardKeyGeneration
				{
								get
								{
												return false;
								}
				}
				/// <summary>
				/// Every column has IsPrimary false and MaxNumKey 0, consistent with the empty
				/// SetMaxnumKey.
				/// </summary>
				internal static Meldanix.Data.TableDefinition initTableDef() {
				ColumnDefinition	 usergroupnum = new Meldanix.Data.ColumnDefinition("usergroupnum",Meldanix.Data.DataType.Integer);
				// Property stores the field name as text, so a field rename must be mirrored here
				// by hand.
				usergroupnum.Property = "_usergroupnum";
				usergroupnum.IsPrimary = false;
				usergroupnum.IsIdentity = false;
				usergroupnum.MaxNumKey = 0;
				
				ColumnDefinition	 entitytypenum = new Meldanix.Data.ColumnDefinition("entitytypenum",Meldanix.Data.DataType.Integer);
				entitytypenum.Property = "_entitytypenum";
				entitytypenum.IsPrimary = false;
				entitytypenum.IsIdentity = false;
				entitytypenum.MaxNumKey = 0;
				
				ColumnDefinition	 entityitemid = new Meldanix.Data.ColumnDefinition("entityitemid",Meldanix.Data.DataType.Integer);
				entityitemid.Property = "_entityitemid";
				entityitemid.IsPrimary = false;
				entityitemid.IsIdentity = false;
				entityitemid.MaxNumKey = 0;
				
				ColumnDefinition	 privs = new Meldanix.Data.ColumnDefinition("privs",Meldanix.Data.DataType.Integer);
				privs.Property = "_privs";
				privs.IsPrimary = false;
				privs.IsIdentity = false;
				privs.MaxNumKey = 0;
				
				ColumnDefinition	 flags = new Meldanix.Data.ColumnDefinition("flags",Meldanix.Data.DataType.Integer);
				flags.Property = "_flags";
				flags.IsPrimary = false;
				flags.IsIdentity = false;
				flags.MaxNumKey = 0;
				
				// The index orders entitytypenum, entityitemid, usergroupnum, unlike the table's
				// column order; uniqueness is not set here.
				IndexDefinition fcmsecurity1 = new Meldanix.Data.IndexDefinition("fcmsecurity1",new Meldanix.Data.ColumnDefinition[]
				{
				entitytypenum,
				entityitemid,
				usergroupnum
				},Meldanix.Data.DbSpace.DEFAULTDBSPACE);
				// Built and returned directly, with the one index and the same trailing arguments
				// as the other tables.
				return new Meldanix.Data.TableDefinition("fcmsecurity", new []{
				usergroupnum,
				entitytypenum,
				entityitemid,
				privs,
				flags,
				}, new []{
				fcmsecurity1,
				},Meldanix.Data.DbSpace.DEFAULTDBSPACE,typeof(fcmsecurity),"dranerel");
				 }
		}
}
