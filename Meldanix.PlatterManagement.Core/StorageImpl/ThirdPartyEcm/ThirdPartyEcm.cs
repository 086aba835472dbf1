/*
 * Answers whether disk groups and document pages sit on third-party ECM storage, and finds the
 * physical platter flagged as third-party ECM for one page or a list of pages. The yes/no checks
 * ask the volume access for a disk group and logical platter pair. The platter IDs come from that
 * pair's physical platter list, taking the first flagged platter. The only state shared between
 * calls is the session context given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ThirdPartyEcm
{
  internal class ThirdPartyEcm : IThirdPartyEcm
  {
    private IPMSessionContext _context;

    internal ThirdPartyEcm( IPMSessionContext context )
    {
      _context = context;
    }

    public bool DiskGroupContainsThirdPartyECM(long diskgroupID)
    {
      Diskgroup diskgroup = _context.Factory.GetDiskgroupDataAccess().GetDiskgroup(diskgroupID);
      // Only the disk group's last logical platter is checked, not every logical platter in the
      // group.
      return ContainsThirdPartyECMPlatter( diskgroupID, diskgroup.LastLogicalPlatter );
    }

    private bool ContainsThirdPartyECMPlatter( long diskgroupID, long logicalplatterID )
    {
      return _context.Factory.GetAccessProvider().GetVolumeAccess(diskgroupID, logicalplatterID).Contains3rdPartyECMPlatter;
    }

    public bool PagesExistOnThirdPartyEcm(List<IDocumentPagePM> pages)
    {
      // All returns true for an empty page list.
      return pages.All((dp) => { return ContainsThirdPartyECMPlatter(dp.DiskgroupID, dp.LogicalPlatterID); });
    }

    public long GetPhysicalPlatterIDForPage(IDocumentPagePM dp)
    {
      PhysicalPlatterList list = _context.Factory.GetPhysicalPlatterDataAccess().GetPlattersForDiskgroup( dp.DiskgroupID, dp.LogicalPlatterID );
      PhysicalPlatter firstOne = list.Find((pp) => { return pp.Is3rdPartyECM; });

      // A page whose platters have none flagged gets 0 rather than an exception.
      return (firstOne == null) ? 0 : firstOne.ID;
    }

    public List<Tuple<IDocumentPagePM, long>> GetPhysicalPlatterIDForPageList(List<IDocumentPagePM> pages)
    {
      var resultList = new List<Tuple<IDocumentPagePM, long>>(pages.Count);

      // (PERF) Don't repat the lookups.
      var traversed = new Dictionary<Tuple<long, long>, long>();

      foreach (var dp in pages)
      {
        var key = new Tuple<long, long>(dp.DiskgroupID, dp.LogicalPlatterID);

        long pmID = 0;
        // Pages sharing a disk group and logical platter reuse the first lookup, so pages on
        // (1,2), (1,2), (1,3) cost two platter queries.
        if (traversed.TryGetValue(key, out pmID))
        {
          resultList.Add(new Tuple<IDocumentPagePM, long>(dp, pmID));
        }
        else
        {
          PhysicalPlatterList list = _context.Factory.GetPhysicalPlatterDataAccess().GetPlattersForDiskgroup(dp.DiskgroupID, dp.LogicalPlatterID);
          PhysicalPlatter firstOne = list.Find((pp) => { return pp.Is3rdPartyECM; });

          // With no flagged platter the page is left out of the result and nothing is cached, so
          // the list can be shorter than pages and each later page on that pair queries again.
          if (firstOne != null)
          {
            resultList.Add(new Tuple<IDocumentPagePM, long>(dp, firstOne.ID));
            traversed.Add(key, firstOne.ID);
          }
        }
      }

      return resultList;
    }
  }
}
