/*
 * Looks up portfolio types in a named data source, either one by ID or all of them at once.
 */
using Meldanix.Workflow.Portfolios;

namespace Meldanix.Workflow.Providers {
    public interface IPortfolioTypeProvider {
        IPortfolioType GetPortfolioType(string dataSourceName, long id);
        ICoreObjectList<IPortfolioType> GetPortfolioTypes(string dataSourceName);
    }
}
