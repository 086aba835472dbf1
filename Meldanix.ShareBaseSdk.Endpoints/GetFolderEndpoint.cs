/*
 * Fetches one folder by id with a GET, optionally asking the server to embed its folders and
 * documents in the reply.
 */
using Meldanix.ShareBaseSdk.Models;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk.Endpoints
{
    internal class GetFolderEndpoint : ShareBaseGetEndpoint<IShareBaseFolder>
    {
        public override string UriTemplate => "api/folders/{0}";

        public virtual async Task<IShareBaseFolder> CallAsync(long folderId, bool embedFolder, bool embedDocument, CancellationToken cancellationToken)
        {
            var uriParams = new object[] { folderId };
            var queryParam = new Dictionary<string, string>();
            // Both flags give "f,d", folders only gives "f," with a trailing comma, documents only
            // gives "d", and neither gives an empty string.
            string embed = (embedFolder ? "f," : "") + (embedDocument ? "d" : ""); //embed=[f,][d]. f = folders, d = documents.
            // An empty value is left out so that no bare "embed=" is sent.
            if (embed != string.Empty)
            {
                queryParam.Add("embed", embed);
            }

            return await CallAsync(uriParams, queryParam, cancellationToken).ConfigureAwait(false);
        }
    }
}
