using System;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The session lacks the privilege to view or change keywords (of a document or folder, or
    /// restricted keywords).
    /// </summary>
    [Serializable]
    public class KeywordAccessException : Exception
    {
        public KeywordAccessException(string message)
            : base(message)
        {
        }
    }
}
