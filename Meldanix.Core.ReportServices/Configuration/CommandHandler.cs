/*
 * Turns one command element into a handler object and manages the configuration lock that the
 * command works under. A static table maps each CommandType to its handler class; it is filled
 * once by scanning this assembly's report-services types for CommandHandlerAttribute. Create looks
 * up the element's __Type__ in that table and instantiates the class with the same element, whose
 * constructor reads the command's lock scope and tag. Callers use GuardVerifyScopeLock before the
 * work and ReleaseScopeLock after it, and the release only undoes a lock that the guard itself
 * acquired. Lock calls are routed by lock type either to the shared lock-scope service or to
 * Dashboard and Report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration
{
    public abstract class CommandHandler
    {
        /// <summary>
        /// Resolved on first use by the LockScopeService property and then kept for every handler.
        /// </summary>
        private static IConfigLockScopeService _lockScopeService;

        static CommandHandler()
        {
            _commandType2Type = new Dictionary<CommandType, Type>();
            // The report services' own types (once their own assembly) that load; the other parts'
            // types of this assembly are not searched, as some cannot be loaded here.
            Type[] types;
            // GetTypes throws when some types cannot load; the exception's Types array still holds
            // the loadable ones, with null in place of the rest, hence the null filter below.
            try { types = Assembly.GetExecutingAssembly().GetTypes(); }
            catch(ReflectionTypeLoadException e) { types = e.Types; }
            foreach(Type type in types.Where(t => t != null && (t.Namespace ?? "").StartsWith("Meldanix.Core.ReportServices")))
            {
                // Inherited attributes count here, so a class derived from a registered handler is
                // registered too. Add throws on a second class for the same CommandType, which
                // fails the type initializer and so every later use of CommandHandler.
                foreach(CommandHandlerAttribute attr in type.GetCustomAttributes(typeof(CommandHandlerAttribute), true).Cast<CommandHandlerAttribute>())
                {
                    _commandType2Type.Add(attr.CommandType, type);
                }
            }
        }

        /// <summary>
        /// True by default: a command must name a lock scope unless a derived handler turns this
        /// off.
        /// </summary>
        private bool _requireLockScope = true;
        private readonly static Dictionary<CommandType, Type> _commandType2Type;
        /// <summary>
        /// Set when GuardVerifyScopeLock tried to acquire the lock itself, so that ReleaseScopeLock
        /// unlocks only that case and leaves alone locks the user already held.
        /// </summary>
        private bool _autoReleaseLock = false;

        internal CommandHandler(Element cmdData)
        {
            Construct(cmdData);
        }

        private void Construct(Element cmdData)
        {
            // Unlike the registry scan, inherited attributes are ignored here, so a handler class
            // without its own attribute keeps the default CommandType.
            var attr = GetType().GetCustomAttributes(typeof(CommandHandlerAttribute), false).Cast<CommandHandlerAttribute>().FirstOrDefault();
            if(attr != null)
                CommandType = attr.CommandType;

            // The optional __LockScope__ element holds ID and Scope; for example, ID 42 and Scope
            // "Tab" give a ConfigLockScope(42, Tab). Enum.Parse throws on a Scope name that
            // ConfigLockType lacks.
            var lockScope = (Element)cmdData["__LockScope__"];
            if(lockScope != null)
            {
                var id = Convert.ToInt64(lockScope["ID"]);
                var scope = (ConfigLockType)Enum.Parse(typeof(ConfigLockType), Convert.ToString(lockScope["Scope"]));
                LockScope = new ConfigLockScope(id, scope);
            }

            // The tag keys this command's entries in ExecuteCommandResult, so it is how callers
            // match responses and errors to commands.
            CommandTag = Convert.ToString(cmdData["__Tag__"]);
        }

        public CommandType CommandType { get; private set; }
        public ConfigLockScope LockScope { get; private set; }
        internal string CommandTag { get; private set; }
        protected bool RequireLockScope { get { return _requireLockScope; } set { _requireLockScope = value; } }

        public class ConfigLockScope
        {
            public ConfigLockScope(long id, ConfigLockType scope)
            {
                ID = id;
                Type = scope;
            }
            public long ID { get; set; }
            public ConfigLockType Type { get; set; }
        }

        internal virtual void PreExecute(ExecuteCommandArgs args)
        {}

        internal abstract void Execute(ExecuteCommandArgs args);

        /// <summary>
        /// The checks run in order: a handler that does not require a scope returns at once;
        /// otherwise a missing scope throws, a scope already held by the current user passes, and
        /// an unheld scope is locked now only when autoAcquire is set. Example: with autoAcquire
        /// true and the lock free, a successful TryLock lets the guard pass and marks the lock for
        /// ReleaseScopeLock; an unsuccessful one ends in ItemNotLockedError.
        /// </summary>
        internal void GuardVerifyScopeLock(ISession session, bool autoAcquire = false)
        {
            if (!RequireLockScope)
            {
                return;
            }

            if (RequireLockScope && LockScope == null)
            {
                throw new InvalidOperationException("Lock scope was not provided");
            }

            if (LockScope != null )
            {
                var isLocked = IsScopeLocked(session, LockScope);
                if (!isLocked && autoAcquire)
                {
                    isLocked = LockObject(session, LockScope).LockObtained;
                    _autoReleaseLock = true;
                }
                if (!isLocked)
                {
                    throw new ItemNotLockedError(LockScope.Type, LockScope.ID);
                }
            }
        }

        /// <summary>
        /// Call this after the command has run. It undoes only a lock taken by GuardVerifyScopeLock
        /// with autoAcquire, and it clears the flag so that a second call does nothing.
        /// </summary>
        internal void ReleaseScopeLock(ISession session)
        {
            if (!RequireLockScope)
            {
                return;
            }

            if (LockScope != null && _autoReleaseLock)
            {
                UnLockObject(session, LockScope);
                _autoReleaseLock = false;
            }
        }


        /// <summary>
        /// QueryView and Tab locks go through the lock-scope service, Group locks through Dashboard
        /// and ImportFile locks through Report; any other type throws ArgumentException.
        /// </summary>
        internal static ConfigLockStatus LockObject(ISession session, ConfigLockScope lockScope)
        {
            ConfigLockStatus lockStatus;
            switch(lockScope.Type)
            {
                case ConfigLockType.QueryView:
                case ConfigLockType.Tab :
                    lockStatus = AdaptTryLockObject(session, lockScope);
                    break;
                case ConfigLockType.Group :
                    Dashboard.TryLock(session, lockScope.ID, out lockStatus);
                    break;
                case ConfigLockType.ImportFile :
                    Report.TryLock(session, lockScope.ID, out lockStatus);
                    break;
                default:
                    throw new ArgumentException(string.Format("Unknown lock scope type: {0}", lockScope.Type));
            }
            return lockStatus;
        }

        /// <summary>
        /// Wraps the session for the service and converts the service's status back into this
        /// layer's ConfigLockStatus.
        /// </summary>
        private static ConfigLockStatus AdaptTryLockObject(ISession session, ConfigLockScope lockScope)
        {
            ReportingDashboards.ConfigLockStatus lockStatus;
            LockScopeService.TryLock(AdaptLockScope(lockScope), new ReportServices.CoreAbstractions.Meldanix.Core.CoreAbsSession(session), out lockStatus);
            return AdaptConfigLockStatus(session.DataSourceName, lockStatus);
        }

        private static ConfigLockStatus AdaptConfigLockStatus(string dataSourceName, ReportingDashboards.ConfigLockStatus lockStatus)
        {
            return new ConfigLockStatus()
            {
                LockObtained = lockStatus.LockObtained,
                LockTime = lockStatus.LockTime,
                UserWithLock = AdaptUserInfo(dataSourceName, lockStatus.UserWithLock)
            };
        }

        /// <summary>
        /// Returns null when the status names no user, or when User.FromID finds no user for that
        /// ID in the session's data source.
        /// </summary>
        private static UserInfo AdaptUserInfo(string dataSourceName, ICoreAbsUserInfo absUserInfo)
        {
            UserInfo user = null;
            if (absUserInfo != null)
            {
                var fullUserInfo = User.FromID(dataSourceName, absUserInfo.ID);
                if (fullUserInfo != null )
                {
                    user = new UserInfo(fullUserInfo);
                }
            }
            return user;
        }

        /// <summary>
        /// Routes the same way as LockObject, but a lock type outside the four handled ones is
        /// passed over without an error.
        /// </summary>
        internal static void UnLockObject(ISession session, ConfigLockScope lockScope)
        {
            switch(lockScope.Type)
            {
                case ConfigLockType.QueryView :
                case ConfigLockType.Tab :
                    LockScopeService.UnlockObject(AdaptLockScope(lockScope), new ReportServices.CoreAbstractions.Meldanix.Core.CoreAbsSession(session));
                    break;
                case ConfigLockType.Group :
                    Dashboard.Unlock(session, lockScope.ID);
                    break;
                case ConfigLockType.ImportFile :
                    Report.Unlock(session, lockScope.ID);
                    break;
            }
        }

        /// <summary>
        /// True only when the current session's user holds the lock; the status that each branch
        /// produces is discarded.
        /// </summary>
        internal static bool IsScopeLocked(ISession session, ConfigLockScope lockScope)
        {
            ConfigLockStatus lockStatus = null;
            switch(lockScope.Type)
            {
                case ConfigLockType.QueryView:
                case ConfigLockType.Tab:
                    return AdaptIsLockedByUser(session, lockScope.Type, lockScope.ID, out lockStatus);
                case ConfigLockType.Group:
                    return Dashboard.IsLockedByUser(session, lockScope.ID, out lockStatus);
                case ConfigLockType.ImportFile:
                    return Report.IsLockedByUser(session, lockScope.ID, out lockStatus);
                default:
                    throw new ArgumentException(string.Format("Unknown lock scope type: {0}", lockScope.Type));
            }
        }

        private static ReportingDashboards.Configuration.ConfigLockScope AdaptLockScope(ConfigLockScope lockScope)
        {
            return new ReportingDashboards.Configuration.ConfigLockScope(lockScope.ID, lockScope.Type);
        }

        /// <summary>
        /// Maps the scope type onto the service's LockType; a type that is not listed falls back to
        /// ObjectDefinition.
        /// </summary>
        private static bool AdaptIsLockedByUser(ISession session, ConfigLockType lockType, long objectID, out ConfigLockStatus lockStatus)
        {
            var absSession = new ReportServices.CoreAbstractions.Meldanix.Core.CoreAbsSession(session);

            LockType lockTypeConverted;
            switch(lockType)
            {
                case ConfigLockType.QueryView :
                    lockTypeConverted = LockType.SavedQueryView;
                    break;
                case ConfigLockType.Group :
                    lockTypeConverted = LockType.SavedGroup;
                    break;
                case ConfigLockType.Tab :
                    lockTypeConverted = LockType.SavedTab;
                    break;
                case ConfigLockType.ImportFile :
                    lockTypeConverted = LockType.SavedImportFile;
                    break;
                default:
                    lockTypeConverted = LockType.ObjectDefinition;
                    break;
            }

            ReportingDashboards.ConfigLockStatus rdStatus;
            var isLocked = LockScopeService.IsLockedByUser(absSession, lockTypeConverted, objectID, out rdStatus);
            lockStatus = AdaptConfigLockStatus(session.DataSourceName, rdStatus);
            return isLocked;
        }

        /// <summary>
        /// The __Type__ value is parsed as a CommandType name, and a type with no registered class
        /// throws ArgumentException before any instance is made.
        /// </summary>
        internal static CommandHandler Create(Element cmdData)
        {
            CommandType type = (CommandType) Enum.Parse(typeof(CommandType), Convert.ToString(cmdData["__Type__"]));
            if(!_commandType2Type.ContainsKey(type))
                throw new ArgumentException(string.Format("No handler was found for command type: {0}", type));

            try
            {
                // The handler class must have a constructor taking the Element. An exception
                // thrown inside that constructor arrives wrapped in TargetInvocationException,
                // which is why the rethrow below prefers InnerException.
                return (CommandHandler) Activator.CreateInstance(_commandType2Type[type], cmdData);
            }
            catch(Exception ex)
            {
                Module.Trace.Write(Microsoft.Extensions.Logging.LogLevel.Error, new LazyTraceMsg("An error occurred creating an instance of command type: {0}{1}{2}", type, Environment.NewLine, ex.ToString()));
                throw new Exception(Meldanix.Localization.Strings.GetString("STR_RS_ERROR_CREATING_COMMAND_INSTANCE", type), ex.InnerException ?? ex);
            }
        }

        /// <summary>
        /// Fetched from ReportingDashboardsProvider the first time it is needed, and cached in the
        /// static field afterwards.
        /// </summary>
        private static IConfigLockScopeService LockScopeService
        {
            get
            {
                if (_lockScopeService == null )
                {
                    _lockScopeService = ReportingDashboardsProvider.GetRequiredService<IConfigLockScopeService>();
                }
                return _lockScopeService;
            }
        }
    }
}
