/*
 * Walks a content source by URL through the search adapter service provider and turns the
 * responses into crawl results. These results are item lists with last-modified times, a single
 * document's metadata, document bytes, document types and folders. Every public crawl method goes
 * through GetDataFromUrlCrawl, which sends the username and domain stored by SetNTUsername. Each
 * method takes the first response and checks it for an error before reading its value list. The
 * data-contract classes at the end carry these results to callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.ServiceModel;

using Meldanix.Applications.Sharepoint.SearchAdapter;
using Meldanix.Types; //Added reference to Meldanix.Types to workaround spshim not rigged to the Types raw interface.
using Meldanix.Logging;

namespace SPSearch
{
    public class DataAccess
    {
        /// <summary>
        /// One local service client sends every request and also backs the service stream that
        /// StreamBytes reads.
        /// </summary>
        Meldanix.Services.LocalServiceClient ssc = new Meldanix.Services.LocalServiceClient();
        private string _username = string.Empty;
        private string _domain = string.Empty;

        /// <summary>
        /// A null or empty argument leaves the earlier value in place. A value can be replaced only
        /// by non-empty text.
        /// </summary>
        public void SetNTUsername(string username, string domain)
        {
            if (Meldanix.StringUtils.IsNotNullOrEmpty(username))
                _username = username;

            if (Meldanix.StringUtils.IsNotNullOrEmpty(domain))
                _domain = domain;
        }

        public bool NTUserInitialized
        {
            get
            {
                // True only once both username and domain hold non-empty text. Nothing here clears
                // them, so after the first success it stays true for this instance.
                return Meldanix.StringUtils.IsNotNullOrEmpty(_username) && Meldanix.StringUtils.IsNotNullOrEmpty(_domain);
            }
        }

        #region Crawl methods

        /// <summary>
        /// Find all of the items based on the date modified.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="isFullCrawl"></param>
        /// <returns></returns>
        public List<CrawlableItem> GetCrawlableItem(string url, bool isFullCrawl)
        {
            // Sends request type 0 and takes the first response. That response carries either an
            // Error or a returnCode parameter plus a value list.
            var HResponse = (Meldanix.Types.Response)(GetDataFromUrlCrawl(url, isFullCrawl, 0))[0];

            if(HResponse.Error != null)
            {
                // Messages that mention a license are rethrown as they are. Any other message is
                // appended to a generic server-error prefix.
                if (HResponse.Error.Message.Contains("license"))
                {
                    throw new ApplicationException(HResponse.Error.Message);
                }
                else
                {
                    throw new ApplicationException("An error has occured on the OnBase Server. Please see your OnBase Administrator." + HResponse.Error.Message);
                }
            }

            // If the returnCode text does not parse, returnCode keeps the enum's default value.
            Enum.TryParse(HResponse.Parameters.Values["returnCode"].ToString(), out SearchAdapterReturnCode returnCode);

            List<CrawlableItem> lstCrawlableItems = new List<CrawlableItem>();
            Uri currentUrl = new Uri(url);
            string baseUrl = url;
            // add whatever is returned from the tree check.  Act accordingly.
            foreach (Meldanix.Types.Element item in (HResponse.Parameters.AccessList("value")))
            {
                // For a container, each child id is appended to the base URL and requested. If the
                // child is itself a container, each of its entries is requested one level deeper,
                // and the first element of that response supplies the last-modified time.
                if (returnCode == SearchAdapterReturnCode.Container)
                { //if item is a file cabinet
                    url = baseUrl + "/" + (item.GetProperty("id") as string);
                    var docTypesManifestResponse = (Meldanix.Types.Response)(GetDataFromUrlCrawl(url, isFullCrawl, 0))[0];
                    // The child's id, used when the child turns out not to be a container.
                    int itemID = Convert.ToInt32(item.GetProperty("id") as string);
                    var DocTypesManifest = (Meldanix.Types.ElementList)docTypesManifestResponse.Parameters.AccessList("value");
                    Enum.TryParse(docTypesManifestResponse.Parameters.Values["returnCode"].ToString(), out SearchAdapterReturnCode returnCodeManifest);
                    if(returnCodeManifest == SearchAdapterReturnCode.Container)
                    {
                        var documentsUrl = url;
                        foreach (var result in DocTypesManifest)
                        {
                            // url is set back to documentsUrl after each entry so the ids do not
                            // pile up. For example, the calls go to base/7/3 and then base/7/4,
                            // not base/7/3/4.
                            url = url + "/" + (result.GetProperty("id") as string);
                            var documentsResponse = (Meldanix.Types.Response)(GetDataFromUrlCrawl(url, isFullCrawl, 0))[0];
                            // In the nested case, each entry's own id replaces the container
                            // child's id.
                            itemID = Convert.ToInt32(result.GetProperty("id") as string);
                            DateTime lastModified;
                            var itemResult = (Meldanix.Types.Element)((Meldanix.Types.ElementList)documentsResponse.Parameters.AccessList("value"))[0];
                                if (itemResult != null)
                                {
                                    lastModified = Convert.ToDateTime(itemResult.GetProperty("lastmodified"));
                                    lstCrawlableItems.Add(new CrawlableItem(itemID, lastModified));
                                }
                            url = documentsUrl;
                        }
                    }
                    else
                    {
                        // A non-container child yields one item. It takes the first element of the
                        // child's value list and the child id read into itemID above.
                        var itemResult = (Meldanix.Types.Element)DocTypesManifest[0];
                        if (itemResult != null)
                        {
                            DateTime lastModified = Convert.ToDateTime(itemResult.GetProperty("lastmodified"));
                            lstCrawlableItems.Add(new CrawlableItem(itemID, lastModified));
                        }
                    }
                }
                else
                {
                    // Non-container responses list the items directly, each with id and
                    // lastmodified properties.
                    int itemID = Convert.ToInt32(item.GetProperty("id") as string);
                    DateTime lastModified = Convert.ToDateTime(item.GetProperty("lastmodified"));
                    lstCrawlableItems.Add(new CrawlableItem(itemID, lastModified));
                }
            }
            return lstCrawlableItems;
        }

        public CrawlableItem GetCrawlableDocument(string url, bool isFullCrawl)
        {
            var HResponse = (Meldanix.Types.Response)(GetDataFromUrlCrawl(url, isFullCrawl, 0))[0];

            if (HResponse.Error != null)
            {
                if (HResponse.Error.Message.Contains("license"))
                {
                    throw new ApplicationException(HResponse.Error.Message);
                }
                else
                {
                    throw new ApplicationException("An error has occured on the OnBase Server. Please see your OnBase Administrator." + HResponse.Error.Message);
                }
            }
            CrawlableItem CI = null;
            try
            {
                // The value list is passed to CrawlableItem, which reads its first element. The
                // bytes stay null because GetStreamBytesValues fetches them in a separate call.
                // Any failure here is logged and null is returned.
                var test = (Meldanix.Types.ElementList)HResponse.Parameters.AccessList("value");
                CI = new CrawlableItem(test, null);
            }
            catch(Exception e)
            {
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return CI;
        }

        public byte[] GetStreamBytesValues(string url, bool isFullCrawl)
        {
            //Retreives the stored documentBytes from the query
            var HResponse = (Meldanix.Types.Response)(GetDataFromUrlCrawl(url, isFullCrawl, 0))[0];

            if (HResponse.Error != null)
            {
                if (HResponse.Error.Message.Contains("license"))
                {
                    throw new ApplicationException(HResponse.Error.Message);
                }
                else
                {
                    throw new ApplicationException("An error has occured on the OnBase Server. Please see your OnBase Administrator." + HResponse.Error.Message);
                }
            }
            // The response names a streamed file, whose whole content is read into memory.
            byte[] docBytes = StreamBytes(HResponse);
            return docBytes;
        }

        public List<DocType> GetDocTypes(string url, bool isFullCrawl)
        {
            // Sends request type 1. Each returned element yields one DocType built from its id.
            var HResponse = (Meldanix.Types.Response)(GetDataFromUrlCrawl(url, isFullCrawl, 1))[0];

            if (HResponse.Error != null)
            {
                if (HResponse.Error.Message.Contains("license"))
                {
                    throw new ApplicationException(HResponse.Error.Message);
                }
                else
                {
                    throw new ApplicationException("An error has occured on the OnBase Server. Please see your OnBase Administrator." + HResponse.Error.Message);
                }
            }

            var DocTypesList = new List<DocType>();
            
            foreach (Meldanix.Types.Element item in HResponse.Parameters.AccessList("value"))
            {
                int itemID = Convert.ToInt32(item.GetProperty("id") as string);
                DocTypesList.Add(new DocType(itemID));
            }
            return DocTypesList;
        }

        public List<Folder> GetFolders(string url,bool isFullCrawl)
        {
            // Sends request type 2. Each returned element yields one Folder built from its id.
            var HResponse = (Meldanix.Types.Response)(GetDataFromUrlCrawl(url, isFullCrawl, 2))[0];

            if (HResponse.Error != null)
            {
                if (HResponse.Error.Message.Contains("license"))
                {
                    throw new ApplicationException(HResponse.Error.Message);
                }
                else
                {
                    throw new ApplicationException("An error has occured on the OnBase Server. Please see your OnBase Administrator." + HResponse.Error.Message);
                }
            }
            var FoldersList = new List<Folder>();

            foreach(var item in  (Meldanix.Types.ElementList)HResponse.Parameters.AccessList("value"))
            {
                int itemID = Convert.ToInt32(item.GetProperty("id") as string);
                FoldersList.Add(new Folder(itemID));
            }
            return FoldersList;
        }

        /// <summary>
        /// Builds the request shape shared by every crawl call: a token holding the stored username
        /// and domain, plus a fixed service provider and request name. GetDataFromUrlCrawl then
        /// adds the per-call parameters.
        /// </summary>
        private Meldanix.Types.Request getRequestWithAuthToken()
        {
            var AServiceRequest = new Meldanix.Types.Request();
            var meldanixAuthenticationToken = new Meldanix.Types.AuthenticationToken();
            meldanixAuthenticationToken.AddParameter("username", _username);
            meldanixAuthenticationToken.AddParameter("domain", _domain);
            AServiceRequest.AuthenticationToken = meldanixAuthenticationToken;
            AServiceRequest.ServiceProvider = "MELDANIX\\SearchAdapter";
            AServiceRequest.Name = "ContentSource\\GetAccessorValues";
            return AServiceRequest;
        }
        /// <summary>
        /// Grabs the stream bytes that is returned from the TIP,
        /// and returns the data as a byte array
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        private byte[] StreamBytes(Meldanix.Types.Response response)
        {
            // if the call returns stream return that
            byte[] bytes = null; //blank
            // Locates the file under the filebytes key and opens a service stream on its id
            // through the shared client.
            Meldanix.Types.StreamedFile streamedFile = Meldanix.Types.StreamedFile.FromResponse(response, "filebytes");
            using (Meldanix.Types.ServiceStream ascStream = new Meldanix.Types.ServiceStream(new Meldanix.Types.ServiceClient(ssc, ""), streamedFile.Id))
            {
                // Reads in chunks of 332,800 bytes and stops when Read returns 0.
                byte[] buffer = new byte[(int)Math.Floor(332800D)];
                int read;
                using (MemoryStream ms = new MemoryStream())
                {
                    while ((read = ascStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        ms.Write(buffer, 0, read);
                    }
                    // ToArray copies the MemoryStream contents out before both streams are
                    // disposed.
                    bytes = ms.ToArray();
                }
            }
            return bytes;
        }

        /// <summary>
        /// Sends the crawl request for the given url to the search adapter service.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="isFullCrawl"></param>
        /// <param name="requestType"></param>
        /// <returns></returns>
        private Meldanix.Types.ResponseList GetDataFromUrlCrawl(string url, bool isFullCrawl, long requestType)
        {
            //Makes the base request
            var AServiceRequest = getRequestWithAuthToken();
            //Adds the URL to the request
            AServiceRequest.AddParameter("isFullCrawl", isFullCrawl);
            AServiceRequest.AddParameter("url", url);
            AServiceRequest.AddParameter("requestType", requestType);

            var requests = new Meldanix.Types.RequestList();
            requests.Add(AServiceRequest);
            // Sends a list holding one request. Callers cast element 0 of the returned list to a
            // Response.
            Meldanix.Types.ResponseList response = ssc.Execute(requests) as Meldanix.Types.ResponseList;
            
                return response;
        }

        #endregion
    }

    [System.Runtime.Serialization.DataContract]
    public class DocType
    {
        [System.Runtime.Serialization.DataMember]
        public int DocTypeId { get; set; }

        public DocType(int DocTypeId)
        {
            this.DocTypeId = DocTypeId;
        }
    }

    /// <summary>
    /// Common
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class Keyword
    {
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string Value { get; set; }
    }

    /// <summary>
    /// The constructor sets FolderId. DocTypeId stays 0 unless a caller sets it.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class Folder
    {
        [System.Runtime.Serialization.DataMember]
        public int FolderId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public int DocTypeId { get; set; }

        public Folder(int FolderId)
        {
            this.FolderId = FolderId;
            
        }
    }

    /// <summary>
    /// Filled in one of two ways. The list crawl sets only an id and a last-modified time; the
    /// element constructor reads full metadata from an item element.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class CrawlableItem
    {
        [System.Runtime.Serialization.DataMember]
        public Int32 Id { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Int32 FolderId { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string LaunchUrl { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string AutoName { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string MimeType { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string FileName { get; set; }

        [System.Runtime.Serialization.DataMember]
        public DateTime DateLastModified { get; set; }

        [System.Runtime.Serialization.DataMember]
        public List<Keyword> Keywords { get; set; }

        /// <summary>
        /// Document bytes, stored as given. GetCrawlableDocument passes null here.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public byte[] _bytes { get; set; }

        public CrawlableItem(Meldanix.Types.ElementList properties, byte[] documentBytes)
        {
            this._bytes = documentBytes;
            deserializeElement(properties);
        }

        public CrawlableItem(Int32 Id, DateTime DateLastModified)
        {
            this.Id = Id;
            this.DateLastModified = DateLastModified; 
        }

        /// <summary>
        /// Reads the first element in the layout CrawlContext.serializeItem writes. Only
        /// valueTypeProps become keywords, and Id, FolderId and FileName are not set here.
        /// </summary>
        private void deserializeElement(Meldanix.Types.ElementList properties)
        {
            var aItem = (Meldanix.Types.Element)properties[0];
            Keywords = deserializeKeywords(aItem["valueTypeProps"] as Meldanix.Types.ElementList);
            // Parses the text that serializeItem wrote with DateTime.ToString.
            DateLastModified = Convert.ToDateTime(aItem["lastModified"]);
            MimeType = Convert.ToString(aItem["mimeType"]);
            AutoName = aItem["title"].ToString();
            LaunchUrl = aItem["launchUrl"].ToString();
        }

        /// <summary>
        /// Each keyword takes its name from lpwstr and its value from value. Entries that carried a
        /// propId instead get a null name, and a non-string value becomes null through the as cast.
        /// </summary>
        private List<Keyword> deserializeKeywords(Meldanix.Types.ElementList keywords)
        {
            List<Keyword> keywds = new List<Keyword>();
            foreach (var item in keywords)
            {
                keywds.Add(new Keyword
                {
                    Name = item["lpwstr"] as string,
                    Value = item["value"] as string
                });
            }
            return keywds;
        }
    }
}
