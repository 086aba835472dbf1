using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// The IHE work asked for needs a product licence that the system does not hold.
    /// </summary>
    [Serializable]
    public class ProductLicenseException : Exception
    {
        public ProductLicenseException(string message)
            : base(message)
        {
        }
    }
}
