/*
 * Wraps the ShareBase REST API in typed async methods. Each public call checks its arguments with
 * Guard, sanitizes names or paths where needed, and passes the work to an endpoint object taken
 * from EndpointFactory. The constructors settle the base URL, build or adopt one HttpClient, set
 * the authentication and identity headers on it once, and create the factory and helper services
 * that all later calls share. Path lookups walk the folder tree one level per request. Uploads use
 * either a single request or a staged temp-file upload, chosen by stream size and seekability.
 * Dispose releases the shared HttpClient.
 */
using Meldanix.ShareBaseSdk.Endpoints;
using Meldanix.ShareBaseSdk.Models;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk
{
    public class ShareBaseClient : IShareBaseClient, IDisposable
    {
        /// <summary>
        /// These header names are written once per client by SetClientHeaders and are then sent on
        /// every request through DefaultRequestHeaders.
        /// </summary>
        private const string AuthorizationHeaderKey = "Authorization";
        private const string AppNameHeaderKey = "x-sharebase-app";
        private const string AppVersionHeaderKey = "x-sharebase-version";
        private const string SdkVersionHeaderKey = "x-sharebasesdk-version";
        /// <summary>
        /// Product token placed at the start of the User-Agent string built in SetClientHeaders.
        /// </summary>
        private const string SdkUserAgentIdentifier = "ShareBaseSDK.NET";
        private const string UserAgentHeaderKey = "User-Agent";

        /// <summary>
        /// Base API URLs of the regional servers. Only the location constructor reads this table,
        /// and a location that is not listed here makes that constructor throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<ShareBaseServerLocation, string> sbServerUrls = new Dictionary<ShareBaseServerLocation, string>() {
            { ShareBaseServerLocation.Australia, "https://app.sharebase.com.au/sharebaseapi" },
            { ShareBaseServerLocation.Canada,    "https://app.sharebase.ca/sharebaseapi" },
            { ShareBaseServerLocation.Mexico,    "https://app.sharebase.mx/sharebaseapi" },
            { ShareBaseServerLocation.NewZealand,"https://app.sharebase.nz/sharebaseapi" },
            { ShareBaseServerLocation.UK,        "https://app.sharebase.co.uk/sharebaseapi" },
            { ShareBaseServerLocation.USA,       "https://app.sharebase.com/sharebaseapi" },
        };

        /// <summary>
        /// Cached by DefaultMessageHandler, so repeated calls on one client return the same handler
        /// instead of building another.
        /// </summary>
        private System.Net.Http.HttpClientHandler httpClientHandlerContainer;

        /// <summary>
        /// The factory-built endpoints and the temp-file staging service all receive this same
        /// logger instance.
        /// </summary>
        internal Microsoft.Extensions.Logging.ILogger Logger { get; }
        /// <summary>
        /// Every endpoint shares this client through EndpointFactory. The constructor sets its
        /// BaseAddress and default headers, and Dispose disposes it even when the caller supplied
        /// it.
        /// </summary>
        internal System.Net.Http.HttpClient Http { get; }
        /// <summary>
        /// This and the two service properties below have internal setters, so they can be replaced
        /// after the constructor has installed the defaults.
        /// </summary>
        internal IEndpointFactory EndpointFactory { get; set; }
        internal ICharValidationService CharValidationService { get; set; }
        internal ITempFilePatchingService TempFilePatchingService { get; set; }

        /// <summary>
        /// For authentication with your ShareBase Server, you can use Phoenix Authentication cookies or Oauth v2 tokens.
        /// For Oauth, use the Bearer token scheme.
        /// For Phoenix Authentication, use the PHOENIX-TOKEN token scheme. You can get your authentication cookie from 
        /// ShareBase Web and use the part after the equals sign for the `token` part of the above authentication string.
        /// </summary>
        /// <param name="withServerUrl">ShareBase server address</param>
        /// <param name="withToken">'Authorization' header value.</param>
        /// <param name="withAppName">Identifies the application to the ShareBase server (ex: Acme Waste). Must be equal or less than 255 characters.</param>
        /// <param name="withAppVersion">Identifies the application version to the ShareBase server (ex: 2.3.11). Must be equal or less than255 characters.</param>
        /// <param name="withLogger">for logging and tracing. If <see langword="null"/> no logging will be performed</param>
        /// <param name="httpClient"><see cref="HttpClient"/> for calling ShareBase Server. It is recommended to use a <see cref="HttpClient"/> if possible</param>
        /// <param name="maxLogLength">Maximum size allowed for text logs</param>
        public ShareBaseClient(string withServerUrl,
                               string withToken,
                               string withAppName,
                               string withAppVersion,
                               ILogger withLogger = null,
                               HttpClient httpClient = null,
                               long maxLogLength = 1024000L)
        {
            // All four arguments are checked before any global setting, header or client is
            // touched.
            Guard.VerifyStringIsNotNullOrWhitespace(withServerUrl, nameof(withServerUrl));
            Guard.VerifyStringIsNotNullOrWhitespace(withToken, nameof(withToken));
            Guard.VerifyStringIsNotNullOrWhitespace(withAppName, nameof(withAppName));
            Guard.VerifyStringIsNotNullOrWhitespace(withAppVersion, nameof(withAppVersion));

            // JsonConvert.DefaultSettings is process-wide. Each client constructed reinstalls the
            // SDK settings for all default JsonConvert calls in the process, including calls made
            // outside the SDK.
            JsonConvert.DefaultSettings = ShareBaseJsonSettings.Get;

            Logger = withLogger ?? NullLogger.Instance; //use NullLogger as a catchall for consumers of the SDK that do not care about logging.

            string trimmedServerUrl = withServerUrl.EndsWith("/") ? withServerUrl : $"{withServerUrl}/";//and the loc needs to terminate with a / for proper appending to happen in httpclient.BaseUri(new Uri) below
            // The scheme check ignores case and only logs a warning; a plain http address is still
            // used.
            if (!trimmedServerUrl.ToLower().StartsWith("https"))
            {
                Logger.LogWarning("The specified ShareBase server address is not using https.");
            }

            // Only the start of the token is compared, ignoring case. The token is still sent
            // unchanged, so the warning is the only effect.
            if (withToken.ToUpper().StartsWith("PHOENIX-TOKEN"))
            {
                Logger.LogWarning("PHOENIX-TOKEN tokens are deprecated.");
            }

            // A supplied client is adopted as it is. HttpClient refuses a BaseAddress change once
            // it has sent a request, so a supplied client must not have been used yet.
            Http = httpClient ?? DefaultHttpClient();
            Http.BaseAddress = new Uri(trimmedServerUrl);
            SetClientHeaders(withToken, withAppName, withAppVersion);
            // The factory receives the shared client, the logger and maxLogLength, so every
            // endpoint it hands out works with them.
            EndpointFactory = new EndpointFactory(Http, Logger, maxLogLength);
            CharValidationService = new CharValidationService(new InvalidCharService());
            // The staging service gets BUFFER_SIZE as the buffer size for each chunk it sends.
            TempFilePatchingService = new TempFilePatchingService(ShareBaseClientConstants.BUFFER_SIZE);
        }

        /// <summary>
        /// For authentication with your ShareBase Server, you can use Phoenix Authentication cookies or Oauth v2 tokens.
        /// For Oauth, use the Bearer token scheme.
        /// For Phoenix Authentication, use the PHOENIX-TOKEN token scheme. You can get your authentication cookie from 
        /// ShareBase Web and use the part after the equals sign for the `token` part of the above authentication string.
        /// </summary>
        /// <param name="withToken">'Authorization' header value.</param>
        /// <param name="withServerLocation">ShareBase Location</param>
        /// <param name="withAppName">Identifies the application to the ShareBase server (ex: Acme Waste). Must be equal or less than 255 characters.</param>
        /// <param name="withAppVersion">Identifies the application version to the ShareBase server (ex: 2.3.11). Must be equal or less than255 characters.</param>
        /// <param name="withLogger">for logging and tracing. If <see langword="null"/> no logging will be performed</param>
        /// <param name="httpClient"><see cref="HttpClient"/> for calling ShareBase Server. It is recommended to use a <see cref="HttpClient"/> if possible</param>
        /// <param name="maxLogLength">Maximum size allowed for text logs</param>
        public ShareBaseClient(ShareBaseServerLocation withServerLocation,
                                string withToken,
                                string withAppName,
                                string withAppVersion,
                                ILogger withLogger = null,
                                HttpClient httpClient = null,
                                long maxLogLength = 1024000L ) :
            this( sbServerUrls[withServerLocation],
                            withToken,
                            withAppName,
                            withAppVersion,
                            withLogger,
                            httpClient,
                            maxLogLength )
        { }

        /// <summary>
        /// Builds the fallback client used when none is supplied. It uses the cached handler and a
        /// timeout of 120000 ms, which is two minutes.
        /// </summary>
        internal HttpClient DefaultHttpClient()
        {
            TimeSpan timeout = new TimeSpan(
              0, // days
              0, // hours
              0, // minutes
              0, // seconds
              120000);//milliseconds

            HttpClient httpClient = new HttpClient(DefaultMessageHandler())
            {
                Timeout = timeout
            };
            return httpClient;
        }

        /// <summary>
        /// Creates the handler on the first call and returns that same handler afterwards. It sends
        /// the process's default credentials and pre-authenticates. Because UseCookies is false,
        /// the handler neither sends nor stores cookies through the container.
        /// </summary>
        internal HttpClientHandler DefaultMessageHandler()
        {
            if (httpClientHandlerContainer == null)
            {
                httpClientHandlerContainer = new HttpClientHandler
                {
                    CookieContainer = new CookieContainer(),
                    UseCookies = false,
                    Credentials = CredentialCache.DefaultCredentials,
                    PreAuthenticate = true
                };
            }

            return httpClientHandlerContainer;
        }

        public Task<IShareBaseLibrary> GetLibraryAsync(long libraryId, CancellationToken cancellationToken = default)
        {
            return Endpoint<GetLibraryEndpoint>()
                .CallAsync(libraryId, cancellationToken);
        }

        public Task<IShareBaseLibrary> GetLibraryAsync(string withName, CancellationToken cancellationToken = default)
        {
            Guard.VerifyStringIsNotNullOrEmpty(withName, nameof(withName));

            return Endpoint<GetLibraryByNameEndpoint>()
                .CallAsync(withName, cancellationToken);
        }

        public Task<IEnumerable<IShareBaseLibrary>> GetLibrariesAsync(CancellationToken cancellationToken = default)
        {
            return Endpoint<GetAllLibrariesEndpoint>()
                .CallAsync(cancellationToken);
        }

        /// <summary>
        /// Asks the server to create a folder with a generated name. The command carries no path
        /// and no name and sets only AutoGenerateName.
        /// </summary>
        public Task<IShareBaseFolder> CreateFolderAsync(long libraryId,
                                                    CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(libraryId, nameof(libraryId));

            CreateFolderCommand folderOptions = new CreateFolderCommand(null, null, autoGenerateName: true);
            return Endpoint<CreateFolderEndpoint>()
                .CallAsync(libraryId, folderOptions, cancellationToken);
        }

        public Task<IShareBaseFolder> CreateFolderAsync(long libraryId,
                                                         string folderName,
                                                         CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(libraryId, nameof(libraryId));
            Guard.VerifyStringIsNotNullOrWhitespace(folderName, nameof(folderName));

            // The sanitized name is the one sent, so the created folder can be named differently
            // from the folderName argument.
            string sanitizedFolder = CharValidationService.SanitizeFolderName(folderName);
            CreateFolderCommand folderCreationPayload = new CreateFolderCommand(null, sanitizedFolder, autoGenerateName: false);

            return Endpoint<CreateFolderEndpoint>().CallAsync(libraryId, folderCreationPayload, cancellationToken);
        }

        /// <summary>
        /// Sends the sanitized path with no name and with AutoGenerateName false. All three
        /// creation methods use CreateFolderEndpoint and differ only in which command field they
        /// fill.
        /// </summary>
        public Task<IShareBaseFolder> CreateFolderPathAsync(long libraryId,
                                                            string folderPath,
                                                            CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(libraryId, nameof(libraryId));
            Guard.VerifyStringIsNotNullOrWhitespace(folderPath, nameof(folderPath));

            CreateFolderCommand folderOptions = new CreateFolderCommand(CharValidationService.SanitizePath(folderPath), null, false);
            return Endpoint<CreateFolderEndpoint>()
                .CallAsync(libraryId, folderOptions, cancellationToken);
        }

        public Task<IShareBaseFolder> GetFolderAsync(long folderId,
                                                    bool embedFolders = false,
                                                    bool embedDocuments = false,
                                                    CancellationToken cancellationToken = default)
        {
            return Endpoint<GetFolderEndpoint>()
                .CallAsync(folderId, embedFolders, embedDocuments, cancellationToken);
        }

        /// <summary>
        /// Makes the same request as GetFolderAsync, but first switches off ThrowIfNotFound on the
        /// endpoint instance taken from the factory.
        /// </summary>
        public Task<IShareBaseFolder> TryGetFolderAsync(long folderId,
                                                        bool embedFolders = false,
                                                        bool embedDocuments = false,
                                                        CancellationToken cancellationToken = default)
        {
            GetFolderEndpoint endpoint = Endpoint<GetFolderEndpoint>();
            endpoint.ThrowIfNotFound = false;

            return endpoint.CallAsync(folderId, embedFolders, embedDocuments, cancellationToken);
        }

        /// <summary>
        /// Splits folderPath on either separator, lists the children of the parent path, and
        /// returns the first child whose name equals the last segment, or null when none matches.
        /// For example, "a/b/c" lists the children of "a\\b" and picks "c", while "c" alone
        /// searches the library's top-level folders.
        /// </summary>
        public async Task<IShareBaseFolder> GetFolderByPathAsync(long libraryId,
                                                string folderPath,
                                                CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(libraryId, nameof(libraryId));
            Guard.VerifyStringIsNotNullOrEmpty(folderPath, nameof(folderPath));

            List<string> folders = folderPath.Split('\\', '/').ToList();
            string targetFolderName = folders.Last();
            // The last segment is removed by position, so "x/y/x" leaves "x\\y" as the parent
            // path.
            folders.RemoveAt(folders.Count - 1);

            IEnumerable<IShareBaseFolder> containingFolders;
            // When no segments remain, the target sits directly in the library, so the top-level
            // listing is searched.
            if (folders.Any())
            {
                // The segments are rejoined with backslashes; the path overload below accepts
                // either separator.
                string folderUrl = string.Join("\\", folders);
                containingFolders = await GetFoldersInLibraryAsync(libraryId, folderUrl, cancellationToken).ConfigureAwait(false);
            }
            else
            {
                containingFolders = await GetFoldersInLibraryAsync(libraryId, cancellationToken).ConfigureAwait(false);
            }

            // The parent walk ignores case, but this final match uses ==. So "A/b" can find a
            // parent named "a" and still miss a child named "B".
            return containingFolders.FirstOrDefault(f => f.FolderName == targetFolderName);
        }

        public Task<IEnumerable<IShareBaseFolder>> GetSubFoldersAsync(long folderId,
                                                                  CancellationToken cancellationToken = default)
        {
            return Endpoint<GetFoldersFromFolderEndpoint>()
                .CallAsync(folderId, cancellationToken);
        }

        public Task<IEnumerable<IShareBaseDocument>> GetDocumentsInFolderAsync(long folderId,
                                                                    DateTime? fromDate = null,
                                                                    DateTime? toDate = null,
                                                                    CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(folderId, nameof(folderId));
            return Endpoint<GetDocumentsEndpoint>().CallAsync(folderId, fromDate, toDate, cancellationToken);
        }

        public Task<IEnumerable<IShareBaseFolder>> GetFoldersInLibraryAsync(long libraryId,
                                                                       CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(libraryId, nameof(libraryId));
            return Endpoint<GetFoldersFromLibraryEndpoint>().CallAsync(libraryId, cancellationToken);
        }

        /// <summary>
        /// Walks the path one request per level. Starting from the library's top-level folders,
        /// each segment is matched and then replaced by that folder's subfolders, so the result is
        /// the children of the last segment. For example, "/a/b/" trims to "a/b", finds a at the
        /// top level, loads its children, finds b among them and returns b's children.
        /// </summary>
        public async Task<IEnumerable<IShareBaseFolder>> GetFoldersInLibraryAsync(long libraryId,
                                                            string path,
                                                            CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(libraryId, nameof(libraryId));
            Guard.VerifyArgumentNotNull(path, nameof(path));

            // Backslashes are trimmed before slashes, so an edge such as "\\/a" reduces to "a"
            // before the split.
            var nestedFolders = path.Trim('\\').Trim('/').Split('\\', '/');
            var folders = await GetFoldersInLibraryAsync(libraryId, cancellationToken).ConfigureAwait(false);

            foreach (var folderName in nestedFolders)
            {
                // string.Compare with ignoreCase true matches names regardless of case. If two
                // names repeat, the first match wins.
                var folder = folders.FirstOrDefault(f => string.Compare(f.FolderName, folderName, true) == 0);
                if (folder == null)
                {
                    // A segment with no match ends the walk with an empty sequence, not null.
                    return Enumerable.Empty<ShareBaseFolder>();
                }

                folders = await GetSubFoldersAsync(folder.FolderId, cancellationToken).ConfigureAwait(false);
                // A matched folder with no children stops the loop even if segments remain, and
                // that empty list is returned. For example, "a/b" returns an empty list when a has
                // no subfolders.
                if (!folders.Any())
                {
                    break;
                }
            }

            return folders;
        }


        /// <summary>
        /// Delete and purge both use DeleteFolderEndpoint. Purge is false here and true in
        /// PurgeFolderAsync.
        /// </summary>
        public Task DeleteFolderAsync(long folderId, CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(folderId, nameof(folderId));
            return Endpoint<DeleteFolderEndpoint>().CallAsync(folderId, purge: false, cancellationToken);
        }

        public Task PurgeFolderAsync(long folderId, CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(folderId, nameof(folderId));
            return Endpoint<DeleteFolderEndpoint>().CallAsync(folderId, purge: true, cancellationToken);
        }

        /// <summary>
        /// Uploads a small seekable stream in one request. Any other stream is staged: a temp file
        /// is created in the folder, filled in chunks, and then turned into a document.
        /// </summary>
        public async Task<IShareBaseDocument> AddDocumentToFolderAsync(long folderId,
                                                       string documentName,
                                                       Stream stream,
                                                       CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(folderId, nameof(folderId));
            Guard.VerifyStringIsNotNullOrWhitespace(documentName, nameof(documentName));
            Guard.VerifyArgumentNotNull(stream, nameof(stream));

            // The sanitized name is the one sent on both upload paths.
            documentName = CharValidationService.SanitizeFileName(documentName);

            // CanSeek is tested first because Length throws on a stream that cannot seek; the
            // short-circuit keeps Length from being read then. With the 5242880-byte threshold, a
            // seekable stream of 5242879 bytes goes in one request, and one of exactly 5242880
            // bytes is staged.
            if (!stream.CanSeek || stream.Length >= ShareBaseClientConstants.STAGED_UPLOAD_THRESHOLD)
            {
                var tempFile = await Endpoint<CreateTempFileInFolderEndpoint>().CallAsync(folderId, documentName, cancellationToken).ConfigureAwait(false);
                var patchEndpoint = Endpoint<PatchTempFileEndpoint>();
                // This temp file, after patching, is the one handed to
                // CreateDocumentFromTempFileEndpoint.
                tempFile = await TempFilePatchingService.PatchTempFileAsync(patchEndpoint, Logger, tempFile, stream, cancellationToken);

                return await Endpoint<CreateDocumentFromTempFileEndpoint>()
                    .CallAsync(folderId, tempFile, cancellationToken).ConfigureAwait(false);
            }

            return await Endpoint<CreateDocumentEndpoint>().CallAsync(folderId, documentName, stream, cancellationToken).ConfigureAwait(false);
        }

        public async Task<IShareBaseDocument> MoveDocumentToFolderAsync(IShareBaseDocument document,
                                                        long folderId,
                                                        CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentGreaterThanZero(folderId, nameof(folderId));
            return await Endpoint<MoveDocumentToFolderEndpoint>().CallAsync(document, folderId, cancellationToken);
        }

        /// <summary>
        /// Uses the same size and seekability split as AddDocumentToFolderAsync. Here the temp file
        /// is created for an existing document and is completed through
        /// ReviseDocumentFromTempFileEndpoint.
        /// </summary>
        public async Task<IShareBaseDocument> ReviseDocumentAsync(long documentId,
                                                      string documentName,
                                                      Stream stream,
                                                      CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(documentId, nameof(documentId));
            Guard.VerifyStringIsNotNullOrWhitespace(documentName, nameof(documentName));
            Guard.VerifyArgumentNotNull(stream, nameof(stream));

            documentName = CharValidationService.SanitizeFileName(documentName);

            if (!stream.CanSeek || stream.Length >= ShareBaseClientConstants.STAGED_UPLOAD_THRESHOLD)
            {
                var tempFile = await Endpoint<CreateTempFileForDocumentEndpoint>().CallAsync(documentId, documentName, cancellationToken).ConfigureAwait(false);
                var patchEndpoint = Endpoint<PatchTempFileEndpoint>();
                
                tempFile = await TempFilePatchingService.PatchTempFileAsync(patchEndpoint, Logger, tempFile, stream, cancellationToken);

                return await Endpoint<ReviseDocumentFromTempFileEndpoint>()
                    .CallAsync(documentId, tempFile, cancellationToken).ConfigureAwait(false);
            }

            return await Endpoint<ReviseDocumentEndpoint>().CallAsync(documentId, documentName, stream, cancellationToken).ConfigureAwait(false);
        }

        public Task<IShareBaseDocument> GetDocumentAsync(long documentId, CancellationToken cancellationToken = default)
        {
            // Only zero is rejected here, while the other document calls require a positive id.
            Guard.VerifyArgumentNotZero(documentId, nameof(documentId));
            return Endpoint<GetDocumentEndpoint>().CallAsync(documentId, cancellationToken);
        }

        public Task<Stream> GetDocumentContentsAsync(long documentId, CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(documentId, nameof(documentId));
            return Endpoint<GetDocumentContentsEndpoint>().CallAsync(documentId, cancellationToken);
        }

        public Task DeleteDocumentAsync(long documentId, CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(documentId, nameof(documentId));
            return Endpoint<DeleteDocumentEndpoint>().CallAsync(documentId, purge: false, cancellationToken);
        }

        public Task PurgeDocumentAsync(long documentId, CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(documentId, nameof(documentId));
            return Endpoint<DeleteDocumentEndpoint>().CallAsync(documentId, purge: true, cancellationToken);
        }

        public Task<FolderShare> CreateFolderShareAsync(long folderId, SharedFolderOptions options, CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(folderId, nameof(folderId));
            Guard.VerifyArgumentNotNull(options, nameof(options));

            return Endpoint<CreateFolderShareEndpoint>().CallAsync(folderId, options, cancellationToken);
        }

        public Task<DocumentShare> CreateDocumentShareAsync(long documentId, SharedDocumentOptions options, CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentGreaterThanZero(documentId, nameof(documentId));
            Guard.VerifyArgumentNotNull(options, nameof(options));

            return Endpoint<CreateDocumentShareEndpoint>().CallAsync(documentId, options, cancellationToken);
        }

        public Task<IEnumerable<ShareBaseTagType>> GetLibraryTagTypesByTagTypeNameAsync(long libraryId, string tagTypeName, CancellationToken cancellationToken = default)
        {
            Guard.VerifyStringIsNotNullOrEmpty(tagTypeName, nameof(tagTypeName));

            return Endpoint<GetTagTypesByNameEndpoint>()
                .CallAsync(libraryId, tagTypeName, cancellationToken);
        }

        public Task<IEnumerable<ShareBaseTagType>> GetLibraryTagTypesAsync(long libraryId, CancellationToken cancellationToken = default)
        {
            return Endpoint<GetTagTypesEndpoint>()
                .CallAsync(libraryId, cancellationToken);
        }

        public Task<ShareBaseTagType> CreateLibraryTagTypeAsync(long libraryId, ShareBaseTagTypeInput tagType, CancellationToken cancellationToken = default)
        {
            Guard.VerifyArgumentNotNull(tagType, nameof(tagType));

            return Endpoint<CreateTagTypeEndpoint>().CallAsync(libraryId, tagType, cancellationToken);
        }

        public Task AssociateTagTypesToFolderAsync(long folderId, TagTypeAssociation[] tagTypeAssociation, CancellationToken cancellationToken = default)
        {
            return Endpoint<AddTagTypeToFolderEndpoint>()
                .CallAsync(folderId, tagTypeAssociation, cancellationToken);
        }

        /// <summary>
        /// The single tag value is wrapped in an array for the endpoint. Only the "Documents" entry
        /// of the response's embedded data is returned.
        /// </summary>
        public async Task<IEnumerable<IShareBaseDocument>> GetDocumentsInLibraryForTagTypeAsync(long libraryId, ShareBaseTagTypeValue tagTypeValue, CancellationToken cancellationToken = default)
        {
            var tagSearchResponse = await Endpoint<GetDocumentsByTagTypeEndpoint>()
                .CallAsync(libraryId, new[] { tagTypeValue }, cancellationToken).ConfigureAwait(false);

            return tagSearchResponse.Embedded["Documents"];
        }

        public Task RemoveMonitoredTagTypeAssociationsForFolderAsync(long forFolderWithId, CancellationToken cancellationToken = default)
        {
            return Endpoint<DeleteTagTypeAssociationFromFolderEndpoint>()
                .CallAsync(forFolderWithId, cancellationToken);
        }

        /// <summary>
        /// Every public call gets its endpoint here from EndpointFactory. The new() constraint
        /// limits T to endpoint types that have a parameterless constructor.
        /// </summary>
        private T Endpoint<T>() where T : IShareBaseEndpoint, new()
        {
            return EndpointFactory.GetEndpoint<T>();
        }

        /// <summary>
        /// Removes each header before adding it again. On a supplied HttpClient, the SDK values
        /// therefore replace any existing ones instead of adding a second value.
        /// </summary>
        private void SetClientHeaders(string withToken, string withAppName, string withAppVersion)
        {
            Http.DefaultRequestHeaders.Remove(AuthorizationHeaderKey);
            Http.DefaultRequestHeaders.Remove(AppNameHeaderKey);
            Http.DefaultRequestHeaders.Remove(AppVersionHeaderKey);
            Http.DefaultRequestHeaders.Remove(SdkVersionHeaderKey);
            Http.DefaultRequestHeaders.Remove(UserAgentHeaderKey);

            // The assembly version is used both in the SDK version header and in the User-Agent.
            string currentVersion = GetType().Assembly.GetName().Version.ToString();
            OperatingSystem os = Environment.OSVersion;
            // Only the first space-separated word of the token goes into the User-Agent. A token
            // of "Bearer abc" ends the string with "Token Scheme - Bearer".
            string userAgent = $"{SdkUserAgentIdentifier}/{currentVersion} ({os.Platform}; {os.VersionString}) {withAppName}/{withAppVersion} Token Scheme - {withToken.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[0]}";

            // Add New Headers
            Http.DefaultRequestHeaders.Add(AuthorizationHeaderKey, withToken);
            Http.DefaultRequestHeaders.Add(AppNameHeaderKey, withAppName);
            Http.DefaultRequestHeaders.Add(AppVersionHeaderKey, withAppVersion);
            Http.DefaultRequestHeaders.Add(SdkVersionHeaderKey, currentVersion);
            Http.DefaultRequestHeaders.Add(UserAgentHeaderKey, userAgent);
        }

        /// <summary>
        /// HttpClient also disposes the handler it was built with. A caller-supplied client is
        /// disposed here as well.
        /// </summary>
        public void Dispose()
        {
            Http.Dispose();
        }
    }
}
