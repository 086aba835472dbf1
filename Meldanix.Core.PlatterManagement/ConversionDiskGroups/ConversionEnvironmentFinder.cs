/*
 * Decides where a conversion runs, using the F3 context and cached settings read once at
 * construction. The result is Local when the scheduler is set to process locally and the source is
 * ad-hoc, when the context names the local executor, or when no conversion server is configured;
 * only otherwise is the conversion server chosen. Example: a non-ad-hoc conversion with a
 * configured server and a non-local executor goes to the server even when SchedulerProcessLocally
 * is true.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class ConversionEnvironmentFinder
    {
        Meldanix.PlatterManagement.F3.IF3Context _conversionContext;
        ConversionServer _conversionServer;
        bool _schedulerProcessLocally;

        public ConversionEnvironmentFinder(Meldanix.PlatterManagement.F3.IF3Context conversionContext, ISettingsCache settingsCache) {
            _conversionContext = conversionContext;
            _conversionServer = settingsCache.ConversionServer;
            _schedulerProcessLocally = settingsCache.Settings.SchedulerProcessLocally ;
        }

        public ConversionEnvironment GetConversionEnvironment() {
            var conversionServerAvailable = (_conversionServer != null);
            if( _schedulerProcessLocally && ( _conversionContext.ConversionSource == Meldanix.PlatterManagement.F3.ConversionSource.AdHoc ) ) {
                return ConversionEnvironment.Local;
            }

            if (_conversionContext.CurrentConversionExecutor == Meldanix.PlatterManagement.F3.CurrentConversionExecutor.Local) {
                return ConversionEnvironment.Local;
            }

            if (!conversionServerAvailable) {
                return ConversionEnvironment.Local;
            }
            return ConversionEnvironment.ConversionServer;
        }
    }
}
