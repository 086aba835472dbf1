/*
 * Records a change to one shape in a life cycle's graphical layout, as a life-cycle-scoped
 * command. ExecuteAsync does no work; SerializeAsync adds the shape's data object and names the
 * life cycle and the shape's graphical style. LifeCycleID comes straight from the life cycle, and
 * that life cycle with its parents is what GetDirtyItemsAsync reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Helpers;
using Meldanix.Configuration.Repository.Items.Workflow;
using Meldanix.Configuration.Repository.Commands;
using Unity;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class UpdateLifeCycleShapeCommand : CommandBase, ICommandInternal
    {
        #region Public

        public UpdateLifeCycleShapeCommand(WFLifeCycle lifeCycle, LifeCycleShapeBase shape)
            : base(RepositoryCommandType.UpdateLifeCycleShape, CommandScope.LifeCycle)
        {
            _lifeCycle = lifeCycle;
            _shape = shape;
        }

        public override ItemID LifeCycleID => _lifeCycle.ID;

        public override bool AllowMultiple => false;

        /// <summary>
        /// Equality is by shape object identity, so updates to the same shape match while updates
        /// to different shapes in one life cycle do not.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            var cmd = command as UpdateLifeCycleShapeCommand;
            return cmd != null && ReferenceEquals(cmd._shape, _shape);
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_lifeCycle, cancellation);
        }

        /// <summary>
        /// Only deletion of the life cycle voids the command; the shape has no ID checked here.
        /// </summary>
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            return removeIDList.Contains(_lifeCycle.ID);
        }

        /// <summary>
        /// Returns an already completed task; nothing is changed in memory.
        /// </summary>
        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(this.CommandType);

            // The shape's data object is added with an empty string as its second argument.
            command.AddDataObject(_shape.DataObject, string.Empty);
            command.SetProperty("LifeCycleID", _lifeCycle.ID.DatabaseID);
            // The style ID is written as its ID value, not through DatabaseID or a conversion
            // helper as the life cycle ID above is.
            command.SetProperty("GfxStyleID", _shape.GraphicalStyle.ID);

            return System.Threading.Tasks.Task.FromResult(command);
        }

        #endregion

        #region Private

        readonly WFLifeCycle _lifeCycle;
        readonly LifeCycleShapeBase _shape;

        #endregion
    }
}
