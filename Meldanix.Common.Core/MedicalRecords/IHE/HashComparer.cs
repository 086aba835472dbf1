using System;
using System.Collections.Generic;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Compares document hashes as hexadecimal text, so the case of the digits does not matter.
    /// </summary>
    public class HashComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            return string.Equals(x, y, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(string obj)
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj);
        }
    }
}
