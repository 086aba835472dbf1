/*
 * Wraps a fileserviceserver record, exposes its columns as properties, and also presents it
 * through id and name indexing interfaces. The id is the server number and the name is the pretty
 * server name. The read-only ID and Name therefore always reflect ServerNum and PrettyServerName,
 * and changing those changes them. Flags holds a bit set that IsFlagSet tests one mask at a time.
 */
using System;

using Meldanix.Data.Legacy;

using FS = FenteLor.fileserviceserver;

namespace Meldanix.PlatterManagement.DataObjects
{
    public class FileServiceServer : DataObjectContainer<FS>, IDataIndexed, IDataIndexedById<long>, ICoreObjectIndexedById<long>, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed
    {
        #region Properties

        public long ServerNum
        {
            get { return dataObject.servernum; }
            set { dataObject.servernum = value; }
        }

        public string ServerAddress
        {
            get { return dataObject.serveraddress; }
            set { dataObject.serveraddress = value; }
        }

        public long ServerPort
        {
            get { return dataObject.serverport; }
            set { dataObject.serverport = value; }
        }

        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        public string PrettyServerName
        {
            get { return dataObject.prettyservername; }
            set { dataObject.prettyservername = value; }
        }

        public string EncryptKeyData
        {
            get { return dataObject.encryptkeydata; }
            set { dataObject.encryptkeydata = value; }
        }

        #endregion

        #region IDataIndexed Implementation

        /// <summary>
        /// Read-only. To change the id, set ServerNum, which writes the same field.
        /// </summary>
        public long ID
        {
            get { return dataObject.servernum; }
        }

        #endregion

        #region IDataIndexedByName Implementation

        public string Name
        {
            get { return dataObject.prettyservername; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True when any bit of the mask is set, so a mask combining several flags passes if just
        /// one is on. For example, flags 0b0100 with mask 0b0110 gives true. A zero mask always
        /// gives false.
        /// </summary>
        public bool IsFlagSet(FileServiceServerFlags f)
        {
            return ((dataObject.flags & (long)f) != 0);
        }

        #endregion
    }
}
