using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// A list of AIForm objects.
    /// </summary>
    public sealed class AIFormList : DataObjectList<AIForm>
    {
    }
} //Meldanix.Core
