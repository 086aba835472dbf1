/*
 * Serves the full-text configuration API: search servers, indexes and their statistics,
 * background-work tokens, document migration, file and document type lookups, and the thesaurus.
 * Each action resolves a Session from the guid through AppServices and, for most actions, checks
 * the configuration right with validateAccess before doing any work. Index and server work goes
 * through one repository per controller instance, built lazily by getFullTextRepository from the
 * first session's data source. Responses are serialized with the shared settings or the default
 * Json settings. Caught exceptions are logged; GetServers rethrows them, and the other actions
 * turn them into a 500 response whose body is the exception message.
 */
using System;
using System.IO;
using Meldanix.Core;
using System.Web.Http;
using Meldanix.FullText.Models;
using System.Collections.Generic;
using System.Net;
using Meldanix.Services;
using Newtonsoft.Json;
using Meldanix.Common;
using Meldanix.Common.Core.FullText;
using FenteLor;

namespace Meldanix.FullText
{
    using Server = Meldanix.FullText.Models.Server;

    /// <summary>
    /// Every public action takes the session guid from the query string, and all state lives in the
    /// fields below.
    /// </summary>
    public class ConfigurationController : ApiController
    {
        /// <summary>
        /// Null until the internal constructor injects a repository or the first
        /// getFullTextRepository call builds one. After that, the same instance is returned for
        /// every later call on this controller, whatever session is passed.
        /// </summary>
        private IFullTextRepository _fullTextRepository = null;

