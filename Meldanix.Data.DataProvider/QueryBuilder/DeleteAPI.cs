/*
 * Wraps a DeleteBuilder as a fluent, executable delete query. The builder gathers the table,
 * alias, row limit and where clause, and BuildCompiledQuery turns them into a DeleteQuery that the
 * provider's query builder compiles. The debug-string path reuses the same compiled query with
 * placeholder values substituted into the SQL text.
 */
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class DeleteAPI : Meldanix.Data.StaticQuery.FluentInterfaceQuery, IModifierQuery, Meldanix.Data.StaticQuery.IDebugString
    {
        /// <summary>
        /// Chains to the builder constructor first, so the flag is set only after DeleteBuilder has
        /// been assigned.
        /// </summary>
        public DeleteAPI(DeleteBuilder deleteBuilder, bool suppressParameterization)
            : this(deleteBuilder)
        {
            this.SuppressParameterization = suppressParameterization;
        }

        /// <summary>
        /// Creates its own builder from a table map factory that uses the shared logger instance;
        /// only the table is set, so alias, limit and where clause stay unset.
        /// </summary>
        internal DeleteAPI(TableDefinition tableDefinition)
        {
            TableMapFactory tableMapFactory = new TableMapFactory(Logger.Instance);

            this.DeleteBuilder = new DeleteBuilder(tableMapFactory);
            this.DeleteBuilder.SetTable(tableDefinition);
        }

        internal DeleteAPI(DeleteBuilder deleteBuilder)
        {
            this.DeleteBuilder = deleteBuilder;
        }

        protected DeleteBuilder DeleteBuilder { get; }

        bool IModifierQuery.SuppressParameterization
        {
            get { return this.SuppressParameterization; }
            set { this.SuppressParameterization = value; }
        }

        /// <summary>
        /// The identity provider is not used; each call builds a fresh DeleteQuery from the
        /// builder's current state.
        /// </summary>
        private protected override CompiledQuery BuildCompiledQuery(
            QueryBuilderProvider queryProvider,
            IdentityProvider identityProvider)
        {
            var deleteQuery = this.DeleteBuilder.Build();
            return deleteQuery.CompiledQuery(queryProvider);
        }

        /// <summary>
        /// The placeholder values and true are passed to GetCompiledQuery, and only the resulting
        /// SQL text is returned.
        /// </summary>
        string Meldanix.Data.StaticQuery.IDebugString.GetDebugString(DatabaseProperties dbProps, params object[] placeholderValues)
        {
            return this.GetLoggedCompiledQuery(dbProps)
                               .GetCompiledQuery(placeholderValues, true)
                               .SqlText;
        }
    }
}
