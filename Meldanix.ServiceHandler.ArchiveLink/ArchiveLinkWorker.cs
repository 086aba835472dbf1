/*
 * Exposes ArchiveLink and related document operations as named service methods, where the
 * ServiceMethod attribute gives the call name and each ServiceParameter entry gives a parameter
 * name, a boolean flag and a direction. Every method that calls a handler first validates the
 * request and then passes the shared SoaRequest and SoaResponse objects to a static handler, such
 * as ALMGet, ArchiveLinkOLEViewer or WorkItemHandler. That handler reads the inputs and writes the
 * outputs. Delete can use a different check, comparing an sapilm value against the session ID.
 * OnException turns a failure into status and errorMessage values on the response and logs most of
 * them.
 */
using System;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.Types;

namespace Meldanix.ServiceHandler.ArchiveLink
{
    /// <summary>
    /// The class is bound to SAPArchiveLinkServiceProvider through this attribute. The per-call
    /// members it uses, Session, SoaRequest and SoaResponse, are not declared in this class and
    /// come from ServiceClassBase.
    /// </summary>
    [ServiceClass(typeof(SAPArchiveLinkServiceProvider), "")]
    public class ArchiveLinkWorker : ServiceClassBase
    {
        /// <summary>
        /// The constructor is empty and the class has no fields, so each call reads everything it
        /// needs from the inherited request, response and session members at call time.
        /// </summary>
        public ArchiveLinkWorker()
        {
        }

