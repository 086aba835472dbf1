using Meldanix.Common.Core.Canvas;

namespace Meldanix.Core.Canvas.Tiles
{
    public abstract class CommandTile : TileBase
    {
        #region Constructor

        /// <summary>
        /// Creates a new <see cref="CommandTile"/> instance with the specified args.
        /// </summary>
        /// <param name="data"></param>
        protected CommandTile(ITile data) : base(data) { }

        #endregion

        #region Overridden Methods

        internal override void Initialize(Session session)
        {
            base.Initialize(session);
            // Set after base initialisation so the green default is not overwritten by the base
            // class.
            DefaultColor = TileColor.Green;
        }

        #endregion
    }
}
