namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to update the information about an <see cref="PortfolioType"/>.
    /// </summary>
    public class UpdatePortfolioTypeCommand : UpdateCommandBase<PortfolioType>
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="UpdatePortfolioTypeCommand"/> command.
        /// </summary>
        /// <param name="portfolioType">The <see cref="PortfolioType"/> to update.</param>
        public UpdatePortfolioTypeCommand(PortfolioType portfolioType)
            : base(RepositoryCommandType.UpdatePortfolioType, portfolioType, true)
        {
        }
    }
}
