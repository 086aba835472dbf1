/*
 * Exposes a set of named service operations that read their inputs from SoaRequest, work against
 * the current Session and write their outputs to SoaResponse. The operations cover signing in,
 * returning an icon image as Base64, answering permission and privilege questions, reading system
 * properties and settings, and managing workstation and client licenses. Override privilege lists
 * are built by getPrivilegeSource and getPrivs and kept in per-session dictionaries held in
 * Session.Cache. A document listener, registered after the first cache fill, drops a document's
 * cached list when that document's indexing changes. ClearDocumentPrivilegeOverrides lets other
 * code drop entries by document id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel.Channels;

using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Canvas;
using static Meldanix.Core.EventManager;
using Meldanix.Core.License;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data;
using Meldanix.Foldering;
using Meldanix.Scanning;
using Meldanix.Scanning.Pipeline;
using Meldanix.Logging;

using Meldanix.Workflow;
using Meldanix.Core.FullText;
using Convert = System.Convert;
using Math = System.Math;
using String = System.String;
using Document = Meldanix.Core.Document;
using DocumentPage = Meldanix.Core.DocumentPage;
using User = Meldanix.Core.User;
using Stream = System.IO.Stream;
using File = System.IO.File;
using Path = System.IO.Path;
using Directory = System.IO.Directory;
using Meldanix.Core.Compatibility;
using ScanFlags6 = Meldanix.Common.Acquisition.ScanFlags6;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The ServiceMethod and ServiceParameter attributes name each operation and its input and
    /// output parameters. The methods take no arguments and work only through SoaRequest,
    /// SoaResponse, Session and the request helpers.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "Core")]
    internal class CanvasCore : ServiceClassBase
    {
        #region Connection member functions
        /// <summary>
        /// Builds authentication properties from the request and returns the new session id.
        /// Convert.ToString turns a missing username or password into an empty string rather than
        /// null.
        /// </summary>
        [ServiceMethod("Connect")]
        [ServiceParameter("username", true)]
        [ServiceParameter("password", true)]
        [ServiceParameter("sessionId", true, ServiceParameterDirection.Output)]
        private void Connect()
        {
            // The data source is fixed here, so a caller cannot choose another one through this
            // operation.
            var datasource = "CANVAS";
            Meldanix.Core.AuthenticationProperties properties = new Meldanix.Core.AuthenticationProperties();
            properties.Username = Convert.ToString(SoaRequest["username"]);
            properties.Password = Convert.ToString(SoaRequest["password"]);
            properties.Datasource = datasource;

            string sessionId = (new Meldanix.Services.AppServices()).Connect(properties);
            SoaResponse["sessionId"] = sessionId;
        }

        [ServiceMethod("GetBitmapIconImage")]
        [ServiceParameter("id", true)]
        [ServiceParameter("image", true, ServiceParameterDirection.Output)]
        private void GetBitmapIconImage()
        {
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string[] list = assembly.GetManifestResourceNames();
            long id = Convert.ToInt64(SoaRequest["id"]);
            // Ids 8 and 9 are answered by DocumentDataProvider.StapleString without looking up a
            // document.
            if (id == 8L || id == 9L)
            {
                SoaResponse["image"] = DocumentDataProvider.StapleString(id);
            }
            else
            {
                // Loads the document for the requested id. A missing document falls through to the
                // check below.
                Meldanix.Core.Document document = DocumentHelper.GetDocument(Session, id, true, false);
                // Only documents whose type id is 7 or 8 are accepted. Any other type, or no
                // document at all, raises ArgumentException naming the id.
                if (document == null || (document.DocumentTypeID != 8L && document.DocumentTypeID != 7L))
                {
                    throw new System.ArgumentException(string.Format("Failed to locate image id {0}", id));
                }

                // Asks for image content and lets the provider return the stored image unconverted
                // when it can.
                Meldanix.Core.GetPageProperties properties = new Meldanix.Core.GetPageProperties();
                properties.GeneralProperties.ContentType = Meldanix.Core.ContentType.Image;
                properties.ImageProperties.ReturnRawImageIfPossible = true;

                Meldanix.Core.DocumentDataProvider provider = new Meldanix.Core.DocumentDataProvider(Session);
                // View and view-image privilege checks for the document type are overridden only
                // for the lifetime of this using block. The override ends before the page data is
                // disposed. Only the first page of the default rendition of the latest revision is
                // read.
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>()
                        { DocumentPrivilege.DocumentView, DocumentPrivilege.DocumentViewImage }))
                using (Meldanix.Core.PageData page = provider.GetPage(document.DefaultRenditionOfLatestRevision,
                        (document.DefaultRenditionOfLatestRevision.Pages)[0], properties))
                {
                    SoaResponse["image"] = streamTo64(page.Stream);
                }
            }
        }

        /// <summary>
        /// Sizes the buffer from Stream.Length, so the stream must report its length. It encodes
        /// the whole buffer as Base64 after a single Read call.
        /// </summary>
        private static string streamTo64(Stream stream)
        {
            byte[] data = new byte[stream.Length];
            var count = stream.Read(data, 0, data.Length);

            return Convert.ToBase64String(data);
        }
        #endregion

        #region Permission functions
        /// <summary>
        /// Type and Value default to empty strings when absent. The result of
        /// PermissionHelper.HasPermission is returned unchanged as Permission.
        /// </summary>
        [ServiceMethod("AcquirePermission")]
        [ServiceParameter("Type", true)]
        [ServiceParameter("Value", true)]
        [ServiceParameter("Permission", true, ServiceParameterDirection.Output)]
        private void AcquirePermission()
        {
            var permitted = Meldanix.Core.PermissionHelper.HasPermission(this.Session, this.GetRequestProperty("Type", string.Empty), this.GetRequestProperty("Value", string.Empty));

            this.SoaResponse.AddParameter("Permission", permitted);
        }

        /// <summary>
        /// Same as AcquirePermission, but also passes ID, which defaults to 0, to
        /// PermissionHelper.HasTypePrivilege.
        /// </summary>
        [ServiceMethod("AcquireTypePrivilege")]
        [ServiceParameter("Type", true)]
        [ServiceParameter("Value", true)]
        [ServiceParameter("ID", true)]
        [ServiceParameter("Permission", true, ServiceParameterDirection.Output)]
        private void AcquireTypePrivilege()
        {
            var permitted = Meldanix.Core.PermissionHelper.HasTypePrivilege(this.Session, this.GetRequestProperty("Type", string.Empty), this.GetRequestProperty("Value", string.Empty), this.GetRequestProperty("ID", 0L));

            this.SoaResponse.AddParameter("Permission", permitted);
        }

        [ServiceMethod("AcquireAnyClientPrivilege")]
        [ServiceParameter("Value", true)]
        [ServiceParameter("Permission", true, ServiceParameterDirection.Output)]
        private void AcquireAnyClientPrivilege()
        {
            // Value arrives as a long and is narrowed to int before the enum cast. A missing Value
            // gives 0, and a Value of 5 becomes ClientPrivilege 5.
            var privilege = (ClientPrivilege)(int)this.GetRequestProperty("Value", 0L);
            var permitted = Meldanix.Core.User.AccessPermissionsWithOverrides(this.Session, privilege);

            this.SoaResponse.AddParameter("Permission", permitted);
        }

        /// <summary>
        /// Missing Type gives an empty string and missing ID gives 0. Both are passed straight to
        /// PermissionHelper.GetNoteTypePrivileges.
        /// </summary>
        [ServiceMethod("GetNoteTypePrivileges")]
        [ServiceParameter("Type", true)]
        [ServiceParameter("ID", true)]
        [ServiceParameter("Permission", true, ServiceParameterDirection.Output)]
        private void GetNoteTypePrivileges()
        {
            var permitted = Meldanix.Core.PermissionHelper.GetNoteTypePrivileges(this.Session, this.GetRequestProperty("Type", string.Empty), this.GetRequestProperty("ID", 0L));

            this.SoaResponse.AddParameter("Permission", permitted);
        }

        /// <summary>
        /// IsHandleID defaults to true, so ID is treated as a document or folder id unless the
        /// caller says it is a type id. Type defaults to an empty string, which getPrivilegeSource
        /// rejects.
        /// </summary>
        [ServiceMethod("GetOverridePrivileges")]
        [ServiceParameter("Type", true)]
        [ServiceParameter("ID", true)]
        [ServiceParameter("IsHandleID", true)]
        [ServiceParameter("Privileges", false, ServiceParameterDirection.Output)]
        [ServiceParameter("TypeID", true, ServiceParameterDirection.Output)]
        private void GetOverridePrivileges()
        {
            var isHandleId = this.GetRequestProperty("IsHandleID", true);
            var id = this.GetRequestProperty("ID", 0L);
            var type = this.GetRequestProperty("Type", "");
            var privilegeSource = this.getPrivilegeSource(type, id, isHandleId);

            var privs = this.getPrivs(privilegeSource);
            this.SoaResponse.AddParameter("Privileges", privs);
            this.SoaResponse.AddParameter("TypeID", privilegeSource.TypeId);
        }

        /// <summary>
        /// Decides how privileges will be evaluated and which session cache holds them. For
        /// documents given by handle, results are cached per document id and checked against the
        /// loaded document. For document type ids, results are cached per type id. Folders are
        /// always evaluated and cached by folder type id.
        /// </summary>
        private PrivilegeSource getPrivilegeSource(String type, long id, Boolean isHandleId)
        {
            PrivilegeSource source = new PrivilegeSource();
            source.PrivilegeType = type;
            // Matching is ordinal, so the type name must equal the enum's full name exactly,
            // including case.
            if (type.Equals(typeof (DocumentPrivilege).FullName, StringComparison.Ordinal))
            {
                source.PrivilegeEnumeration = typeof (DocumentPrivilege);
                if (isHandleId)
                {
                    var document = DocumentHelper.GetDocument(this.Session, id, true, false);
                    if (document != null)
                    {
                        // The entry is keyed by document id. PrivilegesSessionDocListener and
                        // ClearDocumentPrivilegeOverrides remove entries from this same
                        // dictionary.
                        source.PrivilegeCache = GetOverrideCache(this.Session, CacheKey.DocumentOverridePrivilegeByID);
                        source.IsTypeId = false;
                        source.Id = document.ID;
                        source.TypeId = document.DocumentTypeID;
                        source.Document = document;
                    }
                    else
                    {
                        // No cache is assigned here, so getPrivs returns an empty list without
                        // checking anything, and TypeID is reported as 0.
                        source.TypeId = 0;
                    }
                }
                else
                {
                    source.IsTypeId = true;
                    source.Id = id;
                    // Type-id results live in a separate dictionary that neither the document
                    // listener nor ClearDocumentPrivilegeOverrides clears.
                    source.PrivilegeCache = GetOverrideCache(this.Session, CacheKey.DocumentOverridePrivilegeByTypeID);
                    source.TypeId = id;
                }
            }
            else if (type.Equals(typeof (FolderPrivilege).FullName, StringComparison.Ordinal))
            {
                // Even when a folder handle is given, privileges are evaluated against the
                // folder's type. HasTypePrivilege is therefore used for every folder request.
                source.IsTypeId = true;
                source.PrivilegeCache = GetOverrideCache(this.Session, CacheKey.FolderOverridePrivilege);
                source.PrivilegeEnumeration = typeof(FolderPrivilege);
                if (isHandleId)
                {
                    var folder = Meldanix.Core.Folder.FromID(this.Session, id);
                    if (folder != null)
                    {
                        source.Id = folder.FolderType.ID;
                    }
                    else
                    {
                        // When the folder is not found, the id 0 is still evaluated and cached
                        // under key 0 in the folder dictionary.
                        source.Id = 0;
                    }
                }
                else
                {
                    source.Id = id;
                }
                source.TypeId = source.Id;
            }
            else
            {
                // Any other value, including the empty default, stops the request with an
                // ArgumentException for the Type parameter.
                throw new ArgumentException("Invalid type. Must be either \"Meldanix.Common.Core.DocumentPrivilege\" or \"Meldanix.Common.Core.FolderPrivilege\"", "Type");
            }
            return source;
        }

        /// <summary>
        /// Runs the same lookup as GetOverridePrivileges for each requested element. Each result
        /// holds the original item, its privilege list and its resolved TypeID. An invalid Type in
        /// any element throws and ends the whole request.
        /// </summary>
        [ServiceMethod("GetOverridePrivilegesList")]
        [ServiceParameter("requestedItems", true)]
        [ServiceParameter("itemPrivileges", true, ServiceParameterDirection.Output)]
        private void GetOverridePrivilegesList()
        {
            var items = GetRequestElementList("requestedItems");

            var results = new ElementList("itemPrivs");

            foreach (Element item in items)
            {
                // There are no defaults here, unlike the single-item operation. Convert turns a
                // missing IsHandleID into false and a missing ID into 0. A missing Type becomes an
                // empty string, which getPrivilegeSource rejects.
                var isHandleId = Convert.ToBoolean(item["IsHandleID"]);
                var id = Convert.ToInt64(item["ID"]);
                var type = Convert.ToString(item["Type"]);
                var privilegeSource = getPrivilegeSource(type, id, isHandleId);

                var privs = this.getPrivs(privilegeSource);
                Element result = new Element();
                result.SetProperty("item", item);
                result.SetProperty("privs", privs);
                result.SetProperty("TypeID", privilegeSource.TypeId);
                results.Add(result);
            }
            
            SoaResponse.AddParameter("itemPrivileges", results);
        }

        /// <summary>
        /// Removes cached lists from the session's by-document-id dictionary, creating the
        /// dictionary first if it is absent. Ids with no entry are skipped by TryRemove without
        /// error.
        /// </summary>
        internal static void ClearDocumentPrivilegeOverrides(IEnumerable<long> documentIds, Meldanix.Core.Session session)
        {
            var cache = GetOverrideCache(session, CacheKey.DocumentOverridePrivilegeByID);
            foreach(var id in documentIds)
            {
                ElementList value;
                cache.TryRemove(id, out value);
            }
        }
        /// <summary>
        /// IsTypeId chooses between HasTypePrivilege and HasPrivilege. Id is the cache key, and
        /// Document is set only when a document was loaded by handle. A null PrivilegeCache means
        /// nothing is evaluated.
        /// </summary>
        private class PrivilegeSource
        {
            public bool IsTypeId { get; set; }
            public long Id { get; set; }
            public string PrivilegeType { get; set; }
            public Type PrivilegeEnumeration { get; set; }
            public Document Document { get; set; }
            public ConcurrentDictionary<long, ElementList> PrivilegeCache { get; set; } 
            public long TypeId { get; set; }
        }

        /// <summary>
        /// On a cache miss, checks every name of the privilege enum and records each as an element
        /// with k holding the name and v holding the result. If a check throws ArgumentException or
        /// InvalidOperationException, that name is left out of the list. If another request stored
        /// a list for the same id first, TryAdd keeps that one, but this call still returns its own
        /// list.
        /// </summary>
        private ElementList getPrivs(PrivilegeSource source)
        {
            ElementList privs;
            if (source.PrivilegeCache == null)
            {
                // The empty list is not cached, so a later call for a found document or type is
                // unaffected.
                return new ElementList("p");
            }
            if (!source.PrivilegeCache.TryGetValue(source.Id, out privs))
            {
                privs = new ElementList("p");
                foreach (var privilegeName in Enum.GetNames(source.PrivilegeEnumeration))
                {
                    try
                    {
                        Element permissions = new Element();
                        if (source.IsTypeId)
                        {
                            permissions["v"] = PermissionHelper.HasTypePrivilege(this.Session,  source.PrivilegeType, privilegeName, source.Id);
                        }
                        else
                        {
                            permissions["v"] = PermissionHelper.HasPrivilege(this.Session,  source.PrivilegeType, privilegeName, source.Document);
                        }
                        permissions["k"] = privilegeName;
                        privs.Add(permissions);
                    }
                    catch (ArgumentException)
                    {

                    }
                    catch (InvalidOperationException)
                    {

                    }
                }
                source.PrivilegeCache.TryAdd(source.Id, privs);
                // Runs after every cache miss, so the change listener exists once any by-id list
                // has been cached.
                listenForChanges();
            }
            return privs;
        }

        /// <summary>
        /// Asks the session cache for the dictionary under key and supplies a factory for an empty
        /// ConcurrentDictionary. It returns whatever dictionary comes back in the out parameter.
        /// </summary>
        private static ConcurrentDictionary<long, ElementList> GetOverrideCache(Meldanix.Core.Session session, CacheKey key)
        {
            ConcurrentDictionary<long, ElementList> sourceCache;
            session.Cache.TryAddItem(key, () => new ConcurrentDictionary<long, ElementList>(), out sourceCache);
            return sourceCache;
        }

        /// <summary>
        /// Stores a PrivilegesSessionDocListener in the session cache under
        /// SessionPrivilegeDocumentListener, using the same add-if-absent call as GetOverrideCache.
        /// </summary>
        private void listenForChanges()
        {
            PrivilegesSessionDocListener docListener;
            this.Session.Cache.TryAddItem(CacheKey.SessionPrivilegeDocumentListener, () => new PrivilegesSessionDocListener(this.Session), out docListener);
        }
        /// <summary>
        /// Runs the base handling first. When an event carries the UpdateIndexing flag, it removes
        /// that document's entry from the by-document-id dictionary, so the next request recomputes
        /// the list. Type-id and folder dictionaries are left as they are.
        /// </summary>
        private class PrivilegesSessionDocListener : Meldanix.Core.SessionDocumentChangeListener
        {
            public PrivilegesSessionDocListener(Meldanix.Core.Session session)
                : base(session)
            { }
            protected override void OnDocumentEventImpl(Meldanix.Core.Document document, DocumentEventType eventType, DocumentEventFlags flags, DocumentEventProperties properties)
            {
                base.OnDocumentEventImpl(document, eventType, flags, properties);

                if (FlagUtility.IsFlagSet(flags, DocumentEventFlags.UpdateIndexing))
                {
                    ElementList val;
                    CanvasCore.GetOverrideCache(this.Session, CacheKey.DocumentOverridePrivilegeByID).TryRemove(document.ID, out val);
                }
            }
        }

        #endregion

        #region Settings member function

        /// <summary>
        /// The value is the inverse of the data source's AllowMarkupsWithoutRevisionStamp property.
        /// </summary>
        [ServiceMethod("GetGCORevisionStampRequired")]
        [ServiceParameter("value", true, ServiceParameterDirection.Output)]
        private void GetGCORevisionStampRequired()
        {
            SoaResponse.AddParameter("value", !SystemProperties.GetSystemProperties(this.Session.DataSourceName)
                .AllowMarkupsWithoutRevisionStamp);
        }

        /// <summary>
        /// Returns false when the setting is not defined.
        /// </summary>
        [ServiceMethod("GetGCOSaveTiffWithJpeg")]
        [ServiceParameter("value", true, ServiceParameterDirection.Output)]
        private void GetGCOSaveTiffWithJpeg()
        {
            SoaResponse.AddParameter("value", SystemSettings.GetSystemSettings(this.Session.DataSourceName)
                .GetSetting(SystemSetting.UseTiffWrapperAroundRawJPEGMarkups, false));
        }

        [ServiceMethod("GetGCODontPromoteBW")]
        [ServiceParameter("value", true, ServiceParameterDirection.Output)]
        private void GetGCODontPromoteBW()
        {
            SoaResponse.AddParameter("value", SystemProperties.GetSystemProperties(this.Session.DataSourceName)
                .DontPromoteBlackAndWhiteImagesToColorWhenSavingMarkups);
        }

        [ServiceMethod("GetAlwaysInitWFOnImport")]
        [ServiceParameter("value", true, ServiceParameterDirection.Output)]
        private void GetAlwaysInitWFOnImport()
        {
            SoaResponse.AddParameter("value", SystemProperties.GetSystemProperties(this.Session.DataSourceName)
                .ForceInitiateWorkflowOnImport);
        }

        /// <summary>
        /// Reports true unless the app setting is non-empty and parses as true. So a missing value
        /// gives true, "true" gives false and "false" gives true. Text that is not a boolean makes
        /// Convert.ToBoolean throw FormatException.
        /// </summary>
        [ServiceMethod("UpopSig")]
        [ServiceParameter("value", true, ServiceParameterDirection.Output)]
        private void IsUpopSignatureRequired()
        {
            var config = System.Configuration.ConfigurationManager.AppSettings["permitUpopLinksWithoutSignatures"];
            var required = !(!StringUtils.IsNullOrEmpty(config) && System.Convert.ToBoolean(config));

            SoaResponse.AddParameter("value", required);
        }

        /// <summary>
        /// True when at least one scan queue of the session's data source has
        /// EnablePageSuppressionSetting set in its RawScanFlags6. A data source with no queues
        /// gives false.
        /// </summary>
        [ServiceMethod("CanSuppressPages")]
        [ServiceParameter("value", true, ServiceParameterDirection.Output)]
        private void CanSuppressPages()
        {
            bool canSuppress = ScanQueue.GetScanQueues(Session.DataSourceName)
                 .Any(sq => FlagUtility.IsFlagSet(sq.RawScanFlags6, ScanFlags6.EnablePageSuppressionSetting));

            SoaResponse.AddParameter("value", canSuppress);
        }

        [ServiceMethod("GetSessionTimeout")]
        [ServiceParameter("timeoutInMinutes", true, ServiceParameterDirection.Output)]
        private void getSessionTimeout()
        {
            // Returns the timeout stored on the session's user, in minutes.
            SoaResponse.AddParameter("timeoutInMinutes", Session.User.Timeout);
        }

        /// <summary>
        /// Filters every ProductType value by IsProductLicenseAccessible. Client codes are
        /// collected only from licensed products that are both workstation and registerable. Both
        /// lists are sent as comma-separated numbers; for example, products 3 and 5 give "3,5".
        /// </summary>
        [ServiceMethod("GetAllDataSourceLicensedProducts")]
        [ServiceParameter("licensedProducts", true, ServiceParameterDirection.Output)]
        [ServiceParameter("licensedWorkstationClientProducts", true, ServiceParameterDirection.Output)]
        private void GetAllDataSourceLicensedProducts()
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(this.Session.DataSourceName);
            var allProducts = (ProductType[])Enum.GetValues(typeof(ProductType));
            // This is a deferred query, so the license check runs again each time it is enumerated
            // below.
            var licensedProducts = allProducts.Where(pt => lm.IsProductLicenseAccessible(this.Session, pt));
            var licensedWorkstationClientProducts = licensedProducts.Where(pt => IsWorkstationRegisterable(pt))
                                                                    .SelectMany(pt => ProductInformationMap.GetClientProductCodes(pt))
                                                                    .Distinct();

            var productTypeCommaList = string.Join(",", licensedProducts.Select(pt => (long)pt));
            // Client codes are deduplicated and sorted numerically, while product types keep the
            // order returned by Enum.GetValues.
            var clientProductCommaList = string.Join(",", licensedWorkstationClientProducts.Select(cpc => (long)cpc)
                                                                                            .OrderBy(cpc => cpc));
            SoaResponse.AddParameter("licensedProducts", productTypeCommaList);
            SoaResponse.AddParameter("licensedWorkstationClientProducts", clientProductCommaList);
        }

        /// <summary>
        /// A product with no ProductInformation counts as not registerable.
        /// </summary>
        private Boolean IsWorkstationRegisterable(ProductType productType)
        {
            ProductInformation prodInfo = ProductInformationMap.GetProductInformation(productType);
            if (prodInfo == null)
                return false;
            return prodInfo.IsWorkstation && prodInfo.IsRegisterable;
        }

        [ServiceMethod("GetAllWorkstationRegisteredProducts")]
        [ServiceParameter("registeredProducts", true, ServiceParameterDirection.Output)]
        [ServiceParameter("registeredClientProductCodes", true, ServiceParameterDirection.Output)]
        private void GetAllWorkstationRegisteredProducts()
        {
            // Returns only the two lists, without changing any registration.
            this.AddWorkstationRegisteredProductsToResponse();
        }

        [ServiceMethod("RegisterWorkstationForProduct")]
        [ServiceParameter("productCode", true, ServiceParameterDirection.Input)]
        [ServiceParameter("success", true, ServiceParameterDirection.Output)]
        [ServiceParameter("registeredProducts", true, ServiceParameterDirection.Output)]
        [ServiceParameter("registeredClientProductCodes", true, ServiceParameterDirection.Output)]
        private void RegisterWorkstationForProduct()
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(this.Session.DataSourceName);
            // A missing productCode becomes -1 before the cast. The result of
            // TryRegisterWorkstationProduct is reported as success.
            ClientProductCode productCode = (ClientProductCode)GetRequestProperty("productCode", -1L);

            Product registeredProduct;
            bool success = lm.TryRegisterWorkstationProduct(this.Session, productCode, out registeredProduct);
            this.SoaResponse.AddParameter("success", success);
            // The registered lists are refreshed and returned whether or not registration
            // succeeded.
            this.AddWorkstationRegisteredProductsToResponse();

        }

        [ServiceMethod("RemoveWorkstationRegistrationForProduct")]
        [ServiceParameter("productCode", true, ServiceParameterDirection.Input)]
        [ServiceParameter("removed", true, ServiceParameterDirection.Output)]
        [ServiceParameter("registeredProducts", true, ServiceParameterDirection.Output)]
        [ServiceParameter("registeredClientProductCodes", true, ServiceParameterDirection.Output)]
        private void DeregisterWorkstationForProduct()
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(this.Session.DataSourceName);
            // Mirrors RegisterWorkstationForProduct. It reports removed and then returns the
            // refreshed lists in both outcomes.
            ClientProductCode productCode = (ClientProductCode)GetRequestProperty("productCode", -1L);

            Product deRegisteredProduct;
            bool removed = lm.TryDeregisterWorkstationProduct(this.Session, productCode, out deRegisteredProduct);
            this.SoaResponse.AddParameter("removed", removed);
            this.AddWorkstationRegisteredProductsToResponse();

        }

        /// <summary>
        /// Calls RefreshRegisteredProducts first so the lists include any registration change made
        /// earlier in the same request. Product types keep the workstation's order, and client
        /// codes are deduplicated and sorted.
        /// </summary>
        private void AddWorkstationRegisteredProductsToResponse()
        {
            this.Session.Workstation.RefreshRegisteredProducts();
            IEnumerable<ProductType> registeredProducts = Session.Workstation.RegisteredProducts.Select(rwp => rwp.ProductType);
            IEnumerable<ClientProductCode> registeredClientProductCodes = registeredProducts.SelectMany(pt => ProductInformationMap.GetClientProductCodes(pt))
                                                            .Distinct();

            var productTypeCommaList = string.Join(",", registeredProducts.Select(pt => (long)pt));
            var clientProductCommaList = string.Join(",", registeredClientProductCodes.Select(cpc => (long)cpc)
                                                                                       .OrderBy(cpc => cpc));
            SoaResponse.AddParameter("registeredProducts", productTypeCommaList);
            SoaResponse.AddParameter("registeredClientProductCodes", clientProductCommaList);
        }

        [ServiceMethod("IsClientLicensed")]
        [ServiceParameter("productCode", true, ServiceParameterDirection.Input)]
        [ServiceParameter("isLicensed", true, ServiceParameterDirection.Output)]
        private void IsClientLicensed()
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(this.Session.DataSourceName);
            ClientProductCode productCode = (ClientProductCode)GetRequestProperty("productCode", -1L);

            // A missing productCode is passed to the license check as -1.
            var isLicensed = lm.IsClientLicenseAcquired(Session, productCode);
            SoaResponse.AddParameter("isLicensed", isLicensed);
        }

        /// <summary>
        /// On success, only licenseAcquired is set to true. On failure, maxLicensesReached is also
        /// added. It is true for MaxLicensesException or MaxConcurrentLicensesException and false
        /// for any other exception.
        /// </summary>
        [ServiceMethod("AcquireClientLicense")]
        [ServiceParameter("productCode", true, ServiceParameterDirection.Input)]
        [ServiceParameter("licenseAcquired", true, ServiceParameterDirection.Output)]
        [ServiceParameter("maxLicensesReached", false, ServiceParameterDirection.Output)]
        private void AcquireLicense()
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(this.Session.DataSourceName);
            ClientProductCode productCode = (ClientProductCode)GetRequestProperty("productCode", -1L);
            bool licenseAcquired = true;
            bool maxLicenses = true;

            try
            {
                lm.AcquireClientLicense(Session, productCode);
            }
            catch (MaxLicensesException)
            {
                licenseAcquired = false;
            }
            catch (MaxConcurrentLicensesException)
            {
                licenseAcquired = false;
            }
            catch (Exception)
            {
                licenseAcquired = false;
                maxLicenses = false;
            }

            SoaResponse.AddParameter("licenseAcquired", licenseAcquired);
            if (!licenseAcquired)
            {
                SoaResponse.AddParameter("maxLicensesReached", maxLicenses);
            }
        }

        /// <summary>
        /// Frees the client license for the given code and writes no output parameters.
        /// </summary>
        [ServiceMethod("ReleaseClientLicense")]
        [ServiceParameter("productCode", true)] 
        private void ReleaseClientLicense()
        {
            LicenseManager lm = LicenseManager.GetLicenseManager(this.Session.DataSourceName);
            ClientProductCode productCode = (ClientProductCode)GetRequestProperty("productCode", -1L);
            lm.FreeClientLicense(Session, productCode);
        }

        /// <summary>
        /// Checks the named data source rather than the session's. An empty DataSource or a missing
        /// ServerProductCode (-1) is logged as an error and reported as false instead of throwing.
        /// </summary>
        [ServiceMethod("CheckLicenseByDataSource")]
        [ServiceParameter("DataSource", true, ServiceParameterDirection.Input)]
        [ServiceParameter("ServerProductCode", true, ServiceParameterDirection.Input)]
        [ServiceParameter("HasProductCode", true, ServiceParameterDirection.Output)]
        private void CheckLicenseByDataSource()
        {
            bool hasProductCode = false;
            string dataSource = GetRequestProperty("DataSource", string.Empty);
            if (!string.IsNullOrEmpty(dataSource))
            {
                ServerProductCode productCode = (ServerProductCode)GetRequestProperty("ServerProductCode", -1L);
                if (productCode != (ServerProductCode)(-1L))
                {
                    hasProductCode = LicenseManager.GetLicenseManager(dataSource).IsProductLicensePresent(productCode);
                }
                else
                {
                    ErrorViewerWriter.Write(ErrorViewerWriter.EventID.GeneralException, "ServerProductCode is not a supported value.", Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }
            else
            {
                ErrorViewerWriter.Write(ErrorViewerWriter.EventID.GeneralException, "DataSource is not a supported value.", Microsoft.Extensions.Logging.LogLevel.Error);
            }
            SoaResponse["HasProductCode"] = hasProductCode;
        }

        [ServiceMethod("GetSystemProperties")]
        [ServiceParameter("twoDigitYearMax", true, ServiceParameterDirection.Output)]
        [ServiceParameter("warnEULA", true, ServiceParameterDirection.Output)]
        [ServiceParameter("useUnicode", true, ServiceParameterDirection.Output)]
        private void getSystemProperties()
        {
            // Integer division gives the century of the current calendar year. For example, the
            // year 2024 gives 20, and with PivotYear 30 the result is 2000 + 30 - 1 = 2029.
            long centuryBeginsWith = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetYear(System.DateTime.Now) / 100;
            var properties = SystemProperties.GetSystemProperties(this.Session.DataSourceName);
            var twoDigitYearMax = (centuryBeginsWith * 100) + properties.PivotYear - 1;

            SoaResponse.AddParameter("twoDigitYearMax", twoDigitYearMax);
            SoaResponse.AddParameter("warnEULA", properties.PromptUserForUnsignedEULA);
            SoaResponse.AddParameter("useUnicode", properties.UseUnicode);
        }

        /// <summary>
        /// The install id always comes from the data source properties. enableAnalytics comes from
        /// the app setting only when that setting is non-empty.
        /// </summary>
        [ServiceMethod("GetAnalyticsOptions")]
        [ServiceParameter("enableAnalytics", true, ServiceParameterDirection.Output)]
        [ServiceParameter("InstallId", true, ServiceParameterDirection.Output)]
        private void getAnalyticsOptions()
        {
            var DSProperties = SystemProperties.GetSystemProperties(this.Session.DataSourceName);
            //The app wide setting on analytics defaults to true if not found in the config.
            var enableAnalytics = true;
            var appsettings = ConfigurationManager.AppSettings["enableAnalytics"];
            if (!string.IsNullOrEmpty(appsettings))
            {
                // Text that is not a boolean makes Convert.ToBoolean throw FormatException.
                enableAnalytics = Convert.ToBoolean(appsettings);
            }
            SoaResponse.AddParameter("enableAnalytics", enableAnalytics);
            SoaResponse.AddParameter("installId", DSProperties.InstallId);
        }
        #endregion
   
    }
}
