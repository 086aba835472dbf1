using System.Collections.Generic;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// List of Placeholder Nodes for template processing.
    /// </summary>
    public class PlaceholderNodeList : List<PlaceholderNode>, IPlaceholderNodeList
    {
    }
}
