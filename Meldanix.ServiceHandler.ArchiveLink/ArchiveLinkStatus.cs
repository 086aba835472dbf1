namespace Meldanix.ServiceHandler.ArchiveLink
{
    /// <summary>
    /// The HTTP status codes that an ArchiveLink request answers with; the service page writes
    /// the value to Response.StatusCode. The code's versions name the same status in several ways.
    /// </summary>
    public enum ArchiveLinkStatus
    {
        OK = 200,
        Success = OK,
        AL_SUCCESS = OK,
        is_ok = OK,
        llsOk = OK,

        DocumentCreated = 201,
        llsCreated = DocumentCreated,

        BadRequest = 400,
        BAD_REQUEST = BadRequest,
        llsBadRequest = BadRequest,
        InvalidParameters = BadRequest,
        AL_INVALID_STORE_REQUEST = BadRequest,

        Unauthenticated = 401,
        invalid_certificate = Unauthenticated,

        // mCreate reports an existing document with retCode 403
        OperationFailed_Error = 403,
        llsResourceNotAllowed = OperationFailed_Error,
        DeleteRejected = OperationFailed_Error,

        DocumentNotFound = 404,
        DocumentNotFoundOrNoAuthorization = DocumentNotFound,
        ComponentNotFound = DocumentNotFound,
        invalid_document = DocumentNotFound,
        invalid_component = DocumentNotFound,

        InternalServerError = 500,
        INTERNAL_SERVER_ERROR = InternalServerError,
        llsInternalServerError = InternalServerError,
        generic_error = InternalServerError,
        ArchiveLinkError = InternalServerError,
    }
}
