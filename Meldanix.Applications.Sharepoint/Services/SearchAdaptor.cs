/*
 * Registers a newly archived document with the search module, but only when a search server
 * license can be acquired and the system content source exists or can be created. The license is
 * checked first, so an unlicensed session never looks up or creates the content source. The
 * existence result is cached in a static flag shared by every session, so after the first success
 * later calls skip the lookup.
 */
using System;
using Meldanix.Applications.Sharepoint.SearchAdapter;
using Meldanix.Core;
using Meldanix.Core.License;

namespace Meldanix.Applications.Sharepoint.Services
{
  internal class SearchAdaptor
  {
    /// <summary>
    /// Once true it stays true for the life of the process; nothing resets it.
    /// </summary>
    private static bool _hasSystemContentSource;
    private const string SYSTEMASCONTENTSOURCENAME = "SYS - ARCHIVE SERVICES";
    private const int SYSTEMASCONTENTSOURCEID = 1;

    private static bool IsSearchLicensed(Session session)
    {
      LicenseBase lic =
        LicenseManager.GetLicenseManager(session.DataSourceName).AcquireServerLicense(ServerProductCode.Search);

      return lic != null;
    }
    public static void AddArchivedDocument(Session netSession, Int64 newItemNum)
    {
      SearchAdapter.Module searchModule = new SearchAdapter.Module(netSession);
      if (IsSearchLicensed(netSession) && HasArchiveServicesContentSource(searchModule))
      {
        SearchAdapter.Data.Content cont = new SearchAdapter.Data.Content();
        // Content source number 1, the same value as SYSTEMASCONTENTSOURCEID.
        cont.CtSourceNum = 1;
        cont.ObjectID = newItemNum;
        cont.ObjectType = Meldanix.Applications.Sharepoint.SearchAdapter.OBContentType.Document;
        searchModule.AddContentToContentSrc(cont);
      }
    }
    private static bool HasArchiveServicesContentSource(SearchAdapter.Module saModule)
    {
      SearchAdapter.Data.ContentSource cs = null;
      if (!_hasSystemContentSource)
      {
        cs = saModule.GetContentSource((Int64)SYSTEMASCONTENTSOURCEID);
        if (cs == null)
        {
          cs = saModule.CreateArchiveServicesSystemContentSource(SYSTEMASCONTENTSOURCENAME, SYSTEMASCONTENTSOURCEID);
        }
      }
      if (cs != null)
      {
        _hasSystemContentSource = true;
      }
      return _hasSystemContentSource;
    }
  }
}
