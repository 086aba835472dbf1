/*
 * Forwards third-party ECM queries for diskgroups and pages to the implementation from the
 * production factory. Page lists are wrapped one by one in DocumentPageWrapper. For the platter-id
 * list, results are mapped back to the caller's DocumentPage objects by unwrapping each returned
 * wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.Core;
using Meldanix.Core.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement
{
    class CoreThirdPartyEcm : IThirdPartyEcm
    {
        private Meldanix.PlatterManagement.IThirdPartyEcm _impl;

        internal CoreThirdPartyEcm(Session session)
        {
            _impl = Production.GetFactory(new DependencyFactory(session)).GetThirdPartyEcm();
        }

        public bool DiskGroupContainsThirdPartyECM(long diskGroupId)
        {
            return _impl.DiskGroupContainsThirdPartyECM(diskGroupId);
        }

        public bool PagesExistOnThirdPartyEcm(DocumentPageList pages)
        {
            // Wraps every page in input order. An empty list forwards an empty list.
            List<Meldanix.PlatterManagement.Dependencies.IDocumentPagePM> wrappedPages = new List<Meldanix.PlatterManagement.Dependencies.IDocumentPagePM>();
            foreach (DocumentPage page in pages)
            {
                wrappedPages.Add(new Meldanix.Core.PlatterManagement.Dependencies.DocumentPageWrapper(page));
            }
            return _impl.PagesExistOnThirdPartyEcm(wrappedPages);
        }

        public long GetPhysicalPlatterIDForPage(DocumentPage dp)
        {
            return _impl.GetPhysicalPlatterIDForPage(new DocumentPageWrapper(dp));
        }

        public List<Tuple<DocumentPage, long>> GetPhysicalPlatterIDForPageList(List<DocumentPage> pages)
        {
            List<Meldanix.PlatterManagement.Dependencies.IDocumentPagePM> wrappedPages = new List<Meldanix.PlatterManagement.Dependencies.IDocumentPagePM>();
            foreach (DocumentPage page in pages)
            {
                wrappedPages.Add(new Meldanix.Core.PlatterManagement.Dependencies.DocumentPageWrapper(page));
            }
            // Each returned Item1 is cast back to DocumentPageWrapper to recover the original
            // page. This relies on the implementation returning the wrapper objects it was given,
            // because any other IDocumentPagePM type throws InvalidCastException. The result order
            // follows the implementation's sequence, not necessarily the input order.
            return _impl.GetPhysicalPlatterIDForPageList(wrappedPages).Select(x => { return new Tuple<DocumentPage, long>(((DocumentPageWrapper)x.Item1).Page, x.Item2); }).ToList();
        }
    }
}
