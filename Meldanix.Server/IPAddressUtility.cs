using System.Net;
using System.Net.Sockets;
using System.Web;

namespace Meldanix.Server
{
    /// <summary>
    /// Convenience methods for working with <see cref="System.Net.IPAddress"/>.
    /// </summary>
    public static class IPAddressUtility
    {
        /// <summary>
        /// Gets the IP address of the machine.
        /// </summary>
        /// <param name="addressFamily">The address family used to find the IP.</param>
        /// <returns>An <see cref="System.Net.IPAddress"/> if an address exists; otherwise, <see cref="System.Net.IPAddress.None"/>.</returns>
        public static IPAddress GetIPAddress(AddressFamily addressFamily)
        {
            // IPAddress.None is the return value when nothing matches or when a family other than
            // IPv4 or IPv6 is passed.
            IPAddress result = IPAddress.None;

            if (addressFamily == AddressFamily.InterNetwork ||
                addressFamily == AddressFamily.InterNetworkV6)
            {
                // null when not called from a 
                // web thread (file watchers for instance)
                if (HttpContext.Current != null)
                {
                    HttpRequest request = HttpContext.Current.Request;
                    // Resolves the address the current request came from, so on a web thread the
                    // client side of the connection is tried first.
                    IPAddress[] hostAddresses = Dns.GetHostAddresses(request.UserHostAddress);

                    foreach (IPAddress hostAddress in hostAddresses)
                    {
                        if (hostAddress.AddressFamily == addressFamily)
                        {
                            result = hostAddress;
                            break;
                        }
                    }
                }

                // IPAddress.None compares by value, so this falls back to the machine's own host
                // name whenever the request gave no address of the wanted family or there was no
                // request.
                if (result == IPAddress.None)
                {
                    IPAddress[] addresses = Dns.GetHostAddresses(Dns.GetHostName());

                    foreach (IPAddress address in addresses)
                    {
                        if (address.AddressFamily == addressFamily)
                        {
                            // The first match in DNS order wins; on a multi-homed machine the
                            // result depends on that order.
                            result = address;
                            break;
                        }
                    }
                }
            }
            return result;
        }

    }
}
