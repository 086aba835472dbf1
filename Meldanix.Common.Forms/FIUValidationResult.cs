using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// What a form instance update validation found: one message for each field whose stored
    /// values would not carry over from the source revision to a destination revision.
    /// </summary>
    public class FIUValidationResult
    {
        public List<string> Errors { get; } = new List<string>();

        public bool HasErrors
        {
            get { return Errors.Count > 0; }
        }
    }
}
