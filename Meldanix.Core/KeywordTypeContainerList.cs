using Meldanix.Data.Legacy;

using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// List of keyword type containers.
    /// </summary>
    public class KeywordTypeContainerList : DataObjectListBase<IKeywordTypeContainer>
    {
        protected override IKeywordTypeContainer createObject(object tag)
        {
            // The containers are document, folder and other types, which the list cannot make.
            throw new System.NotSupportedException("Keyword type containers cannot be created by the list.");
        }
    }
}
