/*
 * Names the area a deployer message concerns, from command-line parsing through components,
 * accounts, web hosting and databases, each with a fixed number.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum DeployerMessageCode
    {
        /// <summary>
        /// Unknown is -1, not 0, so a field never assigned holds default(DeployerMessageCode),
        /// which is OK rather than Unknown; Unknown has to be set on purpose.
        /// </summary>
        Unknown = -1,

        OK = 0,

        CommandLineArgs = 1,
        Command = 2,
        Parameter = 3,

        ComponentCategory = 4,
        ComponentAssembly = 5,
        ComponentClass = 6,
        ComponentClassInstance = 7,

        DomainAccount = 8,
        ConfigFile = 9,
        Registry = 10,
        NTService = 11,
        WebApp = 12,
        WebSite = 13,
        AppPool = 14,
        DataSource = 15,
        URL = 16,
        ConfigFileItem = 17,
        ComponentSpecificDatabase = 18,
        AdminDatabase = 19,
        ComponentSpecificAccount = 20,
        AdminAccount = 21,
        Query = 22,
        ComponentSpecificConfiguration = 23,
        Database = 24,
        // The advanced admin connections' failure to create a session; no source gives its number.
        SessionCreationFailed = 25,
    }
}
