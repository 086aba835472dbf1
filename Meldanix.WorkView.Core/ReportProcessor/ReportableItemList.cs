/*
 * A list of ReportableItem property bags, with no members of its own.
 */
using System.Collections.Generic;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    internal class ReportableItemList : List<ReportableItem>
    {
        internal ReportableItemList(string name = null) : base()
        {
        }
    }
}
