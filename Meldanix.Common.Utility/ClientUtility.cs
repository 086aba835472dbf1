using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Meldanix.Common.Utility
{
    /// <summary>
    /// What a client tells the server about the machine it runs on: its MAC addresses, machine ID
    /// and terminal session, used to find and register its workstation.
    /// </summary>
    public static class ClientUtility
    {
        private const int SM_REMOTESESSION = 0x1000;

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int index);

        /// <summary>
        /// The MAC addresses of the network adapters that carry IP, each as 12 hexadecimal digits
        /// (the form of the workstation's MAC address column), '~'-separated, or an empty string
        /// when there is none.
        /// </summary>
        public static string GetMacAddresses()
        {
            List<string> macs = new List<string>();
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback ||
                    !(adapter.Supports(NetworkInterfaceComponent.IPv4) || adapter.Supports(NetworkInterfaceComponent.IPv6)))
                {
                    continue;
                }
                byte[] address = adapter.GetPhysicalAddress().GetAddressBytes();
                if (address.Length > 0)
                {
                    macs.Add(String.Concat(address.Select(b => b.ToString("X2"))));
                }
            }
            return String.Join("~", macs.Distinct());
        }

        /// <summary>
        /// The identifier of this machine that stays when its adapters change: the Windows machine
        /// GUID, or an empty string when it cannot be read.
        /// </summary>
        public static string GetOBMachineID()
        {
            try
            {
                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                    .OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    object value = key == null ? null : key.GetValue("MachineGuid");
                    return value == null ? String.Empty : value.ToString();
                }
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Whether this process runs in a remote (terminal server) session.
        /// </summary>
        public static bool IsTerminalServer()
        {
            try
            {
                return GetSystemMetrics(SM_REMOTESESSION) != 0;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The terminal session of this process, or 0 on the physical console.
        /// </summary>
        public static long GetTerminalSessionID()
        {
            return IsTerminalServer() ? Process.GetCurrentProcess().SessionId : 0L;
        }

        /// <summary>
        /// Reads an object back from the XML node the server wrote it to with XmlSerializer; a null
        /// node gives the type's default.
        /// </summary>
        public static T Deserialize<T>(System.Xml.XmlNode node)
        {
            if (node == null)
            {
                return default(T);
            }
            using (var reader = new System.Xml.XmlNodeReader(node))
            {
                return (T)new System.Xml.Serialization.XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// Reads an object from the JSON a web page sent (JavaScriptSerializer, no length limit);
        /// an empty text gives the type's default.
        /// </summary>
        public static T DeserializeJson<T>(string json)
        {
            if (String.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return new System.Web.Script.Serialization.JavaScriptSerializer { MaxJsonLength = Int32.MaxValue }.Deserialize<T>(json);
        }

        /// <summary>Writes an object as JSON for a web page (JavaScriptSerializer, no length limit).</summary>
        public static string SerializeJson<T>(T value)
        {
            return new System.Web.Script.Serialization.JavaScriptSerializer { MaxJsonLength = Int32.MaxValue }.Serialize(value);
        }

        /// <summary>
        /// Whether the host name or address names this machine.
        /// </summary>
        public static bool IsLocalHost(string host)
        {
            if (String.IsNullOrEmpty(host))
            {
                return false;
            }
            if (String.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase) ||
                String.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            try
            {
                IPAddress[] hostAddresses = Dns.GetHostAddresses(host);
                IPAddress[] localAddresses = Dns.GetHostAddresses(Dns.GetHostName());
                return hostAddresses.Any(a => IPAddress.IsLoopback(a) || localAddresses.Contains(a));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
