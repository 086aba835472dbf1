namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    using Meldanix.Common.Core.Configuration;
    using Meldanix.Common.Core.Configuration.Repository;
    using Meldanix.Configuration.Repository.Items;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a command for adding an <see cref="WVAction"/>.
    /// </summary>
    public class AddActionCommand : AddCommandBase<WVAction>
    {
        /// <summary>
        /// The name of the action.
        /// </summary>
        private string _name;

        /// <summary>
        /// The class to attach the action to.
        /// </summary>
        private WVClass _toClass;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddActionCommand"/> class. The <see cref="WVAction"/> will
        /// be attached to the given <see cref="WVClass"/>.
        /// </summary>
        /// <param name="name">The name of the action.</param>
        /// <param name="toClass">The class to attach the action to.</param>
        public AddActionCommand(string name, WVClass toClass)
            : base(RepositoryCommandType.AddWVAction, true)
        {
            _name = name;
            _toClass = toClass;
        }

        /// <summary>
        /// <see cref="AddCommandBase{T}.RemoveDeletedItems(IEnumerable{ItemID})"/>
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Dropped if the target class is deleted; otherwise the base check for the created
            // action applies.
            if (removeIDList.Contains(_toClass.ID))
            {
                return true;
            }

            return base.RemoveDeletedItems(removeIDList);
        }

        /// <inheritdoc/>
        protected override async Task<WVAction> ExecuteOverrideAsync(
            Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // The action must exist before it can be attached; if attaching fails, the created
            // action is still returned from neither step.
            var action = await WVAction.CreateAsync(repository, _name, cancellation);
            await _toClass.AttachActionAsync(action);
            return action;
        }

        /// <inheritdoc />
        protected override Task SerializeOverrideAsync(
            RepositoryCommandData command, WVAction repositoryItem, CancellationToken cancellation)
        {
            // The class's default screen ID is sent with the action; it is read when serializing,
            // so later changes to the class are reflected.
            command.SetProperty("DefaultScreenID", 
                Utility.GetItemIDAsInt64PropertyValue(_toClass.DefaultRMScreenID));

            return Task.CompletedTask;
        }
    }
}
