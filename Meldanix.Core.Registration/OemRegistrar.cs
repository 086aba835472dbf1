/*
 * Finds OEM extension types during the assembly scan and builds login and service objects from
 * them, falling back to built-in defaults. ScanAssembly admits only assemblies carrying
 * OemAssemblyAttribute and remembers whether any was seen. ScanType then stores the first type
 * assignable to each of six target types and throws on a second. The static accessors read these
 * fields through the singleton, so they see OEM types only once the scan has run. Register does
 * nothing; all of the work happens during scanning.
 */
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Authentication;
using Meldanix.Core.Security;
using Meldanix.Logging;
using Meldanix.Oem;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Meldanix.Core.Registration
{
    class OemRegistrar : Registrar
    {
        /// <summary>
        /// A base class rather than an interface; it is matched by IsAssignableFrom in the same way
        /// as the interfaces.
        /// </summary>
        private static readonly Type ADMIN_SERVICE_DEFAULT = typeof(AdministrationServiceDefault);
        private static readonly Type IUSERVALIDATIONSTRATEGY = typeof(IUserValidationStrategy);
        private static readonly Type IUSERFINALIZATIONSTRATEGY = typeof(IUserFinalizationStrategy);
        private static readonly Type ILICENSECHECKINGSTRATEGY = typeof(ILicenseCheckingStrategy);
        private static readonly Type ILOGINPROPERTIES = typeof(ILoginExtensionProperties);
        private static readonly Type IOEMENCRYPT = typeof(IOemEncrypt);
        /// <summary>
        /// Guards only the creation of the singleton.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// Built once and cached, from whichever OEM types had been recorded at that moment; types
        /// recorded later are not picked up.
        /// </summary>
        private static Login _login;
        /// <summary>
        /// RegistrationManager registers this same instance as its global registrar, so the scan
        /// fills the fields read by the static members.
        /// </summary>
        private static OemRegistrar _instance;
        /// <summary>
        /// Once an OEM assembly is seen this stays true. Only assemblies that carry the OEM
        /// attribute themselves are scanned for types.
        /// </summary>
        bool isOem;
        Type _oemUserValidation;
        Type _oemUserFinalization;
        Type _oemLicenseCheck;
        Type _adminService;
        Type _loginProperties;
        Type _oemEncryptUtils;

        /// <summary>
        /// Each of the four strategies is an instance of the recorded OEM type, created with its
        /// parameterless constructor, or the built-in default when no OEM type was found.
        /// </summary>
        private static Login login
        {
            get
            {
                if (_login == null)
                {
                    IUserValidationStrategy validator =
                        Instance._oemUserValidation == null ? (IUserValidationStrategy)new OnBaseUserValidationHandler() :
                                             Activator.CreateInstance(Instance._oemUserValidation) as IUserValidationStrategy;

                    IUserFinalizationStrategy finalizer =
                        Instance._oemUserFinalization == null ? (IUserFinalizationStrategy)new FromUserIdUserFinalization() :
                                             Activator.CreateInstance(Instance._oemUserFinalization) as IUserFinalizationStrategy;

                    ILicenseCheckingStrategy licenseChecker =
                        Instance._oemLicenseCheck == null ? (ILicenseCheckingStrategy)new NoLicenseCheck() :
                                             Activator.CreateInstance(Instance._oemLicenseCheck) as ILicenseCheckingStrategy;


                    ILoginExtensionProperties extensionProperties =
                        Instance._loginProperties == null ? (ILoginExtensionProperties)new DefaultLoginExtensionProperties() :
                                             Activator.CreateInstance(Instance._loginProperties) as ILoginExtensionProperties;

                    _login = new Login(validator, finalizer, licenseChecker, extensionProperties);
                }
                return _login;
            }
        }

        /// <summary>
        /// Returning true makes the scanner pass this assembly's types to ScanType. Only assemblies
        /// that carry the OEM attribute return true.
        /// </summary>
        public override bool ScanAssembly(Assembly assembly)
        {
            // The attribute must be declared on the assembly itself for it to count as OEM.
            OemAssemblyAttribute[] oemAssemblyAttributes = assembly.GetCustomAttributes(typeof(OemAssemblyAttribute), false) as OemAssemblyAttribute[];
            bool assemblyIsOem = ((oemAssemblyAttributes != null) && (oemAssemblyAttributes.Length > 0));
            // Once any assembly is OEM the flag stays true, while the return value still reflects
            // only the current assembly.
            isOem = isOem || assemblyIsOem;
            return assemblyIsOem;
        }

        internal static OemRegistrar Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new OemRegistrar();
                        }
                    }
                }
                return _instance;
            }
        }

        public static bool IsOem
        {
            get { return Instance.isOem; }
        }

        /// <summary>
        /// Returns null when no OEM administration service was found; session is checked for null
        /// only when one was.
        /// </summary>
        public static IAdministrationService GetOemAdministartionService(Session session, CoreAccessToken token)
        {
            IAdministrationService retVal = null;
            if (Instance._adminService != null)
            {
                Common.Guard.VerifyArgumentNotNull(session, "session");
                // The empty member name with CreateInstance calls a constructor taking session and
                // token; only non-public instance constructors are searched, and exceptions
                // propagate to the caller.
                retVal = (IAdministrationService)Instance._adminService.InvokeMember(string.Empty, BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.NonPublic, null, null, new object[] { session, token });
            }
            return retVal;
        }

        /// <summary>
        /// A creation failure is traced and null returned, so the caller sees the same result as
        /// when no OEM type exists.
        /// </summary>
        public static IOemEncrypt GetOEMEncryptService()
        {
            IOemEncrypt retVal = null;
            if (Instance._oemEncryptUtils != null)
            {
                try
                {
                    retVal = (IOemEncrypt)Instance._oemEncryptUtils.InvokeMember(string.Empty, BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.NonPublic, null, null, new object[0]);
                }
                catch (Exception ex)
                {
                    TraceLogWriter.Write("Failed to invoke IOemEncrypt with error message '" + ex.Message + "'");
                }
            }
            return retVal;
        }

        public static Login GetOemAuthenticator()
        {
            return login;
        }

        /// <summary>
        /// Reads from the cached login, so the first access builds it.
        /// </summary>
        public static bool AllowSameUsernameAcrossInstitutions
        {
            get
            {
                return login.AllowSameUsernameAcrossInstitutions;
            }
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first match. For example, a class
        /// implementing both the validation and the finalization strategy fills only
        /// _oemUserValidation.
        /// </summary>
        public override bool ScanType(Type type)
        {
            if (typeCheck(type, ADMIN_SERVICE_DEFAULT, ref _adminService))
            {
                return true;
            }

            if (typeCheck(type, IUSERVALIDATIONSTRATEGY, ref _oemUserValidation))
            {
                return true;
            }

            if (typeCheck(type, IUSERFINALIZATIONSTRATEGY, ref _oemUserFinalization))
            {
                return true;
            }

            if (typeCheck(type, ILICENSECHECKINGSTRATEGY, ref _oemLicenseCheck))
            {
                return true;
            }

            if (typeCheck(type, ILOGINPROPERTIES, ref _loginProperties))
            {
                return true;
            }

            if(typeCheck(type, IOEMENCRYPT, ref _oemEncryptUtils))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The first assignable type fills the field. A second one, from the same or a later OEM
        /// assembly, throws naming that assembly's location. A type that is not assignable leaves
        /// the field alone and returns false.
        /// </summary>
        private bool typeCheck(Type typeFromAssembly, Type interfaceType, ref Type toSet)
        {
            if (interfaceType.IsAssignableFrom(typeFromAssembly))
            {
                // Already assigned?
                if (toSet == null)
                {
                    toSet = typeFromAssembly;
                    // The level is checked first so the trace message is not formatted when trace
                    // output is off.
                    if (Logging.Logger.MinimumLevel == Microsoft.Extensions.Logging.LogLevel.Trace)
                    {
                        TraceLogWriter.Write(Microsoft.Extensions.Logging.LogLevel.Trace, "{0} assigned to :'{1}'", interfaceType.Name, typeFromAssembly.FullName);
                    }
                    return true;
                }
                throw new ApplicationException(string.Format("Cannot have multiple classes implement {0}. Assembly {1} is not a valid OEM assembly.", interfaceType.Name, typeFromAssembly.Assembly.Location));
            }
            return false;
        }

        public override void Register(string dataSourceName)
        {
            // THis doesn't need to do anything. There isn't anything extra happening here.
            // This keeps the base Registrar class happy.
        }

        internal override string Name
        {
            get { return "OemRegistrar"; }
        }

        /// <summary>
        /// Empty, because OEM discovery uses the overridden ScanAssembly and ScanType instead of
        /// the base class-string map.
        /// </summary>
        protected override IEnumerable<string> Types
        {
            get { yield break; }
        }
    }
}
