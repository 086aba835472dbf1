using System;
using System.Drawing;

namespace Meldanix.Unity
{
    /// <summary>
    /// <para>A RedactionImageModification is used to describe how the document's image page should be redacted.</para>
    /// <para>Each instance of a RedactionImageModification defines the redaction method for a single rectangular
    /// region of a single image page.
    /// </para>
    /// </summary>
    public sealed class RedactionImageModification
    {
        #region Private Data Members
        /// <summary>
        /// Backs MarkupTextFontSettings. It is created on first read as Arial, size 10, black, and
        /// that same instance is returned afterwards.
        /// </summary>
        private FontSettings _fontSettings;
        #endregion Private Data Members

        #region Public Properties

        /// <summary>
        /// <para>The <see cref="RedactionFlavor"/> that this instance will use for the redaction.</para>
        /// <para>This property is required.</para> 
        /// </summary>
        public RedactionFlavor Flavor
        {
            get;
            set;
        }

        /// <summary>
        /// <para>The location on the page of the redaction.</para>
        /// <para>This property is required.</para>
        /// </summary>
        public Rectangle? Location 
        {
            get;
            set;
        }

        /// <summary>
        /// <para>The markup text to be drawn in the redacted area.</para>
        /// <para>Note: If this property isn't specified, no markup text will be drawn.</para>
        /// </summary>
        public String MarkupText
        {
            get;
            set;
        }

        /// <summary>
        /// <para>The <see cref="FontSettings"/> that will be used to render the MarkupText.</para>
        /// <para>Note: If this is not specified, the system default font settings will be used.</para>
        /// </summary>
        public FontSettings MarkupTextFontSettings
        {
            // There is no setter, so callers change the font by editing the returned object. The
            // getter never returns null.
            get { return _fontSettings ?? (_fontSettings = new FontSettings { Size = 10, Name = "Arial", Color = Color.Black }); }
        }

        /// <summary>
        /// <para>The <see cref="RedactionMetric"/> that will be used to redact the <see cref="Flavor"/>.</para>
        /// <para>This property is required.</para>
        /// </summary>
        public RedactionMetric Metric { get; set; }

        /// <summary>
        /// <para>The <see cref="Page"/> in the image stack that should be redacted.</para>
        /// <para>The page is 1-based, meaning the that the first image page is page number 1.</para>
        /// </summary>
        public long Page { get; set; }

        #endregion Public Properties

        /// <summary>
        /// Internal constructor. Required values start unset: Location is null and Page is 0, which
        /// is not a valid 1-based page, so callers must assign them.
        /// </summary>
        internal RedactionImageModification()
        {
        }
    }
}
