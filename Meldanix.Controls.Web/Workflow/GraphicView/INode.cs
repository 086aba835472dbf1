using Meldanix.Common;

namespace Meldanix.Controls.Web.Workflow.GraphicView
{
    /// <summary>
    /// Base interface for drawing nodes in a graphical layout.
    /// </summary>
    internal interface INode
    {
        /// <summary>
        /// Adds the object to a graphical document.
        /// </summary>
        /// <param name="doc"></param>
        void AddTo(XGraphicView doc);

        /// <summary>
        /// Gets the ZIndex.
        /// </summary>
        long ZIndex { get; }
    }
}
