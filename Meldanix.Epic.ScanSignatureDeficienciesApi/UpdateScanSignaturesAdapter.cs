namespace Meldanix.Epic.ScanSignatureDeficienciesApi
{
    using Meldanix.Common;
    using Meldanix.Core;
    using Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Implementation of <see cref="IEhrDeficiencyAdapter"/> for sending deficiencies to the Epic
    /// Scan Signature Deficiency API.
    /// </summary>
    public sealed class UpdateScanSignaturesAdapter : IEhrDeficiencyAdapter
    {
        private readonly IDeficiencyProvider _deficiencyProvider;
        private readonly IScanSignatureClient _scanSignatureClient;
        private readonly IUserProvider _userProvider;
        private readonly IPatientProvider _patientProvider;
        private readonly IPhysicianProvider _physicianProvider;
        private readonly EpicScanSigApiLogger _logger;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logger">Logger; cannot be null.</param>
        /// <param name="deficiencyProvider">Deficiency Provider for retrieving deficiency information from OnBase; cannot be null.</param>
        /// <param name="scanSigClient">Client for sendind Scan Signature Update requests; cannot be null.</param>
        /// <param name="userProvider">User Provider for retrieving User information for Epic request; cannot be null.</param>
        /// <param name="patientProvider">Patient Provider for retrieving Patient information for Epic request; cannot be null.</param>
        /// <param name="physicianProvider">Physician Provider for retrieving Physician information for Epic request; cannot be null.</param>
        /// <exception cref="ArgumentNullException">Thrown if any argument is <see langword="null"/>.</exception>
        public UpdateScanSignaturesAdapter(
            ILogger logger,
            IDeficiencyProvider deficiencyProvider,
            IScanSignatureClient scanSigClient,
            IUserProvider userProvider,
            IPatientProvider patientProvider,
            IPhysicianProvider physicianProvider)
        {
            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }
            _logger = new EpicScanSigApiLogger(logger);
            _deficiencyProvider = deficiencyProvider ?? throw new ArgumentNullException(nameof(deficiencyProvider));
            _scanSignatureClient = scanSigClient ?? throw new ArgumentNullException(nameof(scanSigClient));
            _userProvider = userProvider ?? throw new ArgumentNullException(nameof(userProvider));
            _patientProvider = patientProvider ?? throw new ArgumentNullException(nameof(patientProvider));
            _physicianProvider = physicianProvider ?? throw new ArgumentNullException(nameof(physicianProvider));
        }

        /// <inheritdoc/>
        public IActionResult Rollback(IEnumerable<IOnBaseDeficiency> deficiencies)
        {
            _logger.LogEnter(nameof(Rollback) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");
            Guard.VerifyArgumentNotNull(deficiencies, nameof(deficiencies));

            // Blocks the calling thread until the whole send finishes. ConfigureAwait(false) means
            // the continuation does not need the caller's synchronization context to complete.
            IActionResult result = RollbackAsync(deficiencies).ConfigureAwait(false).GetAwaiter().GetResult();

            _logger.LogExit(nameof(Rollback) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");
            return result;
        }

        /// <inheritdoc/>
        public async Task<IActionResult> RollbackAsync(IEnumerable<IOnBaseDeficiency> deficiencies)
        {
            _logger.LogEnter(nameof(RollbackAsync) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");
            Guard.VerifyArgumentNotNull(deficiencies, nameof(deficiencies));
            // This is a lazy query over the caller's sequence, so every later Count, Where or
            // FindDocumentIds call enumerates the source again and applies the filter again.
            deficiencies = deficiencies.Where(d => d.DocumentID > 0);
            _logger.LogInfo("Rolling Back changes to {0} deficiencies.", deficiencies.Count());

            IEnumerable<long> docIds = FindDocumentIds(deficiencies);

            var requests = new List<DocumentRequest>();
            foreach (var docId in docIds)
            {
                _logger.LogTrace($"Rolling back changes to document '{docId}'");
                // Rollback ignores the statuses on the passed deficiencies. It resends each
                // affected document's current state as the provider reports it, so the external
                // record matches the archive again.
                var defs = _deficiencyProvider.GetDocumentDeficiencies(docId);
                requests.Add(CreateDocumentRequest(docId, defs));
            }

            // A failed send is returned as a result with errors rather than thrown. Only the
            // status mapping in CreateDocumentRequest can throw out of this method.
            IActionResult result = await SendRequestInternalAsync(requests).ConfigureAwait(false);

            if (result.HasErrors)
            {
                _logger.LogError("Failed to roll back changes to Epic system.");
            }

            _logger.LogExit(nameof(RollbackAsync) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");

            return result;
        }

        /// <inheritdoc/>
        public IActionResult Create(IEnumerable<IOnBaseDeficiency> deficiencies)
        {
            Guard.VerifyArgumentNotNull(deficiencies, nameof(deficiencies));
            return CreateAsync(deficiencies).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        /// <inheritdoc/>
        public async Task<IActionResult> CreateAsync(IEnumerable<IOnBaseDeficiency> deficiencies)
        {
            _logger.LogEnter(nameof(CreateAsync) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");
            Guard.VerifyArgumentNotNull(deficiencies, nameof(deficiencies));
            // Count enumerates the caller's sequence once more before filtering, so a sequence
            // that can only be read once would be used up here.
            _logger.LogDebug(
                $"{deficiencies.Count()} total new OnBase deficiencies found.");
            _logger.LogInfo(
                "Filtering out non-document deficiencies.");
            deficiencies = deficiencies.Where(d => d.DocumentID > 0);
            _logger.LogDebug(
                $"{deficiencies.Count()} new OnBase document deficiencies found.");

            IEnumerable<long> docIds = FindDocumentIds(deficiencies);
            _logger.LogDebug(
                $"{docIds.Count()} distinct OnBase documents have at least one new deficiency.");
            _logger.LogInfo(
                "Creating Epic Update Scan Signature request for the creation of deficiencies.");
            var requests = new List<DocumentRequest>();
            foreach (var docId in docIds)
            {
                var defs = _deficiencyProvider.GetDocumentDeficiencies(docId);
                _logger.LogDebug(
                    $"{defs.Count()} existing OnBase deficiencies on document '{docId}'.");

                // Add the new deficiencies for sending.
                defs = defs.Concat(deficiencies.Where(d => d.DocumentID == docId));
                requests.Add(CreateDocumentRequest(docId, defs));
            }

            IActionResult result = await SendRequestInternalAsync(requests).ConfigureAwait(false);

            _logger.LogExit(nameof(CreateAsync) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");

            return result;
        }

        /// <inheritdoc/>
        public IActionResult Delete(IEnumerable<IOnBaseDeficiency> deficiencies)
        {
            Guard.VerifyArgumentNotNull(deficiencies, nameof(deficiencies));
            return DeleteAsync(deficiencies).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        /// <inheritdoc/>
        public async Task<IActionResult> DeleteAsync(IEnumerable<IOnBaseDeficiency> deficiencies)
        {
            _logger.LogEnter(nameof(DeleteAsync) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");
            Guard.VerifyArgumentNotNull(deficiencies, nameof(deficiencies));
            deficiencies = deficiencies.Where(d => d.DocumentID > 0);
            _logger.LogInfo("Creating Epic Update Scan Signature Request for the deletion of deficiencies...");
            IEnumerable<long> docIds = FindDocumentIds(deficiencies);
            var requests = new List<DocumentRequest>();

            // Deletion 'Marks' the OnBase data as Incomplete and expects that OnBase has already
            // acknowledged and marked deficiencies Incomplete or deleted them as necessary.
            foreach (var docId in docIds)
            {
                // Only the IDs of this document's passed deficiencies are handed to the provider
                // overload that takes IDs, so the request reflects the state the provider returns
                // for them.
                IEnumerable<long> defIds = deficiencies.Where(d => d.DocumentID == docId)
                    .Select(d => d.ID);
                IEnumerable<IOnBaseDeficiency> defs = _deficiencyProvider.GetDocumentDeficiencies(docId, defIds);
                requests.Add(CreateDocumentRequest(docId, defs));
            }

            IActionResult result = await SendRequestInternalAsync(requests).ConfigureAwait(false);

            _logger.LogExit(nameof(DeleteAsync) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");

            return result;
        }

        /// <inheritdoc/>
        public IActionResult Update(IEnumerable<IOnBaseDeficiency> deficiencies)
        {
            Guard.VerifyArgumentNotNull(deficiencies, nameof(deficiencies));
            return UpdateAsync(deficiencies).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        /// <inheritdoc/>
        public async Task<IActionResult> UpdateAsync(IEnumerable<IOnBaseDeficiency> deficiencies)
        {
            _logger.LogEnter(nameof(UpdateAsync) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");
            Guard.VerifyArgumentNotNull(deficiencies, nameof(deficiencies));
            deficiencies = deficiencies.Where(d => d.DocumentID > 0);
            _logger.LogInfo("Creating Epic Update Scan Signature Request for the update of deficiencies...");
            IEnumerable<long> docIds = FindDocumentIds(deficiencies);
            var requests = new List<DocumentRequest>();

            // Combine the document's other deficiencies with the updated ones.
            foreach (var docId in docIds)
            {
                IEnumerable<IOnBaseDeficiency> defs = deficiencies.Where(d => d.DocumentID == docId);
                IEnumerable<long> updateIds = defs.Select(d => d.ID);
                // Stored deficiencies come first and the updated ones are appended after them. Per
                // physician, ResolveStatus combines both, so an Incomplete from either side wins.
                IEnumerable<IOnBaseDeficiency> existing = _deficiencyProvider.GetDocumentDeficiencies(docId, updateIds);
                existing = existing.Concat(defs);
                requests.Add(CreateDocumentRequest(docId, existing));
            }

            IActionResult result = await SendRequestInternalAsync(requests).ConfigureAwait(false);

            _logger.LogExit(nameof(UpdateAsync) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");

            return result;
        }

        /// <summary>
        /// Internal method for sending Epic Scan Signature Update Requests to Epic.
        /// </summary>
        /// <param name="documentRequests">DocumentRequests to send; cannot be null, may be empty.</param>
        /// <returns>IActionResult</returns>
        internal async Task<IActionResult> SendRequestInternalAsync(IEnumerable<DocumentRequest> documentRequests)
        {
            _logger.LogEnter(nameof(SendRequestInternalAsync) + "(IEnumerable<DocumentRequest> documentRequests)");

            IActionResult result;
            // With no documents, neither the user provider nor the client is called, and the
            // result is Success. A batch that was filtered down to nothing therefore never fails.
            if (documentRequests.Any())
            {
                _logger.LogDebug(
                    "Sending Update Scan Signature Request to Epic for Documents: {0}",
                    string.Join(",", documentRequests.Select(d => d.ExternalDocumentID)));

                // All documents go out in one request under a single acting user, so one client
                // failure marks the whole batch as failed.
                var request = new UpdateScanDeficiencyRequest
                {
                    UserID = _userProvider.GetUser(),
                    Documents = documentRequests
                };

                result = await SendRequestInternalAsync(request).ConfigureAwait(false);
            }
            else
            {
                _logger.LogDebug(
                    "No documents found in request. Returning Success.");
                result = ActionResult.Success;
            }

            _logger.LogExit(nameof(SendRequestInternalAsync) + "(IEnumerable<DocumentRequest> documentRequests)");
            return result;
        }

        /// <summary>
        /// Internal method for sending Epic Scan Signature Requests to Epic.
        /// </summary>
        /// <param name="request">Request to send; cannot be null.</param>
        /// <returns>IActionResult</returns>
        internal async Task<IActionResult> SendRequestInternalAsync(UpdateScanDeficiencyRequest request)
        {
            _logger.LogEnter(nameof(SendRequestInternalAsync) + "(UpdateScanDeficiencyRequest request)");
            _logger.LogTrace("Sending Update request to Epic...");

            ActionResult result;
            try
            {
                UpdateScanDeficiencyResponse response = await _scanSignatureClient.SendRequestAsync(request).ConfigureAwait(false);
                // DocumentErrors may be null in a response, and that is logged as zero errors.
                _logger.LogTrace("Response received from Epic with {0} error(s).", response.DocumentErrors?.Count() ?? 0);
                result = new ActionResult(response);
                if (result.HasErrors)
                {
                    LogErrors(result.GetErrors());
                }
            }
            catch (Exception ex)
            {
                _logger.LogException(ex, "Error encountered while sending Update request to Epic.");
                result = new ActionResult(ex);
            }

            _logger.LogExit(nameof(SendRequestInternalAsync) + "(UpdateScanDeficiencyRequest request)");

            return result;
        }

        /// <summary>
        /// Creates a document request from a document ID and its corresponding list of deficiencies.
        /// </summary>
        /// <param name="docId">The OnBase Meldanix.Docid ('DocumentID' in Epic).</param>
        /// <param name="defs">List of OnBase Deficiencies; should all have the corresponding DocumentID.</param>
        /// <returns>Constructed DocumentRequest.</returns>
        internal DocumentRequest CreateDocumentRequest(long docId, IEnumerable<IOnBaseDeficiency> defs)
        {
            _logger.LogEnter(nameof(CreateDocumentRequest) + "(long docId, IEnumerable<IOnBaseDeficiency> defs)");
            _logger.LogTrace("Processing document '{0}' for request.", docId);
            // The providers sequence is lazy. Each enumeration calls GetPhysician again for every
            // physician, and the Count on the next line is one such enumeration.
            var providers = CreateScanSigProvidersFromDeficiencies(defs);
            _logger.LogTrace("Found {0} physician(s) for document '{1}'.", providers.Count(), docId);

            var request = new DocumentRequest
            {
                ExternalDocumentID = docId.ToString(),
                PatientID = _patientProvider.GetPatient(),
                Providers = providers
            };

            _logger.LogExit(nameof(CreateDocumentRequest) + "(long docId, IEnumerable<IOnBaseDeficiency> defs)");
            return request;
        }

        /// <summary>
        /// Converts a collection of OnBase deficiencies into Epic Scan Signature Providers.
        /// </summary>
        /// <param name="deficiencies">List of deficiencies.</param>
        /// <returns>List of Epic Scan Signature Providers.</returns>
        internal IEnumerable<Provider> CreateScanSigProvidersFromDeficiencies(IEnumerable<IOnBaseDeficiency> deficiencies)
        {
            _logger.LogEnter(nameof(CreateScanSigProvidersFromDeficiencies) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");

            // There is one entry per physician ID. Its value folds the statuses of all that
            // physician's deficiencies on this document through ResolveStatus.
            var mapping = new Dictionary<long, SignatureStatus>();
            // For a physician with deficiencies Complete, Declined and Complete, the folded status
            // is Complete, then Declined, then Declined. With Complete, Complete and Incomplete it
            // ends as Incomplete.
            foreach (var d in deficiencies)
            {
                _logger.LogTrace("Processing deficiency '{0}' for physician '{1}' with OnBase Status '{2}'", d.ID, d.PhysicianID, d.Status);
                SignatureStatus status = ConvertToEpicStatus(d.Status);

                // OnBase does not represent distinct physician information on deficiencies as 'owned'
                // by a given physician. Instead, many deficiencies are owned by a single physician
                // and those deficiencies contain cc:mail style 'recipients'.
                // Because of this the physician id for a given deficiency might not ultimately be the
                // controlling status. Epic expects Incomplete deficiencies to override everything else
                // and for more than one none Incomplete deficiency for a given physician to be 'Declined'
                if (mapping.ContainsKey(d.PhysicianID))
                {
                    _logger.LogTrace("Physician '{0}' previously found. Epic Status is '{1}'", d.PhysicianID, mapping[d.PhysicianID]);
                    mapping[d.PhysicianID] = ResolveStatus(status, mapping[d.PhysicianID]);
                    _logger.LogTrace("Physician '{0}' Epic Status now '{1}'", d.PhysicianID, mapping[d.PhysicianID]);
                }
                else
                {
                    _logger.LogTrace("Physician '{0}' not previously found. Epic Status is '{1}'", d.PhysicianID, status);
                    mapping.Add(d.PhysicianID, status);
                }
            }

            var providers = mapping.Select(p =>
                new Provider
                {
                    ProviderID = _physicianProvider.GetPhysician(p.Key),
                    SignatureStatus = p.Value
                });

            _logger.LogExit(nameof(CreateScanSigProvidersFromDeficiencies) + "(IEnumerable<IOnBaseDeficiency> deficiencies)");
            return providers;
        }

        /// <summary>
        /// Converts an OnBase deficiency status to the corresponding Epic deficiency api status.
        /// </summary>
        /// <param name="status">OnBase deficiency status to convert.</param>
        /// <returns>Epic deficiency api status.</returns>
        internal SignatureStatus ConvertToEpicStatus(DeficiencyStatus status)
        {
            _logger.LogEnter(nameof(ConvertToEpicStatus) + "(DeficiencyStatus status)");
            // Completed, Closed and Acknowledged all collapse to Complete. Only Incomplete and
            // Declined keep their own value.
            switch (status)
            {
                case DeficiencyStatus.Incomplete:
                    return SignatureStatus.Incomplete;
                case DeficiencyStatus.Completed:
                case DeficiencyStatus.Closed:
                case DeficiencyStatus.Acknowledged:
                    return SignatureStatus.Complete;
                case DeficiencyStatus.Declined:
                    return SignatureStatus.Declined;
                // Any other status throws here. The throw happens while the request is being
                // built, before the try block in SendRequestInternalAsync, so it escapes the
                // public Create, Update, Delete and Rollback methods instead of becoming an error
                // result.
                default:
                    _logger.LogExit(nameof(ConvertToEpicStatus) + "(DeficiencyStatus status)");
                    throw new Exception($"Cannot map OnBase deficiency status to Epic deficiency status '{status}'");
            }
        }

        /// <summary>
        /// Resolves two Epic deficiency API statuses.
        /// If the statuses are the same, they are returned.
        /// If either status is `Incomplete`, the status is given priority for the selection.
        /// Otherwise, `Declined` is assumed.
        /// </summary>
        /// <param name="one">Status to resolve.</param>
        /// <param name="two">Status to resolve.</param>
        /// <returns>SignatureStatus</returns>
        internal SignatureStatus ResolveStatus(SignatureStatus one, SignatureStatus two)
        {
            _logger.LogEnter(nameof(ResolveStatus) + "(SignatureStatus one, SignatureStatus two)");
            SignatureStatus status;
            // Equality is checked first, so Complete with Complete stays Complete and Declined
            // with Declined stays Declined. Only two different statuses are treated as a conflict.
            if (one == two)
            {
                status = one;
            }
            else if (one == SignatureStatus.Incomplete || two == SignatureStatus.Incomplete)
            {
                status = SignatureStatus.Incomplete;
            }
            else
            {
                // The only case left is Complete with Declined, which resolves to Declined.
                status = SignatureStatus.Declined;
            }
            _logger.LogExit(nameof(ResolveStatus) + "(SignatureStatus one, SignatureStatus two)");
            return status;
        }

        /// <summary>
        /// Finds the distinct document ID's from a collection of OnBase deficiencies.
        /// </summary>
        /// <param name="defs">Collection of OnBase deficiency.</param>
        /// <returns>Collection of document IDs.</returns>
        internal IEnumerable<long> FindDocumentIds(IEnumerable<IOnBaseDeficiency> defs)
        {
            // This loop enumerates the source a second time, before the query below is run, only
            // so each deficiency can be traced.
            foreach (IOnBaseDeficiency def in defs)
            {
                _logger.LogTrace("Type={0}, DocID={1}", def.Type, def.DocumentID);
            }

            // Only Document and ScannedDocument deficiencies with a positive DocumentID produce a
            // request. Distinct keeps the first-seen order, and the result stays lazy, so each
            // caller's Count or foreach runs it again.
            return defs.Where(d => (d.Type == DeficiencyType.Document
                                || d.Type == DeficiencyType.ScannedDocument)
                                && d.DocumentID > 0)
                .Select(d => d.DocumentID)
                .Distinct();
        }

        /// <summary>
        /// Logs the document errors returned by Epic.
        /// </summary>
        /// <param name="errors">List of errors.</param>
        private void LogErrors(IEnumerable<IError> errors)
        {
            foreach (IError item in errors)
            {
                DocumentError error = item as DocumentError;
                _logger.LogError(
                    "Document '{0}' - ERROR '{1}': {2}",
                    error.ExternalDocumentID,
                    error.ErrorCode,
                    error.Description);
            }
        }
    }
}
