/*
 * Builds conversion server handlers whose service clients carry the session's data source and ID,
 * plus the task ID and optional info from the conversion context.
 */
using Meldanix.PlatterManagement.F3;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3ConversionServerHandlerFactory
    {
        private F3ServiceClientParameters _serviceClientParameters;
        private readonly IF3Context _conversionContext;
        private readonly IF3LoggerFactory _loggerFactory;

        public F3ConversionServerHandlerFactory(Session session, IF3Context conversionContext, IF3LoggerFactory loggerFactory)
        {
            _serviceClientParameters = new F3ServiceClientParameters()
            {
                DataSourceName = session.DataSourceName,
                AuthTokenId = session.ID,
                TaskId = conversionContext.TaskId,
                ConversionOptionalInfo = conversionContext.OptionalInfo
            };
            _conversionContext = conversionContext;
            _loggerFactory = loggerFactory;
        }

        /// <summary>
        /// This constructor sets only the client parameters. The context and logger factory fields
        /// stay null and are passed as null to each handler.
        /// </summary>
        public F3ConversionServerHandlerFactory(F3ServiceClientParameters serviceClientParameters)
        {
            _serviceClientParameters = serviceClientParameters;
        }

        public virtual F3ConversionServerHandler CreateF3ConversionServerHandler()
        {
            // Each call creates a new handler and a new client factory over the same parameter
            // object.
            return new F3ConversionServerHandler(new F3ServiceClientFactory(_serviceClientParameters), _conversionContext, _loggerFactory);
        }
    }
}
