using System.Collections.Generic;

namespace Meldanix.DocumentComposition.Core.Composer
{
    /// <summary>
    /// A generic list of document parts
    /// </summary>
    internal class DocumentPartList : List<DocumentPart>
    {
    }
}
