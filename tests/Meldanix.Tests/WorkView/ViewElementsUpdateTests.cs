/*
 * Runs the view updater's elements pass in check mode over a small HTML page holding one image.
 * The image's data-res-id of 5 points at a resource that reports its file copy as the newer one.
 * The data access returns one resource link and that resource, and the resource counts every
 * Update call so the test can confirm that nothing was written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using HtmlAgilityPack;
using Meldanix.Common.Core.WorkView;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The view updater's pass over a legacy view's images and stylesheet.
    /// </summary>
    public class ViewElementsUpdateTests
    {
        private static readonly Type UpdateType = typeof(IDataObjectHelper).Assembly.GetType("Meldanix.WorkView.Core.Doctor.ViewUpdater.SubTests.ViewElementsUpdate");

        [Fact]
        public void ACheckRunReportsAnImageWhoseFileIsNewerWithoutWritingIt()
        {
            int updates = 0;
            IResource resource = Fakes.Of<IResource>((name, args) =>
            {
                if (name == "Update")
                {
                    updates++;
                }
                // Resource ID 5 matches both the link's resourceid and the image's data-res-id.
                return name == "get_ID" ? 5L : name == "GetLastModifiedResourceType" ? (object)LastModifiedResourceType.File : null;
            });
            object access = Fakes.Of(UpdateType.Assembly.GetType("Meldanix.WorkView.Core.Doctor.ViewUpdater.IViewUpdaterDataAccess"), (name, args) =>
                name == "GetResourceXResources" ? new List<FenteLor.rmresourcexresource> { new FenteLor.rmresourcexresource { resourceid = 5 } }
                : name == "GetResource" ? (object)resource : null);
            var html = new HtmlDocument();
            // The tag is written in upper case, so the pass must match image tags regardless of
            // case to report this one.
            html.LoadHtml("<div><IMG data-res-id=\"5\" src=\"logo.png\"></div>");
            ILegacyView view = Fakes.Of<ILegacyView>((name, args) => name == "get_IsStyleSheetSavedInDB" ? (object)true : null);
            // Strings return their own keys, so log texts are the keys themselves.
            object update = Activator.CreateInstance(UpdateType, "ds", Fakes.Of<IResourceService>(), Fakes.Of<IResourceProvider>(), access,
                null, Fakes.Of<ICoreAbsStrings>((name, args) => args[0]), html, view);
            var logItem = new WVResultsLogItem("view");

            ((Task<bool>)UpdateType.GetMethod("Run").Invoke(update, new object[] { logItem, WorkViewDoctorMode.CheckOnly })).Wait();

            Assert.Equal(0, updates);
            // The newer-file report must be the only log entry.
            Assert.Equal(new[] { "STR_RC_WV_VU_FILEIMAGENEWER" }, logItem.Children.Select(c => c.Text));
        }
    }
}
