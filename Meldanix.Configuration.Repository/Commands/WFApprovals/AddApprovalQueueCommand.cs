/*
 * Records a request to create an approval queue inside a life cycle, builds and attaches that
 * queue when run, and packs it for sending. The constructors chain down to one that stores the
 * life cycle, name, shape, position and optional size. ExecuteAsync must run before the
 * queue-based members are used. It fills _queue, which Queue, GetDirtyItemsAsync and
 * SerializeAsync all read, and until then RemoveDeletedItems can match only the life cycle. The
 * command is scoped to a life cycle, and the LifeCycleID override supplies that life cycle's ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.WFApprovals
{
    /// <summary>
    /// Command to add a queue to a life cycle in the configuration tree.
    /// </summary>
    public class AddApprovalQueueCommand : CommandBase, ICommandInternal
    {
        private string _name;
        private WFLifeCycle _lifeCycle;
        private WFApprovalQueue _queue;
        private QueueShapeType _shapeType;
        private double _xLocation;
        private double _yLocation;
        /// <summary>
        /// A null width or height leaves the size that WFApprovalQueue.CreateAsync gave the queue
        /// unchanged.
        /// </summary>
        private double? _width;
        private double? _height;

        /// <summary>
        /// Constructor.
        /// </summary>
        public AddApprovalQueueCommand(WFLifeCycle lifeCycle, string name, double xLocation = 10.0, double yLocation = 10.0)
            : this(lifeCycle, name, QueueShapeType.Rectangle, xLocation, yLocation)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AddApprovalQueueCommand(WFLifeCycle lifeCycle, string name, QueueShapeType shapeType, double xLocation = 10.0,
            double yLocation = 10.0) : this(lifeCycle, name, shapeType, xLocation, yLocation, null, null)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AddApprovalQueueCommand(WFLifeCycle lifeCycle, string name, QueueShapeType shapeType, double xLocation,
            double yLocation, double? width, double? height) 
            : base(RepositoryCommandType.WFApprovalsAddApprovalQueue, CommandScope.LifeCycle)
        {
            // Unlike the process commands in this folder, this command uses
            // CommandScope.LifeCycle, which is why it overrides LifeCycleID.
            _lifeCycle = lifeCycle;
            _name = name;
            _shapeType = shapeType;
            _xLocation = xLocation;
            _yLocation = yLocation;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// The created queue instance.
        /// </summary>
        public WFApprovalQueue Queue
        {
            get { return _queue; }
        }

        //ICommand implementation
        /// <summary>
        /// Life cycle ID.
        /// </summary>
        public override ItemID LifeCycleID
        {
            get { return _lifeCycle.ID; }
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(System.Threading.CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_queue, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Returns true when the owning life cycle is in the removal list; otherwise it checks
            // the created queue, and before execution (_queue still null) the result is false.
            if (_lifeCycle != null && removeIDList.Contains(_lifeCycle.ID))
                return true;

            return _queue == null ? false : removeIDList.Contains(_queue.ID);
        }

        //ICommandInternal implementation
        async Task ICommandInternal.ExecuteAsync(Meldanix.Configuration.Repository.Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            // The queue is created at the stored position first; its shape and size are set next,
            // and only after that is it attached to the life cycle.
            _queue = await WFApprovalQueue.CreateAsync(repository, _lifeCycle, _name, _xLocation, _yLocation, cancellation);
            // Rectangle matches no case and sets neither flag, so a rectangle keeps both shape
            // flags as CreateAsync left them; Circle and Diamond each turn on one flag.
            switch (this._shapeType)
            {
                case QueueShapeType.Circle:
                    _queue.IsCircleShapeInGraphicalLayout = true;
                    break;
                case QueueShapeType.Diamond:
                    _queue.IsDiamondShapeInGraphicalLayout = true;
                    break;
            }

            // For example, width 120 with height null sets Width to 120 and keeps the height the
            // queue was created with.
            if (_width != null)
                _queue.Width = (Double)_width;
            if (_height != null)
                _queue.Height = (Double)_height;
            
            await _lifeCycle.AttachQueueAsync(_queue, cancellation);
        }

        /// <summary>
        /// Shape type for the queue.
        /// </summary>
        public enum QueueShapeType
        {
            /// <summary>
            /// Rectangle.
            /// </summary>
            Rectangle,

            /// <summary>
            /// Circle.
            /// </summary>
            Circle,

            /// <summary>
            /// Diamond.
            /// </summary>
            Diamond
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(System.Threading.CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // The life cycle is sent as its database ID, and the queue's own data objects follow.
            command.SetProperty("LifeCycleID", _lifeCycle.ID.DatabaseID);
            await command.AddDataObjectsAsync(_queue);
            // Each of the four work items is added under its own key (systemwork, userwork,
            // preassign, postassign) only when the queue returns one; a null result adds nothing
            // for that key.
            var sysworkDO = await _queue.GetSystemWorkAsync(cancellation);
            if (sysworkDO != null)
                command.AddDataObject(sysworkDO.dataObject, "systemwork");
            var userworkDO = await _queue.GetUserWorkAsync(cancellation);
            if (userworkDO != null)
                command.AddDataObject(userworkDO.dataObject, "userwork");
            var preassignDO = await _queue.GetPreAssignmentWorkAsync(cancellation);
            if (preassignDO != null)
                command.AddDataObject(preassignDO.dataObject, "preassign");
            var postassignDO = await _queue.GetPostAssignmentWorkAsync(cancellation);
            if (postassignDO != null)
                command.AddDataObject(postassignDO.dataObject, "postassign");

            return command;
        }
    }
}
