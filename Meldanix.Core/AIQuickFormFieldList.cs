using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// The collection of quick form fields.
    /// </summary>
    public sealed class AIQuickFormFieldList : DataObjectList<AIQuickFormField>
    {
    }
} //Meldanix.Core
