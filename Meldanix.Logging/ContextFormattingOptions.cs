using System.Net;
using System.Net.Sockets;

namespace Meldanix.Logging
{
    /// <summary>
    /// How a route wants context values written.
    /// </summary>
    public class ContextFormattingOptions
    {
        /// <summary>
        /// When true, IP addresses are written in full rather than masked.
        /// </summary>
        public bool DisableIPAddressMasking { get; set; }

        /// <summary>
        /// Masks an IP address unless masking is disabled: the last octet of an IPv4 address and
        /// the last 80 bits of an IPv6 address are zeroed. Text that is not an IP address is
        /// returned as it is.
        /// </summary>
        public string FormatIPAddress(string ipAddress)
        {
            if (DisableIPAddressMasking || string.IsNullOrEmpty(ipAddress) || !IPAddress.TryParse(ipAddress, out var address))
            {
                return ipAddress;
            }

            var bytes = address.GetAddressBytes();
            var keep = address.AddressFamily == AddressFamily.InterNetwork ? 3 : 6;
            for (var i = keep; i < bytes.Length; i++)
            {
                bytes[i] = 0;
            }

            return new IPAddress(bytes).ToString();
        }
    }
}
