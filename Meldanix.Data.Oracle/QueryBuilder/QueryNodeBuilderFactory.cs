/*
 * Provides one shared factory, Instance, whose Create returns a fresh, empty QueryNodeBuilder on
 * each call. The private constructor keeps Instance the only factory.
 */
namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Factory for query node builders.
    /// </summary>
    internal sealed class QueryNodeBuilderFactory
    {
        #region Private Methods

        private QueryNodeBuilderFactory()
        {
        }

        #endregion

        #region Instance Property

        internal static QueryNodeBuilderFactory Instance { get; } = new QueryNodeBuilderFactory();

        #endregion

        #region Internal Methods

        internal QueryNodeBuilder Create()
        {
            return new QueryNodeBuilder();
        }

        #endregion
    }
}
