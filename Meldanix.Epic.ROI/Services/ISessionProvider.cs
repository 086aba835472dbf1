/*
 * Authenticating an Epic model yields a disposable container that hands out the Core session.
 */
using System;

namespace Meldanix.Epic.ROI.Services
{
    internal interface ISessionContainer : IDisposable
    {
        Core.Session GetSession();
    }

    internal interface ISessionProvider
    {
        ISessionContainer Authenticate(IEpicAuthenticationModel authModel);
    }
}
