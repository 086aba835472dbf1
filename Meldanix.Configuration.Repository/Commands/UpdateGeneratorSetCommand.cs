namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Updates the generator set.
    /// </summary>
    public class UpdateGeneratorSetCommand : UpdateCommandBase<ItemGeneratorSet>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="UpdateGeneratorSetCommand"/> command.
        /// </summary>
        /// <param name="generatorSet">
        /// The <see cref="ItemGeneratorSet"/> to update.
        /// </param>
        public UpdateGeneratorSetCommand(ItemGeneratorSet generatorSet)
            : base(RepositoryCommandType.UpdateItemGeneratorSet, generatorSet, true)
        { }
    }
}
