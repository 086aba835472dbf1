using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// No IHE community is configured under the ID a caller names.
    /// </summary>
    [Serializable]
    public class UnknownCommunityException : Exception
    {
        public UnknownCommunityException(string message)
            : base(message)
        {
        }
    }
}
