using System.Collections.Concurrent;

namespace Meldanix.Core.License
{
    /// <summary>
    /// Raised when the license for a requested module cannot be acquired.
    /// </summary>
    public class ProductNotLicensedException : Meldanix.Types.MeldanixException
    {
        private const string _errorCode = "PRODUCT_NOT_LICENSED";
        /// <summary>
        /// The error code PRODUCT_NOT_LICENSED is shared by both constructors.
        /// </summary>
        public ProductNotLicensedException() : base("Failed to acquire license for the module requested", _errorCode, 0) { }
        public ProductNotLicensedException(string productName) : base(string.Format("Failed to acquire license for the \"" + productName + "\" module."), _errorCode, 0) { }
    }
}
