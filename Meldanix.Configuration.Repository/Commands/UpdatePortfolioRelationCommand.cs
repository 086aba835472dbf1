namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to update the information about a <see cref="PortfolioRelation"/>.
    /// </summary>
    public class UpdatePortfolioRelationCommand : UpdateCommandBase<PortfolioRelation>
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="UpdatePortfolioRelationCommand"/> command.
        /// </summary>
        /// <param name="relation">The <see cref="PortfolioRelation"/> to update.</param>
        public UpdatePortfolioRelationCommand(PortfolioRelation relation)
            : base(RepositoryCommandType.UpdatePortfolioRelation, relation, true)
        { }
    }
}
