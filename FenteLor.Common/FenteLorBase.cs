using System;
using System.Collections.Generic;
using Meldanix.ADCU;
using Meldanix.Data;
using FenteLor.DynamicDataObjectsBuilders;
using System.Reflection;
using Meldanix.Data.Database;
using FenteLor.DatabaseCreation;
using Meldanix.Data.SqlServer.DatabaseManagement;
using Meldanix.Data.Oracle.DatabaseManagement;
using System.Linq;
using FenteLor.DatabaseUpgrade;

namespace FenteLor.Common
{
	/// <summary>
	/// Defines the OnBase database schema
	/// </summary>
	public abstract class FenteLorBase : SchemaObjectInfo
	{
		internal abstract IEnumerable<DataObject> GetKeyWordTables();

		/// <summary>
		/// Set by OnCreatingUnicodeSchema; CheckAttributes reads it, so it must be set before
		/// GetSchemaTables runs.
		/// </summary>
		internal bool Unicode { get; set; }

		internal KeyWordBuilder KeyWordBuilder { get; } = new KeyWordBuilder();

		/// <summary>
		/// Instantiates a new instance of the <see cref="FenteLorBase"/>.
		/// </summary>
		internal FenteLorBase()
		{
		}

		/// <summary>
		/// Creates the OnBase DRANEREL user
		/// </summary>
		internal static DatabaseUser DRANERELUser
		{
			get{ return new Meldanix.Data.Database.DatabaseUser( "dranerel" ); }
		}

		/// <summary>
		/// Creates the OnBase DRANEREL schema.
		/// </summary>
		internal static Meldanix.Data.Database.Schema DRANERELSchema
		{
			get{ return new Meldanix.Data.Database.Schema( "dranerel", DRANERELUser ); }
		}

		/// <summary>
		/// Returns the file name of the migration the database should be stamped
		/// with at the end of database creation.
		/// </summary>
		/// <returns>Name of the migration to stamp database with.</returns>
		protected internal override string GetInitialMigrationName()
		{
			// The database is stamped with the newest known migration, so upgrades later start
			// after it; no migration at all throws.
			OnBaseMigrationLoader loader = new OnBaseMigrationLoader();
			var migrationName = loader.GetLastMigration()?.Name;
			if (migrationName == null)
			{
				throw new InvalidOperationException("Unable to load initial migration.");
			}

			return migrationName;
		}

		/// <summary>
		/// Gets the tables for the database schema
		/// </summary>
		/// <param name="builder">DatabaseTableBuilder to add Tables to</param>
		protected internal override void GetTables(DatabaseTableBuilder builder)
		{
			// Fixed tables first, then keyword tables, which the derived schema supplies.
			builder.AddTableRange(this.GetSchemaTables());
			builder.AddTableRange(this.GetKeyWordTables());
		}

		/// <summary>
		/// Sets the static info for the database schema
		/// </summary>
		/// <param name="defaultSchemaData">Staticdatabaseinfo that should be used for schema compare</param>
		protected internal override void SetStaticDatabaseInfo(StaticDatabaseInfo defaultSchemaData)
		{
			GetSecurityInfo(defaultSchemaData.DatabaseSecurityBuilder);
			this.getTablespaces(defaultSchemaData.TablespaceBuilder);
		}

