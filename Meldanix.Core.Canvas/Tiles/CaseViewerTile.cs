/*
 * A list tile that only supplies its own class name string and adds nothing to the base
 * initialization.
 */
using Meldanix.Common.Core.Canvas;

namespace Meldanix.Core.Canvas.Tiles
{
    public class CaseViewerTile : ListTile
    {
        public CaseViewerTile(ITile data) : base(data)
        { }

        #region Overrides

        protected override string ClassName
        {
            get { return "Meldanix.Canvas.Tiles.CaseViewerTile"; }
        }

        internal override void Initialize(Session session)
        {
            base.Initialize(session);
        }

        #endregion
    }
}
