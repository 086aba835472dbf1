/*
 * Lifts the timeout on a SOAP service client for the life of a using block. The constructor saves
 * the current Timeout and sets it to infinite, and Dispose restores the saved value. For any other
 * client, both steps do nothing.
 */
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    internal class SoapServiceClientTimeoutExtender : System.IDisposable
    {
        #region Fields
        readonly SoapServiceClient _soapServiceClient;
        /// <summary>
        /// This starting value is kept only when the client is not a SOAP client, and it is then
        /// never applied.
        /// </summary>
        readonly int _originalSoapServiceClientTimeout = 100;
        #endregion //Fields

        #region Constructors

        internal SoapServiceClientTimeoutExtender(IServiceClient serviceClient)
        {
            _soapServiceClient = serviceClient as SoapServiceClient;
            if (_soapServiceClient != null)
            {
                _originalSoapServiceClientTimeout = _soapServiceClient.Timeout;
                _soapServiceClient.Timeout = System.Threading.Timeout.Infinite;
            }
        }

        #endregion //Constructors

        #region IDisposable Methods

        public void Dispose()
        {
            if (_soapServiceClient != null)
            {
                _soapServiceClient.Timeout = _originalSoapServiceClientTimeout;
            }
        }

        #endregion //IDisposable Methods
    }
}
