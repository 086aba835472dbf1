using Meldanix.ADCU.Common;
using Meldanix.Data.Database;

namespace Meldanix.ADCU.Migration
{
    /// <summary>
    /// The <see cref="DatabaseMigration"/> for the creation of an ADCU Migration Unit.
    /// </summary>
    internal class CreationMigration : DatabaseMigration
    {
        /// <summary>
        /// <see cref="CreationConfiguration"/> for this creation migration.
        /// </summary>
        private readonly CreationConfiguration _creationConfiguration;

        /// <summary>
        /// Creates a new <see cref="CreationMigration"/> for a database with the
        /// given 'description'.
        /// </summary>
        /// <param name="description">Description of this database migration.</param>
        /// <param name="creationConfiguration">Configuration of this creation migration.</param>
        internal CreationMigration(string description, CreationConfiguration creationConfiguration)
            : base(creationConfiguration.SchemaObjectInfo.GetInitialMigrationName(), description)
        {
            Guard.VerifyArgumentNotNull(creationConfiguration, nameof(creationConfiguration));
            _creationConfiguration = creationConfiguration;
        } //Constructor

        /// <summary>
        /// Creates a new <see cref="CreationMigration"/> for a database with the
        /// given 'name' and 'description'.
        /// </summary>
        /// <param name="name">Name of this database migration.</param>
        /// <param name="description">Description of this database migration.</param>
        protected CreationMigration(string name, string description)
            : base(name, description)
        {
        } //Constructor

        /// <summary>
        /// Run prior to executing the migration to allow for any necessary pre-migration actions.
        /// </summary>
        /// <param name="databaseBuilder">The builder that receives the security objects.</param>
        internal virtual void ExecuteCreationInitialization(DatabaseBuilder databaseBuilder)
        {
            // _creationConfiguration is null when the protected constructor was used, so a
            // subclass built that way must override this and the other step methods.
            _creationConfiguration.SecurityBuilder.Build(databaseBuilder);
        }//ExecuteCreationInitialization

        /// <see cref="DatabaseMigration.ExecutePreMigration(DatabaseBuilder)"/>
        internal override void ExecutePreMigration(DatabaseBuilder databaseBuilder)
        {
            // Set the database object privileges
            LoadGrantObjectPrivileges(databaseBuilder);

            //Add Tablespaces to the database.
            _creationConfiguration.TablespaceBuilder.Build(databaseBuilder);
        }

        /// <see cref="DatabaseMigration.ExecuteMigration(MigrationBuilder)"/>
        internal override void ExecuteMigration(MigrationBuilder migrationBuilder)
        {
            // Get tables for creation
            DatabaseTableBuilder databaseTableBuilder = new DatabaseTableBuilder();
            // This only fills the local builder; nothing reaches the database builder until Build
            // below, after the grants have been loaded.
            _creationConfiguration.SchemaObjectInfo.GetTables(databaseTableBuilder);

            // Set the database object privileges before creating new database objects
            LoadGrantObjectPrivileges(migrationBuilder.DatabaseBuilder);

            // Add the tables to the database.
            databaseTableBuilder.Build(migrationBuilder.DatabaseBuilder);
        }//ExecuteMigration

        /// <see cref="DatabaseMigration.ExecutePostMigration(PostMigrationBuilder)"/>
        internal override void ExecutePostMigration(PostMigrationBuilder databaseBuilder)
        {
            // Set the database object privileges
            LoadGrantObjectPrivileges(databaseBuilder.Builder);

            // Add database data to the creation migration.
            _creationConfiguration.SchemaObjectInfo.GetTableData(databaseBuilder.DataBuilder);

            // Must come last, because the grants and table data are only gathered into the
            // post-migration builder until this call.
            databaseBuilder.Build();
        }

        /// <summary>
        /// Override this method which is called following post-creation
        /// </summary>
        /// <param name="context">post migration context</param>
        internal override void OnMigrationCompleted(PostMigrationContext context)
        {
            // Carries the configuration's Unicode and 64-bit integer choices into post-creation,
            // which receives them only through this context.
            PostCreationContext postCreationContext = new PostCreationContext(context.DatabaseContext, context.Logger)
            {
                Unicode = _creationConfiguration.Unicode,
                Use64BitIntegers = _creationConfiguration.Use64BitIntegers
            };
            // Runs after post-creation, so the tables and seed data added in the earlier steps are
            // already in place.
            _creationConfiguration.SchemaObjectInfo.OnPostCreation(postCreationContext);
        }
    }
}
