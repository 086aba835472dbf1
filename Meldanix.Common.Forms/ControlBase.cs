namespace Meldanix.Common.Forms
{
    public class ControlBase
    {
        /// <summary>The control's key in its template.</summary>
        public string ID { get; set; }

        /// <summary>The control's label as the designer entered it; it may hold markup.</summary>
        public string Label { get; set; }

        /// <summary>
        /// The label as formatted (rich) text markup, when the designer formatted it; see
        /// <see cref="CompositeBuilder.TrySavePlainText"/>.
        /// </summary>
        public string FormattedLabel { get; set; }

        /// <summary>True when the label was formatted.</summary>
        public bool IsLabelFormatted
        {
            get { return !string.IsNullOrEmpty(FormattedLabel); }
        }

        /// <summary>The label as plain text: markup tags dropped and entities decoded.</summary>
        public string GetPlainTextLabel()
        {
            if (string.IsNullOrEmpty(Label))
            {
                return string.Empty;
            }
            return System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(Label, "<[^>]*>", string.Empty));
        }

        /// <summary>The key of the form field the control shows; null for a control bound to none.</summary>
        public virtual string GetBoundFieldID()
        {
            return null;
        }

        /// <summary>Compares control keys; keys differing only in case name one control.</summary>
        public static readonly System.Collections.Generic.IEqualityComparer<string> IDComparer =
            System.StringComparer.InvariantCultureIgnoreCase;

        /// <summary>
        /// The direction in which a control's text runs.
        /// </summary>
        public enum ContentDirection
        {
            LeftToRight,
            RightToLeft
        }
    }
}
