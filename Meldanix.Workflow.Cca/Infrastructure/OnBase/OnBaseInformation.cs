/*
 * Reads the OnBase version, packs it into an Int32 with the studio utility, and returns it widened
 * to long.
 */
using Meldanix.Workflow.Cca.ExternalDependencies;
using OnBaseStudioCommonUtils = Meldanix.Common.Core.OnBaseStudio.StudioCommonUtils;

namespace Meldanix.Workflow.Cca.Infrastructure.OnBase
{
    internal class OnBaseInformation : IOnBaseInformation
    {
        public long GetOnBaseVersionAsPackedInt32() =>
            OnBaseStudioCommonUtils.CreateStudioVersionAsPackedInt32(global::Meldanix.OnBaseInformation.GetVersion());
    }
}
