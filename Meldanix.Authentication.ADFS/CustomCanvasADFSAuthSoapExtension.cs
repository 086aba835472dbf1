/*
 * Bootstrap-token SOAP extension variant that prefixes log messages with its own name, registers
 * its own event source, and requests the token from the STS with empty credentials instead of the
 * thread principal.
 */
namespace Meldanix.Authentication.ADFS
{
    public class CustomCanvasADFSAuthSoapExtension : CustomADFSAuthSoapExtension
    {
        private static string _preferredEventSourceName = "Meldanix.Authentication.ADFS.CustomCanvasADFSAuthSoapExtension";
        private static string _eventSourceName;
        protected override string PreferredEventSourceName => _preferredEventSourceName;

        protected override string EventSourceName => _eventSourceName;

        static CustomCanvasADFSAuthSoapExtension()
        {
            initialize(ref _eventSourceName, _preferredEventSourceName);
        }

        public CustomCanvasADFSAuthSoapExtension() { }

        protected override string GetAuthData()
        {
            // Unlike the base version this has no try/catch, so a failure here reaches
            // addCustomAuthHeaders, which logs it and skips the header.
            return TokenHelper.GetBootStrapTokenFromSTS(string.Empty, string.Empty, WriteLog); //always anonymous
        }
    }
}
