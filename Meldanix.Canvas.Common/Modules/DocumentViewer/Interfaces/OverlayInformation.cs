namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    /// <summary>
    /// Information about document overlay.
    /// </summary>
    public sealed class OverlayInformation
    {
        /// <summary>
        /// Can toggle overlay?
        /// </summary>
        public bool CanToggle { get; private set; }

        /// <summary>
        /// Has an overlay?
        /// </summary>
        public bool HasOverlay { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="canToggle">Can toggle?</param>
        /// <param name="hasOverlay">Has overlay?</param>
        public OverlayInformation(bool canToggle, bool hasOverlay)
        {
            // Set once here; the private setters keep the values fixed afterwards.
            this.CanToggle = canToggle;
            this.HasOverlay = hasOverlay;
        }
    }
}
