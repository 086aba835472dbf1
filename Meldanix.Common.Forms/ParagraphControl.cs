namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A control that shows a paragraph of text, plain or formatted.
    /// </summary>
    public class ParagraphControl : ControlBase
    {
        /// <summary>The paragraph as plain text.</summary>
        public string Content { get; set; }

        /// <summary>The paragraph as formatted (rich) text markup, when it was formatted.</summary>
        public string FormattedContent { get; set; }

        public bool IsContentFormatted
        {
            get { return !string.IsNullOrEmpty(FormattedContent); }
        }
    }
}
