using System.Collections.Generic;

namespace Meldanix.Common.Forms.Services
{
    /// <summary>
    /// Why a form's data could not be stored: one message for each rule the data breaks.
    /// </summary>
    public class StorageError
    {
        /// <summary>The ID of the field whose data breaks the rules.</summary>
        public string FieldID { get; set; }

        public List<string> BrokenRules { get; } = new List<string>();
    }
}
