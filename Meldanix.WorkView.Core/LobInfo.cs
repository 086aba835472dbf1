using System.IO;
using System.Text;

using Meldanix.Core;
using FenteLor;
using Meldanix.WorkView.Attributes;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Basic LOB info based on provided data object.
    /// </summary>
    public class LobInfo : BasicDataObjectContainer<rmlobinfo>, ILobInfo
    {
        #region LobInfo

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="lobInfo"></param>
        public LobInfo(string dataSourceName, rmlobinfo lobInfo)
            : base(lobInfo)
        {
            // Unlike the other wrappers, the data source name is not checked here. A bad name only
            // fails later, when the blob is read.
            DataSourceName = dataSourceName;
        }

        #endregion

        #region ILobInfo

        /// <summary>
        /// The data source name.
        /// </summary>
        public string DataSourceName { get; private set; }

        /// <summary>
        /// The LOB info database ID.
        /// </summary>
        public long ID
        {
            get { return DataObject.lobconfigid; }
        }

        /// <summary>
        /// The LOB associated with the object type.
        /// </summary>
        public ObjectType ObjectType
        {
            get { return (ObjectType)DataObject.objecttype; }
        }

        /// <summary>
        /// The LOB associated with the LOB object ID.
        /// </summary>
        public long ObjectID
        {
            get { return DataObject.objectid; }
        }

        /// <summary>
        /// The LOB description.
        /// </summary>
        public string Description
        {
            get { return DataObject.rmdescription; }
        }

        #endregion

        /// <summary>
        /// Cached XML text, loaded on the first call that finds a blob.
        /// </summary>
        string _configurationXml;
		public string GetConfigurationXMLString()
        {
			// A blob number of 0 means there is no configuration blob, so an empty string is
			// returned without touching storage.
			if (DataObject.obblobnum == 0)
			{
				return string.Empty;
			}

            // The empty-string check also means an empty blob is read again on every call. There
            // is no lock, so concurrent first calls may each read the blob.
            if (string.IsNullOrEmpty(_configurationXml))
            {
                // The blob is decoded as UTF-8, and both the stream and the reader are disposed
                // after reading.
                using (var stream = BlobAccess<rmlobinfoblob>.ReadBlob(DataSourceName, DataObject.obblobnum))
                using (var str = new StreamReader(stream, Encoding.UTF8))
                {
                    _configurationXml = str.ReadToEnd();
                }
            }
            return _configurationXml;
        }  
   }

}
