using System;
using Meldanix.Drawing;

namespace Meldanix.Core
{
    /// <summary>
    /// Defines a class containing needed transform info
    /// </summary>
    public class TransformProperties : ICloneable
    {
        /// <summary>
        /// Constructs an empty transform properties class
        /// </summary>
        public TransformProperties(long pageID, long pageWidthInViewer = 0, long pageHeightInViewer = 0, OverlayType overlayOption = OverlayType.None, long fontID = 0)
        {
            this.PageWidthInViewer = pageWidthInViewer;
            this.PageHeightInViewer = pageHeightInViewer;
            this.PageID = pageID;
            this.OverlayOption = overlayOption;
            this.FontID = fontID;
        }

        /// <summary>
        /// Gets FontSettings
        /// </summary>
        public FontSettings FontSettings;

        /// <summary>
        /// Gets or sets relative XScale for SVX parsing
        /// </summary>
        public double XScale = 1.0;

        /// <summary>
        /// Gets or sets relative YScale for SVX parsing
        /// </summary>
        public double YScale = 1.0;

        /// <summary>
        /// Gets OverlayOption
        /// </summary>
        public OverlayType OverlayOption
        {
            get;
            internal set;
        }

        /// <summary>
        /// Page width
        /// </summary>
        public long PageWidthInViewer
        {
            get;
            internal set;
        }

        /// <summary>
        /// Page height
        /// </summary>
        public long PageHeightInViewer
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets PageID
        /// </summary>
        public long PageID
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets FontID
        /// </summary>
        public long FontID
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets or sets Spacing
        /// </summary>
        public double Spacing;

        /// <summary>
        /// Gets or sets WillAllBeRenormalized
        /// </summary>
        public bool WillAllBeRenormalized;

        /// <summary>
        /// Gets or sets FirstLineInPage
        /// </summary>
        public long FirstLineInPage;

        /// <summary>
        /// Gets or sets LastLineInPage
        /// </summary>
        public long LastLineInPage;

        /// <summary>
        /// Given pageID is a textPage
        /// </summary>
        public bool IsTextPage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets page rotation
        /// </summary>
        public PageRotation PageRotation;

        /// <summary>
        /// Gets or sets XOffset
        /// </summary>
        public double XOffset;

        /// <summary>
        /// Gets or sets YOffset
        /// </summary>
        public double YOffset;

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns>clone of this object</returns>
        public object Clone()
        {
            // This is a shallow copy, so FontSettings and other reference fields are shared with
            // the original.
            return this.MemberwiseClone();
        }
    }
}
