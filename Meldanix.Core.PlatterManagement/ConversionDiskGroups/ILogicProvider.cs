/*
 * Creates the file access logic and the conversion logic for one document in one disk group. Each
 * is given a temp data manager and a plugin logger.
 */
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal interface ILogicProvider
    {
        ITPCFFileAccessLogic GetFileAccessLogic(
            long diskGroupNum,
            long documentID,
            ITempDataManager tempDataManager,
            ITPCFLogger fileAccessPluginLogger);

        ITPCFConversionLogic GetConversionLogic(
            long diskGroupNum,
            long documentID,
            ITempDataManager tempDataManager,
            ITPCFLogger fileAccessPluginLogger);
    }
}
