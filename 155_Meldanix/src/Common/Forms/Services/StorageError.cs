using System.Collections.Generic;

namespace Meldanix.Common.Forms.Services
{
    /// <summary>
    /// Why a form's data could not be stored: one message for each rule the data breaks.
    /// </summary>
    public class StorageError
    {
        public List<string> BrokenRules { get; } = new List<string>();
    }
}
