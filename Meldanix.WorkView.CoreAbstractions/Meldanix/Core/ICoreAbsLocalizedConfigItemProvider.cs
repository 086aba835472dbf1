/*
 * Declares one lookup that returns a localized configuration item for a data source name, a
 * configuration item type and a requested id.
 */
namespace Meldanix.WorkView.CoreAbstractions.Meldanix.Core
{
    public interface ICoreAbsLocalizedConfigItemProvider
    {
        ILocalizedConfigItem GetLocalizedExtraInfo(
            string dataSourceName,
            ConfigurationItemType cot,
            long requestedID);
    }
}
