using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// A collection of AIDataField objects.
    /// </summary>
    public sealed class AIDataFieldList : DataObjectList<AIDataField>
    {
    }
} //Meldanix.Core
