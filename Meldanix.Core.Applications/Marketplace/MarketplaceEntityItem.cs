using Meldanix.Entity;

namespace Meldanix.Core.Applications.Marketplace
{
    /// <summary>
    /// A base for marketplace entities that keeps the type repository of the session it was built
    /// with.
    /// </summary>
    public class MarketplaceEntityItem : EntityItem
    {
        protected TypeRepository _repository;

        /// <summary>
        /// Default constructor
        /// </summary>
        public MarketplaceEntityItem() { }

        /// <summary>
        /// Internal constructor for MarketplaceEntityItem, should never be called otherwise
        /// </summary>
        /// <param name="session"></param>
        public MarketplaceEntityItem(Session session)
        {
            // The repository is fetched before Session is set, and the default constructor leaves
            // it null.
            _repository = TypeRepository.GetRepository(session);
            Session = session;
        }
    }
}
