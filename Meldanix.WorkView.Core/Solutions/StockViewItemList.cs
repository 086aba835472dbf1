/*
 * Names a list type of StockViewItem instances with no members added.
 */
namespace Meldanix.WorkView.Core.Solutions
{
    using System.Collections.Generic;

    public class StockViewItemList : List<StockViewItem>
    {
    }
}
