/*
 * SOAP client contracts: a service client with a settable URL, and a disposable standard client
 * that also has cookies, a timeout and a token.
 */
using System;
using System.Net;

using Meldanix.Public;

namespace Meldanix.Public
{
    public interface ISoapServiceClient : IServiceClient
    {
        string URL { get; set; }
    }

    public interface IStandardSoapServiceClient : ISoapServiceClient, IDisposable
    {
        /// <summary>
        /// The container has only a getter, so callers add cookies to it rather than replace it.
        /// </summary>
        CookieContainer CookieContainer { get; }
        int Timeout { get; set; }
        string OB_Token { get; }
    }
}
