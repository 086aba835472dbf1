using System.Collections.Generic;

namespace Meldanix.Common.DataCapture.Classification
{
    /// <summary>
    /// The key phrase counts of a hint tool, one per document type and phrase.
    /// </summary>
    public class ClassifyNBCounts : List<ClassifyNBCount>
    {
    }
}
