/*
 * Holds the temp file storage and file access shared by every manager and builds a new
 * TempDataManager around them for each logger passed to Create, which is virtual so a subclass can
 * return a different manager.
 */
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class TempDataManagerFactory
    {
        private readonly IF3TempFileStorage _tempFileStorage;
        private readonly IF3FileAccess _fileAccess;

        public TempDataManagerFactory(IF3TempFileStorage tempFileStorage, IF3FileAccess fileAccess)
        {
            _tempFileStorage = tempFileStorage;
            _fileAccess = fileAccess;
        }

        public virtual TempDataManager Create(ITPCFLogger logger)
        {
            return new TempDataManager(_tempFileStorage, _fileAccess, logger);
        }
    }
}
