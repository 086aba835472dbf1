using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ICLearnedTagList : List<ICLearnedTag>
    {
    }
}
