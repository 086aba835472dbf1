/*
 * Creates a share for a document or a folder by POSTing share options to that item's share route
 * and returning the deserialized share. The shared base turns a 400 response that has a body into
 * a specific exception. If the password-failure flag is set, it throws an invalid password
 * exception. If the body holds a list of validation errors, those are joined into one message.
 * Otherwise the raw body is reported. Other failing statuses fall through to the common handler.
 */
using Meldanix.ShareBaseSdk.Exceptions;
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal abstract class BaseCreateShareEndpoint<InputT, OutputT> : ShareBasePostEndpoint<InputT, OutputT>
    {
        public virtual async Task<OutputT> CallAsync(long itemId, InputT shareData, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { itemId };

            return await CallAsync(shareData, uriParams, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// This handler only runs for non-success responses, and every path through the 400 branch
        /// ends in a throw.
        /// </summary>
        internal override async Task HandleNonSuccessStatusAsync(HttpResponseMessage response)
        {
            //A 400 on create share endpoints signals a validation error.
            if (response.StatusCode == HttpStatusCode.BadRequest && response.Content != null)
            {
                // The body is read once as a string so that both parse attempts below can reuse
                // it.
                string responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // Only JSON reader errors are swallowed, so the next parse and the raw-body
                // message still run; the password exception thrown inside escapes unchanged.
                try
                {
                    var error = Newtonsoft.Json.JsonConvert.DeserializeObject<CreateShareErrorResponse>(responseContent);
                    if (error != null && error.InvalidPassword)
                    {
                        throw new ShareBaseInvalidPasswordException("Error creating share: " + error.Error);
                    }
                }
                catch (Newtonsoft.Json.JsonReaderException) { }
                try
                {
                    var errorResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ValidationErrorResponse>(responseContent);
                    if (errorResponse?.Errors != null)
                    {
                        string errors = "";
                        foreach (Error error in errorResponse.Errors)
                        {
                            // Entries are joined with no separator, so two errors give "T1 - I1:
                            // D1T2 - I2: D2".
                            errors += error.Title + " - " + error.Instance + ": " + error.Detail;
                        }
                        throw new ShareBaseException("Error creating share: " + errors);
                    }
                }
                catch (Newtonsoft.Json.JsonReaderException) { }
                // Reached when the body matched neither error shape or was not JSON at all.
                throw new ShareBaseException("Error creating share: " + responseContent);
            }
            await base.HandleNonSuccessStatusAsync(response).ConfigureAwait(false);
        }
    }

    internal class CreateDocumentShareEndpoint : BaseCreateShareEndpoint<SharedDocumentOptions, DocumentShare>
    {
        public override string UriTemplate => "api/documents/{0}/share";
    }

    internal class CreateFolderShareEndpoint : BaseCreateShareEndpoint<SharedFolderOptions, FolderShare>
    {
        public override string UriTemplate => "api/folders/{0}/share";
    }
}
