/*
 * Runs a command handler package against the configuration data on a background task, using either
 * the new or the older execute path, and keeps the result for the caller. Session, package and
 * flag must be set before Start, because the worker reads them.
 */
using Meldanix.Core.ReportServices.Configuration;
using Meldanix.Core.ReportServices.Data;
using Meldanix.ReportingDashboards.Services;

namespace Meldanix.Core.ReportServices
{
    public class ConfigHandlerPackageAsyncState : AsyncState
    {
        /// <summary>
        /// Private, so instances come only from InvokeAsync; each StateID starts with this prefix.
        /// </summary>
        private ConfigHandlerPackageAsyncState() : base("ConfigHandlerAsync.")
        { }

        public static ConfigHandlerPackageAsyncState InvokeAsync(ISession session, CommandHandlerPackage chp, bool newExecuteCommands)
        {
            ConfigHandlerPackageAsyncState state = null;
            try
            {
                state = new ConfigHandlerPackageAsyncState();
                state.Session = session;
                state.CommandHandlerPackage = chp;
                state.NewExecuteCommands = newExecuteCommands;

                state.Start();

                return state;
            }
            catch
            {
                // Disposing cancels and waits for any started task before rethrowing.
                state?.Dispose();
                throw;
            }
        }

        private CommandHandlerPackage CommandHandlerPackage { get; set; }
        /// <summary>
        /// Stays null until DoWork finishes without throwing.
        /// </summary>
        internal ExecuteCommandResult Result { get; private set; }
        private bool NewExecuteCommands { get; set; }
        
        protected override void DoWork()
        {
            var configDal = new ConfigDataAccess(Session);
            // Any exception here is not caught, so it faults the task and is logged by the base
            // worker.
            Result = NewExecuteCommands
                ? configDal.ExecuteCommands_New(CommandHandlerPackage)
                : configDal.ExecuteCommands(CommandHandlerPackage);
        }

        protected override void FinallyWork()
        {
        }
    }
}
