using System.Collections.Generic;

namespace Meldanix.Common.DataCapture
{
    public class ICTrainedTagList : List<ICTrainedTag>
    {
    }
}
