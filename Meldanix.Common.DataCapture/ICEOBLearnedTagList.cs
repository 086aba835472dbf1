using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The header tags learned for an EOB payor; stored as one XML blob per payor and document type.
    /// </summary>
    public class ICEOBLearnedTagList : List<ICEOBLearnedTag>
    {
    }
}
