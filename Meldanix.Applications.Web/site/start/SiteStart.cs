// The web client site's start (parts 080 and 106): ASP.NET runs it before the application starts,
// for this site alone (its assembly is in no other site's bin).
using System.Web;
using Meldanix.Applications.Web.DataAccess;
using Meldanix.Applications.Web.EmbeddedResourceProvider;
using Meldanix.Applications.Web.Security.AntiForgery;
using Meldanix.Controls.Web.EmbeddedPageProvider;

[assembly: PreApplicationStartMethod(typeof(Meldanix.WebClient.Start.SiteStart), "PreApplicationStart")]

namespace Meldanix.WebClient.Start
{
    /// <summary>
    /// Calls the web client's start methods: the anti-forgery module, the embedded resource
    /// manager, the embedded page provider and the data service routes.
    /// </summary>
    public static class SiteStart
    {
        public static void PreApplicationStart()
        {
            AntiForgeryToken.PreApplicationStart();
            EmbeddedResourceManager.PreApplicationStart();
            EmbeddedPageVirtualPathProvider.PreApplicationStart();
            DataAccessRouter.Initialize();
        }
    }
}
