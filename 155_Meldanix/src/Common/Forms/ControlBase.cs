namespace Meldanix.Common.Forms
{
    public class ControlBase
    {
        /// <summary>The control's key in its template.</summary>
        public string ID { get; set; }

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
