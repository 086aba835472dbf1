using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.Threading;
using Meldanix.Logging.Audit;
using Microsoft.Extensions.Logging;
using Serilog.Formatting.Json;

namespace Meldanix.Logging
{
    /// <summary>
    /// Provides information about the user and the session associated with the logging message.
    /// </summary>
    public class OnBaseContext : LoggingContextBase
    {
        /// <summary>
        /// Fallback used whenever no OnBaseContext is set; its principal has no roles, and its
        /// session ID is 0 with an empty GUID and data source.
        /// </summary>
        private static readonly OnBaseContext Empty = new(new GenericPrincipal(new GenericIdentity("$Unknown"), null), string.Empty, string.Empty, 0);

        private readonly string _dataSourceName = string.Empty;

        private readonly string _sessionGuid = string.Empty;
        private readonly long _sessionID;
        private readonly IPrincipal _principal;

        /// <summary>
        /// These three values are AsyncLocal per instance, so each async flow sharing this context
        /// object sees its own service provider, method and app pool.
        /// </summary>
        private readonly AsyncLocal<string> _serviceProvider = new();
        private readonly AsyncLocal<string> _serviceMethod = new();
        private readonly AsyncLocal<string> _appPoolName = new();

        /// <summary>
        /// This field is not read here; Current goes through LoggingContext.Current.
        /// </summary>
        private static readonly AsyncLocal<OnBaseContext> _current = new();

        private string _userIPAddress;
        private string _machinename;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnBaseContext"/> class.
        /// </summary>
        /// <param name="principal">The principal for the context.</param>
        /// <param name="dataSourceName">The datasource name.</param>
        /// <param name="sessionGuid">The session guid.</param>
        /// <param name="sessionID">The session ID.</param>
        public OnBaseContext(IPrincipal principal, string dataSourceName, string sessionGuid, long sessionID)
        {
            _principal = principal;
            _dataSourceName = dataSourceName;
            _sessionGuid = sessionGuid;
            _sessionID = sessionID;
        }

        /// <summary>
        /// Gets or sets the context that, if not set, will use this context by default.
        /// </summary>
        public static OnBaseContext Current
        {
            // If the ambient context is missing or is another LoggingContextBase type, Empty is
            // installed as a side effect. Reading Current therefore replaces any non-OnBaseContext
            // context.
            get
            {
                if (LoggingContext.Current is OnBaseContext c)
                {
                    return c;
                }
                
                LoggingContext.Current = Empty;
                return Empty;
            }
            set
            {
                // Null is never stored; assigning null resets to Empty.
                LoggingContext.Current = value ?? Empty;
            }
        }

        /// <summary>
        /// Resets the OnBaseContext.Current to an "empty" context.
        /// </summary>
        public static void Clear()
        {
            Current = Empty;
        }

        /// <summary>
        /// Gets the principal for this context.
        /// </summary>
        public IPrincipal User => _principal;

