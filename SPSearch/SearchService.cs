using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;


namespace SPSearch
{
    /// <summary>
    /// Search service that exposes OnBase document types, folders and documents for crawling.
    /// </summary>
    public class SearchService : ISearchService
    {
        Meldanix.Services.LocalServiceClient _sc = new Meldanix.Services.LocalServiceClient();
        private static DataAccess _da;
        private List<CrawlableItem> documents = new List<CrawlableItem>();
        private static readonly string start_url;
        private const string UserNameNotDomainQualified = "The user name must be given as domain\\user.";

        static SearchService()
        {
            start_url = "onbase://" + Meldanix.Applications.Sharepoint.SearchAdapter.Configuration.Instance.DataSource.Name + "/";
            _da = new DataAccess();
        }
        #region IBaseSearchService Members

        public string GetData(int value)
        {
            return string.Format("You entered: {0}", value);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Gets docs for item uri: onbase:// [ serverName ] / 101/  [ FId ]
        /// </summary>
        /// <param name="FId"></param>
        /// <returns></returns>
        public List<CrawlableItem> Docs_helper(int FId)
        {
            string url = string.Format("{0}101/{1}", start_url, FId);
            return _da.GetCrawlableItem(url, false);
        }
        /// <summary>
        /// Gets the Folders for item uri: onbase:// [ serverName ] / 100/ [ Did ]
        /// </summary>
        /// <param name="Did"></param>
        /// <returns></returns>
        public List<Folder> Folders_helper(int Did)
        {
            string url = string.Format("{0}100/{1}", start_url, Did);
            return _da.GetFolders(url, false);
        }

        /// <summary>
        /// [username] is in the format [domain]\[user]
        /// </summary>
        /// <param name="itemId">The docId of the document that will be accessed</param>
        /// <param name="userName">The NT username of the user</param>
        /// <returns>1 or 0 if the document can be accessed to be shown in the search results</returns>
        public long[] CheckUserAccess(int[] itemId, string userName)
        {
            var output = new long[itemId.Length];
            try
            {
                var itemIds = new StringBuilder();
                for (int i = 0; i < itemId.Length; i++)
                {
                    itemIds.Append($"{itemId[i]}/");
                }

                var request = new Meldanix.Types.Request();
                request.ServiceProvider = "MELDANIX\\SearchAdapterSecurity";
                request.Name = "ContentSourceDocumentSecurity\\GetSecuredUrls";
                request.AddParameter("ids", itemIds.ToString());

                var token = new Meldanix.Types.AuthenticationToken();
                request.AuthenticationToken = token;
                token.AddParameter("username", userName);

                var requestList = new Meldanix.Types.RequestList();
                requestList.Add(request);

                var result = ((Meldanix.Types.ResponseList)_sc.Execute(requestList))[0] as Meldanix.Types.Response;
                var valid = result["bits"].ToString();

                for (int i = 0; i < valid.Length; i++)
                {
                    output[i] = (valid[i] == '1') ? 1 : 0;
                }
            }
            catch (Exception e)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return output;
        }
        #endregion

        /// <summary>
        /// Gets the DocTypes: 
        /// </summary>
        /// <param name="DocumentTypeId"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public DocType GetDocumentType (int DocumentTypeId, string username)
        {
            return null;
        }
        public List<DocType> DocTypeIdEnumerator(DateTime DateLastModified, string username)
        {
            if (!CheckDataAccessForAuthentication(username))
                throw new FaultException(UserNameNotDomainQualified);
 
            List<DocType> aLinks = new List<DocType>();
            string url = start_url;
            foreach (DocType aDocType in _da.GetDocTypes(url,false))
            {
                foreach (DocType aDocTypeItem in _da.GetDocTypes(url+aDocType.DocTypeId.ToString(),false))
                {
                    aLinks.Add(aDocTypeItem);
                }
            }
            return aLinks;
        }

        public Folder GetFolder(int FolderId, string username)
        {
            if (!CheckDataAccessForAuthentication(username))
                throw new FaultException(UserNameNotDomainQualified);
            Folder aFolder = new Folder(FolderId)
            {
                FolderId = FolderId
            };
            return aFolder;
        }
        /// <summary>
        /// Gets the Folders that fall under the DocType provided.
        /// </summary>
        /// <param name="DocTypeId"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public List<Folder> FolderIdEnumerator(int DocTypeId, string username)
        {

            if (!CheckDataAccessForAuthentication(username))
                throw new FaultException(UserNameNotDomainQualified);
            return Folders_helper(DocTypeId);
            
        }
        /// <summary>
        /// Gets the Folders that fall under the DocType provided.
        /// </summary>
        /// <param name="DocTypeId"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public List<Folder> GetFoldersFromDocType(int DocTypeId, string username)
        {
            if (!CheckDataAccessForAuthentication(username))
                throw new FaultException(UserNameNotDomainQualified);
            return Folders_helper(DocTypeId);

        }

        /// <summary>
        /// Gets the Crawlable items given the FodlerId provided:
        /// </summary>
        /// <param name="FolderId"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public List<CrawlableItem> DocIDEnumerator(int FolderId, string username)
        {
          
            if (!CheckDataAccessForAuthentication(username))
                throw new FaultException(UserNameNotDomainQualified);
            return Docs_helper(FolderId);

        }
        /// <summary>
        /// Gets the Crawlable items given the FodlerId provided:
        /// </summary>
        /// <param name="FolderId"></param>
        /// <param name="username"></param>
        /// <returns></returns>
        public List<CrawlableItem> GetDocsFromFolders(int FolderId, string username)
        {

            if (!CheckDataAccessForAuthentication(username))
                throw new FaultException(UserNameNotDomainQualified);
            return Docs_helper(FolderId);

        }

        /// <summary>
        ///  This method will be given a document id and return a stream of the file from the content server.
        /// </summary>
        /// <param name="id">Document ID</param>
        /// <param name="username">Username of the user browsing for documents</param>
        /// <returns></returns>
        public Stream GetDocumentStream(int id, string username)
        {
            if (!CheckDataAccessForAuthentication(username))
                throw new FaultException(UserNameNotDomainQualified);
            string url = string.Format("{0}100/{1}", start_url, id);

            Stream byteStream;
            byteStream = new MemoryStream(_da.GetStreamBytesValues(url, false));
            return byteStream;
        }

        /// <summary>
        /// Using the DocId this will return a crawlable item that relates to the document in onbase.
        /// </summary>
        /// <param name="id">Document ID</param>
        /// <param name="username">Username of the user browsing for documents</param>
        /// <returns></returns>
        public CrawlableItem GetDocument(int id, string username)
        {
            if (!CheckDataAccessForAuthentication(username))
                throw new FaultException(UserNameNotDomainQualified);
            string url = string.Format("{0}100/{1}", start_url, id);
            CrawlableItem CI = _da.GetCrawlableDocument(url, false);
            if (CI != null)
            {
                CI.Id = id;
            }
            return CI;
        }


        private bool CheckDataAccessForAuthentication(string username)
        {
            if (!_da.NTUserInitialized)
            {
                try
                {
                    string[] names = username.Split(new char[] { '\\' });
                    if (names.Length == 2)
                        _da.SetNTUsername(names[1], names[0]);
                    else
                        return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
