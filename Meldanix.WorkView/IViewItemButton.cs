/*
 * Button view item exposing a mode plus script and action IDs.
 */
namespace Meldanix.WorkView
{
    public partial interface IViewItemButton : IViewItem, ICoreObjectIndexedById
    {
        ButtonMode Mode { get; }
        long ScriptID { get; }
        long ActionID { get; }
    }
}
