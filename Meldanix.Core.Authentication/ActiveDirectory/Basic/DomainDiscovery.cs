/*
 * Supplies the list of Active Directory domain names to search, through four interchangeable
 * strategies behind IDomainDiscovery. Three of them route their lookup through GetStoredDomains,
 * which passes the subclass's DomainLoader to CoreUtility.GetDatasourceCollection as a delegate
 * under CacheKey.ADAuthDomains, instead of calling it directly. DeepDomainDiscovery reads domain
 * partitions from the global catalog. ShallowDomainDiscovery enumerates the WinNT namespace.
 * SpecifiedDomainDiscovery uses the configured domain list and also requires the logon domain to
 * be in it, while AuthenticatingDomain returns only the logon domain. Every strategy logs through
 * a sink that starts as an ExternalSecurityProfile and can be replaced or removed.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;

using Meldanix.Common.Core;
using Meldanix.Core.Authentication.AutoLogon;
using Meldanix.Logging;

namespace Meldanix.Core.Authentication.ActiveDirectory.Basic
{
    /// <summary>
    /// Base for the discovery strategies: it holds the execution context and settings, and owns the
    /// logging sink. Subclasses decide whether GetDomains goes through the loader or bypasses it.
    /// </summary>
    internal abstract class DomainDiscoveryStrategy : ILoggingSource, IDomainDiscovery
    {
        /// <summary>
        /// Set to an ExternalSecurityProfile in the constructor, and replaced by BindLoggingSink,
        /// which may also set it to null.
        /// </summary>
        private ILoggingSink loggingSink;

        /// <summary>
        /// Produces the domain list for a datasource; it is reached only through the delegate built
        /// in GetStoredDomains.
        /// </summary>
        protected abstract List<string> DomainLoader(string datasourceName);

        protected ExecutionContext Context { get; private set; }

        protected ActiveDirectoryBasicSettings SettingsBase { get; private set; }

        protected DomainDiscoveryStrategy(string className, ExecutionContext context, ActiveDirectoryBasicSettings settings)
        {
            Context = context;
            SettingsBase = settings;
            // The class name passed in by each subclass labels this default sink; its second
            // argument is left empty.
            loggingSink = new ExternalSecurityProfile(className, "");
        }

        /// <summary>
        /// Every subclass passes the same CacheKey.ADAuthDomains here, and the datasource name
        /// given is the one DomainLoader later receives.
        /// </summary>
        protected List<string> GetStoredDomains(string datasource)
        {
            return CoreUtility.GetDatasourceCollection<List<string>>(
                datasource, new DatasourceLoader<List<string>>(DomainLoader), CacheKey.ADAuthDomains);
        }

        public void BindLoggingSink(ILoggingSink sink)
        {
            loggingSink = sink;
        }

        public ILoggingSink GetLoggingSink()
        {
            return loggingSink;
        }

        public void Log(string methodName, string message)
        {
            // With a null sink, log calls are dropped silently, so logging never throws a null
            // reference.
            if (loggingSink != null) //Check for null for two reasons: 1) method might be called before sink is bound and 2) consumer may choose not to bind a sink
            {
                loggingSink.Log(methodName, message);
            }
        }

        /// <summary>
        /// Each strategy returns the domains to search; callers get an IEnumerable and should not
        /// assume a particular list type.
        /// </summary>
        public abstract IEnumerable<string> GetDomains();
    }

    /// <summary>
    /// Lists every domain partition in the forest by querying the configuration partition through
    /// the global catalog.
    /// </summary>
    internal sealed class DeepDomainDiscovery : DomainDiscoveryStrategy
    {
        public DeepDomainDiscovery(ExecutionContext context, ActiveDirectoryBasicSettings settings)
            : base("DeepDomainDiscovery", context, settings) { }

        public override IEnumerable<string> GetDomains()
        {
            // Goes through the cached loader, so DomainLoader below supplies the list for
            // Context.Datasource.
            return GetStoredDomains(Context.Datasource);
        }

        protected override List<string> DomainLoader(string datasourceName)
        {
            // Every step of the query is logged, so a failed discovery can be traced from the log
            // alone.
            Log("getAdsiDomainsWithDeepDiscovery", "Loading all domains with deep discovery.");

            var dnsRootAttr = new string[] { "dnsRoot" };

            List<string> domains = new List<string>();
            try
            {
                Log("getAdsiDomainsWithDeepDiscovery", "Finding root node: 'GC://RootDSE'");
                // RootDSE is read through the GC provider to find where the forest's configuration
                // partition lives.
                using (DirectoryEntry RootDSE = new DirectoryEntry("GC://RootDSE"))
                {
                    var configurationNamingContext = string.Empty;

                    // When the attribute is missing, configurationNamingContext stays empty and
                    // the partitions path below ends with a bare comma.
                    if (RootDSE.Properties.Contains("configurationNamingContext"))
                    {
                        configurationNamingContext = RootDSE.Properties["configurationNamingContext"][0].ToString();
                    }

                    var domainPath = "LDAP://cn=Partitions," + configurationNamingContext;
                    Log("getAdsiDomainsWithDeepDiscovery", "Finding Domain Node: " + domainPath);
                    using (DirectoryEntry dirEntry = new DirectoryEntry(domainPath))
                    {
                        var filter = "(&(objectCategory=crossRef)(systemFlags:1.2.840.113556.1.4.803:=2))";

                        Log("getAdsiDomainsWithDeepDiscovery", "Search for domains matching: (&(objectCategory=crossRef)(systemFlags:1.2.840.113556.1.4.803:=2))");
                        Log("getAdsiDomainsWithDeepDiscovery", "Requesting attribute: dnsRoot");

                        // A subtree search under the Partitions container that returns only the
                        // dnsRoot attribute of each matching crossRef object.
                        using (DirectorySearcher dirsearch = new DirectorySearcher(dirEntry, filter, dnsRootAttr, SearchScope.Subtree))
                        {
                            using (SearchResultCollection results = dirsearch.FindAll())
                            {
                                foreach (SearchResult result in results)
                                {
                                    // Results without dnsRoot are skipped; for the rest, only the
                                    // first value is used, upper-cased, so "corp.example.com"
                                    // becomes "CORP.EXAMPLE.COM".
                                    if (result.Properties.Contains("dnsRoot"))
                                    {
                                        var domainName = result.Properties["dnsRoot"][0].ToString().ToUpper();
                                        Log("getAdsiDomainsWithDeepDiscovery", "Found domain: '" + domainName + "'");
                                        domains.Add(domainName);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure ends discovery but does not propagate: the domains gathered before
                // the error are still returned, possibly none.
                Log("getAdsiDomainsWithDeepDiscovery", "Error: " + ex.Message);
            }

            // The list can be empty when the search fails or finds nothing; nothing here throws
            // for that case.
            return domains;
        }
    }

    /// <summary>
    /// Lists domains visible to the WinNT provider, which yields flat names rather than DNS names.
    /// </summary>
    internal sealed class ShallowDomainDiscovery : DomainDiscoveryStrategy
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        public ShallowDomainDiscovery(ExecutionContext context, ActiveDirectoryBasicSettings settings)
            : base("ShallowDomainDiscovery", context, settings)
        {
            ;
        }

        /// <summary>
        /// Querys AD and returns list of all Domains
        /// </summary>
        public override IEnumerable<string> GetDomains()
        {
            return GetStoredDomains(Context.Datasource);
        }

        /// <summary>
        /// Loads a list a domains using shallow domain discovery.
        /// </summary>
        /// <param name="datasourceName">Name of datasource (required to satisfy GetDomains();).</param>
        protected override List<string> DomainLoader(string datasourceName)
        {
            // The datasourceName parameter is not used by this loader; the WinNT root is the same
            // for every datasource.
            Log("getAdsiDomainsWithShallowDiscovery", "Loading all domains with shallow discovery.");

            List<string> domains = new List<string>();
            try
            {
                // "WinNT:" with no server is the provider root, whose children are the domains and
                // workgroups it can see.
                var adsiPath = "WinNT:";
                Log("getAdsiDomainsWithShallowDiscovery", "Retrieving domain list via shallow discovery path: '" + adsiPath + "'");
                using (DirectoryEntry rootEntry = new DirectoryEntry(adsiPath))
                {
                    // Each child's Name is upper-cased, so the list matches the case produced by
                    // deep discovery.
                    foreach (DirectoryEntry domain in rootEntry.Children)
                    {
                        Log("getAdsiDomainsWithShallowDiscovery", "Found domain: '" + domain.Name.ToUpper() + "'");
                        domains.Add(domain.Name.ToUpper());
                    }
                }
            }
            catch (Exception ex)
            {
                // As with deep discovery, errors are logged and the partial list is returned.
                Log("getAdsiDomainsWithShallowDiscovery", "Error: " + ex.Message);
            }

            return domains;
        }
    }

    /// <summary>
    /// Restricts authentication to an administrator-configured domain list, rejecting any logon
    /// domain outside it.
    /// </summary>
    internal sealed class SpecifiedDomainDiscovery : DomainDiscoveryStrategy
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        public SpecifiedDomainDiscovery(ExecutionContext context, ActiveDirectoryBasicSettings settings)
            : base("SpecifiedDomainDiscovery", context, settings)
        {
            ;
        }

        /// <summary>
        /// Querys AD and returns list of all Domains based on user's client UI login domain.
        /// </summary>
        public override IEnumerable<string> GetDomains()
        {
            // The configured list comes through the cache, loaded by DomainLoader below.
            var domains = GetStoredDomains(Context.Datasource);

            bool found = false;
            // The membership test is case-insensitive, so a logon domain "corp" matches a stored
            // "CORP".
            foreach (string dom in domains)
            {
                if (string.Equals(dom, Context.AuthenticatingDomain, StringComparison.OrdinalIgnoreCase))
                {
                    found = true;
                    break;
                }
            }

            // An empty configured list always leads here, so every logon is rejected until domains
            // are configured.
            if (!found)
            {
                throw new AuthenticationException(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.ERR_SEC_DOMAIN_CONFIG), "The specified log on (client) domain '" + Context.AuthenticatingDomain + "' is not allowed. It must be one of the specified domains.");
            }

            // Only reached after validation, so the single domain returned is known to be in the
            // configured list.
            if (SettingsBase.GetGroupsFromAuthenticatingDomainOnly)
            {
                Log("getDomains", "Configured to use log on (client) domain only instead of all specified domains.");
                Log("getDomains", "Found authenticating domain: '" + Context.AuthenticatingDomain + "'");
                // Returns the logon domain as the context holds it, in its original case and not
                // upper-cased.
                return new List<string>() { Context.AuthenticatingDomain };
            }

            return domains;
        }

        /// <summary>
        /// Loads the list of specified domains from the system properties.
        /// </summary>
        /// <param name="datasourceName">Name of datasource (required to satisfy GetDomains();).</param>
        protected override List<string> DomainLoader(string datasourceName)
        {
            Log("getDomains", "Using specified domains.");
            // Reads SpecifiedDomains from the datasource's system properties; the list is returned
            // without case changes or de-duplication.
            List<string> domains = SystemProperties.GetSystemProperties(datasourceName).SpecifiedDomains;
            foreach (string dom in domains)
            {
                Log("getDomains", "Found domain: '" + dom + "'");
            }
            return domains;
        }
    }

    /// <summary>
    /// Searches only the domain the user logged on to, with no configured list and no validation.
    /// </summary>
    internal sealed class AuthenticatingDomain : DomainDiscoveryStrategy
    {
        public AuthenticatingDomain(ExecutionContext context, ActiveDirectoryBasicSettings settings)
            : base("AuthenticatingDomain", context, settings)
        {

        }

        /// <summary>
        /// Returns an empty list; GetDomains below never calls GetStoredDomains, so this loader is
        /// not reached from this class.
        /// </summary>
        protected override List<string> DomainLoader(string datasourceName)
        {
            return new List<string>();
        }

        /// <summary>
        /// Returns a single-element list built from Context.AuthenticatingDomain on every call.
        /// </summary>
        public override IEnumerable<string> GetDomains()
        {
            Log("GetDomains", "Using log on (client) domain.");
            Log("GetDomains", "Found domain: '" + Context.AuthenticatingDomain + "'");
            return new List<string>() { Context.AuthenticatingDomain };
        }
    }
}
