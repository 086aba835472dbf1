using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// A collection of AIFormIdentificationField objects.
    /// </summary>
    public sealed class AIFormIdentificationFieldList : DataObjectList<AIFormIdentificationField>
    {
    }
} //Meldanix.Core
