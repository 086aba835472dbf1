namespace Meldanix.Configuration.Repository.Items
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Repository;

    /// <summary>
    /// Represents a fake repository item that allows you to specify a repository.
    /// </summary>
    /// <seealso cref="FakeRepositoryItem"/>
    public class DummyRepositoryItem : FakeRepositoryItem, IFriendlyNamed
    {
        /// <summary>
        /// May be null, because the two-argument constructor passes null for the repository.
        /// </summary>
        private readonly IRepository _repository;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DummyRepositoryItem"/> class.
        /// </summary>
        /// <param name="id">The item identifier.</param>
        /// <param name="name">The display name.</param>
        public DummyRepositoryItem(ItemID id, string name) : this(null, id, name) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DummyRepositoryItem"/> class.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="id">The item identifier.</param>
        /// <param name="name">The display name.</param>
        public DummyRepositoryItem(IRepository repository, ItemID id, string name) : base(id, name) => _repository = repository;

        /// <summary>
        /// Gets the repository.
        /// </summary>
        public override IRepository Repository => _repository;

        /// <summary>
        /// Returns the RepositoryItemType to use for the item.
        /// </summary>
        public override RepositoryItemType RepositoryItemType => (RepositoryItemType)(-1);
    }
}