        /// <summary>
        /// The attribute list declares form twice, once with direction in and once with direction
        /// out, so the same name is both an input and an output; ALMInfo decides what, if anything,
        /// goes into the output.
        /// </summary>
        [ServiceMethod("info")]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("compId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("resultAs", false, ServiceParameterDirection.@in)]
        [ServiceParameter("accessMode", false, ServiceParameterDirection.@in)]
        [ServiceParameter("authId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("expiration", false, ServiceParameterDirection.@in)]
        [ServiceParameter("secKey", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", true, ServiceParameterDirection.@out)]
        void Info()
        {
            var session = Session;

            // ValidateRequest runs before the handler, so if it throws, ALMInfo.Execute is never
            // reached and this method writes nothing to the response.
            ValidateRequest(SoaRequest);
            ALMInfo.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// Unlike every other operation here, hasConfigRights calls neither ValidateRequest nor a
        /// handler; it answers from the caller's permissions alone.
        /// </summary>
        [ServiceMethod("hasConfigRights")]
        [ServiceParameter("hasRights", true, ServiceParameterDirection.@out)]
        void HasConfigRights()
        {
            var session = Session;

            // The check runs against the current session for the SapIntegrationManagerAccessRights
            // privilege. Both branches add hasRights, so a denied caller gets an explicit false
            // rather than a missing value.
            if (User.AccessPermissionsWithOverrides(session, ClientPrivilege.SapIntegrationManagerAccessRights))
            {
                SoaResponse.AddParameter("hasRights", true);
            }
            else
            {
                SoaResponse.AddParameter("hasRights", false);
            }
        }

        /// <summary>
        /// Compared with info, get adds fromOffset and toOffset and drops resultAs. The offsets
        /// stay inside SoaRequest untouched and are read only by ALMGet.
        /// </summary>
        [ServiceMethod("get")]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("compId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("fromOffset", false, ServiceParameterDirection.@in)]
        [ServiceParameter("toOffset", false, ServiceParameterDirection.@in)]
        [ServiceParameter("accessMode", false, ServiceParameterDirection.@in)]
        [ServiceParameter("authId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("expiration", false, ServiceParameterDirection.@in)]
        [ServiceParameter("secKey", false, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@out)]
        void Get()
        {
            var session = Session;
            ValidateRequest(SoaRequest);

            ALMGet.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// docGet declares no compId, unlike get, but follows the same order: validation first,
        /// then the whole request goes to ALMDocGet.
        /// </summary>
        [ServiceMethod("docGet")]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("accessMode", false, ServiceParameterDirection.@in)]
        [ServiceParameter("authId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("expiration", false, ServiceParameterDirection.@in)]
        [ServiceParameter("secKey", false, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@out)]
        void DocGet()
        {
            var session = Session;
            ValidateRequest(SoaRequest);

            ALMDocGet.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// create accepts the widest set of inputs in this class, including xcompId, docProt,
        /// FilePath, ContentType, charset and version. None of them are read here; ALMCreate uses
        /// them and reports through status.
        /// </summary>
        [ServiceMethod("create")]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("compId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("xcompId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("docProt", false, ServiceParameterDirection.@in)]
        [ServiceParameter("accessMode", false, ServiceParameterDirection.@in)]
        [ServiceParameter("scanPerformed", false, ServiceParameterDirection.@in)]
        [ServiceParameter("authId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("expiration", false, ServiceParameterDirection.@in)]
        [ServiceParameter("secKey", false, ServiceParameterDirection.@in)]
        [ServiceParameter("FilePath", false, ServiceParameterDirection.@in)]
        [ServiceParameter("ContentType", false, ServiceParameterDirection.@in)]
        [ServiceParameter("charset", false, ServiceParameterDirection.@in)]
        [ServiceParameter("version", false, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        void Create()
        {
            var session = Session;
            ValidateRequest(SoaRequest);

            ALMCreate.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// mCreate declares body both as an input and as an output, so its handler can send a body
        /// back alongside status.
        /// </summary>
        [ServiceMethod("mCreate")]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("docProt", false, ServiceParameterDirection.@in)]
        [ServiceParameter("accessMode", false, ServiceParameterDirection.@in)]
        [ServiceParameter("scanPerformed", false, ServiceParameterDirection.@in)]
        [ServiceParameter("authId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("expiration", false, ServiceParameterDirection.@in)]
        [ServiceParameter("secKey", false, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@out)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        void MCreate()
        {
            var session = Session;
            ValidateRequest(SoaRequest);

            ALMMCreate.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// append gives compId a true flag, whereas create, update and delete give it false.
        /// </summary>
        [ServiceMethod("append")]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("compId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("accessMode", false, ServiceParameterDirection.@in)]
        [ServiceParameter("scanPerformed", false, ServiceParameterDirection.@in)]
        [ServiceParameter("authId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("expiration", false, ServiceParameterDirection.@in)]
        [ServiceParameter("secKey", false, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        void Append()
        {
            var session = Session;
            ValidateRequest(SoaRequest);

            ALMAppend.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// update follows the same validate-then-delegate order as create, but declares no docProt,
        /// xcompId or file-related inputs.
        /// </summary>
        [ServiceMethod("update")]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("compId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("accessMode", false, ServiceParameterDirection.@in)]
        [ServiceParameter("scanPerformed", false, ServiceParameterDirection.@in)]
        [ServiceParameter("authId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("expiration", false, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("secKey", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        void Update()
        {
            var session = Session;
            ValidateRequest(SoaRequest);

            ALMUpdate.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// delete is the only operation with two validation paths, and the path is chosen by
        /// whether sapilm is among the request parameters.
        /// </summary>
        [ServiceMethod("delete")]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("compId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("accessMode", false, ServiceParameterDirection.@in)]
        [ServiceParameter("authId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("expiration", false, ServiceParameterDirection.@in)]
        [ServiceParameter("secKey", false, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("sapilm", false, ServiceParameterDirection.@in)]
        void Delete()
        {
            var session = Session;
            var reqParams = SoaRequest.Parameters as ParameterList;
            // When sapilm is present, the session comparison replaces ValidateRequest rather than
            // adding to it. For example, a request whose sapilm equals session.ID skips the
            // parameter-definition check entirely, while any other sapilm value throws before
            // ALMDelete runs.
            if (reqParams.Values.Contains("sapilm"))
            {
                ValidateILMRequest((string)reqParams.Values["sapilm"], session.ID);
            }
            else
            {
                ValidateRequest(SoaRequest);
            }


            // Both branches continue to the same handler, so a request that passes either check is
            // handled the same way by ALMDelete.
            ALMDelete.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// search gives pattern and compId a true flag, and adds caseSensitive, offsets and
        /// numResults. Its results go out through body and a lower-case content-type key.
        /// </summary>
        [ServiceMethod("search")]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("pattern", true, ServiceParameterDirection.@in)]
        [ServiceParameter("compId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("caseSensitive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("fromOffset", false, ServiceParameterDirection.@in)]
        [ServiceParameter("toOffset", false, ServiceParameterDirection.@in)]
        [ServiceParameter("numResults", false, ServiceParameterDirection.@in)]
        [ServiceParameter("accessMode", false, ServiceParameterDirection.@in)]
        [ServiceParameter("authId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("expiration", false, ServiceParameterDirection.@in)]
        [ServiceParameter("secKey", false, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@out)]
        [ServiceParameter("content-type", false, ServiceParameterDirection.@out)]

        void Search()
        {
            var session = Session;
            ValidateRequest(SoaRequest);

            ALMSearch.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// attrSearch takes the same search inputs as search except compId, and names its output
        /// Content-Type with capitals, so the handler and the caller must agree on that spelling.
        /// </summary>
        [ServiceMethod("attrSearch")]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("pattern", true, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("caseSensitive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("fromOffset", false, ServiceParameterDirection.@in)]
        [ServiceParameter("toOffset", false, ServiceParameterDirection.@in)]
        [ServiceParameter("numResults", false, ServiceParameterDirection.@in)]
        [ServiceParameter("accessMode", false, ServiceParameterDirection.@in)]
        [ServiceParameter("authId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("expiration", false, ServiceParameterDirection.@in)]
        [ServiceParameter("secKey", false, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@out)]
        [ServiceParameter("Content-Type", false, ServiceParameterDirection.@out)]
        void AttrSearch()
        {
            var session = Session;
            ValidateRequest(SoaRequest);
            ALMAttrSearch.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// putCert gives authId a true flag, while every other operation here that declares authId
        /// gives it false.
        /// </summary>
        [ServiceMethod("putCert")]
        [ServiceParameter("authId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        void PutCert()
        {
            var session = Session;
            ValidateRequest(SoaRequest);
            ALMPutCert.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// Unlike info, serverInfo gives contRep a false flag and declares no docId, and it returns
        /// its result through body and content-type.
        /// </summary>
        [ServiceMethod("serverInfo")]
        [ServiceParameter("contRep", false, ServiceParameterDirection.@in)]
        [ServiceParameter("pVersion", true, ServiceParameterDirection.@in)]
        [ServiceParameter("resultAs", false, ServiceParameterDirection.@in)]
        [ServiceParameter("dataArchive", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@out)]
        [ServiceParameter("content-type", false, ServiceParameterDirection.@out)]
        void ServerInfo()
        {
            var session = Session;
            ValidateRequest(SoaRequest);
            ALMServerInfo.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// bapiRegister declares only form and body as inputs. Its errorMessage output uses the
        /// same key that OnException fills when a call fails.
        /// </summary>
        [ServiceMethod("bapiRegister")]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@out)]
        [ServiceParameter("errorMessage", false, ServiceParameterDirection.@out)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        void BAPIRegister()
        {
            var session = Session;
            ValidateRequest(SoaRequest);
            ALMBapiRegister.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// This method and several below route to ArchiveLinkOLEViewer rather than to an ALM
        /// handler. The input is named docId, while the output uses the lower-case key docid.
        /// </summary>
        [ServiceMethod("storeOnBaseDoc")]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("contentRepository", true, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        [ServiceParameter("docid", false, ServiceParameterDirection.@out)]
        void StoreOnBaseDoc()
        {

            var session = Session;
            ValidateRequest(SoaRequest);
            ArchiveLinkOLEViewer.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// This method uses barcode where storeOnBaseDoc uses contentRepository, and it hands the
        /// call to ArchiveLinkDocumentStorageServices.StoreDocumentWithBAPI instead of
        /// ArchiveLinkOLEViewer.
        /// </summary>
        [ServiceMethod("storeOnBaseDocWithBarcode")]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("barcode", true, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        [ServiceParameter("docid", false, ServiceParameterDirection.@out)]
        void StoreOnBaseDocWithBarcode()
        {
            var session = Session;
            ValidateRequest(SoaRequest);
            ArchiveLinkDocumentStorageServices.StoreDocumentWithBAPI(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// This method needs only contRep and answers with status and documentTypeId, which are
        /// filled by ArchiveLinkOLEViewer.getOnBaseDocumentType.
        /// </summary>
        [ServiceMethod("getOnBaseDocumentType")]
        [ServiceParameter("contRep", true, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        [ServiceParameter("documentTypeId", false, ServiceParameterDirection.@out)]
        void GetOnBaseDocumentType()
        {
            var session = Session;
            ValidateRequest(SoaRequest);
            ArchiveLinkOLEViewer.getOnBaseDocumentType(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// Here contRep and compId have false flags and only docId has a true flag. The lookup
        /// result is returned under the lower-case docid key.
        /// </summary>
        [ServiceMethod("getOnBaseDocID")]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("compId", false, ServiceParameterDirection.@in)]
        [ServiceParameter("contRep", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        [ServiceParameter("docid", false, ServiceParameterDirection.@out)]
        void GetOnBaseDocID()
        {
            var session = Session;
            ValidateRequest(SoaRequest);
            ArchiveLinkOLEViewer.getOnBaseDocId(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// batchnum is the only input with a true flag, and the pending list comes back through
        /// body together with status.
        /// </summary>
        [ServiceMethod("getDocumentsPendingTransfer")]
        [ServiceParameter("batchnum", true, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        [ServiceParameter("body", false, ServiceParameterDirection.@out)]
        void GetDocumentsPendingTransfer()
        {
            var session = Session;
            ValidateRequest(SoaRequest);
            ArchiveLinkOLEViewer.getDocumentsPendingTransfer(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// ProcessingOptions is declared with a capital P, unlike the other parameter names, and
        /// the name must match exactly what WorkItemHandler reads from the request.
        /// </summary>
        [ServiceMethod("createWorkItem")]
        [ServiceParameter("docId", true, ServiceParameterDirection.@in)]
        [ServiceParameter("objectType", true, ServiceParameterDirection.@in)]
        [ServiceParameter("sapDocType", true, ServiceParameterDirection.@in)]
        [ServiceParameter("ProcessingOptions", true, ServiceParameterDirection.@in)]
        [ServiceParameter("container", false, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        [ServiceParameter("status", false, ServiceParameterDirection.@out)]
        void CreateWorkItem()
        {
            var session = Session;
            ValidateRequest(SoaRequest);
            WorkItemHandler.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// No output parameter is declared for this call. barcode has a false flag, while
        /// sapdocumentType, objectType, objectKey and docTypeID all have true.
        /// </summary>
        [ServiceMethod("registerBarcodeInternal")]
        [ServiceParameter("sapdocumentType", true, ServiceParameterDirection.@in)]
        [ServiceParameter("objectType", true, ServiceParameterDirection.@in)]
        [ServiceParameter("objectKey", true, ServiceParameterDirection.@in)]
        [ServiceParameter("barcode", false, ServiceParameterDirection.@in)]
        [ServiceParameter("docTypeID", true, ServiceParameterDirection.@in)]
        [ServiceParameter("form", false, ServiceParameterDirection.@in)]
        [ServiceParameter("body", false, ServiceParameterDirection.@in)]
        void RegisterBarcodeInternal()
        {
            var session = Session;
            ValidateRequest(SoaRequest);
            InternalBarcodeHandler.Execute(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// This call declares no inputs, yet it still runs ValidateRequest, which looks up the
        /// parameter definition registered for this request name before ArchiveLinkOLEViewer
        /// answers.
        /// </summary>
        [ServiceMethod("IsLicensedForFIORI")]
        [ServiceParameter("result", true, ServiceParameterDirection.@out)]
        void IsLicensedForFIORI()
        {
            var session = Session;
            ValidateRequest(SoaRequest);
            ArchiveLinkOLEViewer.IsLicensedForFIORI(SoaRequest, SoaResponse);
        }

        /// <summary>
        /// Accepts sapilm only when it is non-empty and equal to the session ID. In any other case
        /// it logs at error level and then throws, so Delete never reaches ALMDelete.
        /// </summary>
        private void ValidateILMRequest(string sapilm, string sessionId)
        {
            // String.Compare accepts null and returns a non-zero result, so a null sapilm does not
            // throw here. The emptiness test is still needed: an empty sapilm compared with an
            // empty session ID gives 0 and is rejected only by IsNullOrEmpty.
            int result = String.Compare(sapilm, sessionId);
            if (String.IsNullOrEmpty(sapilm) || result != 0)
            {
                // The log entry is written before the exception is raised, so the rejected
                // deletion is recorded even if the exception is handled elsewhere.
                Logger.ILogger.LogErrorProfile(Microsoft.Extensions.Logging.LogLevel.Error, "Exception during deletion; Invalid ServiceParameter value for sapilm");
                throw new Exception("Exception in ArchiveLinkWorker; Invalid ServiceParameter value for 'sapilm' ");
            }
        }

        /// <summary>
        /// Validation rules are looked up by the request's Name, not by the C# method, so each
        /// ServiceMethod name needs a matching ArchiveLinkMethodDefinition. The ! operator only
        /// silences the nullable warning; a null lookup result would still fail at runtime with a
        /// NullReferenceException.
        /// </summary>
        public static void ValidateRequest(Request r)
        {
            ArchiveLinkMethodDefinition.GetMethod(r.Name)!.ValidateRequestParameters(r);
        }

        /// <summary>
        /// The cache is cleared first, before the exception is sorted into ArchiveLinkException or
        /// any other type, so both paths below run after it. Both paths also overwrite status and
        /// errorMessage on the response by key.
        /// </summary>
        public override void OnException(ServiceClassExceptionArgs e)
        {
            Exception ex = e.Exception;
            ArchiveLinkException? alex = ex as ArchiveLinkException;

            Meldanix.SAPIntegration.Common.Data.DataAccess.ClearCacheOnTerminalException(ex); // clear cache on any error for clean reruns in certain cases

            // For an ArchiveLinkException, the exception carries its own ArchiveLinkStatus, which
            // is copied into the response as is together with its message.
            if (alex != null)
            {
                e.Response.Parameters.Values["status"] = alex.Status;
                e.Response.Parameters.Values["errorMessage"] = alex.Message;
                // Every ArchiveLink status except DocumentNotFoundOrNoAuthorization is written to
                // the error viewer at Information level. That one status sets Cancel instead, and
                // no error-viewer entry is written for it.
                if (alex.Status != ArchiveLinkStatus.DocumentNotFoundOrNoAuthorization)
                {
                    ErrorViewerWriter.Write(alex, true, null, Microsoft.Extensions.Logging.LogLevel.Information);
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else
            {
                // Any exception that is not an ArchiveLinkException is reported as
                // InternalServerError. Its message becomes errorMessage, so a caller sees the same
                // field as with ArchiveLink errors.
                e.Response.Parameters.Values["status"] = ArchiveLinkStatus.InternalServerError;
                e.Response.Parameters.Values["errorMessage"] = ex.Message;
                // Besides the status fields, the response gets a ServiceError built from the
                // exception's message, source, stack trace and the name of the method that threw.
                e.Response.Error = new ServiceError(ex.Message, ex.Source, ex.StackTrace!, ex.TargetSite.Name);
                // These failures are logged at Error level with the response Guid as a string,
                // which links the log entry to this particular response.
                ErrorViewerWriter.Write(ex, true, e.Response.Guid.ToString(), Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }
    }
}
