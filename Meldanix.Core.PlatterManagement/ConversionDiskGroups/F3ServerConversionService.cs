/*
 * Converts one document for the conversion server. ConvertDocument builds the document info and a
 * conversion context from the request parameters, builds a dependency set for that context, and
 * hands the document to that set's conversion executor. The dependency builder is a function
 * chosen at construction; the public constructor uses the production builder.
 */
using System;
using Meldanix.PlatterManagement.Core.F3;
using Meldanix.PlatterManagement.F3;
using Meldanix.PlatterManagement.F3.ConversionService;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    public class F3ServerConversionService
    {
        private readonly Session _session;
        private readonly Func<Session, IF3Context, IF3Dependencies> _getF3DependenciesFunc;

        public F3ServerConversionService(Session session)
            : this(session, GetProductionDependencies)
        {

        }

        /// <summary>
        /// The dependency builder is taken as a function, so another builder can be passed in; it
        /// is called once for each ConvertDocument call.
        /// </summary>
        internal F3ServerConversionService(Session session, Func<Session, IF3Context, IF3Dependencies> getF3DependenciesFunc)
        {
            _session = session;
            _getF3DependenciesFunc = getF3DependenciesFunc;
        }

        public void ConvertDocument(ConvertDocumentParameters convertDocumentParameters)
        {
            var f3ContextFactory = new F3ContextFactory();
            var conversionDocumentInfo = new ConversionDocumentInfo(
                _session,
                convertDocumentParameters.DocumentId,
                convertDocumentParameters.ConversionDiskGroupNum,
                convertDocumentParameters.OnlyNeedFiles);

            IF3Context conversionContext = null;
            // A task id selects the scheduler context, and without one the context is ad hoc; both
            // name the conversion server as the current executor.
            if (convertDocumentParameters.TaskId != null)
            {
                conversionContext = f3ContextFactory.GetSchedulerContext(convertDocumentParameters.OptionalInfo, convertDocumentParameters.TaskId.Value, CurrentConversionExecutor.ConversionServer);
            }
            else
            {
                conversionContext = f3ContextFactory.GetAdhocContext(convertDocumentParameters.OptionalInfo, CurrentConversionExecutor.ConversionServer);
            }

            IF3Dependencies f3Dependencies = _getF3DependenciesFunc(_session, conversionContext);
            f3Dependencies.F3ConversionExecutor.ProcessDocumentConversion(conversionDocumentInfo);
        }
       
        internal static IF3Dependencies GetProductionDependencies(Session session, IF3Context conversionContext)
        {
            return F3DependenciesBuilder.GetProductionDependencies(session, conversionContext);
        }
}
}
