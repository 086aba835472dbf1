/*
 * Marks objects that expose their list of cascading data set infos.
 */
namespace Meldanix.Core
{
    public interface ICascadingDataSetSupported
    {
        CascadingDataSetInfoList CascadingDataSetInfos { get; }
    }
}
