using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.DynamicQuery
{
    /// <summary>
    /// Defines a "delete".
    /// </summary>
    /// <seealso cref="IEndDelete" />
    public sealed class Delete : IEndDelete
    {
        /// <summary>
        /// Explicit implementation, so End is only reachable through IEndDelete and returns this
        /// same instance.
        /// </summary>
        Delete IEndDelete.End
        {
            get { return this; }
        }

        /// <summary>
        /// Holds the table target. DynamicDelete later adds where clauses and a row limit to this
        /// builder.
        /// </summary>
        internal DeleteBuilder Builder { get; }

        /// <summary>
        /// Represents a delete statement for the model <see cref="T" />.
        /// </summary>
        /// <typeparam name="T">The type of the model.</typeparam>
        /// <returns>An instance of <see cref="IEndDelete"/>.</returns>
        public static IEndDelete From<T>() where T : DataObject
        {
            // The table definition is resolved from the model type alone, without needing an
            // instance.
            return create(TableDefinitionManager.GetTableDefinition<T>());
        }

        /// <summary>
        /// Represents a delete statement for the specified data object.
        /// </summary>
        /// <param name="dataObject">The data object to use.</param>
        /// <returns>An instance of <see cref="IEndDelete"/>.</returns>
        public static IEndDelete From(DataObject dataObject)
        {
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            return create(TableDefinitionManager.GetTableDefinition(dataObject));
        }

        private static Delete create(TableDefinition tableDefinition)
        {
            // Every Delete gets its own builder, so where clauses added for one delete are never
            // shared with another.
            var builder = new DeleteBuilder(new TableMapFactory(Utils.Logger.Instance));
            builder.SetTable(tableDefinition);
            return new Delete(builder);
        }

        internal Delete(DeleteBuilder builder)
        {
            Builder = builder;
        }
    }
}
