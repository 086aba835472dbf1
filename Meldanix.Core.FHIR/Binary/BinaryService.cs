/*
 * Serves a Binary resource by its resource ID to the current session's user. FromResourceId first
 * checks the view-documents privilege, then loads the stored binary record and resolves its MIME
 * type. It records the read through the core wrapper and only then wraps the record in an
 * FHIRBinary, which opens its content stream only when asked. Every failure path returns a
 * completed task holding null rather than throwing, so callers must treat null as "nothing
 * returned". Only the permission failure also adds an issue here.
 */
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Core.FHIR.Binary.Data;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Core.FHIR.Wrappers;
using Meldanix.Security;
using Microsoft.Owin.Logging;

namespace Meldanix.Core.FHIR.Binary
{
    internal sealed class BinaryService: IBinaryService
    {
        #region members

        private readonly IBinaryDataAccess _dataAccess;
        private readonly ICoreWrapper _coreWrapper;
        private readonly IMimeTypeProvider _mimeTypeProvider;
        private readonly IIssueWriter _issueWriter;
        private readonly ICoreSessionProvider _sessionProvider;
        private readonly IPermissionUtility _permissionUtility;
        private readonly ILogger _logger;
        #endregion members

        #region constructors

        public BinaryService(IIssueWriter issueWriter, IBinaryDataAccess dataAccess, ICoreWrapper coreWrapper, IMimeTypeProvider mimeTypeProvider,
            ICoreSessionProvider sessionProvider, IPermissionUtility permissionUtility, ILoggerFactory loggerFactory)
        {
            Guard.VerifyArgumentNotNull(issueWriter, nameof(issueWriter));
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            Guard.VerifyArgumentNotNull(coreWrapper, nameof(coreWrapper));
            Guard.VerifyArgumentNotNull(mimeTypeProvider, nameof(mimeTypeProvider));
            Guard.VerifyArgumentNotNull(sessionProvider, nameof(sessionProvider));
            Guard.VerifyArgumentNotNull(permissionUtility, nameof(permissionUtility));
            Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));

            _issueWriter = issueWriter;
            _dataAccess = dataAccess;
            _coreWrapper = coreWrapper;
            _mimeTypeProvider = mimeTypeProvider;
            _sessionProvider = sessionProvider;
            _permissionUtility = permissionUtility;

            _logger = loggerFactory.Create(nameof(BinaryService));
            Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Runs synchronously and returns completed tasks. The order matters: the privilege check
        /// comes before any data access, so an unauthorized user never triggers a lookup, and the
        /// read is logged only after both the record and its MIME type are found.
        /// </summary>
        public Task<IFHIRBinary> FromResourceId(string resourceId)
        {
            var session = _sessionProvider.GetSession();

            if (!_permissionUtility.HasPrivilege(session, ClientPrivilege.ViewDocuments))
            {
                // Only the verbose log names the user. The issue added next carries a generic
                // message, with empty strings as its last two arguments.
                _issueWriter.LogVerbose(_logger, $"User '{session.User.Name}' does not have permission to view documents.");
                _issueWriter.AddCriticalIssue(_logger, $"User is not authorized to perform this action.", IssueType.Security, "", "");
                return Task.FromResult((IFHIRBinary)null);
            }

            var binaryData = _dataAccess.FromResourceId(resourceId);

            if (binaryData == null)
            {
                _issueWriter.LogVerbose(_logger, $"Could not find Binary '{resourceId}'.");
                return Task.FromResult((IFHIRBinary)null);
            }

            IMimeType mimeType = _mimeTypeProvider.FromID(binaryData.MimeTypeID);

            if (mimeType == null)
            {
                _issueWriter.LogVerbose(_logger, $"Could not find MimeType for Binary '{resourceId}'.");
                return Task.FromResult((IFHIRBinary)null);
            }

            // A false result from LogFHIRRead stops the read and returns null without adding any
            // issue or log entry here. Because of this, a binary is never handed out unless its
            // read was recorded.
            if (!_coreWrapper.LogFHIRRead(ResourceType.Binary, binaryData.DocumentID, resourceId)) return Task.FromResult((IFHIRBinary)null);

            // FHIRBinary keeps the core wrapper so that the content stream is fetched when
            // GetStream is called, not here.
            IFHIRBinary fhirBinary = new FHIRBinary(binaryData, _coreWrapper, mimeType);
            _issueWriter.LogVerbose(_logger, $"Returning Binary '{resourceId}'.");

            return Task.FromResult(fhirBinary);
        }

        #endregion methods
    }
}
