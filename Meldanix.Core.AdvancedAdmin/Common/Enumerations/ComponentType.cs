/*
 * Names each deployable component kind by a fixed number; 6 to 9 carry no name, and Unknown (0) is
 * the default.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum ComponentType
    {
        Unknown = 0,
        UnityScheduler = 1,
        DistributionService = 2,
        ApplicationServer = 3,
        WebServer = 4,
        OBDeployer = 5,

        NTServiceTest = 10,
        AATestBed = 11,
    }
}
