using Meldanix.Common.Core.Canvas;

namespace Meldanix.Core.Canvas.Tiles
{

    /// <summary>
    /// Represents a Canvas Tile that will open a WorkView Object which was specified as a parameter.
    /// </summary>
    class WorkViewOpenObjectCommandTile : CommandTile
    {
        /// <summary>
        /// Creates a new instance of the <see cref="WorkViewOpenObjectCommandTile"/> class with the data <paramref name="data"/>.
        /// </summary>
        /// <param name="data">Tile to get the object ID and class ID from.</param>
        public WorkViewOpenObjectCommandTile(ITile data)
            : base(data)
        {
        }

        /// <summary>
        /// Gets the name of this tile used when retrieving values from client.
        /// </summary>
        protected override string ClassName
        {
            get { return "Meldanix.Canvas.Controls.Tiles.WorkViewOpenObjectCommandTile"; }
        }

        /// <summary>
        /// Does the main initialization logic of the tile, given a user <paramref name="session"/>.
        /// </summary>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);

            //Gets default color for tile class.
            //****NOTE****
            //Non-Unity tile classes cannot be wholly Hard linked, so they must set the default color of the tile wihtin the code-behind of the tile.
            DefaultColor = TileColor.Search;
            // Get the objectid and classid from the DB.
            var objectId = GetRequiredValue<long>("objectid");
            var classid = GetRequiredValue<long>("classid");
            // An object ID or class ID of zero skips the lookup, leaving the tile valid with its
            // stored title.
            if (objectId != 0 && classid != 0)
            {
                var MyObject =
                    Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IObjectProvider>().GetObject(session, classid,
                        objectId, Meldanix.WorkView.GetObjectFlags.Column);
                // Objects in the wastebasket or deleted count as gone, the same as a missing
                // object.
                if (MyObject == null || (MyObject.ActiveStatus == Meldanix.WorkView.ObjectStatus.Wastebasket ||
                                         MyObject.ActiveStatus == Meldanix.WorkView.ObjectStatus.Deleted))
                {
                    MarkInvalid("STR_UC_TILE_INVALID_WORKVIEW_OBJECT");
                    return;
                }

                // A nameless object gets a title from class name and ID, for example "Case (12)".
                if (!TileData.IsTitleOverridden)
                    TileData.Title = string.IsNullOrEmpty(MyObject.Name)
                        ? $"{MyObject.Class.Name} ({MyObject.ID})"
                        : MyObject.Name;
            }
        }
    }
}