		/// <summary>
		/// Get security data
		/// </summary>
		/// <param name="builder">Security builder to get data with.</param>
		internal static void GetSecurityInfo(DatabaseSecurityBuilder builder)
		{
			// dranerel and viewer both default to the dranerel schema; dranerel gets clientgp and, on SQL Server,
			// configgp as well.
			var dranerelUser = FenteLorBase.DRANERELUser;
			var viewerUser = new DatabaseUser( "viewer" );
			var dranerelSchema = FenteLorBase.DRANERELSchema;
			dranerelUser.DefaultSchema = dranerelSchema;
			viewerUser.DefaultSchema = dranerelSchema;
			builder.AddUser( dranerelUser );
			builder.AddUser( viewerUser );

			// Database Roles
			var clientgp = new DatabaseRole( "clientgp" );
			var configgp = new DatabaseRole( "configgp" );
			var viewgp = new DatabaseRole( "viewgp" );

			builder.AddRole( clientgp );
			builder.AddRole( configgp );
			builder.AddRole( viewgp );

			dranerelUser.AddDatabaseRole( clientgp );
			viewerUser.AddDatabaseRole( viewgp );

			// Security
			builder.AddSchema(dranerelSchema);

			builder.SetSqlServerProviderPrivileges( (x) =>
					{
						configgp.AddPrivilege( x.CreateProcedure );
						configgp.AddPrivilege( x.CreateTable );
						configgp.AddPrivilege( x.CreateView );
						configgp.AddPrivilege( x.SchemaControl( dranerelSchema ) );
						dranerelUser.AddDatabaseRole( configgp );
					} );

			// On Oracle each role and dranerel need CreateSession to connect; dranerel also gets unlimited
			// tablespace and SelectCatalogRole.
			builder.SetOracleProviderPrivileges( (x) =>
					{
						configgp.AddPrivilege( x.CreateSession() );
						clientgp.AddPrivilege( x.CreateSession() );
						viewgp.AddPrivilege( x.CreateSession() );
						dranerelUser.AddPrivilege( x.CreateSession() );
						dranerelUser.AddPrivilege( x.UnlimitedTablespace() );
						dranerelUser.AddPrivilege( x.CreateTable() );
						dranerelUser.AddPrivilege( x.CreateView() );
						dranerelUser.AddSystemRole( x.SelectCatalogRole() );
					} );

			// configgp and clientgp get full read and write; viewgp can only read.
			builder.SetObjectPrivileges( (x) =>
					{
						configgp.AddPrivilege( x.Select );
						configgp.AddPrivilege( x.Update );
						configgp.AddPrivilege( x.Insert );
						configgp.AddPrivilege( x.Delete );
						clientgp.AddPrivilege( x.Select );
						clientgp.AddPrivilege( x.Update );
						clientgp.AddPrivilege( x.Insert );
						clientgp.AddPrivilege( x.Delete );
						viewgp.AddPrivilege( x.Select );
					} );
		}

		/// <summary>
		/// Sets unicode flag
		/// </summary>
		protected internal override void OnCreatingUnicodeSchema()
		{
			this.Unicode = true;
		}

		internal IEnumerable<DataObject> GetSchemaTables()
		{
			var dataObjects = new List<DataObject>();

			// Only direct subclasses of DataObject among the table objects (namespace FenteLor, in
			// the assembly that holds every part) become tables; deeper subclasses are not picked up.
			var types = Meldanix.Workflow.Shared.AssemblyExtensions.GetLoadableTypes( typeof( FenteLorBase ).Assembly ).Where(
				t => t.Namespace == "FenteLor" && t.BaseType == typeof( DataObject ) && this.CheckAttributes( t.GetCustomAttributesData() ) );

			foreach ( var type in types )
			{
				dataObjects.Add( (DataObject)Activator.CreateInstance( type ) );
			}

			return dataObjects;
		}

		internal IEnumerable<DataObject> GetDefaultSystemKeywordTables()
		{
			return KeyWordBuilder.BuildKeyWordDataObjects( KeyTypeTableData.GetDefaultSystemData() );
		}

		/// <summary>
		/// DoNotCreateTable always excludes; NonUnicode tables are dropped from Unicode schemas and
		/// Unicode tables from non-Unicode ones. Any single matching attribute excludes the type.
		/// </summary>
		internal bool CheckAttributes( IEnumerable<CustomAttributeData> attributes )
		{
			foreach ( var attr in attributes )
			{
				if ( attr.AttributeType == typeof( DoNotCreateTableAttribute ) )
				{
					return false;
				}

				if ( attr.AttributeType == typeof( NonUnicodeAttribute ) && this.Unicode )
				{
					return false;
				}

				if ( attr.AttributeType == typeof( UnicodeAttribute ) && !this.Unicode )
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Each tablespace is given a name and two sizes; the "i" names sit beside their base
		/// tablespaces.
		/// </summary>
		private void getTablespaces(TablespaceBuilder builder)
		{
			builder.Add( new Tablespace( "DBSpace1", 100, 100 ) );
			builder.Add( new Tablespace( "DBSpace2", 200, 100 ) );
			builder.Add( new Tablespace( "DBSpace2i", 200, 100 ) );
			builder.Add( new Tablespace( "DBSpace3", 50, 50 ) );
			builder.Add( new Tablespace( "DBSpace3i", 50, 50 ) );
			builder.Add( new Tablespace( "DBSpace4", 50, 50 ) );
			builder.Add( new Tablespace( "DBSpace5", 50, 50 ) );
			builder.Add( new Tablespace( "DBSpace6", 200, 100 ) );
			builder.Add( new Tablespace( "DBSpace6i", 200, 100 ) );
			builder.Add( new Tablespace( "DBSpace7", 50, 100 ) );
			builder.Add( new Tablespace( "DBSpace8", 200, 100 ) );
			builder.Add( new Tablespace( "DBSpace9", 200, 100 ) );
			builder.Add( new Tablespace( "DBSpace9i", 200, 100 ) );
			builder.Add( new Tablespace( "DBSpace10", 100, 100 ) );
		}
	}
}
