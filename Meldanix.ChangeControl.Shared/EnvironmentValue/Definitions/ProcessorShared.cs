using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
    /// <summary>
    /// This will end up being used as EnvironmentValue and EnvironmentValueSet, so this forces all values to end up
    /// the same.
    /// </summary>
    internal static class ProcessorShared
    {
        /// <summary>
        /// Both processor kinds share one array so the value and the value set definitions always
        /// list the same types.
        /// </summary>
        internal static readonly MigrationItemType[] AllProcessorTypes = { MigrationItemType.DISPROCESSOR, MigrationItemType.IDXPROCESSOR };
    }
}
