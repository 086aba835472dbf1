namespace Meldanix.Controls.Web.Toolbar
{
    /// <summary>
    /// The horizontal alignment of a toolbar item.
    /// </summary>
    public enum Align
    {
        /// <summary>
        /// 0 is the default, so an unset alignment is Left.
        /// </summary>
        Left = 0,
        Center = 1,
        /// <summary>
        /// Right alignment.
        /// </summary>
        Right = 2
    }
}
