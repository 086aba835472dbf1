namespace Meldanix.Configuration.Repository.Commands
{
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;
    using Meldanix.Configuration.Repository.Items.Workflow;

    /// <summary>
    /// Command to update a <see cref="WFRepositoryValue"/>.
    /// </summary>
    public class UpdateRepositoryPropertyComand : UpdateCommandBase<WFRepositoryValue>
    {
        /// <summary>
        /// UpdateRepositoryPropertyComand.
        /// </summary>
        /// <param name="repValue"></param>
        public UpdateRepositoryPropertyComand(WFRepositoryValue repValue)
            : base(RepositoryCommandType.UpdateRepositoryProperty, repValue, true)
        { }
    }
}
