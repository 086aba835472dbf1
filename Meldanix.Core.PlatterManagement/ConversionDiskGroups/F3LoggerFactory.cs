/*
 * Creates loggers whose context grows in layers: the base context alone, then document and
 * conversion context, then plugin context too. Each call builds a fresh context and wraps the
 * provider's logger in a new CoreTPCFLogger, so no logger instance is shared between calls.
 */
using Meldanix.PlatterManagement.F3;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3LoggerFactory : IF3LoggerFactory
    {
        private readonly F3LoggerBaseContext _loggerContext;
        private readonly MeldanixLoggerProvider _loggerProvider;

        public F3LoggerFactory(F3LoggerBaseContext loggerContext, MeldanixLoggerProvider loggerProvider)
        {
            _loggerContext = loggerContext;
            _loggerProvider = loggerProvider;
        }

        public ITPCFLogger GetLogger()
        {
            // Base context only, with no document, conversion or plugin details.
            var context = new LoggerContextBuilder()
                .WithDefaultContext(_loggerContext)
                .Build();

            return new CoreTPCFLogger(_loggerProvider.GetMeldanixLogger(), context);
        }

        public ITPCFLogger GetDocumentLogger(DocumentTrackingInfo documentInfo, IF3Context conversionContext)
        {
            var context = new LoggerContextBuilder()
                .WithDefaultContext(_loggerContext)
                .WithDocumentContext(documentInfo)
                .WithConversionContext(conversionContext)
                .Build();

            return new CoreTPCFLogger(_loggerProvider.GetMeldanixLogger(), context);
        }

        public ITPCFLogger GetPluginLogger(DocumentTrackingInfo documentInfo, IConversionPluginRecord pluginRecord, IF3Context conversionContext)
        {
            // Plugin context is added last, on top of the same document and conversion context
            // GetDocumentLogger uses.
            var context = new LoggerContextBuilder()
                .WithDefaultContext(_loggerContext)
                .WithDocumentContext(documentInfo)
                .WithConversionContext(conversionContext)
                .WithPluginContext(pluginRecord)
                .Build();

            return new CoreTPCFLogger(_loggerProvider.GetMeldanixLogger(), context);
        }
    }
}
