using System.Collections.Generic;

namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>The display columns of a medical records list, in display order.</summary>
    public class DisplayColumnCollection : List<Meldanix.Common.Canvas.DisplayColumn>
    {
    }
}
