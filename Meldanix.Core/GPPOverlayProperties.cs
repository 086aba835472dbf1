using System.Drawing;

namespace Meldanix.Core
{
    /// <summary>
    /// The properties involved when getting overlays.
    /// </summary>
    public class GPPOverlayProperties : IGPPOverlayProperties
    {
        /// <summary>
        /// Nullable so an unset scale can be told apart from one explicitly set.
        /// </summary>
        private SizeF? _docToOverlayScale;

        /// <summary>
        /// Constructs a GPPOverlayProperties.
        /// </summary>
        internal GPPOverlayProperties()
        {
        }

        /// <summary>
        /// Gets or sets the ratio of document width and height to its overlay width and height.
        /// </summary>
        public SizeF DocumentToOverlayScale
        {
            // A scale that was never set becomes 1 by 1 on first read and is stored, so later
            // reads return the same value.
            get { _docToOverlayScale = _docToOverlayScale ?? new SizeF(1, 1); return (SizeF)_docToOverlayScale; }
            set { _docToOverlayScale = value; }
        }

        /// <summary>
        /// Gets or sets the type of overlays.
        /// </summary>
        public OverlayType OverlayType
        {
            get;
            set;
        }

        /// <summary>
        /// Determines if we should overlay other pages of a multi-page object document in addition to 
        /// the current page. This only applies to the GetObjectPages and GetObjectReport methods. This 
        /// property has no META affinity.
        /// </summary>
        public bool OverlayAllPages
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the on/off property for overlays.
        /// </summary>
        public OverlaySetting OverlaySettings
        {
            get;
            set;
        }
    }
}
