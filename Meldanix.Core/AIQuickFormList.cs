using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// The collection of quick forms.
    /// </summary>
    public sealed class AIQuickFormList : DataObjectList<AIQuickForm>
    {
    }
} //Meldanix.Core
