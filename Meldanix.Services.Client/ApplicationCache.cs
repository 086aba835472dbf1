/*
 * Backs the CacheBase string dictionary with a named shared-memory block whose name ends in the
 * current process id, so each process gets its own store. Every CacheBase read deserializes the
 * whole dictionary from XML held in that memory, and every write also serializes the whole
 * dictionary back. The XML has a Hashtable root with one Bucket element per entry, holding Key and
 * Value attributes. Dispose releases the shared memory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Meldanix.Types;
using System.Runtime.InteropServices;

namespace Meldanix.Services.Client {
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ApplicationCache : CacheBase, IDisposable {
        private NamedSharedMemory _nsm;

        public ApplicationCache() {
            int pid = Process.GetCurrentProcess().Id;
            // Appending the pid gives each process a separate block, so two processes never read
            // each other's cache.
            _nsm = new NamedSharedMemory("Local\\AB0D00F2-0609-4adc-98A7-C62C5D0ADFAB_" + pid.ToString());
        }

        #region CacheBase Members

        /// <summary>
        /// Reads the cache contents from shared memory.
        /// </summary>
        /// <returns></returns>
        protected override Dictionary<string, string> Deserialize() {
            string xml = _nsm.GetString();
            // Empty or unset shared memory yields an empty dictionary rather than an error.
            if (!string.IsNullOrEmpty(xml)) {
                Dictionary<string, string> dict = new Dictionary<string, string>();
                XmlDocument doc = new XmlDocument();
                SecureXmlDocument.SecureLoadXml(doc, xml);
                foreach (XmlNode bucket in doc.SelectNodes("/Hashtable/Bucket")) {
                    XmlAttribute key = bucket.Attributes["Key"];
                    XmlAttribute val = bucket.Attributes["Value"];
                    // Dictionary.Add throws on a duplicate key, so the stored XML must hold each
                    // key once; Serialize keeps this rule because it writes from a dictionary.
                    dict.Add(key.Value, val.Value);
                }
                return dict;
            }
            return new Dictionary<string, string>();
        }

                /// <summary>
        /// Sets the storage item to the data you pass to it.
        /// </summary>
        /// <param name="h">Dictionary to write into shared memory.</param>
        protected override void Serialize(Dictionary<string, string> h) {
            XmlDocument doc = new XmlDocument();
            XmlNode cacheNode = doc.CreateElement("Hashtable");
            doc.AppendChild(cacheNode);
            foreach (KeyValuePair<string, string> obj in h) {
                XmlNode bucket = doc.CreateElement("Bucket");
                XmlAttribute key = doc.CreateAttribute("Key");
                key.Value = obj.Key;
                bucket.Attributes.Append(key);
                XmlAttribute value = doc.CreateAttribute("Value");
                value.Value = obj.Value;
                bucket.Attributes.Append(value);
                cacheNode.AppendChild(bucket);
            }
            // The new document replaces the previous contents completely, so concurrent writers
            // each overwrite the whole cache and the last one wins.
            _nsm.SetString(doc.InnerXml);
        }

        #endregion

        #region IDisposable Members
        #region IDisposable Pattern
        // To detect redundant calls
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing) {
            if (!this.disposedValue) {
                if (disposing) {
                    // Dispose managed resources here.
                    if (_nsm != null)
                        _nsm.Dispose();
                }
            }
            // The object is marked disposed on every path, so later calls do nothing.
            this.disposedValue = true;
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #endregion
    }
}
