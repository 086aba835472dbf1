/*
 * Wraps a unityhandlercat record that links a handler number to an interface name. Each property
 * reads and writes the record's field directly, and the parameterless constructor starts from a
 * new record.
 */
using System;
using FenteLor;

namespace Meldanix.Core.Unity
{
    public class HandlerCategory
    {
        internal unityhandlercat DataObject;

        public long ID
        {
            get { return DataObject.unityhandcatnum; }
            set { DataObject.unityhandcatnum = value; }
        }

        public long HandlerID
        {
            get { return DataObject.unityhandlernum; }
            set { DataObject.unityhandlernum = value; }
        }

        public string InterfaceName
        {
            get { return DataObject.interfacename; }
            set { DataObject.interfacename = value; }
        }

        public bool IsNew
        {
            get { return DataObject.IsNew; }
            set { DataObject.IsNew = value; }
        }

        public HandlerCategory()
        {
            DataObject = new unityhandlercat();
        }

        /// <summary>
        /// Throws on null so that DataObject is never null for the property accessors.
        /// </summary>
        public HandlerCategory(unityhandlercat handler)
        {
            DataObject = handler ?? throw new ArgumentNullException("handler");
        }
    }
}
