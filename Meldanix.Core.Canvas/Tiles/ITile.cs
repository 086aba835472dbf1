using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Tile;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Represents a "Tile". In DMP a tile represents a cell in a grid view.
    /// </summary>
    public interface ITile
    {
        /// <summary>
        /// The unique ID for the tile
        /// </summary>
        long TileId { get; }

        /// <summary>
        /// The tile type
        /// </summary>
        TileType TileType { get; set; }

        /// <summary>
        /// The title of the tile
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// The description of the tile
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// The id of the icon to use to represent the tile
        /// </summary>
        long IconId { get; set; }

        /// <summary>
        /// The row number for the tile
        /// </summary>
        long Row { get; set; }

        /// <summary>
        /// The column number for the tile
        /// </summary>
        long Column { get; set; }

        /// <summary>
        /// The color of the title area of the tile
        /// </summary>
        TileColor Color { get; set; }

        /// <summary>
        /// Determines whether the tile's title was overridden by a client
        /// </summary>
        bool IsTitleOverridden { get; set; }

        /// <summary>
        /// Determines whether the tile's description was overridden by a client
        /// </summary>
        bool IsDescriptionOverriden { get; set; }

        /// <summary>
        /// Determines whether a tile is valid, in the widgetAction Provider this is always true.
        /// i.e. TileType.Widget
        /// </summary>
        bool IsValid { get; set; }

        /// <summary>
        /// Gets the CustomParameters for the Tile, Depending on the <see cref="TileType"/>
        /// the underlying dictionary key/values will change
        /// </summary>
        IDictionary<string, string> CustomParameters { get; }

        /// <summary>
        /// Gets the tile "flavor". This currently only represents client side tile.
        /// (TileType.Widget)
        /// </summary>
        TileFlavor Flavor { get; }

        /// <summary>
        /// Determines whether this tile is a "linked tile". If it would be a linked tile, they CustomParameters
        /// will contain M2M keys and values that match the TileType (Xml). Client should still render.
        /// </summary>
        bool IsSevered { get; }

        /// <summary>
        /// The date and time the tile was last updated
        /// </summary>
        DateTime UpdatedTime { get; set; }

    }

    /// <summary>
    /// Represents the type of the selection for the Tile
    /// </summary>
    public enum WorkViewOpenType
    {
        /// <summary>
        /// Defines that the Tile is a data source potentially
        /// with an assigned forms folder on the client.
        /// </summary>
        isObject = 0,

        /// <summary>
        /// Defines that the Tile is a saved search. Usually
        /// intended to be rendered with special styling and to
        /// be displayed ahead of Tiles configured with the 'isObject'
        /// type selection and assigned forms folder path.
        /// </summary>
        isUserEntryFilter
    }
}
