namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;

    /// <summary>
    /// Command to update an existing <see cref="ItemGenerator"/> item.
    /// </summary>
    public class UpdateItemGeneratorCommand : UpdateCommandBase<ItemGenerator>
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="UpdateItemGeneratorCommand"/> command.
        /// </summary>
        /// <param name="generator">The <see cref="ItemGenerator"/> to update.</param>
        public UpdateItemGeneratorCommand(ItemGenerator generator)
            : base(RepositoryCommandType.UpdateItemGenerator, generator, true)
        { }
    }
}
