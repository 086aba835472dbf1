using System.Collections.Generic;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// A plain List of classifier document types, with no added members.
    /// </summary>
    public class ClassifyDocTypeList : List<ClassifyDocType>
    {
    }
}
