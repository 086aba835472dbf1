using System.Collections.Generic;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// List of Placeholder Nodes for template processing.
    /// </summary>
    public class PlaceholderNodeList : List<PlaceholderNode>, IPlaceholderNodeList
    {
    }
}
