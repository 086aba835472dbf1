using Meldanix.Data.Legacy;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// A list of TextMask objects.
    /// </summary>
    public class TextMaskList : DataObjectList<TextMask>
    {
    }

}
