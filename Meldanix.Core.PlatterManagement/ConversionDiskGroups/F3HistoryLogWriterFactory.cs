/*
 * Hands out new F3HistoryLogWriter instances that share one conversion context and logger factory;
 * the method is virtual so a derived factory can supply a different writer.
 */
using Meldanix.PlatterManagement.F3;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3HistoryLogWriterFactory
    {
        private readonly IF3Context _conversionContext;
        private readonly IF3LoggerFactory _loggerFactory;

        public F3HistoryLogWriterFactory(IF3Context conversionContext, IF3LoggerFactory loggerFactory)
        {
            _conversionContext = conversionContext;
            _loggerFactory = loggerFactory;
        }

        public virtual F3HistoryLogWriter GetF3HistoryLogWriter()
        {
            return new F3HistoryLogWriter(_conversionContext, _loggerFactory);
        }
    }
}
