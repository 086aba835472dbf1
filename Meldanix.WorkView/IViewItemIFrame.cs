/*
 * Inline-frame view item: a URL, label and seamless switches, and one boolean each for
 * same-origin, top navigation, forms, scripts and presentation.
 */
namespace Meldanix.WorkView
{
    public partial interface IViewItemIFrame : IViewItem, ICoreObjectIndexedById
    {
        bool ShowLabel { get; }
        bool Seamless { get; }
        bool AllowSameOrigin { get; }
        bool AllowTopNavigation { get; }
        bool AllowForms { get; }
        bool AllowScripts { get; }
        bool AllowPresentation { get; }
        string Url { get; }
    }
}
