namespace Meldanix.Controls.Web.Workflow.GraphicView
{
    /// <summary>
    /// Flags for flowchart display.
    /// </summary>
    [System.Flags]
    internal enum QueueGraphicalLayoutFlags : long
    {
        /// <summary>
        /// Display process flowchart diamonds shapes as diamond or oval
        /// </summary>
        DiamondShapeInGraphicalLayout = 0x40000,

        /// <summary>
        /// Display process flowchart diamonds shapes as diamond or oval
        /// </summary>
        CircleShapeInGraphicalLayout = 0x80000

    }
}
