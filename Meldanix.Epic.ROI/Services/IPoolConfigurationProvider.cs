/*
 * Gives the minimum and maximum sizes for a pool.
 */
namespace Meldanix.Epic.ROI.Services
{
    internal interface IPoolConfigurationProvider
    {
        int MinimumPoolSize { get; }

        int MaximumPoolSize { get; }
    }
}
