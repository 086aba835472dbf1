namespace Meldanix.Common.Forms
{
    public class ControlBase
    {
        /// <summary>The control's key in its template.</summary>
        public string ID { get; set; }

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
