using System;
using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement;

/// <summary>
/// Interface to query third party ECM storage usage of diskgroups and pages
/// </summary>
public interface IThirdPartyEcm
{
    /// <summary>
    /// A diskgroup that holds third party ECM storage cannot be treated as an ordinary platter
    /// store.
    /// </summary>
    bool DiskGroupContainsThirdPartyECM(long diskGroupId);

    /// <summary>
    /// Answers for the whole list at once, so callers need not query each page.
    /// </summary>
    bool PagesExistOnThirdPartyEcm(DocumentPageList pages);

    long GetPhysicalPlatterIDForPage(DocumentPage dp);

    /// <summary>
    /// Pairs each page with its physical platter ID, so results stay matched to their pages.
    /// </summary>
    List<Tuple<DocumentPage, long>> GetPhysicalPlatterIDForPageList(List<DocumentPage> pages);
}
