using Meldanix.Common.Core.Canvas;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Used to create a command tile for an auto-feed queue
    /// </summary>
    public class WorkFlowAutFeedQueueTile : CommandTile
    {
        private const string QUEUE_ID = "queueid";

        /// <summary>
        /// Create default instance of WorkFlowAutFeedQueueTile.
        /// </summary>
        /// <param name="data">The tile object to use.</param>
        public WorkFlowAutFeedQueueTile(ITile data)
            : base(data)
        {
        }

        /// <summary>
        /// Get ClassName for this tile based on tile type
        /// </summary>
        protected override string ClassName
        {
            get { return "Meldanix.Canvas.Controls.Tiles.WorkFlowAutoFeedQueueTile"; }
        }

        internal override void Initialize(Session session)
        {
            base.Initialize(session);

            // Access is checked before the queue is loaded, so an unlicensed user sees the same
            // invalid-queue message as for a missing queue.
            if (!WorkflowTileUtility.HasAccess(session))
            {
                MarkInvalid("STR_UC_TILE_INVALID_WF_QUEUE");
                return;
            }

            var queueId = GetRequiredValue<long>(QUEUE_ID);
            var queue = Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>().GetQueue(session, queueId);
            if (queue == null)
            {
                MarkInvalid("STR_UC_TILE_INVALID_WF_QUEUE");
                return;
            }

            // The tile stays valid only while the queue is still auto-feed.
            if (queue.IsAutoFeed)
            {
                return;
            }

            // Passing false with the queue name marks the tile invalid using a message that takes
            // the name as an argument.
            MarkInvalid("STR_UC_TILE_QUEUE_NO_LONGER_AUTOFEED", false, queue.Name);
        }
    }
}
