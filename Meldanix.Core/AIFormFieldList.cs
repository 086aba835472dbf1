using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// A collection of AIFormField objects.
    /// </summary>
    public sealed class AIFormFieldList : DataObjectList<AIFormField>
    {
    }
} //Meldanix.Core
