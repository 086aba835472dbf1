/*
 * Lets login handlers choose the license consume type for connecting.
 */
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    public class ConnectProcessLoginEventArgs : System.EventArgs
    {
        public LicenseConsumeType LicenseConsumeType;
    }
}
