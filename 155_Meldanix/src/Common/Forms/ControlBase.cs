namespace Meldanix.Common.Forms
{
    public class ControlBase
    {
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
