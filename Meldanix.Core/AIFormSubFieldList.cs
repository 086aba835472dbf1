using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Collection of AI Form SubFields
    /// </summary>
    public class AIFormSubFieldList : DataObjectList<AIFormSubField>
    {
    }
} //Meldanix.Core
