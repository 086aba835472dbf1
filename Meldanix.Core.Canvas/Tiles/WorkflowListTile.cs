using Meldanix.Common.Core.Canvas;
using Meldanix.Localization;
using Meldanix.Core.License;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Used to create a tile for a queue
    /// </summary>
    public class WorkflowListTile : ListTile
    {
        /// <summary>
        /// Create default instance of WorkflowListTile.
        /// </summary>
        /// <param name="data">The tile object to use.</param>
        public WorkflowListTile(ITile data)
            : base(data)
        {
        }

        /// <summary>
        /// Get ClassName for this tile based on tile type
        /// </summary>
        protected override string ClassName
        {
            get { return "Meldanix.Canvas.Tiles.WorkflowListTile"; }
        }

        internal override void Initialize(Session session)
        {
            base.Initialize(session);

            // A missing "combined" value reads as false, so the tile then needs a "queueid" value.
            if (GetOptionalValue<bool>("combined"))
            {
                this.initializeForCombinedView(session);
            }
            else
            {
                var queueId = GetRequiredValue<long>("queueid");
                this.initializeForQueue(session, queueId);
            }
        }

        /// <summary>
        /// Gets the actual line items for the tile using queue ID.
        /// </summary>
        private void initializeForQueue(Session session, long queueId)
        {
            // code to check if user should see queue tile
            if (!WorkflowTileUtility.HasAccess(session))
            {
                MarkInvalid("STR_UC_TILE_INVALID_WF_QUEUE");
                return;
            }

            var queueprovider = Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>();

            var queue = queueprovider.GetQueue(session, queueId);
            if (queue == null)
            {
                MarkInvalid("STR_UC_TILE_INVALID_WF_QUEUE");
                return;
            }

            // Title and description follow the queue only when the user has not overridden them.
            if (!TileData.IsTitleOverridden)
            {
                TileData.Title = queue.NameLocalized;
            }

            if (!TileData.IsDescriptionOverriden)
            {
                TileData.Description = queue.HelpText;
            }

            // The icon is always taken from the queue, even when title and description are
            // overridden.
            TileData.IconId = queue.LargeImageID;

            // An auto-feed queue belongs on the auto-feed tile; this tile keeps its title and icon
            // but lists no items.
            if (queue.IsAutoFeed)
            {
                MarkInvalid("STR_UC_TILE_QUEUE_CHANGED_TO_AUTOFEED", false, queue.Name);
                return;
            }

            // Add Queue Items
            var queueItems = queue.GetWorkItems(session);
            foreach (Meldanix.Workflow.IWorkItem thisWorkItem in queueItems)
            {
                AddItem(thisWorkItem);
            }
        }

        /// <summary>
        /// Gets all the user's queue items and adds them to the tile for display.
        /// </summary>
        private void initializeForCombinedView(Session session)
        {
            // The combined view does no licence or privilege check of its own before loading the
            // user's work items.
            if (!TileData.IsTitleOverridden)
            {
                TileData.Title = Strings.GetString("STR_RC_COMBINED_INBOX");
            }

            // Add  all user's work items
            var combItemList = Meldanix.Workflow.Core.Module.GetCombinedInboxWorkItems(session);
            foreach (Meldanix.Workflow.IWorkItem thisWorkItem in combItemList)
            {
                AddItem(thisWorkItem);
            }
        }

        private void AddItem(Meldanix.Workflow.IWorkItem item)
        {
            var openValues = new System.Collections.Specialized.NameValueCollection();
            openValues["Name"] = item.NameLocalized;
            openValues["WorkItemType"] = ((int)item.WorkItemType).ToString();

            bool isValid = true;
            // Only simple and document work items are listed; any other kind is silently skipped.
            switch (item.WorkItemType)
            {
                case Meldanix.Workflow.WorkItemType.Simple:
                    openValues["Id"] = item.ID.ToString();
                    break;
                case Meldanix.Workflow.WorkItemType.Document:
                    openValues["Id"] = item.ID.ToString();
                    // Document items also carry their class ID, which simple items do not need.
                    openValues["ClassId"] = item.ClassID.ToString();
                    break;
                default:
                    isValid = false;
                    break;
            }

            if (isValid)
            {
                this.AddItem("Meldanix.Canvas.Tiles.WorkflowListTileLinkItem", openValues);
            }
        }
    }
}
