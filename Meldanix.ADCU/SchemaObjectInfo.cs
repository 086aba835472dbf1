using Meldanix.ADCU.Migration;

namespace Meldanix.ADCU
{
    /// <summary>
    /// Defines information for the ADCU Database.
    /// </summary>
    public abstract class SchemaObjectInfo
    {
        /// <summary>
        /// Gets the initial migration name for the object.
        /// </summary>
        protected internal abstract string GetInitialMigrationName();

        /// <summary>
        /// Sets the information for the database, based on the object settings to be created.
        /// This includes: tablespaces, users, static schemas. 
        /// </summary>
        /// <param name="defaultSchemaData">Information about the ADCU Database that
        /// will be consumed by the Create Database process and the Static Schemas.</param>
        protected internal virtual void SetStaticDatabaseInfo(StaticDatabaseInfo defaultSchemaData)
        {
        }

        /// <summary>
        /// Gets the schema info tables for the object.
        /// </summary>
        /// <param name="builder">Used to add tables to the schema info object.</param>
        protected internal virtual void GetTables(DatabaseTableBuilder builder)
        {
        }

        /// <summary>
        /// Gets the initial table data for the object's schema.
        /// </summary>
        /// <param name="dataBuilder">Used to add table data to the database schema.</param>
        protected internal virtual void GetTableData(DataBuilder dataBuilder)
        {
        }

        /// <summary>
        /// This occurs after the database tables/table data have been generated.
        /// Use this method to modify the database even more, such as having to run 
        /// stored procedures or direct database calls. <see cref="PostCreationContext"/>
        /// </summary>
        /// <param name="context">Potentially used to access the database.</param>
        protected internal virtual void OnPostCreation(PostCreationContext context)
        {
        }

        /// <summary>
        /// This occurs just prior to other Migration Events. Only ADCU
        /// should implement this. <see cref="MigrationEventBuilder"/>
        /// </summary>
        /// <param name="builder">Used to add migration options/events to the create 
        /// process.<see cref="MigrationEventBuilder"/></param>
        public virtual void ConfigureCreationOptions(MigrationEventBuilder builder)
        {
        }

        /// <summary>
        /// This occurs after the create configuration has set the IsUnicode option to true. Subclasses
        /// should implement this method if special configuration changes need to be made to the schema
        /// in order to support Unicode.
        /// </summary>
        protected internal virtual void OnCreatingUnicodeSchema()
        {
        }
    }

    /// <summary>
    /// Remains constant for multiple creates. 
    /// </summary>
    public class StaticDatabaseInfo
    {
        /// <summary>
        /// Both builders are kept for the lifetime of this instance. A reset replaces the whole
        /// instance rather than clearing these.
        /// </summary>
        internal StaticDatabaseInfo(DatabaseSecurityBuilder securityBuilder, TablespaceBuilder tablespaceBuilder)
        {
            DatabaseSecurityBuilder = securityBuilder;
            TablespaceBuilder = tablespaceBuilder;
        }

        /// <summary>
        /// Builds the users/roles/schemas on the database.
        /// </summary>
        public DatabaseSecurityBuilder DatabaseSecurityBuilder { get; }

        /// <summary>
        /// Builds the tablespaces on the database.
        /// </summary>
        public TablespaceBuilder TablespaceBuilder { get; }
    }
}
