/*
 * Wraps one rmuserlayoutsettings row for a user's stored layout; the identity columns are
 * read-only, while LastUpdated and BlobNum can be set. The layout XML lives in a separate blob,
 * which GetConfigurationXMLString reads on demand and keeps in memory.
 */
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Data;
using FenteLor;
using System;
using System.IO;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices
{
    internal class UserLayoutSettings : BasicDataObjectContainer<rmuserlayoutsettings>, IUserLayoutSettings, IDataObjectContainer<rmuserlayoutsettings>
    {
        private string _blobString = null;

        internal UserLayoutSettings(string dataSourceName, rmuserlayoutsettings dataObject) :
            base(dataObject)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            DataSourceName = dataSourceName;
        }

        public string DataSourceName { get; private set; }

        public ObjectType ObjectType
        {
            // The stored number is cast straight to ObjectType without checking that it is a
            // defined value; LayoutType below is handled the same way.
            get { return (ObjectType)DataObject.rmobjecttype; }
        }

        public long ObjectKey
        {
            get { return DataObject.rmobjectkey; }
        }

        public LayoutType LayoutType
        {
            get { return (LayoutType)DataObject.layouttype; }
        }

        public long UserNum
        {
            get { return DataObject.usernum; }
        }

        public DateTime LastUpdated
        {
            get
            {
                return DataObject.lastupdated;
            }
            set
            {
                DataObject.lastupdated = value;
            }
        }

        public long BlobNum
        {
            get
            {
                return DataObject.obblobnum;
            }
            set
            {
                DataObject.obblobnum = value;
            }
        }

        public string GetConfigurationXMLString()
        {

            // A blob number of zero means there is no layout data, so an empty string is returned
            // without touching blob storage.
            if (DataObject.obblobnum == 0)
            {
                return String.Empty;
            }

            // The text read is kept in _blobString. An empty result is read again on the next
            // call, and setting BlobNum does not clear the kept text.
            if (string.IsNullOrEmpty(_blobString))
            {
                using (Stream blobData = BlobAccess<rmuserlayoutdata>.ReadBlob(DataSourceName, DataObject.obblobnum))
                {
                    using (StreamReader sReader = new StreamReader(blobData))
                    {
                        _blobString = sReader.ReadToEnd();
                    }
                }
            }
            return _blobString;
        }
    }
}
