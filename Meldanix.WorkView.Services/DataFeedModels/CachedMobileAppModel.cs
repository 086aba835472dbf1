/*
 * Holds a mobile app's id, its published hash, its file names, a name-keyed map of temporary files
 * and the storage they belong to, with no data contract attributes. The constructor keeps the
 * passed list and dictionary references, so later changes to them show through this object.
 */
using System.Collections.Generic;
using Meldanix.Common;

namespace Meldanix.WorkView.Services.DataFeedModels
{
    public class CachedMobileAppModel
    {
        public CachedMobileAppModel(long mobileAppId, string publishedHash, List<string> fileNames, Dictionary<string, TempFileStorage.TempFile> files, TempFileStorage fileStorage)
        {
            MobileAppId = mobileAppId;
            PublishedHash = publishedHash;
            FileNames = fileNames;
            Files = files;
            FileStorage = fileStorage;
        }

        public TempFileStorage FileStorage { get; set; }
        public long MobileAppId { get; set; }
        public string PublishedHash { get; set; }
        public List<string> FileNames { get; set; }
        public Dictionary<string, TempFileStorage.TempFile> Files { get; set; }
    }
}
