using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// This is the class definition for the command tile case "Custom Query Link: Execute".
    /// </summary>
    public class CustomQueryTile : CommandTile
    {
        /// <summary>
        /// Initializes a new instance of the CommandTile class. Lets the user specify Keywords to search on to execute Custom Query.
        /// </summary>
        /// <param name="data">The ITile source to create this from.</param>
        public CustomQueryTile(ITile data)
            : base(data)
        {
        }

        /// <summary>
        /// The name (including namespace) that is used to find this class when loading the XML.
        /// </summary>
        /// <remarks>
        /// This will be called behind the scenes in order to construct the class from the XML. Custom
        /// Tiles need to return their namespace qualified class name here.
        /// </remarks>
        protected override string ClassName
        {
            get
            {
                // This string has to match the class name stored in the tile XML so that the tile
                // can be rebuilt.
                return "Meldanix.Canvas.Tiles.CustomQueryTile";
            }
        }

        /// <summary>
        /// Initialization the CommandTile with the values from the session.
        /// </summary>
        /// <param name="session">The Session associated with the current operation.</param>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);
            long customQueryID = this.GetRequiredValue<long>("customqueryid");
            // The filter accepts every custom query, so unlike the list tile this one finds any
            // query ID whatever its UI callback rules say.
            Meldanix.Core.CustomQuery cQuery = CustomQuery.GetCustomQueries(session,
            (customQuery) =>
            {
                // Return true if the custom query should be shown
                return true;
            }).Find(customQueryID);

            //Make sure we found the custom query
            if (cQuery == null)
            {
                this.MarkInvalid("STR_UC_TILE_INVALID_CUSTOM_QUERY");
                return;
            }

            // A title the user set is kept, and only a default title is replaced with the query
            // name.
            if (!TileData.IsTitleOverridden)
            {
                this.TileData.Title = cQuery.NameLocalized;
            }
            // The icon is always refreshed from the custom query, even when the title is
            // overridden.
            this.TileData.IconId = cQuery.IconID;
        }
    }
}
