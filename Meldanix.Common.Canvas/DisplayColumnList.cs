using System.Collections.Generic;

namespace Meldanix.Common.Canvas
{
    public class DisplayColumnList : List<DisplayColumn>
    {
    }
}
