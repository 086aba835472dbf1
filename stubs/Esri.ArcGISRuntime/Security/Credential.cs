// Stand-in for Esri.ArcGISRuntime.Security.Credential: the sign-in held for a portal or service.
using System;

namespace Esri.ArcGISRuntime.Security
{
    public abstract class Credential
    {
        public Uri ServiceUri { get; set; }
    }
}