        /// <summary>
        /// Per-machine working folder under the shared temp directory, for example
        /// TempDirectory\HOST1\FullTextConfig. It is handed to the search engine that
        /// getFullTextRepository creates.
        /// </summary>
        private string TempFileLocation = Path.Combine(TempFileStorage.TempDirectory, Environment.MachineName, "FullTextConfig");
        /// <summary>
        /// Omits null properties from the JSON and skips objects that refer back to themselves,
        /// instead of throwing on a reference loop.
        /// </summary>
        private readonly JsonSerializerSettings _jsonSettings = new JsonSerializerSettings()
        {
            NullValueHandling = NullValueHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        /// <summary>
        /// Only this constructor makes sure the working folder exists; the internal constructor
        /// leaves the folder alone.
        /// </summary>
        public ConfigurationController()
        {
            if (!Directory.Exists(TempFileLocation))
            {
                // CreateDirectory also creates any missing parent folders, such as the
                // machine-name level.
                Directory.CreateDirectory(TempFileLocation);
            }
        }

        /// <summary>
        /// Supplies a ready repository, so getFullTextRepository never builds one and the session's
        /// data source is then ignored.
        /// </summary>
        internal ConfigurationController(IFullTextRepository fullTextRepository)
        {
            _fullTextRepository = fullTextRepository;
        }

        /// <summary>
        /// Builds the data access provider, the search engine and the repository only once. The
        /// session matters only on that first call, where its DataSourceName chooses the database,
        /// and later sessions reuse the same repository.
        /// </summary>
        internal IFullTextRepository getFullTextRepository(Session session)
        {
            if (_fullTextRepository == null)
            {
                var dataAccessProvider = new DataAccessProvider(session.DataSourceName);
                var dtSearchEngine = new dtSearchEngine(dataAccessProvider, TempFileLocation);

                _fullTextRepository = new FullTextRepository(dtSearchEngine, dataAccessProvider);
            }

            return _fullTextRepository;
        }

        [HttpGet]
        public ServerList GetServers(string guid)
        {
            try
            {
                // This resolve-then-validate pair starts almost every action, so the permission
                // check runs before any repository or blob access.
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                return getFullTextRepository(session).GetServers();
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                // Rethrows with the original stack instead of returning a 500 content result,
                // unlike the other actions. Web API then forms the error response.
                throw;
            }
        }

        [HttpGet]
        public IHttpActionResult GetServer([FromUri] string guid, [FromUri] long id)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                return Json(getFullTextRepository(session).GetServer(id), _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult UpdateServer([FromUri] string guid, [FromBody] Server server)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                getFullTextRepository(session).UpdateServer(server);
                // The update is written before the server cache is cleared, so the next server
                // read reloads the changed data.
                getFullTextRepository(session).InvalidateServerCache();
                return Ok();
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult UpdateServers([FromUri] string guid, [FromBody] ServerList servers)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // Servers are updated one by one. If one update throws, the earlier updates stay
                // written, and the cache invalidation after the loop never runs.
                foreach (Server server in servers)
                {
                    getFullTextRepository(session).UpdateServer(server);
                }

                // The cache is cleared once for the whole batch, not once per server.
                getFullTextRepository(session).InvalidateServerCache();
                return Ok();
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpGet]
        [ActionName("GetIndexes")]
        public IHttpActionResult GetIndexes(string guid)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // Passes the session so the repository can decide which indexes this user may
                // configure.
                return Json(getFullTextRepository(session).GetConfigurableIndexes(session), _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetIndex(string guid, long id)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                return Json(getFullTextRepository(session).GetIndex(session, id), _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetStatusCounts(string guid)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                return Json(getFullTextRepository(session).GetStatuses(session), _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetIndexStats(string guid)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // Let the system know we want to retreive fresh Index Stats the next time
                getFullTextRepository(session).InvalidateIndexCache();
                // Clears the index cache first, so the repository fetches fresh figures. The
                // Copy() of the result is serialized instead of the object the repository returns.
                return Json(getFullTextRepository(session).GetIndexStats(session).Copy(), _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult CreateIndex([FromUri] string guid, [FromBody] Models.Index index)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // A null here means the document type is not found for this session. The attempt
                // is written to the error log and the audit log, and the ApplicationException
                // message 'Insufficient rights.' becomes the 500 body.
                if (null == DocumentType.FromID(session, index.DocumentTypeID))
                {
                    Log.WriteError($"User {session.User.ID} attempted to create catalog for document type {index.DocumentTypeID} without permission to document type");
                    Log.AuditFailure($"User {session.User.ID} attempted to create catalog for document type {index.DocumentTypeID} without permission to document type");
                    throw new ApplicationException("Insufficient rights.");
                }

                // The repository gets the data source name instead of the session, and the new
                // index id is returned in a 200 body.
                var newIndexId = getFullTextRepository(session).CreateIndex(session.DataSourceName, index);
                return Ok(newIndexId);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult UpdateIndexes([FromUri] string guid, [FromBody] IndexList indexes)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // Returns the repository's result for the whole list as JSON.
                return Json(getFullTextRepository(session).UpdateIndexes(session, indexes), _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        /// <summary>
        /// Gets whether work is still occurring for the given token.
        /// Use POST(SetWorkHandled) to inform us that you've acknowledged and handled a token.
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="token"></param>
        /// <returns>The status of the work or 404 if a token isn't found</returns>
        [HttpGet]
        public IHttpActionResult GetWorkStatus([FromUri] string guid, [FromUri] string token)
        {
            try
            {
                // An empty or null token is rejected with 400 before any session lookup or
                // permission check.
                if (string.IsNullOrEmpty(token))
                {
                    Log.WriteError("No token provided to GetWorkStatus request.");
                    return BadRequest("No token provided.");
                }

                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                object val;
                // Work tokens live in the session cache map under the FullText key. Once
                // SetWorkHandled removes a token, this lookup fails and the request gets a 404.
                if (session.Cache.TryGetValueFromCacheMap(CacheKey.FullText, token, out val))
                {
                    // Cloneable values are copied, so the object serialized is a clone and not the
                    // cached instance.
                    if (val is ICloneable cloneable)
                    {
                        val = cloneable.Clone();
                    }
                    // Uses the default Json settings, not _jsonSettings, so null properties are
                    // kept in the output.
                    return Json(val);
                }

                Log.WriteError("Token '{0}' not found when checking work status.", token);
                return NotFound();
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        /// <summary>
        /// Tell the system that you've acknowledged and handled the completion of a 
        /// particular token.
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="token"></param>
        /// <returns>Status or 404 if the token isn't found</returns>
        [HttpPost]
        public IHttpActionResult SetWorkHandled([FromUri] string guid, [FromUri] string token)
        {
            try
            {
                if (string.IsNullOrEmpty(token))
                {
                    Log.WriteError("No token provided to SetWorkHandled request.");
                    return BadRequest("No token provided.");
                }

                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // Removing the entry acknowledges the work. A second call with the same token
                // finds nothing and returns 404.
                if (session.Cache.TryRemoveFromCacheMap(CacheKey.FullText, token))
                {
                    return Ok();
                }

                Log.WriteError("Token '{0}' not found when setting work handled.", token);
                return NotFound();
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult DeleteIndexes([FromUri] string guid, [FromBody] IEnumerable<long> indexIDs)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // Passes the ids straight to the repository. The result is serialized with default
                // settings.
                var result = getFullTextRepository(session).DeleteIndexes(session, indexIDs);
                return Json(result);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult RequeueFailedDocuments([FromUri] string guid)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // Takes no body, because the repository works out which documents failed.
                var result = getFullTextRepository(session).RequeueFailedDocuments(session);
                return Json(result);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult MigrateDocuments([FromUri] string guid, [FromBody] DocumentMigrationJob migrationJob)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // The migration runs before any audit is written, so if it throws, no audit entry
                // is saved.
                var result = getFullTextRepository(session).MigrateDocuments(session, migrationJob);

                // Standard Audit Entry
                var auditEntry = Meldanix.Core.Audit.AuditEntry.NewEntry<Meldanix.Core.Audit.LogAdminItem.FullTextMigrationLogEntry>(session);
                // Type ids are joined with ", ", so [3, 7] is stored as "3, 7".
                auditEntry.DocTypes = string.Join(", ", migrationJob.TypeIDs);
                auditEntry.Remove = migrationJob.Remove;
                // File types, start date and end date are set on the entry only when the job
                // supplies them. An empty list or a missing date leaves that field unset.
                if(migrationJob.IncludedFiletypeIDs.Count > 0)
                {
                    auditEntry.FileTypes = string.Join(", ", migrationJob.IncludedFiletypeIDs);
                }
                if (migrationJob.StartDate.HasValue)
                {
                    auditEntry.StartDate = migrationJob.StartDate;
                }
                if (migrationJob.EndDate.HasValue)
                {
                    auditEntry.EndDate = migrationJob.EndDate;
                }
                // Remove and FailedOnly are always recorded, whatever their value.
                auditEntry.FailedOnly = migrationJob.FailedOnly;
                auditEntry.Save();

                return Json(result);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetFileTypes([FromUri] string guid)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // File types are gathered for the whole system, not per index.
                var fileTypes = FileType.GetFileTypesForSystem(session);
                var modelData = new Dictionary<long, string>();

                foreach (var type in fileTypes)
                {
                    // The blocked list is checked against FileTypeID, but the output is keyed by
                    // ID. A duplicate ID would make Add throw and end in a 500.
                    if (!Meldanix.Common.Core.FullText.Utilities.FullTextBlockedTypes.Contains(type.FileTypeID))
                    {
                        modelData.Add(type.ID, type.NameLocalized);
                    }
                }

                return Json(modelData, _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetDocTypeGroups([FromUri] string guid)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // Returns a map from group id to localized name.
                var dtgList = DocumentTypeGroup.GetDocumentTypeGroups(session);
                var modelData = new Dictionary<long, string>();

                foreach (var dtg in dtgList)
                {
                    modelData.Add(dtg.ID, dtg.NameLocalized);
                }

                return Json(modelData, _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetDocTypesForGroup([FromUri] string guid, [FromUri] long dtgID)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                var dtgList = DocumentTypeGroup.GetDocumentTypeGroups(session);
                // The group is looked up among the groups this session can see, and then only that
                // group's document types are listed.
                var dtg = dtgList.Find(dtgID);

                var docTypeTypes = dtg.GetDocumentTypes(session);
                var modelData = new Dictionary<long, string>();

                foreach (var type in docTypeTypes)
                {
                    modelData.Add(type.ID, type.NameLocalized);
                }

                return Json(modelData, _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetDocTypes([FromUri] string guid)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                var dtgList = DocumentTypeGroup.GetDocumentTypeGroups(session);
                var modelData = new List<DocTypeModel>();

                foreach (var dtg in dtgList)
                {
                    foreach (var dt in dtg.GetDocumentTypes(session))
                    {
                        // The result is flattened to one entry per group and type pair. A type
                        // found in two groups appears twice, each time with a different group id.
                        modelData.Add(new DocTypeModel(dt.ID, dtg.ID, dt.NameLocalized));
                    }
                }

                return Json(modelData, _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetThesaurusObject([FromUri] string guid)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);
                // The thesaurus is stored as blob number 1 in the session's data source.
                ThesaurusServiceObject tso = new ThesaurusServiceObject();
                using (Stream objStream = BlobAccess<ftthesaurusblob>.ReadBlob(session.DataSourceName, 1))
                {
                    // An empty blob means nothing has been saved yet, so a default object is
                    // returned instead of being parsed.
                    if (objStream.Length == 0)
                    {
                        tso = new ThesaurusServiceObject();
                    }
                    else
                    {
                        tso = ThesaurusServiceObject.FromStream(objStream);
                    }
                }
                return Json(tso, _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult UpdateThesaurusObject([FromUri] string guid, [FromBody] ThesaurusServiceObject tso)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);
                try
                {
                    
                    // If the request body is null, this line throws, and the inner catch returns a
                    // plain 500 with no message body.
                    Log.WriteInfo("Updating Thesaurus. Provided: {0} Custom: {1} Terms: {2}", tso.EnableWordsNet, tso.EnableCustom, tso.Thesaurus.Count);
                    //clean up possible duplicate terms and ensure all terms have at least one expansion
                    tso.Thesaurus.CleanInvalidItems();
                    using (Stream objStream = tso.GetStream())
                    {
                        // Rewinds the stream so the upload reads from its first byte and not from
                        // wherever GetStream left the position.
                        objStream.Seek(0, SeekOrigin.Begin);
                        BlobAccess<ftthesaurusblob>.UpdateBlob(session.DataSourceName, objStream, 1);
                    }

                }
                catch (Exception ex)
                {
                    Log.WriteError(ex);
                    // Unlike the outer catch, this result carries no error message in its body.
                    return InternalServerError();
                }


                return Ok();
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        /// <summary>
        /// Endpoint to return all available doc types that were specified when IDOL was shut down.
        /// </summary>
        /// <param name="guid">GUID of the session</param>
        /// <returns>DocType IDs that were specified when IDOL was shut down.</returns>
        [HttpGet]
        public IHttpActionResult GetIDOLDocTypes([FromUri] string guid)
        {
            try
            {
                var session = new AppServices().GetSession(guid);
                validateAccess(session);

                // The repository needs no session here, only the access check above.
                return Json(getFullTextRepository(session).GetAllIDOLDocTypes(), _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetIDOLThesaurus([FromUri] string guid)
        {
            // Always returns an empty list, with no session lookup or permission check.
            return Json(new List<string>(), _jsonSettings);
        }

        [HttpGet]
        public IHttpActionResult GetServerStatuses([FromUri] string guid)
        {
            try
            {
                // Neither status action calls validateAccess, so any resolvable session can read
                // server statuses.
                var session = new AppServices().GetSession(guid);

                return Json(getFullTextRepository(session)?.GetServerStatuses(), _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetServerStatus([FromUri] string guid, [FromUri] long id)
        {
            try
            {
                var session = new AppServices().GetSession(guid);

                // Reads one server's status by id through the same shared repository.
                return Json(getFullTextRepository(session)?.GetServerStatus(id), _jsonSettings);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
                return Content(HttpStatusCode.InternalServerError, ex.Message);
            }
        }

        /// <summary>
        /// Returns quietly when the session has the SystemGroup configuration right. Otherwise it
        /// writes the user's name and id to the error log and the audit log, then throws
        /// HttpResponseException with Forbidden.
        /// </summary>
        internal void validateAccess(Session session)
        {
            if (session.HasPermission(ConfigurationRight.SystemGroup))
            {
                return;
            }

            Log.WriteError("User '{0}'({1}) lacks the appropriate permissions to configure the Full-Text system.", session.User.Name, session.User.ID);
            Log.AuditFailure($"User '{session.User.Name}'({session.User.ID}) lacks the appropriate permissions to configure the Full-Text system.");
            throw new HttpResponseException(HttpStatusCode.Forbidden);
        }
    }
}
