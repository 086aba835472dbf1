using Meldanix.Workflow.Portfolios;

namespace Meldanix.Workflow {
  /// <summary>
  /// Interface corresponding to Queue, which represents a WFQueue in the workflow object model.
  /// </summary>
  /// <seealso cref="Queue" />
  public interface IUnityQueue : IQueue, INameLocalized {
    /// <summary>
    /// Loads the the <see cref="IPortfolioType"/> associated to this queue.<br/>
    /// Note: This may return null if no <see cref="IPortfolioType"/> is associated.
    /// </summary>
    /// <param name="session">A <see cref="ISession"/> object with the correct permissions to retrieve an <see cref="IPortfolioType"/> object</param>
    /// <returns>The <see cref="IPortfolioType"/> related to this queue, or null if no <see cref="IPortfolioType"/> is associated.</returns>
    IPortfolioType GetRelatedItemPortfolioType(ISession session);
  }
}
