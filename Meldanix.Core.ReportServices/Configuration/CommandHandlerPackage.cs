/*
 * Wraps a package element that carries a list of commands plus run options, and runs it in one of
 * three ways: at once, in the background, or by polling a background run. Handlers are built
 * lazily from the Commands list on first access. Process chooses by AsyncToken first and IsAsync
 * second, and answers asynchronous calls with a result keyed to the first command's tag.
 * CommandHandlerAttribute marks each handler class with the CommandType it serves.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections;

using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Types;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.Configuration
{
    /// <summary>
    /// Read by CommandHandler's registry scan; each class serves one CommandType, and no two
    /// classes may claim the same one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class CommandHandlerAttribute : Attribute
    {
        public CommandHandlerAttribute(CommandType commandType)
        {
            CommandType = commandType;
        }

        public CommandType CommandType { get; private set; }
    }

    public class CommandHandlerPackage : IEnumerable<CommandHandler>
    {
        public CommandHandlerPackage(Element elemPkg)
        {
            if (elemPkg == null)
            {
                throw new ArgumentNullException("Package");
            }

            _elemPkg = elemPkg;
        }

        public long Count { get { return commands.Count; } }

        public bool ContinueOnError { get { return Convert.ToBoolean(_elemPkg["ContinueOnError"]); } }

        public bool AutoAquireLocks { get { return Convert.ToBoolean(_elemPkg["AutoAquireLocks"]); } }

        /// <summary>
        /// Only the presence of IsAsync counts, not its value, so a false value still selects the
        /// background path when no AsyncToken is given.
        /// </summary>
        public bool IsAsync { get { return _elemPkg.ContainsProperty("IsAsync"); } }

        public string AsyncToken { get { return Convert.ToString(_elemPkg["AsyncToken"]); } }

        public IEnumerable<CommandHandler> Commands { get { return commands; } }

        /// <summary>
        /// A non-empty AsyncToken means polling: an unknown token yields an error, a running state
        /// yields isBusy, and a finished state is removed and its stored result returned. Every
        /// response built here is keyed by commands[0], so the package must hold at least one
        /// command.
        /// </summary>
        public ExecuteCommandResult Process(ISession session, bool newExecuteCommands = false)
        {
            using (Module.Trace.BeginTraceContext("Process commands", Microsoft.Extensions.Logging.LogLevel.Information, session))
            {
                if (!String.IsNullOrEmpty(AsyncToken))
                {
                    ConfigHandlerPackageAsyncState state = Module.GetAsyncState(session, AsyncToken) as ConfigHandlerPackageAsyncState;
                    if (state == null)
                    {
                        ExecuteCommandResult result = new ExecuteCommandResult();
                        result.SetError(commands[0], new MeldanixException(Meldanix.Localization.Strings.GetString("STR_RS_ASYNC_TOKEN_IS_INVALID"), "INVALID_ASYNC_TOKEN", 0));
                        return result;
                    }

                    if (!state.IsCompletedOrFaulted)
                    {
                        ExecuteCommandResult result = new ExecuteCommandResult();
                        result.SetResponse(commands[0], new Element("e", "isBusy", true));
                        return result;
                    }

                    Module.RemoveAsyncState(state);
                    return state.Result;
                }
                else if(IsAsync)
                {
                    ConfigHandlerPackageAsyncState state = ConfigHandlerPackageAsyncState.InvokeAsync(session, this, newExecuteCommands);
                    Module.SetAsyncState(state);

                    ExecuteCommandResult result = new ExecuteCommandResult();
                    result.SetResponse(commands[0], new Element("e", "asyncToken", state.StateID));
                    return result;
                }
                else
                {
                    var dataAccess = new ConfigDataAccess(session);
                    // newExecuteCommands picks which ConfigDataAccess executor runs the package,
                    // and the background path passes the same flag on.
                    return newExecuteCommands ? dataAccess.ExecuteCommands_New(this) : dataAccess.ExecuteCommands(this);
                }
            }
        }

        /// <summary>
        /// The first access builds one handler per command element and then removes Commands from
        /// the package element, so the raw commands are parsed only once. If a Create call throws,
        /// nothing is cached and Commands stays in place.
        /// </summary>
        private List<CommandHandler> commands
        {
            get
            {
                if (_commands == null)
                {
                    ElementList list = (ElementList)_elemPkg["Commands"];
                    _commands = list.Select(e => CommandHandler.Create(e)).ToList();
                    _elemPkg.Properties.Remove("Commands");
                }
                return _commands;
            }
        }

        public IEnumerator<CommandHandler> GetEnumerator() { return commands.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        private List<CommandHandler> _commands;
        private Element _elemPkg;
    }
}
