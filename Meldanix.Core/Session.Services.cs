using System;
using System.Reflection;
using Meldanix.Common;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.License;
using Meldanix.Core.Providers;
using Meldanix.Core.Security;

namespace Meldanix.Core
{
    public partial class Session
    {
        #region Cache and collections

        private ServerCache _cache;

        /// <summary>
        /// The objects the session keeps for its callers; emptied when the session ends.
        /// </summary>
        public ServerCache Cache
        {
            get
            {
                verifyNotDisposed();
                if (_cache == null)
                {
                    lock (_syncLock)
                    {
                        if (_cache == null)
                        {
                            _cache = new ServerCache();
                        }
                    }
                }
                return _cache;
            }
        }

        /// <summary>
        /// Returns the collection kept in the session cache under the key, loading it with the
        /// loader the first time.
        /// </summary>
        public T GetSessionCollection<T>(SessionLoader<T> loader, CacheKey key)
        {
            Guard.VerifyArgumentNotNull(loader, nameof(loader));
            return Cache.GetOrAddItem<T>(key, () => loader(this));
        }

        /// <summary>
        /// Gets the session's temporary file storage, kept in the session cache.
        /// </summary>
        public TempFileStorage GetTempFileStorage()
        {
            return CoreUtility.GetTempFileStorage(this);
        }

        #endregion Cache and collections

        #region Data source

        /// <summary>
        /// The data source the session reads and writes.
        /// </summary>
        public IDataSource DataSource
        {
            get { return CoreDataSource.Create(_dataSourceName); }
        }

        private CurrencyFormatProvider _currencyFormatProvider;

        /// <summary>
        /// The currency formats of the session's data source.
        /// </summary>
        public ICurrencyFormatProvider CurrencyFormatProvider
        {
            get { return _currencyFormatProvider ?? (_currencyFormatProvider = new CurrencyFormatProvider(this)); }
        }

        private SessionCoreContext _context;

        /// <summary>
        /// The session with the providers that belong to it.
        /// </summary>
        public ICoreContext Context
        {
            get { return _context ?? (_context = new SessionCoreContext(this)); }
        }

        /// <summary>The date format of the session's culture.</summary>
        public string DateFormat
        {
            get { return CurrentCultureInfo.DateTimeFormat.ShortDatePattern; }
        }

        /// <summary>The time format of the session's culture.</summary>
        public string TimeFormat
        {
            get { return CurrentCultureInfo.DateTimeFormat.ShortTimePattern; }
        }

        /// <summary>The date and time format of the session's culture.</summary>
        public string DateTimeFormat
        {
            get { return DateFormat + " " + TimeFormat; }
        }

        #endregion Data source

        #region Workstation and licensing

        private Workstation _workstation;

        /// <summary>
        /// The workstation the session connected from, registered on first use from the client
        /// details in the signed authentication properties (this machine when there are none).
        /// </summary>
        public Workstation Workstation
        {
            get
            {
                verifyNotDisposed();
                if (_workstation == null)
                {
                    lock (_syncLock)
                    {
                        if (_workstation == null)
                        {
                            _workstation = registerWorkstation();
                        }
                    }
                }
                return _workstation;
            }
        }

        private Workstation registerWorkstation()
        {
            AuthenticationProperties auth = Authentication;
            AuthenticationProperties.SignedProps signed = auth == null ? null : auth.SignedProperties;
            if (signed != null && signed.PreAuthenticatedWorkstation.HasValue)
            {
                return Workstation.GetWorkstation(_dataSourceName, signed.PreAuthenticatedWorkstation.Value);
            }
            if (signed == null || (string.IsNullOrEmpty(signed.ClientMACAddress) && string.IsNullOrEmpty(signed.ClientComputerName)
                && string.IsNullOrEmpty(signed.ClientMachineID)))
            {
                return Workstation.GetWorkstation(_dataSourceName);
            }
            return Workstation.GetWorkstation(this, signed.ClientMACAddress, signed.ClientComputerName, signed.ClientMachineID,
                (ProductType)signed.RegisteredWorkstationProduct, signed.WorkstationPlatformType);
        }

        /// <summary>The ID of the session's workstation.</summary>
        public long WorkstationID
        {
            get { return Workstation.ID; }
        }

        private Product _primaryProduct;

        /// <summary>
        /// The product of the first client licence the session acquired.
        /// </summary>
        public Product PrimaryProduct
        {
            get { return _primaryProduct; }
            internal set { _primaryProduct = value; }
        }

        /// <summary>True once the session's primary product is set.</summary>
        public bool IsPrimaryProductSet
        {
            get { return _primaryProduct != null; }
        }

        /// <summary>
        /// Counts a query against the query meter of the session's data source, unless metering is
        /// off for the login or overridden for the session.
        /// </summary>
        public void ConsumeQuery()
        {
            AuthenticationProperties auth = Authentication;
            if ((auth != null && !auth.SignedProperties.QueryMetering) || Security.IsDocumentQueryMeterOverridden())
            {
                return;
            }
            QueryMeter meter = QueryMeter.GetMeter(_dataSourceName);
            if (meter != null && meter.IsMetering)
            {
                meter.Tick(this);
            }
        }

        #endregion Workstation and licensing

        #region Services

        /// <summary>
        /// Gets the administration service of the session. Unless the session overrides the
        /// service's default security, the session needs a user and a valid administration token.
        /// </summary>
        /// <param name="token">The administration access token, if any.</param>
        public IAdministrationService GetAdministrationService(CoreAccessToken token = null)
        {
            verifyNotDisposed();
            return new AdministrationServiceDefault(this, token);
        }

        /// <summary>
        /// Creates a module of the named type and initializes it against this session.
        /// </summary>
        /// <param name="assemblyName">The name of the assembly that holds the module.</param>
        /// <param name="typeName">The full name of the module type.</param>
        public Module CreateServicesModule(string assemblyName, string typeName)
        {
            Guard.StringIsNotNullOrWhitespace(assemblyName, nameof(assemblyName));
            Guard.StringIsNotNullOrWhitespace(typeName, nameof(typeName));

            Type type = Assembly.Load(assemblyName).GetType(typeName, true);
            Module module = (Module)Activator.CreateInstance(type);
            module.Initialize(this);
            return module;
        }

        #endregion Services
    }
}