        /// <summary>
        /// Gets the name of the current user.
        /// </summary>
        public virtual string Username
        {
            get
            {
                // Returns the identity name as is, so a null Name can still come through; only a
                // missing principal or identity gives an empty string.
                if (_principal?.Identity != null)
                {
                    return _principal.Identity.Name;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the HTTP session if any.
        /// </summary>
        public virtual string HTTPSessionId
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the URL if any.
        /// </summary>
        public virtual string URL
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the IP address of the current user.
        /// </summary>
        public virtual string UserIPAddress
        {
            get
            {
                // The result is cached per instance, including the empty result, so a failed DNS
                // lookup is not retried for this context.
                if (_userIPAddress == null)
                {
                    if (string.IsNullOrEmpty(UserHostName) == false)
                    {
                        try
                        {
                            // Resolves the host name to its first address, in whatever order DNS
                            // returns them. If there are no addresses the result is empty rather
                            // than null.
                            _userIPAddress = Dns.GetHostAddresses(UserHostName).FirstOrDefault()?.ToString() ?? string.Empty;
                            return _userIPAddress;
                        }
                        catch
                        {
                            // DNS exceptions are ignored
                        }
                    }

                    _userIPAddress = string.Empty;
                }

                return _userIPAddress;
            }
        }

        /// <summary>
        /// Gets the HTTP_X-FORWARDED-FOR address.
        /// </summary>
        public virtual string HttpForward
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the user host name.
        /// </summary>
        public virtual string UserHostName
        {
            get
            {
                // The local machine name is cached the first time it is read. This is the host
                // running the code, not a remote client.
                if (_machinename == null)
                {
                    try
                    {
                        _machinename = Dns.GetHostName();
                    }
                    catch (SocketException)
                    {
                        _machinename = string.Empty;
                    }    
                }
                return _machinename;
            }
        }

        /// <summary>
        /// Gets the name of the Datasource.
        /// </summary>
        public virtual string DatasourceName => _dataSourceName;

        /// <summary>
        /// Gets the session GUID.
        /// </summary>
        public virtual string SessionGUID
        {
            get
            {
                // An explicit session GUID wins; otherwise the HTTP session id is used, which is
                // empty unless a subclass overrides it.
                if (!string.IsNullOrEmpty(_sessionGuid))
                {
                    return _sessionGuid;
                }

                return HTTPSessionId;
            }
        }

        /// <summary>
        /// Gets the session id.
        /// </summary>
        public virtual long SessionID => _sessionID;

        /// <summary>
        /// Gets or sets the name of the current Provider service
        /// </summary>
        public virtual string ServiceProvider
        {
            get => _serviceProvider.Value ?? string.Empty;
            set => _serviceProvider.Value = value;
        }

        /// <summary>
        /// Gets or sets the name of the current Provider service method
        /// </summary>
        public virtual string ServiceMethod
        {
            get => _serviceMethod.Value ?? string.Empty;
            set => _serviceMethod.Value = value;
        }

        /// <summary>
        /// Gets or sets the name of the current HostedServices app pool
        /// </summary>
        public virtual string AppPoolName
        {
            // Precedence is the value set on this flow, then the APP_POOL_ID process environment
            // variable, then empty.
            get => _appPoolName.Value ?? Environment.GetEnvironmentVariable("APP_POOL_ID", EnvironmentVariableTarget.Process) ?? string.Empty;
            set => _appPoolName.Value = value;
        }

        /// <summary>
        /// Empty values are skipped, so an entry carries only the fields that are known.
        /// </summary>
        public override void Apply(System.Collections.Generic.Dictionary<string, object> eventProperties, ContextFormattingOptions options)
        {
            base.Apply(eventProperties, options);
            // The address is passed through options.FormatIPAddress before it is added.
            AddIfNotEmpty(eventProperties, nameof(UserIPAddress), options.FormatIPAddress(UserIPAddress));
            // SessionID holds the GUID when there is one, else the numeric ID. With no GUID and ID
            // 0 this writes "0".
            AddIfNotEmpty(eventProperties, nameof(SessionID), !string.IsNullOrEmpty(SessionGUID) ? SessionGUID : SessionID.ToString());
            AddIfNotEmpty(eventProperties, nameof(Username), Username);
            AddIfNotEmpty(eventProperties, nameof(HTTPSessionId), HTTPSessionId);
            AddIfNotEmpty(eventProperties, nameof(HttpForward), HttpForward);
            AddIfNotEmpty(eventProperties, nameof(SessionGUID), SessionGUID);
            AddIfNotEmpty(eventProperties, nameof(DatasourceName), DatasourceName);
            AddIfNotEmpty(eventProperties, nameof(AppPoolName), AppPoolName);
            AddIfNotEmpty(eventProperties, nameof(ServiceProvider), ServiceProvider);
            AddIfNotEmpty(eventProperties, nameof(ServiceMethod), ServiceMethod);
        }
    }
}
