using System.Collections.Generic;

namespace Meldanix.Common.Core.Routing
{
    /// <summary>
    /// One path through a scan process: its nodes in order, from the source to the target.
    /// </summary>
    public class Route
    {
        public Route(IReadOnlyList<IProcessItem> items)
        {
            Items = items;
        }

        public IReadOnlyList<IProcessItem> Items { get; }
    }
}
