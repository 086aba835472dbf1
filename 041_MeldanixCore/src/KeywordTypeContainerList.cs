using Meldanix.Data.Legacy;

using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// List of keyword type containers with no members of its own.
    /// </summary>
    public class KeywordTypeContainerList : DataObjectListBase<IKeywordTypeContainer>
    {
    }
}
