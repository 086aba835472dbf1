/*
 * Third-party ECM lookups: whether a disk group uses one, whether pages exist there, and the
 * physical platter id for each page, either singly or as page and id tuples for a list.
 */
using Meldanix.PlatterManagement.Dependencies;
using System;
using System.Collections.Generic;

namespace Meldanix.PlatterManagement
{
    public interface IThirdPartyEcm
    {
        bool DiskGroupContainsThirdPartyECM(long diskGroupId);
        bool PagesExistOnThirdPartyEcm(List<IDocumentPagePM> pages);

        long GetPhysicalPlatterIDForPage(IDocumentPagePM dp);

        List<Tuple<IDocumentPagePM, long>> GetPhysicalPlatterIDForPageList(List<IDocumentPagePM> pages);
    }
}
