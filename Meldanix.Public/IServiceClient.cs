/*
 * Sends a request list and returns a response list, either blocking through Execute or through the
 * Begin and End async pattern.
 */
using System;

namespace Meldanix.Public
{
    public interface IServiceClient
    {
        IResponseList Execute(IRequestList requestList);
        /// <summary>
        /// Pass the IAsyncResult from BeginExecute to EndExecute to get the responses.
        /// </summary>
        IAsyncResult BeginExecute(IRequestList requestList, AsyncCallback callback, object asyncState);
        IResponseList EndExecute(IAsyncResult asyncResult);
    }
}
