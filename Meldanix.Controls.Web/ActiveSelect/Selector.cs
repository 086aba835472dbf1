/*
 * Declares the callback signature for reporting an item's selection change.
 */
namespace Meldanix.Controls.Web.ActiveSelect

{
    internal delegate void SelectionChangeHandler(ActiveSelectItem item, bool selected);

}
