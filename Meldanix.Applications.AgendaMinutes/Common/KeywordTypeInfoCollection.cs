using System.Collections.Generic;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The keyword types the agenda client lists, with what it needs to enter values.</summary>
    public class KeywordTypeInfoCollection : List<KeywordTypeInfo> {
    }
}
