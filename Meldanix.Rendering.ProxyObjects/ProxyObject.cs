/*
 * Base for the proxies: each instance gets a new GUID key at construction, and getTempFilePath
 * builds a unique .pim path in the directory named by one environment variable, falling back to
 * TEMP when that is empty.
 */
using System;

namespace Meldanix.Rendering.ProxyObjects
{
    /// <summary>
    /// Base proxy object that handles key generation and other static items
    /// </summary>
    public class ProxyObject
    {
        protected Guid _key;

        protected ProxyObject()
        {
            _key = Guid.NewGuid();
        }

        protected string getTempFilePath()
        {
            var directory = Environment.GetEnvironmentVariable("ONBASETEMP");

            if (String.IsNullOrEmpty(directory))
                directory = Environment.GetEnvironmentVariable("TEMP");
            string FileName = System.IO.Path.Combine(directory, Guid.NewGuid().ToString() + ".pim");

            return FileName;
        }
    }
}
