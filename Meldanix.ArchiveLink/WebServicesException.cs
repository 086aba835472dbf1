/*
 * Hooks into SOAP message processing: once a response has been serialized, any exception carried
 * on the message is passed to DataAccess.ClearCacheOnTerminalException and then thrown again, so
 * ASP.NET still handles the fault.
 */
using System.Web.Services.Protocols;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.ArchiveLink
{
    /// <summary>
    /// this class will clear the datasource cache for various exceptions and rethow the exception for ASP.NET handling
    /// </summary>
    public class WebServicesException : SoapExtension
    {
        public override void ProcessMessage(SoapMessage message)
        {
            // Only the AfterSerialize stage is inspected; messages at every other stage pass
            // through unchanged.
            if (message.Stage == SoapMessageStage.AfterSerialize)
            {
                System.Exception exception = message.Exception;
                if( exception != null )
                {
                  DataAccess.ClearCacheOnTerminalException(exception);
                  throw exception;
                }
            }
        }

        /// <summary>
        /// No initializer state is needed, so both overloads return null and Initialize receives
        /// null.
        /// </summary>
        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            return null;
        }

        public override object GetInitializer(System.Type serviceType)
        {
            return null;
        }

        public override void Initialize(object initializer)
        {
        }
    }
}
