/*
 * Holds the profile names that callers pass to logging calls and route setup to tag and route
 * entries. Because they are public constants, their values are compiled into any assembly that
 * uses them, so changing one requires rebuilding those callers.
 */
namespace Meldanix.Logging
{
    public static class DefaultProfiles
    {
        /// <summary>
        /// Logger passes this as the default profile when it builds the routed provider from
        /// configuration.
        /// </summary>
        public const string UNDEFINED = "undefined";
        public const string ASPNET = "asp.net";
        public const string DATABASE = "db";
        public const string FILE = "file";
        public const string CLIENT = "client";
        public const string ERROR = "error";
        public const string WORKFLOW = "workflow";
        public const string WEB_SERVICE = "web.service";
        public const string SERVICE = "service";
        public const string WORKVIEWSCRIPT = "vbscript";
        public const string TIMER = "timer";
        public const string LDAPNT = "ldap";
        public const string TRACE = "trace";
        public const string UNITY = "unity";
        public const string THICK = "tcverbose";
        public const string WARNINGS = "warnings";
        public const string LOCKING = "locking";
        public const string CACHE = "cache";
        public const string FULLTEXT = "fulltext";
        public const string SCRIPTEXCEPTION = "scriptexception";
        public const string HL7 = "hl7";
        public const string MOBILE_RAW = "mobile.raw";
        public const string MOBILE_SERVICE = "mobile.service";
        public const string TC_SERVICES = "tcservices";
        public const string CONFIGURATION = "configuration";
        public const string REPORT_SERVICE = "report.services";
        public const string WCF = "wcf";
        public const string IHE = "ihe";
        public const string ONBASE = "OnBase";
        /// <summary>
        /// Logger writes its start messages, which describe the configured routes, under this
        /// profile.
        /// </summary>
        public const string LOGGING = "logging";
        public const string REQUEST_LOGGING = "request.logging";
        public const string SYSTEM_TRACE = "system.trace";
    }
}
