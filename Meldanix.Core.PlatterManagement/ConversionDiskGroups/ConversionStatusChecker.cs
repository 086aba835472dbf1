/*
 * Decides whether a document's stored files need conversion and, if so, against which conversion
 * disk group. GetConversionStatus walks revisions, then renditions, then pages. It returns the
 * first status that requires conversion, so nothing after that item is examined. Disk group
 * settings come from the config cache, and whether a page is already present comes from the
 * temporary cache wrapper.
 */
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;
using Meldanix.PlatterManagement;
using System.Linq;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class ConversionStatusChecker
    {
        private readonly IDiskGroupConfigCache _diskGroupConfigCache;
        private readonly TemporaryCacheWrapper _temporaryCacheWrapper;

        internal ConversionStatusChecker(IDiskGroupConfigCache diskGroupConfigCache, TemporaryCacheWrapper temporaryCacheWrapper)
        {
            _diskGroupConfigCache = diskGroupConfigCache;
            _temporaryCacheWrapper = temporaryCacheWrapper;
        }

        public virtual F3ConversionStatus GetConversionStatus(IF3RevisionList revisionList)
        {
            foreach (var r in revisionList.Revisions)
            {
                foreach (var rend in r.Renditions)
                {
                    var conversionStatus = GetRenditionConversionStatus(rend);
                    if (conversionStatus.F3ConversionRequired)
                    {
                        return conversionStatus;
                    }
                }
            }
            return F3ConversionStatus.NoConversionRequiredStatus();
        }

        internal virtual F3ConversionStatus GetRenditionConversionStatus(IF3Rendition rendition)
        {
            // Renditions of file type 74 skip the per-page checks. The first page's disk group
            // alone selects a full conversion. First throws InvalidOperationException if the
            // rendition has no pages.
            if (rendition.FileTypeId == 74)
            {
                var convPage = rendition.Pages.First();
                var convertedDiskGroup = convPage.DiskgroupId;

                return F3ConversionStatus.FullConversionStatus(_diskGroupConfigCache.GetDiskGroup(convertedDiskGroup));
            }

            foreach (var p in rendition.Pages)
            {
                var pageConversionStatus = GetPageConversionStatus(p);
                if (pageConversionStatus.F3ConversionRequired)
                {
                    return pageConversionStatus;
                }
            }
            return F3ConversionStatus.NoConversionRequiredStatus();
        }

        internal virtual F3ConversionStatus GetPageConversionStatus(IF3DocumentPage page)
        {
            // A page with disk group 0 needs no conversion and never reaches the config cache.
            if (page.DiskgroupId == 0)
            {
                return F3ConversionStatus.NoConversionRequiredStatus();
            }
            var diskGroup = _diskGroupConfigCache.GetDiskGroup(page.DiskgroupId);
            if (!diskGroup.IsConversionDiskGroup())
            {
                return F3ConversionStatus.NoConversionRequiredStatus();
            }

            // The page id is the file name without its extension; for example, "12/345.tif" gives
            // 345. long.Parse throws if that name is not an integer.
            var pageId = long.Parse(System.IO.Path.GetFileNameWithoutExtension(page.RelativePath));

            if (_temporaryCacheWrapper.IsFileInCacheOnDisk(pageId))
            {
                return F3ConversionStatus.NoConversionRequiredStatus();
            }

            // A conversion-disk-group page that is not yet cached on disk yields a files-only
            // status, whether or not the group is flagged do-not-store.
            return F3ConversionStatus.DoNotStoreStatus(diskGroup);
        }
    }
}
