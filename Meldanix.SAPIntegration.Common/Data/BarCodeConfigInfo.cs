using System.Collections.Generic;
using Meldanix.SAPIntegration.Common;

namespace Meldanix.SAPIntegration.Common.Data
{
    /// <summary>
    /// Data structure for the barcode configuration clf Actions
    /// </summary>
    public class BarCodeConfigInfo
    {
        /// <summary>
        /// Keys are compared without regard to case by Find, but Add does not check them, so
        /// duplicates are possible and Find returns the first one.
        /// </summary>
        private List<BarCodeConfigInfoItem> BarcodeConfigInfoList;
        /// <summary>
        /// Set and read only by callers; nothing in this class changes it.
        /// </summary>
        private bool _initialized;

        public BarCodeConfigInfo()
        {
            BarcodeConfigInfoList = new List<BarCodeConfigInfoItem>();
        }

        public void AddConfigInfoItemList(List<BarCodeConfigInfoItem> obj)
        {
            BarcodeConfigInfoList = obj;
        }

        public List<BarCodeConfigInfoItem> GetConfigInfoItemList()
        {
            return BarcodeConfigInfoList;
        }

        /// <summary>
        /// Initializes a new instance of the BarCodeConfigInfo class
        /// using the provided destination
        /// </summary>
        /// <param name="dest">
        /// The SAP destination to be used
        /// </param>
        public BarCodeConfigInfo(SAPDestination dest) : this()
        {
            // Copies the destination settings in under fixed keys, including the decrypted
            // password, so this object holds the password as plain text.
            Add("destination", dest.Name);
            Add("client", dest.Client);
            Add("user", dest.User);
            Add("language", dest.Language);
            Add("hostname", dest.HostName);
            Add("system", dest.System);
            Add("gatewayHost", dest.GatewayHost);
            Add("gatewayService", dest.GatewayService);
            Add("senderid", dest.SenderID);
            Add("password", ALUtils.ConvertToString(dest.DecryptedPassword));
        }

        /// <summary>
        /// Implicit conversion, so a SAPDestination can be passed wherever a BarCodeConfigInfo is
        /// expected and builds a new object each time.
        /// </summary>
        public static implicit operator BarCodeConfigInfo(SAPDestination dest)
        {
            return new BarCodeConfigInfo(dest);
        }

        public bool Initialized
        {
            get { return _initialized; }
            set { _initialized = value; }
        }

        /// <summary>
        /// Gets/Sets a key/value pair
        /// </summary>
        /// <param name="key">The key of the value to be returned</param>
        /// <returns>The value corresponding to the specified key</returns>
        public string this[string key]
        {
            // Throws NullReferenceException when the key is absent.
            get { return Find(key).Value; }
            set
            {
                // Adds the key when missing, otherwise updates the first match, so setting never
                // creates a duplicate.
                if (Find(key) == null)
                {
                    Add(new BarCodeConfigInfoItem(key, value));
                }
                else
                {
                    Find(key).Value = value;
                }
            }

        }

        /// <summary>
        /// Add an item to this BarCodeConfigInfo object
        /// </summary>
        /// <param name="item">The item to be added</param>
        public void Add(BarCodeConfigInfoItem item)
        {
            BarcodeConfigInfoList.Add(item);
        }

        /// <summary>
        /// Add an item to this BarCodeConfigInfo object
        /// </summary>
        /// <param name="name">The name of the item to be added</param>
        /// <param name="value">The value of the item to be added</param>
        public void Add(string name, string value)
        {
            BarcodeConfigInfoList.Add(new BarCodeConfigInfoItem(name, value));
        }

        public BarCodeConfigInfoItem Find(string key)
        {
            foreach (BarCodeConfigInfoItem item in BarcodeConfigInfoList)
            {
                // Compares using ToUpper with the current culture; a null Name or key throws.
                if (item.Name.ToUpper().Equals(key.ToUpper()))
                {
                    return item;
                }
            }

            return null;
        }
    }
}
