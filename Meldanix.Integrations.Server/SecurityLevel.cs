/*
 * Ranks security levels from Lowest, one, to Highest, four; zero is none.
 */
namespace Meldanix.Integrations.Server
{
    public enum SecurityLevel
    {
        None = 0,
        Lowest = 1,
        MediumLow = 2,
        Medium = 3,
        Highest = 4,
    }
}
