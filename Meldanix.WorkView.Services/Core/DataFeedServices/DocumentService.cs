using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.WorkView.Services.Core.DataFeedServices.Helpers;
using Meldanix.WorkView.Services.DataFeedModels;
using Meldanix.WorkView.Services.DataFeedServices;
using System.Threading.Tasks;
using System.Linq;

namespace Meldanix.WorkView.Services.Core.DataFeedServices
{
    public class DocumentService : Meldanix.WorkView.Services.DataFeedServices.IDocumentService
    {
        /// <summary>
        /// Keep the empty constructor called always when a new instance of this class is hit in the Ioc
        /// </summary>
        public DocumentService()
        {

        }

        public async Task<DocumentModel> FetchByDocHandle(string docHandle, long? imageSize = null)
        {
            //only use API to hit Database here. Use async/await with a Task threads to keep
            //an application running
            return await Task.Run(() =>
            {
                //get soon to be family session
                Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
                if (session == null) { throw new InvalidSessionException("This session is not valid"); }
                //always need to acquire the license first thing you do
                ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

                DocumentModel stream = null;
                var documentResult = DocumentHelper.GetDocument(session, docHandle, false, imageSize);
                if (documentResult != null && documentResult.PageUrls != null)
                {
                    stream = documentResult;
                }

                return stream;
            });
        }

        public async Task<DocumentModel> FetchByDocHandle(string docHandle, long pageIndex, long imageSize)
        {
            //only use API to hit Database here. Use async/await with a Task threads to keep
            //an application running
            return await Task.Run(() =>
            {
                //get soon to be family session
                Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
                if (session == null) { throw new InvalidSessionException("This session is not valid"); }
                //always need to acquire the license first thing you do
                ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

                DocumentModel stream = null;
                var documentResult = DocumentHelper.GetDocument(session, docHandle, false, imageSize, pageIndex);
                if (documentResult != null && documentResult.PageUrls != null)
                {
                    stream = documentResult;
                }

                return stream;
            });
        }

        public async Task<DocumentModel> FetchByDocHandleWithBase64(string docHandle, long pageIndex, long imageSize)
        {
            //only use API to hit Database here. Use async/await with a Task threads to keep
            //an application running
            return await Task.Run(() =>
            {
                //get soon to be family session
                Meldanix.Core.Session session = SimpleInjectorExtensions.GetSessionFromPrincipal(System.Threading.Thread.CurrentPrincipal);
                if (session == null) { throw new InvalidSessionException("This session is not valid"); }
                //always need to acquire the license first thing you do
                ServiceProvider.GetRequiredService<Meldanix.WorkView.ILicenseManager>().AcquireLicense(session);

                DocumentModel stream = null;
                var documentResult = DocumentHelper.GetDocument(session, docHandle, false, imageSize, pageIndex, true);
                if (documentResult != null && documentResult.PageUrls != null)
                {
                    if (documentResult.PageUrls.Any(x => x.PhotoData != null && x.PhotoData.StartsWith("data:")))
                    {
                        stream = documentResult;
                    }

                }

                return stream;
            });
        }
   }
}
