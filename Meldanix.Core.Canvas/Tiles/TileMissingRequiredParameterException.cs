using System;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// Exception thrown when an admin tile is missing a required parameter.
    /// </summary>
    public class TileMissingRequiredParameterException : Exception
    {
        /// <summary>
        /// Tile Id.
        /// </summary>
        public long TileId { get; private set; }

        /// <summary>
        /// The missing parameter.
        /// </summary>
        public string MissingParameter { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public TileMissingRequiredParameterException(long tileId, string missingParameter)
        {
            // Both values are kept so a caller can report which tile failed and which parameter it
            // lacked.
            TileId = tileId;
            MissingParameter = missingParameter;
        }
    }
}
