/*
 * Provides the base for one named migration whose work is split into pre-migration, migration and
 * post-migration hooks that subclasses override. The constructor creates the migration record
 * holding the name and description, and StepCompleted reads and writes that record's last
 * completed step directly. Each Execute method first loads whatever object privileges the subclass
 * grants into the relevant DatabaseBuilder and only then calls its hook. The post-migration path
 * also builds the PostMigrationBuilder after the hook has run.
 */
using Meldanix.ADCU.Common;
using Meldanix.Data.Database;

namespace Meldanix.ADCU.Migration
{
    /// <summary>
    /// Encapsulates a set of database migration tasks, including three
    /// overridable methods <see cref="DatabaseMigration.PreMigration"/>
    /// <see cref="DatabaseMigration.Migration(MigrationBuilder)"/>, and
    /// <see cref="DatabaseMigration.PostMigration(PostMigrationBuilder)"/>.
    /// </summary>
    public abstract class DatabaseMigration
    {
        protected DatabaseMigration(string migrationName, string migrationDescription)
        {
            // Both texts must be non-empty: null throws ArgumentNullException and an empty string
            // throws ArgumentException, before any record exists.
            Guard.StringIsNotNullOrEmpty(migrationName, nameof(migrationName));
            Guard.StringIsNotNullOrEmpty(migrationDescription, nameof(migrationDescription));
            MigrationObject =
                new migration
                {
                    migrationname = migrationName,
                    migrationdescription = migrationDescription
                };
        }

        public string Name => MigrationObject.migrationname;

        /// <summary>
        /// Reads and writes the record field itself, so a change here is visible to anything
        /// holding MigrationObject.
        /// </summary>
        internal virtual long StepCompleted
        {
            get { return MigrationObject.stepcompleted; }
            set { MigrationObject.stepcompleted = value; }
        }

        internal migration MigrationObject { get; set; }

        internal virtual void ExecutePreMigration(DatabaseBuilder databaseBuilder)
        {
            LoadGrantObjectPrivileges(databaseBuilder);
            PreMigration();
        }

        internal virtual void ExecuteMigration(MigrationBuilder migrationBuilder)
        {
            LoadGrantObjectPrivileges(migrationBuilder.DatabaseBuilder);
            Migration(migrationBuilder);
        }

        /// <summary>
        /// Runs the subclass's GrantObjectPrivileges into a fresh security builder and builds the
        /// result into the given builder. It then switches that builder to skip user creation and
        /// assign object privileges only.
        /// </summary>
        private protected void LoadGrantObjectPrivileges(DatabaseBuilder builder)
        {
            var dbPrivBuilder = new DatabaseSecurityBuilder();
            GrantObjectPrivileges(dbPrivBuilder);
            dbPrivBuilder.Build(builder);
            builder.SkipUserCreation();
            builder.OnlyAssignObjectPrivileges();
        }

        internal virtual void ExecutePostMigration(PostMigrationBuilder postMigrationBuilder)
        {
            LoadGrantObjectPrivileges(postMigrationBuilder.Builder);
            PostMigration(postMigrationBuilder);
            // Build comes after the hook so that everything PostMigration added to the builder is
            // included.
            postMigrationBuilder.Build();
        }

        internal virtual void OnMigrationCompleted(PostMigrationContext context)
        {
        }

        protected virtual void GrantObjectPrivileges(DatabaseSecurityBuilder securityBuilder)
        {
        }

        /// <summary>
        /// Unlike the other hooks, this one gets no builder; only the privileges loaded beforehand
        /// reach the database builder.
        /// </summary>
        internal virtual void PreMigration()
        {
        }

        protected virtual void Migration(MigrationBuilder migrationBuilder)
        {
        }

        protected virtual void PostMigration(PostMigrationBuilder migrationBuilder)
        {
        }
    }
}
