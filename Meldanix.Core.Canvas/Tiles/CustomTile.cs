using System.Linq;

using Meldanix.Common.Core.Canvas;
using Meldanix.Core;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// A Tile that lets an abstract class derive from CustomTile. Intended way to allow
    /// Custom Controller in the Unity Client Module System to interact with the system with ease.
    /// 
    /// Use the Meldanix.Unity namespace.
    /// </summary>
    public abstract class CustomTile : TileBase
    {
        /// <summary>
        /// Initializes a new instance of the Custom Tile class.
        /// </summary>
        /// <param name="data">The ITile source to create this from.</param>
        protected CustomTile(ITile data)
            : base(data)
        {
        }

        #region Initialization Override
        /// <summary>
        /// Initialization for the Custom Module User Control to grab the session from the current user.
        /// </summary>
        /// <param name="session">The session to use during the initialization process.</param>
        internal override void Initialize(Session session)
        {
            base.Initialize(session);
            // Custom tiles take the preferred color when no other color is set, unlike the fixed
            // blue or green used by other tiles.
            this.DefaultColor = TileColor.Preferred;
        }
        #endregion
    }
}
